/*
 * Backs a searchable chapter list for one section and opens a lesson from it. ListPages is
 * filtered from backuplist by description as Searchtext changes. Setting ItemSelected fetches the
 * lesson by the entry's ThisId, binds a VMPageDtlMedia built with the full Lessons list, and
 * pushes one PageDtlMedia that this object keeps for its whole life. ItemTestSelectedCommand opens
 * a test page for an entry instead, guarded by wait.
 */
using ZalvaZo.Portable.Component;
using ZalvaZo.Portable.UIModels;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace ZalvaZo.Portable.AllDb
{
    internal class VmListChapterAllDb : VmBaseClass
    {
        public readonly string InWhichSection;

        public ICommand ItemTestSelectedCommand { get; }

        private bool _wait = false;

        public List<ClsListAllDtl> Lessons;

        public bool wait
        {
            get => _wait;
            set
            {
                _wait = value;
                OnPropertyChanged("wait");
            }
        }

        public ObservableCollection<ClsPageIndex> ListPages { get => _listPages; set { _listPages = value; OnPropertyChanged("ListPages"); } }

        ObservableCollection<ClsPageIndex> backuplist;

        /// <summary>
        /// Created once and reused for every pick, so each pick rebinds the same page to a new view
        /// model.
        /// </summary>
        PageDtlMedia pgdtl = new PageDtlMedia();

        private ObservableCollection<ClsPageIndex> _listPages = new ObservableCollection<ClsPageIndex>();

        public VmListChapterAllDb()
        { }
        public VmListChapterAllDb(ObservableCollection<ClsPageIndex> _lp, List<ClsListAllDtl> _Lessons, string _InWhichSection)
        {
            ListPages = _lp;
            backuplist = _lp;
            InWhichSection = _InWhichSection;
            Lessons = _Lessons;
            ItemTestSelectedCommand = new Command(OnItemTestSelectedCommandExecuted);
        }

        ClsPageIndex _ItemSelected = null;
        public ClsPageIndex ItemSelected
        {
            get
            {
                return _ItemSelected;
            }
            set
            {
                _ItemSelected = value;
                if (value != null)
                {
                    Task.Run(async () => { await NavigateDetail(_ItemSelected); }).Wait();
                }
                // The selection is reset to null and announced after navigation starts, so the
                // list shows nothing selected.
                _ItemSelected = null;
                OnPropertyChanged("ItemSelected");
            }
        }


        async Task NavigateDetail(ClsPageIndex current)
        {
            await Task.Delay(1);
            ClsAllDtl clsAllDtl = new ClsAllDtl();
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                wait = true;
                // The page is only pushed when it has no Parent, so a pick while it is still on
                // the navigation stack does nothing. The check repeats after the fetch because the
                // await lets another pick run first.
                if (pgdtl.Parent == null)
                {
                    ClsAllDtl ccls = await clsAllDtl.GetAllDbDtl(current.ThisId);
                    VMPageDtlMedia vm = new VMPageDtlMedia(ccls, Lessons);
                    // A SubtitleType of "fix" turns word search off; any other value, or a null
                    // lesson, leaves it on.
                    if (ccls?.SubtitleType == "fix")
                    {
                        vm.IsEnableSearchAndShow = false;
                    }
                    else
                    {
                        vm.IsEnableSearchAndShow = true;
                    }
                    pgdtl.BindingContext = vm;
                    if (pgdtl.Parent == null)
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(pgdtl);
                    }
                }
                wait = false;
            });
        }

        string _Searchtext;
        public string Searchtext
        {
            get
            {
                return _Searchtext;
            }
            set
            {
                _Searchtext = value;
                SearchList(_Searchtext);
                OnPropertyChanged("ListPages");
            }
        }


        void SearchList(string str)
        {
            if (str == null)
            {
                return;
            }
            // Null leaves the list as it is and empty restores the full backuplist. Any other text
            // keeps the entries whose description contains it in lowercase form, e.g. "tion" keeps
            // "Section 2".
            if (string.IsNullOrEmpty(str))
            {
                ListPages = backuplist;
            }
            else
            {
                Task.Run(() =>
                {
                    ObservableCollection<ClsPageIndex> lstpage = new ObservableCollection<ClsPageIndex>(
                  backuplist
                  .Where(itm => itm._Description.ToLowerInvariant()
                  .Contains((str.ToString().ToLower())))
                  .ToList());
                    ListPages = new ObservableCollection<ClsPageIndex>(lstpage);
                    OnPropertyChanged("ListPages");
                }).Wait();
            }
            OnPropertyChanged("ListPages");
            OnPropertyChanged("SearchList");
        }

       

        async void OnItemTestSelectedCommandExecuted(object ItemSelected1)
        {
            // While wait is set, from a detail load or an earlier test, further taps are ignored.
            if (wait)
                return;

            ClsPageIndex ClsPageIndex = ItemSelected1 as ClsPageIndex;
            if (ClsPageIndex == null) return;
            wait = true;
            MyTestPage xpg = new MyTestPage(ClsPageIndex.ThisId);
            await Application.Current.MainPage.Navigation.PushAsync(xpg);
            wait = false;
        }



    }
}
