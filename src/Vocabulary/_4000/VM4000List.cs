/*
 * View model for a lesson list split into six numbered books. Picking a book, through the combo
 * box item or the tab command, calls LessonList, which fetches that book's lessons over HTTP,
 * publishes them as Lessons and keeps an unfiltered copy in backuplist. Setting Searchtext filters
 * that copy by unit name, and an empty text restores it. Selecting a lesson pushes a detail page
 * that receives the lessons currently shown.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ZalvaZo.Portable.Component;

using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.UIModels;
 
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using ZalvaZo.Portable.CommonClass;
using Command = Microsoft.Maui.Controls.Command;


namespace ZalvaZo.Portable.Vocabulary._4000
{
    public class VM4000List : VmBaseClass
    {
     public int _DefaultSelectedIndex ;
       public int DefaultSelectedIndex
        {
            get{return _DefaultSelectedIndex;}
            set
            {

                _DefaultSelectedIndex = value;
                OnPropertyChanged("DefaultSelectedIndex");


            }
        }

        private ObservableCollection<ClsTabView> _listBookNew= new ObservableCollection<ClsTabView>();
        public ObservableCollection<ClsTabView> ListBookNew
        {
            get { return _listBookNew; }
            set { _listBookNew = value; }
        }

        public ICommand ListBookSelectCommand
        {
            get
            {
                // The command expects an array of at least two elements. The Id of the first
                // element, a ClsTabView, picks the book, and the second element is read but not
                // used.
                return new Command<object[]>((parameters =>
                {
                    var current = parameters[0] as ClsTabView;
                    _ = parameters[1];
                    LessonList(current.Id);





                }
                ));
            }
        }

        private int selectedIndex;
        private BookItem _CmbSelecteditem;

        bool _wait = false;
        // The book asked for last; an answer for an earlier book that comes after it is dropped.
        int _lastbook;

        private ObservableCollection<Cls4000Main> backuplist;
        private ObservableCollection<Cls4000Main> _lessons;


        public bool IsWaiting
        {
            get { return _wait; }
            set
            {
                _wait = value;
                OnPropertyChanged("IsWaiting");
            }
        }
      
        private string _Searchtext;


        public ObservableCollection<Cls4000Main> Lessons
        {
            get { return _lessons; }
            set
            {
                _lessons = value;
                OnPropertyChanged("Lessons");
            }
        }
        public ICommand ItemTapCommand { get; set; }
        public string Searchtext
        {
            get { return _Searchtext; }
            set
            {

                _Searchtext = value;

                // The filter finishes before the setter goes on, so Lessons already holds the
                // filtered or restored list when the change is raised.
                SearchList(_Searchtext);

                OnPropertyChanged("Lessons");



            }
        }
        public int SelectedIndex
        {
            get => selectedIndex;
            set
            {
                if (selectedIndex != value)
                {
                    selectedIndex = value;
                    OnPropertyChanged("SelectedIndex");
                }
            }
        }


        public BookItem CmbSelecteditem
        {
            get => _CmbSelecteditem;
            set
            {
                if (_CmbSelecteditem != value)
                {
                    _CmbSelecteditem = value;
                    // An empty text makes SearchList put backuplist back into Lessons. Until the
                    // fetch below completes, that is the previous book's full list.
                    Searchtext = "";

                    LessonList(value.MyPropertyId);


                }

            }
        }


        Cls4000Main _ItemSelected;
        public Cls4000Main ItemSelected
        {
            get { return _ItemSelected; }
            set
            {
                _ItemSelected = value;
                if (value != null)
                {
                    NavigateDetail(_ItemSelected.id);
                }
                // The field is cleared right after navigating, so choosing the same lesson again
                // still reaches the setter with a new value.
                _ItemSelected = null;

                OnPropertyChanged("ItemSelected");
            }
        }

        private ObservableCollection<BookItem> _listBook;

        public ObservableCollection<BookItem> ListBook
        {
            get { return _listBook; }
            set { _listBook = value; }
        }


        public VM4000List()
        {
            ListBook = new ObservableCollection<BookItem>();

            // The books get ids 1 to 6, and each id becomes the last segment of the request path
            // in LessonList.
            for (int i = 1; i <= 6; i++)
            {
                BookItem cls = new BookItem() { MyPropertyId = i, MyProperty1 = "Book " + i.ToString() };
                ListBook.Add(cls);
            }

            if (ListBook.Count > 0)
            {
                // Assigning through the property, not the field, starts the first fetch for book 1
                // from the constructor.
                CmbSelecteditem = ListBook[0];
            }
            OnPropertyChanged("ListBook");

            ListBookNew.Clear();

            foreach (var item in ListBook)
            {
                // The tab list mirrors ListBook, and each tab's Id carries the book id that the
                // tab command passes to LessonList.
                ListBookNew.Add(new ClsTabView() { Id = item.MyPropertyId, _Description = item.MyProperty1 });
            }

            OnPropertyChanged("ListBookNew");

            DefaultSelectedIndex = 0;

            IsWaiting = false;
        }



        /// <summary>
        /// The method is async void, so callers cannot await it. It returns to them at the first
        /// await, and IsWaiting stays true until the latest request finishes.
        /// </summary>
        public async void LessonList(int thisbook)
        {
            IsWaiting = true;
            _lastbook = thisbook;






            ClsHttpCallA<ObservableCollection<Cls4000Main>> ch = new ClsHttpCallA<ObservableCollection<Cls4000Main>>();

            // The brief delay hands control back to the caller before the HTTP call is set up.
            await Task.Delay(1);

            await Task.Run(async () =>
            {



                var values = await ch.CallHttp("_4000Auth/_4000Main/" + thisbook.ToString(), "", "", "");

                // If book 1 is asked for and then book 2, and book 1's answer arrives last,
                // thisbook is 1 and _lastbook is 2, so that answer is dropped.
                if (thisbook != _lastbook) return;
                Lessons = values;



            });

            // A newer request may have started after Lessons was set. In that case, backuplist and
            // IsWaiting are left for that newer call to settle.
            if (thisbook != _lastbook) return;
            backuplist = Lessons;
            OnPropertyChanged("Lessons");
            OnPropertyChanged("Searchtext");

            OnPropertyChanged("LessonList");
            IsWaiting = false;





        }

        void SearchList(string str)
        {
            // Null leaves Lessons unchanged, while an empty string restores the full list.
            if (str == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(str))
            {
                Lessons = backuplist;
            }
            else if (backuplist != null)
            {
                // The filter runs on a pool thread, but Wait blocks the caller until it ends. Both
                // sides are lowercased, so "unit" matches "Unit 3".
                Task.Run(() =>
                {


                    var newitems = new ObservableCollection<Cls4000Main>(backuplist.Where(
                        itm => itm.UnitName.ToLowerInvariant().Contains(str.ToString().ToLower()))
                     .ToList());

                    Lessons = new ObservableCollection<Cls4000Main>(newitems);

                    OnPropertyChanged("Lessons");


                }).Wait();
            }
            OnPropertyChanged("SearchList");
        }

        void NavigateDetail(int _id)
        {
            // The page is built and pushed on the main thread. This method returns before the
            // navigation finishes.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                LessonDetailPage book = new LessonDetailPage();

                LessonDetailViewModel viewmodel = new LessonDetailViewModel(_id);

                // The detail view model receives a separate list of the lessons shown at this
                // moment, which may be filtered, along with the chosen id.
                viewmodel.Lessons = Lessons.ToList();


                book.BindingContext = viewmodel;

                await Application.Current.MainPage.Navigation.PushAsync(book, true);

            });

        }
    }
}
