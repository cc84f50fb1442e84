/*
 * Backs the podcast category page. InitiateAll fetches the categories from the ListAllCategory
 * endpoint, parses the reply with MakeClass into listPages, and keeps that same collection as
 * listPagesBackup for searches. Tapping a category fetches its podcasts from ListAllThisGroup,
 * wraps them in a VmRadioPodcastDtl and pushes a RadioPodcastDtl page. wait marks work in
 * progress, and while it is set further taps are ignored.
 */
using System.Collections.ObjectModel;
using System.Net.Mail;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.UIModels;
using Applicaion = Microsoft.Maui.Controls.Application;
namespace ZalvaZo.Portable.Radio
{
    public class VmRadioPodcast : VmBaseClass
    {
        private bool _wait = false;
        public bool wait
        {
            get { return _wait; }
            set { _wait = value; OnPropertyChanged("wait"); }
        }
        public ObservableCollection<ClsPageIndex> listPages { get; set; } = new ObservableCollection<ClsPageIndex>();
        private ObservableCollection<ClsPageIndex> listPagesBackup { get; set; } = new ObservableCollection<ClsPageIndex>();
        private string _Searchtext = "";
        public VmRadioPodcast()
        {
            InitiateAll();

        }
        private async void InitiateAll()
        {
            try
            {
                wait = true;
                await Task.Delay(1);
                // The list is emptied first. A failure anywhere in the block only clears wait, and
                // nothing is retried.
                listPages.Clear();
                ClsGeneralReturn<ObservableCollection<ClsPageIndex>> lsrtn = new ClsGeneralReturn<ObservableCollection<ClsPageIndex>>();
                ClsHttpCallA<string> httpcall = new ClsHttpCallA<string>();
                string lscl = await httpcall.CallHttp("PodcastOnlineAuth/ListAllCategory", "", "", "");
                lsrtn = lsrtn.MakeClass(lscl);
                listPages = lsrtn.ThisReturnObject;
                // This is the same object as listPages, not a copy. A later search swaps listPages
                // and leaves this full list intact.
                listPagesBackup = listPages;
                OnPropertyChanged("listPages");
                wait = false;
                await Task.Delay(1);
            }
            catch (Exception ex)
            {
                wait = false;
            }
        }

        private ClsPageIndex _ItemSelected;
        public ClsPageIndex ItemSelected
        {
            // The selection is cleared after NavigateDetail starts, so the same category can be
            // tapped again.
            get => _ItemSelected; set { _ItemSelected = value; if (value != null) { NavigateDetail(_ItemSelected); } _ItemSelected = null; OnPropertyChanged("ItemSelected"); }
        }
        private async void NavigateDetail(ClsPageIndex itemSelected)
        {
            // Taps made while wait is true are dropped, including those during the first category
            // load and during a search.
            if (wait)
            {
                return;
            }
            wait = true;
            await Task.Delay(1);
            ClsGeneralReturn<ObservableCollection<ClsPodcastOnline>> lsrtn = new ClsGeneralReturn<ObservableCollection<ClsPodcastOnline>>();
            ClsHttpCallA<string> httpcall = new ClsHttpCallA<string>();
            // The category name is trimmed and appended to the path, e.g. " News " gives
            // "PodcastOnlineAuth/ListAllThisGroup/News".
            string lscl = await httpcall.CallHttp("PodcastOnlineAuth/ListAllThisGroup/" + itemSelected._Name.Trim(), "", "", "");
            lsrtn = lsrtn.MakeClass(lscl);
            var listpodcast = lsrtn.ThisReturnObject;

            await Task.Delay(1);
            RadioPodcastDtl rd = new RadioPodcastDtl();
            // The untrimmed name becomes the detail page title, and the detail model's constructor
            // selects the first podcast straight away.
            VmRadioPodcastDtl vm = new VmRadioPodcastDtl(listpodcast, itemSelected._Name);
            rd.BindingContext = vm;
            await Applicaion.Current.MainPage.Navigation.PushAsync(rd);
            // wait is cleared only once the push has completed.
            wait = false;
            await Task.Delay(1);

        }


        public string Searchtext
        {
            get
            {
                return _Searchtext;
            }
            set
            {
                if (_Searchtext != value)
                {
                    _Searchtext = value;
                    SearchList(_Searchtext);
                }
                // Raised on every assignment, even when the text did not change and no search ran.
                OnPropertyChanged("listPages");
            }
        }

        /// <summary>
        /// Follows the same rules as the station search but matches on _Description rather than a
        /// name; empty text or zero hits restore the full list.
        /// </summary>
        private async void SearchList(string searchtext)
        {
            await Task.Delay(1);
            wait = true;
            if (string.IsNullOrEmpty(searchtext))
            {
                listPages = listPagesBackup;
            }
            else
            {
                Task.Run(() =>
                {
                    var LsResult = new ObservableCollection<ClsPageIndex>(listPagesBackup.Where(itm => itm._Description.ToLowerInvariant().Contains(searchtext.ToString().ToLower())).ToList());
                    listPages = new ObservableCollection<ClsPageIndex>(LsResult);
                }).Wait();
            }
            if (listPages != null && listPages.Count <= 0)
            {
                listPages = listPagesBackup;
            }
            OnPropertyChanged("listPages");
            wait = false;
            await Task.Delay(1);
        }
    }
}
