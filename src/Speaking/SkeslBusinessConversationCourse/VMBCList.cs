/*
 * Backs the list page of the business conversation course. The constructor starts Initiate, which
 * fetches categories, selects the first one and fills the tab list. Choosing a category or a tab
 * calls LessonList, which fetches that category's lessons and keeps them in backuplist. Searchtext
 * filters backuplist by title into Lessons, and picking a row opens the detail page with the
 * lessons on show. wait stays set while fetches run.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using ZalvaZo.Portable.FetchBusiness;
using System.Net.Http;
using ZalvaZo.Portable.CommonClass;
using ZalvaZo.Portable.Speaking.SkeslBusinessConversationCourse;
using Microsoft.Maui.Controls;
using Microsoft.Maui.ApplicationModel;

namespace ZalvaZo.Portable.Speaking.SkeslBusinessConversationCourse
{
    public class VMBCList : UIModels.VmBaseClass
    {
        public int _DefaultSelectedIndex;
        public int DefaultSelectedIndex { get { return _DefaultSelectedIndex; } set { _DefaultSelectedIndex = value; OnPropertyChanged("DefaultSelectedIndex"); } }

        private int selectedIndex;
        private ClsSkeslBC _RowSelected;
        private BookItem selectedItem;
        private string _Ttitle_;
        private bool _wait;
        // The category asked for last; an answer for an earlier one that comes after it is dropped.
        private string _lastbook;
        private ObservableCollection<ClsSkeslBC> backuplist;
        private ObservableCollection<ClsSkeslBC> _lessons;
        public ICommand ItemTapCommand { get; set; }
        private string _Searchtext;
        private ObservableCollection<ZalvaZo.Portable.Component.ClsTabView> _listBookNew = new ObservableCollection<ZalvaZo.Portable.Component.ClsTabView>();

        public ObservableCollection<ZalvaZo.Portable.Component.ClsTabView> ListBookNew { get { return _listBookNew; } set { _listBookNew = value; } }
        /// <summary>
        /// A new Command is made on every read. parameters[0] must be a ClsTabView, whose
        /// _Description holds the category name set in Initiate.
        /// </summary>
        public ICommand ListBookSelectCommand
        {
            get
            {
                return new Microsoft.Maui.Controls.Command<object[]>((parameters) =>
                {
                    ZalvaZo.Portable.Component.ClsTabView thisitem = parameters[0] as ZalvaZo.Portable.Component.ClsTabView;
                    var sel = parameters[1];
                    LessonList(thisitem._Description);
                });
            }
        }
        private ObservableCollection<ZalvaZo.Portable.CommonClass.BookItem> _listBook;
        /// <summary>
        /// Navigates, then sets the field back to null and notifies, so the list selection clears
        /// and tapping the same row again opens it again.
        /// </summary>
        public ClsSkeslBC RowSelected { get { return _RowSelected; } set { _RowSelected = value; if (value != null) { NavigateDetail(value.id); } _RowSelected = null; OnPropertyChanged("RowSelected"); } }

        public string Ttitle_ { get { return _Ttitle_; } set { _Ttitle_ = value; OnPropertyChanged("Ttitle_"); } }
        public bool wait { get { return _wait; } set { _wait = value; OnPropertyChanged("wait"); } }
        public ObservableCollection<ClsSkeslBC> Lessons { get { return _lessons; } set { _lessons = value; OnPropertyChanged("Lessons"); } }

        public string Searchtext
        {
            get { return _Searchtext; }
            set
            {
                // The filter runs before the notice, and the notice raised is for Lessons, not
                // Searchtext.
                _Searchtext = value; SearchList(_Searchtext); OnPropertyChanged("Lessons");
            }
        }

        public int SelectedIndex { get { return selectedIndex; } set { if(selectedIndex==value)return; selectedIndex = value; OnPropertyChanged("SelectedIndex"); } }

        public BookItem SelectedItem
        {
            get { return selectedItem; }
            // Null and the current item are ignored. Clearing Searchtext first puts the previous
            // category's backup list back into Lessons until the new fetch replaces it.
            set { if (selectedItem == value|| value == null) return;  selectedItem = value; Searchtext = ""; LessonList(value.MyProperty1); }
        }

        public ObservableCollection<BookItem> ListBook
        {
            get
            {
                return _listBook;
            }
            set { _listBook = value; }
        }

        public VMBCList()
        {
            Initiate();
           
        }


     
        /// <summary>
        /// Task.Delay(1) lets the constructor return before the fetch. The constructor discards the
        /// returned Task, so failures here are not observed.
        /// </summary>
        async Task Initiate()
        {
            wait = true;
            await Task.Delay(1);
            var httpcall = new ClsHttpCallA<ObservableCollection<BookItem >>();

            // A null response becomes an empty collection so that Count and the loop below still
            // work.
            ListBook = await httpcall.CallHttp("SkeslBccAuth/listCategory", "", "", "") ?? new ObservableCollection<BookItem>();
            // This assignment starts LessonList for the first category through the SelectedItem
            // setter.
            if (ListBook.Count > 0) SelectedItem = ListBook[0];
           OnPropertyChanged("ListBook");
            wait = false;
            this.ListBookNew.Clear();
            foreach (var item in ListBook)
            {
                // Every tab gets Id 0, so only _Description, the category name, tells them apart.
                ListBookNew.Add(new ZalvaZo.Portable.Component.ClsTabView() { Id = 0, _Description = item.MyProperty1 });
            }
            OnPropertyChanged("ListBookNew");
            DefaultSelectedIndex = 0;

        }
        /// <summary>
        /// Example: picking "A" and then "B" sets _lastbook to "B". When A's answer arrives, "A" !=
        /// "B", so it is dropped both inside the task and after it, and wait stays on until B's
        /// call clears it.
        /// </summary>
        public async void LessonList(string thisbook)
        {
            wait = true;
            _lastbook = thisbook;
            var httpcall = new ClsHttpCallA<ObservableCollection<ClsSkeslBC>>();
            await Task.Delay(10);
            await Task.Run(async() => {
                var ResultCall = await httpcall.CallHttp("SkeslBccAuth/ListThisCategory/"+thisbook,"","","");
                if (thisbook != _lastbook) return;
                Lessons = ResultCall;
            });
            if (thisbook != _lastbook) return;
            // backuplist and Lessons now refer to the same collection. Filtering builds new
            // collections, so the backup stays whole.
            backuplist = Lessons;
            OnPropertyChanged("Lessons");
            OnPropertyChanged("Searchtext");
            wait = false;
        }
        void SearchList(string str)
        {
            // Null leaves Lessons as it is, and "" restores the full list. Other text filters, but
            // only once a list has loaded.
            if (str == null) return;
            if (string.IsNullOrEmpty(str))
            {
                Lessons = backuplist; 
            }
            else if (backuplist != null)
            {
                // Wait() blocks the caller until the filter finishes, so Lessons is already set
                // when the Searchtext setter returns.
                Task.Run(() => {
                    // Titles are lowered with the invariant culture and the query with the current
                    // one; "meet" matches "Meeting Clients".
                    var listSort = new ObservableCollection<ClsSkeslBC>(backuplist.Where(itm => itm.Title.ToLowerInvariant().Contains(str.ToString().ToLower())).ToList());
                    Lessons = new ObservableCollection<ClsSkeslBC>(listSort);
                    OnPropertyChanged("Lessons");
                }).Wait();
            }
            OnPropertyChanged("SearchList");
        }
        async void NavigateDetail(int _id)
        {
            // The detail page gets a copied list of the lessons now shown, which may be filtered.
            var dtl=new BCDetail(_id);
            dtl.Lessons = this.Lessons.ToList();
            // The push runs on the main thread through the navigation stack of MainPage.
            Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(async () =>
            {
                await Microsoft.Maui.Controls.Application.Current.MainPage.Navigation.PushAsync(dtl);
            });
        }
    }
}
