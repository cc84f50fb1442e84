/*
 * Two view models drive the step-to-understanding listening screens. VMSTAList loads the
 * categories from staauth/listcategory, turns each category's booklevel into a tab, and loads that
 * category's lessons whenever the selected category or tab changes. VMStaDetail loads one lesson
 * by id, then steps to the next or previous lesson using the id and book level kept from the last
 * response. Both set IsWaiting to true before each request and back to false afterwards. sttu2
 * only holds lesson fields.
 */
using ZalvaZo.Portable.CommonClass;
using ZalvaZo.Portable.Component;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.UIModels;
using ZalvaZo.Portable.Utility;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.Controls;

namespace ZalvaZo.Portable.LIstening.StepToUnderstanding
{
    public class sttu2
    {
        public int LessonId { get; set; }
        public string booklevel { get; set; }
        public string Text { get; set; }
        public string UnitName { get; set; }
        public string Mp3File { get; set; }
        public string image { get; set; }
    }


    /// <summary>
    /// Shows one lesson. _CurrentId and _CurrenBookLevel are overwritten from each non-null
    /// response, and Next and Prev send them, so navigation continues from the last lesson loaded.
    /// </summary>
    public class VMStaDetail : VmBaseClass
    {
        private ClsSteptoUndrestanding _thiscontent;

        public int _CurrentId;
        public string _CurrenBookLevel;

        private int _GridRowIdicatorSize = 1;
        private bool _wait;

        private string _mp3Component;
        private string _lesson;
        private string _text = "";
        private string _mp3;
        public ICommand NextTapCommand { get; set; }
        public ICommand PrevTapCommand { get; set; }
        public ICss Css1 { get; }

        /// <summary>
        /// Starts loading the given lesson without awaiting it, so the constructor returns before
        /// the content arrives and the properties fill in later.
        /// </summary>
        public VMStaDetail(int id)
        {
            Css1 = ServiceHelper.GetService<ICss>();

            NextTapCommand = new Command(Next);
            PrevTapCommand = new Command(Prev);

            _CurrentId = id;
            LoadThis(id, "findthis");
        }
        public VMStaDetail()
        {
            Css1 = ServiceHelper.GetService<ICss>();

            NextTapCommand = new Command(Next);
            PrevTapCommand = new Command(Prev);
        }
        public bool IsWaiting
        {
            get
            {
                return _wait;
            }
            set
            {
                _wait = value;
                // Ties the indicator row height to the waiting state: 40 while a request runs and
                // 1 otherwise, and the height change raises its own notification.
                if (_wait)
                {
                    GridRowIdicatorSize = 40;
                }
                else
                {
                    GridRowIdicatorSize = 1;
                }

                OnPropertyChanged("IsWaiting");
            }
        }
        public int GridRowIdicatorSize
        {
            get
            {
                return _GridRowIdicatorSize;
            }
            set
            {
                _GridRowIdicatorSize = value;
                OnPropertyChanged("GridRowIdicatorSize");
            }
        }

