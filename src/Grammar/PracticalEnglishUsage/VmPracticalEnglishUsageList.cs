/*
 * Drives the Practical English Usage list page. The constructor starts loading the lesson list
 * from the server and keeps the result as backuplist. Searchtext filters that backup by each
 * item's child text, and an empty search restores it. Choosing an item opens the detail page with
 * a view model that gets a copy of the list as currently shown, so Next and Prev there step only
 * through the filtered lessons.
 */
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using System;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace ZalvaZo.Portable.Grammar.PracticalEnglishUsage
{
    using ZalvaZo.Portable.FetchBusiness;
    using ZalvaZo.Portable.UIModels;
    using System;
    using System.Collections.ObjectModel;
    using System.Windows.Input;

    class VmPracticalEnglishUsageList : VmBaseClass
    {
        public bool AudioEnabled { get; set; } = true;

        private PracticalEnglishRelatedWord _ItemSelected;
        public PracticalEnglishRelatedWord ItemSelected
        {
            get => _ItemSelected;
            set
            {
                // Selection works as a trigger: a non-null item opens its detail page, then the
                // selection is cleared and announced so the same item can be chosen again.
                _ItemSelected = value;
                if (value != null)
                {
                    NavigateDetail(_ItemSelected.id);
                }
                _ItemSelected = null;
                OnPropertyChanged("ItemSelected");
            }
        }

        public string ApiList { get; set; }
        public string ApiDetail { get; set; }
        public ICommand ItemTapCommand { get; set; }


        private string _Ttitle_;


        public string Ttitle_
        {
            get => _Ttitle_;

            set
            {
                _Ttitle_ = value;
                OnPropertyChanged(nameof(Ttitle_));
            }
        }


        private bool _wait;

        public bool wait
        {
            get => _wait;
            set
            {
                _wait = value;
                OnPropertyChanged("wait");
            }

        }

        /// <summary>
        /// The unfiltered list from the last load. Searches read from it, and an empty search puts
        /// it back into ListPages.
        /// </summary>
        ObservableCollection<PracticalEnglishRelatedWord> backuplist;
        private string _Searchtext;

        public string Searchtext
        {
            get { return _Searchtext; }
            set
            {
                _Searchtext = value;
                SearchList(_Searchtext);
                OnPropertyChanged("ListPages");
            }
        }
        private ObservableCollection<PracticalEnglishRelatedWord> _listPages;
        public ObservableCollection<PracticalEnglishRelatedWord> ListPages
        {
            get { return _listPages; }
            set
            {
                _listPages = value;
                OnPropertyChanged("ListPages");
            }
        }
        private void SearchList(string str)
        {
            // A null search returns at once and leaves ListPages unchanged, while an empty string
            // restores the full list.
            if (str == null) return;
            if (string.IsNullOrEmpty(str))
            {
                this.ListPages = backuplist;
            }
            else if (backuplist != null)
            {
                // The filter runs on a background task, but Wait blocks the calling thread until
                // it finishes, so ListPages is replaced before the Searchtext setter returns.
                Task.Run(() =>
                {
                    // Matches a substring without regard to case, since both sides are lowercased.
                    // For example, the search "Use" matches an item whose child is "Used to".
                    var rlist = new ObservableCollection<PracticalEnglishRelatedWord>(this.backuplist.ToList().Where(itm => itm.child.ToLowerInvariant().Contains(str.ToString().ToLower())).ToList());


                    this.ListPages = new ObservableCollection<PracticalEnglishRelatedWord>(rlist);
                    OnPropertyChanged("ListPages");
                }).Wait();
            }
            OnPropertyChanged("ListPages");
            OnPropertyChanged("SearchList");
        }
        public VmPracticalEnglishUsageList()
        {
            ApiList = "PracticalEnglishUsageAuth/list";
            LoadList();
        }

        /// <summary>
        /// Clears the visible list first, then replaces it with the server reply. backuplist then
        /// refers to that same collection object, not a copy of it.
        /// </summary>
        public async void LoadList()
        {
            wait = true;
            ListPages = new ObservableCollection<PracticalEnglishRelatedWord>();
            var t1 = new ClsHttpCallA<ObservableCollection<PracticalEnglishRelatedWord>>();
            await Task.Run(async () =>
            {
                ListPages = await t1.CallHttp(ApiList, "");
            });
            backuplist = ListPages;

            OnPropertyChanged("ListPages");
            wait=false;
        }
        private void NavigateDetail(int _id)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                var pg = new PracticalEnglishUsageDtl();
                // The detail view model gets a copy of the visible, possibly filtered, list. The
                // next line assigns Lessons another fresh copy of the same items.
                var vmPg = new VmPracticalEnglishUsageDtl(_id,ListPages.ToList());
                vmPg.Lessons=ListPages.ToList();
                pg.BindingContext = vmPg;
                // Runs on the main thread because it pushes the page onto the current main page's
                // navigation stack.
                await Application.Current.MainPage.Navigation.PushAsync(pg);
            });
        }
    }

}
