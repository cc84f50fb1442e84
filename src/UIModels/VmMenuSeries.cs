/*
 * Shows the TV series menu and opens the seasons of a chosen series. The constructor connects the
 * shared ClsAllGroup's wait callback. It then, on the main thread, adds one entry per series group
 * fetched from the server, followed by one "AllDb"-prefixed entry per all-database group.
 * Selecting an entry calls NavigateDetail, which either hands an all-database entry to ClsAllGroup
 * under "series" or pushes a MenuSeasons page. That page's VmMenuSeasons gets the series id and
 * uses the entry's description as its title. The wait flag is applied on the main thread and
 * checked to drop taps while a navigation runs.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ZalvaZo.Portable.AllDb;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.NewSeries;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace ZalvaZo.Portable.UIModels
{
    class VmMenuSeries : VmBaseClass
    {
        /// <summary>
        /// A single instance serves the constructor's all-database load and every all-database
        /// navigation.
        /// </summary>
        ClsAllGroup clsAllGroup = new ClsAllGroup();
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
        /// The entry's description is passed along to become the seasons page title. The stored
        /// selection then resets to null so the same row can be chosen again.
        /// </summary>
        public ClsPageIndex ItemSelected
        {
            get => _ItemSelected;
            set
            {
                _ItemSelected = value;
                if (value != null)
                    NavigateDetail(_ItemSelected, _ItemSelected._Description);
                _ItemSelected = null;
                OnPropertyChanged(nameof(ItemSelected));
            }
        }


        private async void NavigateDetail(ClsPageIndex current, string desc)
        {
            if (wait) return;
            wait = true;
            // All-database codes like "AllDb5" would fail int.Parse, so they must take this
            // branch. Other entries have a _Name that is the numeric series id written by the
            // constructor, for example "3".
            if (current.IsFromAllDb)
            {
                clsAllGroup.LoadAllDbGroupWithMenuOrList(current, "series");
            }
            else
            {
                VmMenuSeasons VmContent =
                    new VmMenuSeasons(int.Parse(current._Name), desc);
                MenuSeasons Page = new MenuSeasons();
                Page.BindingContext = VmContent;
                await Application.Current.MainPage.Navigation.PushAsync(Page);
            }

            wait = false;
        }

        /// <summary>
        /// Title shown until a caller sets _Title.
        /// </summary>
        private string __Title = "Tv Series";
        private ObservableCollection<ClsPageIndex> listPagesMnuG = new ObservableCollection<ClsPageIndex>();


        /// <summary>
        /// The series list loads on the main thread once the page is built; the requests are awaited,
        /// so the page is not held while the server answers.
        /// </summary>
        public VmMenuSeries()
        {
            // Connected before any load, so busy reports from ClsAllGroup reach the bound flag.
            clsAllGroup.onWait = onWaitModule;
            ListPages = new ObservableCollection<ClsPageIndex>();
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    var ls = await LoadAllSeries();
                    foreach (var l in ls)
                    {
                        ListPages.Add(new ClsPageIndex
                        {
                            _Name = l.Id.ToString(),
                            _Img = l.GroupPicture,
                            _Description = l.GroupTxt
                        });
                    }
                    // LoadAllDbGroup runs on a pool thread and is awaited, keeping the main thread
                    // free while it works. Series groups are added first, so they always precede
                    // these entries.
                    var lsAll = await Task.Run(() => clsAllGroup.LoadAllDbGroup(0, "series"));

                    foreach (var l in lsAll)
                    {
                        ListPages.Add(new ClsPageIndex
                        {
                            _Name = "AllDb"+l.Id.ToString(),
                            _Img = l.Picture,
                            _Description = l.Name
                            ,
                            IsFromAllDb = true
                            ,
                            ThisId = l.Id
                            ,
                            IsThisLastLevel = l.IsThisLastLevel
                        });
                    }
                    // Assigning the collection to itself raises the change again, so bindings
                    // re-read ListPages once both loads have added their entries.
                    ListPages = ListPages;
                    OnPropertyChanged(nameof(ListPages));
                }
                catch (Exception)
                {
                    // A failed load leaves the menu as far as it came, and takes taps again.
                    wait = false;
                }
            });
        }

        /// <summary>
        /// Callback handed to ClsAllGroup. Because the value may arrive from any thread, it is set
        /// on the main thread.
        /// </summary>
        private void onWaitModule(bool obj)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                wait = obj;
                OnPropertyChanged(nameof(wait));
                await Task.Delay(4);
            });
        }


        /// <summary>
        /// Awaits the HTTP call, so the UI thread stays free until the request ends.
        /// </summary>
        private async Task<List<ClsNewGroups>> LoadAllSeries()
        {
            // The busy flag spans the request, so once the flag is applied, NavigateDetail ignores
            // taps until the request ends.
            wait = true;
            await Task.Delay(1);
            var ListPages = new List<ClsNewGroups>();
            var Walg = new ClsHttpCallA<List<ClsNewGroups>>();
            ListPages = await Walg.CallHttp("NewSeriesAuth/ListMainGroup", "", "", "");

            wait = false;
            return ListPages;
        }
    }
}