        public string mp3Component
        {
            get
            {
                return _mp3Component;
            }
            set
            {
                _mp3Component = value;
                OnPropertyChanged("mp3Component");
            }
        }
        public string lesson
        {
            get
            {
                return _lesson;
            }
            set
            {
                _lesson = value;
                OnPropertyChanged("lesson");
            }
        }
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
                OnPropertyChanged("Text");
            }
        }
        public string Mp3Source
        {
            get
            {
                return _mp3;
            }
            set
            {
                _mp3 = value;
                OnPropertyChanged("Mp3Source");
            }
        }
        public ClsSteptoUndrestanding ThisContent
        {
            get
            {
                return _thiscontent;
            }
            set
            {
                _thiscontent = value;
                // Raises the notification named Text. The other display properties are set
                // separately in LoadThis.
                OnPropertyChanged("Text");
            }
        }
        /// <summary>
        /// async void fits the Command delegate. It passes the kept id and book level to LoadThis
        /// with FindPrev, as Next does with FindNext.
        /// </summary>
        public async void Prev()
        {
            await LoadThis(_CurrentId, "FindPrev", _CurrenBookLevel);


        }

        public async void Next()
        {
            await LoadThis(_CurrentId, "FindNext", _CurrenBookLevel);

        }
        /// <summary>
        /// Builds the request path from the action, the id and the optional book level. For
        /// example, (12, "FindNext", "L2") gives StaAuth/FindNext/12/L2, while the constructor's
        /// call with 12 gives StaAuth/findthis/12.
        /// </summary>
        async Task LoadThis(int id, string NextPrev = "findthis", string booklevel = null)
        {
            IsWaiting = true;
            // Returns control to the caller for at least a millisecond after IsWaiting is set,
            // before the request is made.
            await Task.Delay(1);

            ClsHttpCallA<ClsSteptoUndrestanding> ch = new ClsHttpCallA<ClsSteptoUndrestanding>();

            string uri = "StaAuth/" + NextPrev + "/" + id.ToString();
            if (!string.IsNullOrEmpty(booklevel))
            {
                uri = uri + "/" + booklevel;
            }


            ThisContent = await ch.CallHttp(uri);
            // A null response leaves the kept id and book level, lesson, Text and Mp3Source as
            // they were, and only clears the waiting state.
            if (ThisContent == null)
            {
                IsWaiting = false;
                return;
            }
            _CurrentId = ThisContent.id;
            _CurrenBookLevel = ThisContent.booklevel;

            lesson = ThisContent.UnitName;

            var bootstrap = Css1.GetAllBootStrap(true);

            var thistext = ThisContent.text;

            var textresult = "";
            // The lesson image goes first as a centred block at most 400px wide, and the lesson
            // text follows after a line break.
            textresult += "<img src=\"" + ThisContent.image + "\" style=\"width:100%;max-width:400px;margin-left:auto;margin-right:auto;text-align:center;display:block;\">";
            textresult += "<br>" + thistext;

            Text = textresult;
            Mp3Source = ThisContent.mp3;
            // Replaces the plain HTML set above. The final Text is the GetAllBootStrap(true)
            // output from Css1, followed by the HTML passed through ClsUtil.SetFontSizeAndTheme.
            Text = bootstrap + ClsUtil.SetFontSizeAndTheme(textresult);
            IsWaiting = false;
        }

    }
    /// <summary>
    /// Lists the categories as tabs, along with the lessons of the chosen category. The same
    /// LessonList load runs from the SelectedItem setter and from ListBookSelectCommand.
    /// </summary>
    public class VMSTAList : VmBaseClass
    {
        public int _DefaultSelectedIndex;



        int selectedIndex;
        ClsCategory selectedItem;
        private bool _wait;
        private ObservableCollection< ClsSteptoUndrestanding> _lessons;
        private ObservableCollection<ClsCategory> _listBook;
        private ObservableCollection<ClsTabView> _listBookNew = new ObservableCollection<ClsTabView>();

        public int DefaultSelectedIndex
        {
            get
            {
                return _DefaultSelectedIndex;
            }
            set
            {
                _DefaultSelectedIndex = value;
                OnPropertyChanged("DefaultSelectedIndex");
            }
        }
        public ObservableCollection<ClsTabView> ListBookNew
        {
            get
            {
                return _listBookNew;
            }
            set
            {
                _listBookNew = value;
            }
        }
        public ICommand ListBookSelectCommand
        {
            get
            {
                // Expects an array whose first element is the tapped ClsTabView. Its _Description
                // holds the booklevel copied in Initiate, and that value becomes the category
                // requested.
                return new Command<object[]>((parameters) =>
                {
                    ClsTabView CurrentTabView = parameters[0] as ClsTabView;
                    object context = parameters[1];

                    LessonList(CurrentTabView._Description);
                });
            }
        }
        

        public VMSTAList()
        {
            // Runs without being awaited, so the lists fill in after construction has finished.
            Initiate();
        }

        private async Task Initiate()
        {
            IsWaiting = true;
            await Task.Delay(1);

            ClsHttpCallA<ObservableCollection<ClsCategory>> ch = new ClsHttpCallA<ObservableCollection<ClsCategory>>();
            ListBook = await ch.CallHttp("staauth/listcategory");
            if (ListBook == null)
            {
                IsWaiting = false;
                return;
            }
            // Selecting the first category here also starts its lesson load through the
            // SelectedItem setter. An empty list selects nothing and leaves Lessons unset.
            if (ListBook.Count > 0)
            {
                SelectedItem = ListBook[0];
            }
            OnPropertyChanged("ListBook");

            // Rebuilds the tabs in ListBook order, one per category, each with Id 0 and the
            // booklevel as its description, so tab index 0 matches DefaultSelectedIndex and the
            // category already selected.
            ListBookNew.Clear();
            foreach (ClsCategory item in ListBook)
            {
                ListBookNew.Add(new ClsTabView { Id = 0, _Description = item.booklevel });
            }
            OnPropertyChanged("ListBookNew");
            DefaultSelectedIndex = 0;
            IsWaiting = false;
        }




        public bool IsWaiting
        {
            get
            {
                return _wait;
            }
            set
            {
                _wait = value;
                OnPropertyChanged("IsWaiting");
            }
        }
        public ObservableCollection<ClsSteptoUndrestanding> Lessons
        {
            get
            {
                return _lessons;
            }
            set
            {
                _lessons = value;
                OnPropertyChanged("Lessons");
            }
        }

        public ICommand ItemTapCommand { get; set; }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (selectedIndex != value)
                {
                    selectedIndex = value;
                    OnPropertyChanged("SelectedIndex");
                }
            }
        }
        public ClsCategory SelectedItem
        {
            get { return selectedItem; }
            set
            {
                // Setting a different category starts a lesson load for its booklevel. Assigning
                // the same instance again does nothing.
                if (selectedItem != value)
                {
                    selectedItem = value;
                    LessonList(value.booklevel);
                }
            }
        }

        public ObservableCollection<ClsCategory> ListBook
        {
            get
            {
                return _listBook;
            }
            set
            {
                _listBook = value;
            }
        }

        /// <summary>
        /// For booklevel L2 the request is staauth/ListThisCategory/L2. Lessons takes whatever
        /// comes back, including null, and IsWaiting is cleared afterwards.
        /// </summary>
        public async void LessonList(string thisbook)
        {
            IsWaiting = true;
            ClsHttpCallA<ObservableCollection<ClsSteptoUndrestanding>> ch = new ClsHttpCallA<ObservableCollection<ClsSteptoUndrestanding>>();
            await Task.Delay(10);
            Lessons = await ch.CallHttp("staauth/ListThisCategory/" + thisbook);
            OnPropertyChanged("Lessons");
            IsWaiting = false;
        }
    }

}
