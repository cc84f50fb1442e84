/*
 * Backs a searchable list of page entries for one section. ListPages is what the view shows, while
 * backuplist keeps the full collection passed to the constructor so filtering can always start
 * from it. Setting Searchtext filters the list by description. Setting ItemSelected hands the
 * chosen entry and InWhichSection to ClsAllGroup, which loads the next group while wait is raised
 * on the main thread.
 */
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using ZalvaZo.Portable.UIModels;
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.AllDb
{
    public class VMMenuAllDb : VmBaseClass
    {
        /// <summary>
        /// Section key passed unchanged to every group load; only the two-argument constructor sets
        /// it.
        /// </summary>
        public readonly string InWhichSection;

        private bool _wait = false;

        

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

        ClsAllGroup clsAllGroup = new ClsAllGroup();

        private ObservableCollection<ClsPageIndex> _listPages = new ObservableCollection<ClsPageIndex>();

        public VMMenuAllDb()
        { }
        public VMMenuAllDb(ObservableCollection<ClsPageIndex> _lp, string _InWhichSection)
        {
            ListPages = _lp;
            // Both fields refer to the same collection here; filtering assigns new collections to
            // ListPages, so backuplist stays the unfiltered source.
            backuplist = _lp;
            InWhichSection = _InWhichSection;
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
                // The selection is cleared and announced after each pick, so the bound selection
                // resets and the same entry can be chosen again.
                _ItemSelected = null;
                OnPropertyChanged("ItemSelected");
            }
        }


        async Task NavigateDetail(ClsPageIndex current)
        {
            await Task.Delay(1);
            // The load is only queued on the main thread because it toggles bound state, so
            // NavigateDetail returns before the group load finishes.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                wait = true;
                await Task.Delay(1);
                OnPropertyChanged("wait");
                await clsAllGroup.LoadAllDbGroupWithMenuOrList(current, InWhichSection);
                wait = false;
                OnPropertyChanged("wait");
                await Task.Delay(1);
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
            // Null leaves the current list untouched and an empty string restores the full list.
            // Any other text keeps the entries whose lowercased description contains the
            // lowercased text, e.g. "Ab" keeps "Cabin".
            if (str == null)
            {
                return;
            }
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


    }
}
