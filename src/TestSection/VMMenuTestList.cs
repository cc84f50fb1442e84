/*
 * Lists the tests of one group, lets the user filter them by description, and opens the questions
 * of the picked test. backuplist keeps the full list while ListPages shows either it or a filtered
 * copy. Picking an item fetches its ClsRadioButton questions from NewTestAuth/ListTest and pushes
 * a ListTestRadio page bound to a new VMListTestRadio.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using ZalvaZo.Portable.UIModels;
using ZalvaZo.Portable.FetchBusiness;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace ZalvaZo.Portable.TestSection
{
    public class VMMenuTestList : VmBaseClass
    {

        string _Ttitle_;
        public string Ttitle_
        {
            get { return _Ttitle_; }
            set { _Ttitle_ = value; OnPropertyChanged("Ttitle_"); }
        }

        // this bool is to show and hide waiting posting in our page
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
        ObservableCollection<ClsPageIndex> _listPages = new ObservableCollection<ClsPageIndex>();

        /// <summary>
        /// Starts as the same instance as ListPages; filtering builds new collections, so this
        /// stays the full list.
        /// </summary>
        ObservableCollection<ClsPageIndex> backuplist;
        public VMMenuTestList(ObservableCollection<ClsPageIndex> _lp, string _ttitle)
        {
            // I will load all my datasource



            backuplist = _lp;
            ListPages = _lp;

            Ttitle_ = _ttitle;


        }

        public VMMenuTestList()
        {
        }




        ClsPageIndex _ItemSelected;
        public ClsPageIndex ItemSelected
        {
            get { return _ItemSelected; }

            set
            {
                _ItemSelected = value;
                // The task is not awaited and gets value, not the field, which is cleared on the
                // next line.
                if (value != null) _ = Task.Run(async () => await NavigateDetail(value));

                _ItemSelected = null;
                OnPropertyChanged("ItemSelected");
            }

        }



        string _Searchtext;

        public string Searchtext
        {
            get { return _Searchtext; }
            // Every change of the text refilters at once.
            set { _Searchtext = value; SearchList(_Searchtext); OnPropertyChanged("ListPages"); }
        }


        /// <summary>
        /// A null text changes nothing, an empty one brings back the full list, and any other text
        /// filters it.
        /// </summary>
        void SearchList(string str)
        {
            // नाल
            if (str == null) return;
            if (string.IsNullOrEmpty(str))
            {
                // Load from _list -----------------
                ListPages = backuplist;
            }
            else
            {
                // Wait blocks the setter until the filtered list is in place.
                Task.Run(() =>
                {


                    // Matches case-insensitively on _Description, so "math" finds "Basic Math"; an
                    // item with a null _Description throws here.
                    ObservableCollection<ClsPageIndex> ls = new ObservableCollection<ClsPageIndex>((from itm in backuplist
                                                                                                    where itm._Description.ToLowerInvariant().Contains(str.ToString().ToLower()

                                                                                                    )
                                                                                                    select itm).ToList());

                    ListPages = new ObservableCollection<ClsPageIndex>(ls);

                    OnPropertyChanged("ListPages");





                }).Wait();


            }
            OnPropertyChanged("ListPages");
            OnPropertyChanged("SearchList");

        }




        /// <summary>
        /// Runs on a pool thread from Task.Run, so the wait flag and the navigation are sent to the
        /// main thread.
        /// </summary>
        async Task NavigateDetail(ClsPageIndex itemSelected)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                wait = true;
            });






            ObservableCollection<ClsRadioButton> __ll = new ObservableCollection<ClsRadioButton>();
            ClsHttpCallA<ObservableCollection<ClsRadioButton>> ch = new ClsHttpCallA<ObservableCollection<ClsRadioButton>>();



            // Blocks this pool thread until the questions arrive.
            Task.Run(async () => __ll = await
            ch.CallHttp("NewTestAuth/ListTest/" + itemSelected._MainId, "", "", ""
            )).Wait();

            // With no questions, nothing is pushed and only the wait flag is cleared.
            if (__ll.Count > 0)
            {

                ListTestRadio apg = new ListTestRadio(); VMListTestRadio b = new VMListTestRadio(__ll, itemSelected._Description);
                apg.BindingContext = b;
                MainThread.BeginInvokeOnMainThread
                (() =>
                {
                    Application.Current.MainPage.Navigation.PushAsync(apg);
                });



            }



            MainThread.BeginInvokeOnMainThread(() =>
            {
                wait = false;
            });



        }

    }
}
