/*
 * Shows one level of a test menu fetched from the NewTestAuth/ListNewTestParrent service and opens
 * the next level when an item is picked. Each returned ClsNewTestGroup becomes a ClsPageIndex
 * whose _MainId carries the group id into the next request. Picking an item fetches that item's
 * children and pushes either another MenuTest page or a MenuTestList page, chosen by the first
 * child's MenueList. The wait flag is on while a request runs.
 */
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.UIModels;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Web;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace ZalvaZo.Portable.TestSection
{
    public class VMMenuTest : VmBaseClass
    {
        bool _wait;
        public bool wait
        {
            get { return _wait; }
            set { _wait = value; OnPropertyChanged("wait"); }
        }
        // This list is for loading all jsondata
        public ObservableCollection<ClsPageIndex> ListPages
        {
            get { return _listPages; }
            set { _listPages = value; OnPropertyChanged("ListPages"); }
        }
        /// <summary>
        /// Created up front because LoadList adds to this collection rather than replacing it.
        /// </summary>
        ObservableCollection<ClsPageIndex> _listPages = new ObservableCollection<ClsPageIndex>();


        public VMMenuTest()
        {

        }

        /// <summary>
        /// Used for deeper menu levels; the already fetched list is shown as is, with no request.
        /// </summary>
        public VMMenuTest(ObservableCollection<ClsPageIndex> _lp)
        {
            // I will load all my datasource



            ListPages =_lp;



        }
        /// <summary>
        /// Loads the list straight away; the waiting indicator shows until the service answers.
        /// </summary>
        public VMMenuTest(int parrentid)
        {
            // I will load all my datasource


            LoadList(parrentid);

        }


        ClsPageIndex _ItemSelected;
        public ClsPageIndex ItemSelected
        {
            get { return _ItemSelected; }

            // NavigateDetail only queues its work on the main thread and returns, so this Wait
            // ends at once; the selection is then cleared so the same item can be picked again.
            set
            {
                _ItemSelected = value;
                if (value != null) Task.Run(async () => await NavigateDetail(_ItemSelected)).Wait();

                _ItemSelected = null;
                OnPropertyChanged("ItemSelected");
            }

        }


        async Task NavigateDetail(ClsPageIndex current)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                wait = true;
                // The short delay lets the waiting indicator draw before the web call below.
                await Task.Delay(10);
                ObservableCollection<ClsNewTestGroup> tst = new ObservableCollection<ClsNewTestGroup>();
                ClsHttpCallA<ObservableCollection<ClsNewTestGroup>> ch = new ClsHttpCallA<ObservableCollection<ClsNewTestGroup>>();

                ObservableCollection<ClsPageIndex> __ll = new ObservableCollection<ClsPageIndex>();
                tst = await
                ch.CallHttp("NewTestAuth/ListNewTestParrent/" + current._MainId.ToString(), "", "", ""
                );

                // An empty result pushes nothing and just clears the wait flag.
                if (tst.Count > 0)
                {
                    foreach (var it in tst)
                    {
                        // For example, a group with Id 7 gives _Name "-7" and _MainId "7".
                        __ll.Add(new ClsPageIndex { _Name = "-" + it.Id.ToString(), _Description = it.Name, _Img = it.Picture, _Extra = "test", _MainId = it.Id.ToString() });
                    }

                    // The first child's MenueList decides the page for the whole level: 1 gives
                    // another menu, anything else the test list titled with the picked item's
                    // description.
                    if (tst[0].MenueList == 1)
                    {

                        MenuTest apg = new MenuTest(); VMMenuTest b = new VMMenuTest(__ll);
                        apg.BindingContext = b;
                        await Application.Current.MainPage.Navigation.PushAsync(apg);
                    }
                    else
                    {
                        MenuTestList apg = new MenuTestList(); VMMenuTestList b = new VMMenuTestList(__ll, current._Description); apg.BindingContext = b;
                        await Application.Current.MainPage.Navigation.PushAsync(apg);
                    }



                }
                // Remove WaitingPage and show the new page
                wait = false;

            });




        }


        /// <summary>
        /// Called from the constructor without waiting, so the constructor returns before the items
        /// arrive; they are appended, so a second call would add them again.
        /// </summary>
        public async void LoadList(int thisparentid)
        {
            wait = true;
            ObservableCollection<ClsNewTestGroup> tst = new ObservableCollection<ClsNewTestGroup>();
            ClsHttpCallA<ObservableCollection<ClsNewTestGroup>> ch = new ClsHttpCallA<ObservableCollection<ClsNewTestGroup>>();


            tst = await
            ch.CallHttp("NewTestAuth/ListNewTestParrent/" + thisparentid.ToString(), "", "", ""
            );

            foreach (var it in tst)
            {
                ListPages.Add(new ClsPageIndex { _Name = "-" + it.Id.ToString(), _Description = it.Name, _Img = it.Picture, _Extra = "test", _MainId = it.Id.ToString() });
            }
         



            OnPropertyChanged("ListPages");
            wait = false;



        }
    }
}
