/*
 * Lists the seasons of one TV series and opens the episodes of a chosen season. InitiateAll,
 * started from the parameterised constructor, stores the series id and title, fetches the seasons
 * and adds one entry per season, keyed by the season id. Selecting an entry passes the series id
 * and season id to NavigateDetail. NavigateDetail loads the episodes through LoadChapter and
 * pushes a ChapterGeneral page bound to a video-enabled VmChapterGeneral. The wait flag, applied
 * on the main thread, marks each load and is checked to drop a tap while another is running.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.NewSeries;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace ZalvaZo.Portable.UIModels
{
    class VmMenuSeasons : VmBaseClass
    {
        private string __Title;

        public string _Title
        {
            get => __Title;
            set
            {
                __Title = value;
                OnPropertyChanged(nameof(_Title));
            }
        }

        private bool _wait = false;

        /// <summary>
        /// The setter posts the update to the main thread, so the getter reflects a new value only
        /// after that posted action has run.
        /// </summary>
        public bool wait
        {
            get => _wait;

            set
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    _wait = value;
                    OnPropertyChanged(nameof(wait));
                });
            }
        }

        private ObservableCollection<ClsPageIndex> _listPages = null;


        public ObservableCollection<ClsPageIndex> ListPages
        {
            get => _listPages;
            set
            {
                _listPages = value;
                OnPropertyChanged(nameof(ListPages));
            }
        }


        private ClsPageIndex _ItemSelected = null;

        /// <summary>
        /// Series id given at construction; it becomes the first path segment of every episode
        /// request.
        /// </summary>
        private int ThisSerieas { get; set; }

        /// <summary>
        /// Navigates with the series id and the chosen entry's _Name, which holds the season id.
        /// The selection then resets to null so the same row can be tapped again.
        /// </summary>
        public ClsPageIndex ItemSelected
        {
            get => _ItemSelected;
            set
            {
                _ItemSelected = value;
                if (value != null)
                    NavigateDetail(ThisSerieas.ToString(), _ItemSelected._Name);
                _ItemSelected = null;
                OnPropertyChanged(nameof(ItemSelected));
            }
        }


        private async void NavigateDetail(string thisser, string current)
        {
            if (wait) return;
            wait = true;
            await Task.Delay(1);
            var ls = await LoadChapter(thisser, current);

            ChapterGeneral Page = new ChapterGeneral();
            // An empty episode list pushes nothing. Otherwise the page title joins the first
            // episode's group name and season name with a space.
            if (ls.Count > 0)
            {
                VmChapterGeneral<ClsNewDtls> VmContent =
                    new VmChapterGeneral<ClsNewDtls>(ls, "NewSeriesAuth/FindThis/", ls[0].GroupName + " " + ls[0].SeasonName, _IsVideo: true);
                Page.BindingContext = VmContent;
                await Application.Current.MainPage.Navigation.PushAsync(Page);
            }


            wait = false;
        }


        private async Task<ObservableCollection<ClsNewDtls>> LoadChapter(string g, string b)
        {
            wait = true;
            // For series 3 and season 12 the request path is
            // "NewSeriesAuth/ListNewSeriesEpisode/3/12".
            var baseUrl = "NewSeriesAuth/ListNewSeriesEpisode/";
            ObservableCollection<ClsNewDtls> ListPages = new ObservableCollection<ClsNewDtls>();
            ClsHttpCallA<ObservableCollection<ClsNewDtls>> Wgg = new ClsHttpCallA<ObservableCollection<ClsNewDtls>>();
            ListPages = await Wgg.CallHttp(baseUrl + g + "/" + b, "", "", "");
            wait = false;
            return ListPages;
        }


        private ObservableCollection<ClsPageIndex> listPagesMnuG = new ObservableCollection<ClsPageIndex>();


        /// <summary>
        /// With this constructor, ListPages stays null until InitiateAll is called.
        /// </summary>
        public VmMenuSeasons()
        {
        }


        public VmMenuSeasons(int _ThisSerieas, string _ttitle = "")
        {
            InitiateAll(_ThisSerieas, _ttitle);
        }

        /// <summary>
        /// Because this is async void, the constructor returns before the seasons arrive. ListPages
        /// is first set to an empty collection so the view has a source, and entries appear as they
        /// are added.
        /// </summary>
        public async void InitiateAll(int _ThisSerieas, string _ttitle = "")
        {
            ThisSerieas = _ThisSerieas;
            _Title = _ttitle;
            ListPages = new ObservableCollection<ClsPageIndex>();
            var ls = await LoadAllSeasons(ThisSerieas);
            foreach (var l in ls)
            {
                ListPages.Add(new ClsPageIndex
                {
                    _Name = l.Id.ToString(),
                    _Img = l.NamePicture,
                    _Description = l.Name
                });
            }

            ListPages = ListPages;
            OnPropertyChanged(nameof(ListPages));
            OnPropertyChanged(nameof(_Title));
        }


        private async Task<List<ClsNewSeasons>> LoadAllSeasons(int ThisSerieas)
        {
            wait = true;
            await Task.Delay(1);
            List<ClsNewSeasons> ListPages = new List<ClsNewSeasons>();
            var Walg = new ClsHttpCallA<List<ClsNewSeasons>>();

            // The path ends with the series id, for example "NewSeriesAuth/ListNewSeriesSeason/3".
            ListPages = await Walg.CallHttp("NewSeriesAuth/ListNewSeriesSeason/" + ThisSerieas,
                "", "", "");

            wait = false;
            return ListPages;
        }
    }
}
