/*
 * Loads the lessons of one group and book from the server into ListPages and keeps the unfiltered
 * result in backuplist, which search text filters against. Picking a lesson builds a VocabList
 * page bound to a VmVocabList for that lesson and pushes it on the main page's navigation stack.
 * IsWaiting works as a busy flag: LoadList holds it during the download, and NavigateDetail does
 * nothing while it is set.
 */
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.UIModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Microsoft.Maui.ApplicationModel;

namespace ZalvaZo.Portable.Vocabulary.NewVocabAll
{
    internal class VMLessonList : VmBaseClass
    {


        private ClsNewVocabLesson _ItemSelected;
        /// <summary>
        /// Works as a tap trigger, not a stored selection: a non-null value starts navigation, then
        /// the field is cleared and notified so the same lesson can be picked again. NavigateDetail
        /// is not awaited, so the clear happens while the page is still being built.
        /// </summary>
        public ClsNewVocabLesson ItemSelected
        {
            get { return _ItemSelected; }
            set
            {
                _ItemSelected = value;
                if (value != null)
                {
                    NavigateDetail(_ItemSelected);
                }
                _ItemSelected = null;
                OnPropertyChanged("ItemSelected");
            }
        }
        public ICommand ItemTapCommand { get; set; }




        private string _Ttitle_;
        public string Ttitle_
        {
            get { return _Ttitle_; }
            set { _Ttitle_ = value; OnPropertyChanged("Ttitle_"); }
        }



        private bool _wait;
        public bool IsWaiting
        {
            get { return _wait; }
            set
            {
                _wait = value; 
                // The field changes at once, but the notification is queued to the main thread, so
                // the setter can be called from background code.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    OnPropertyChanged("IsWaiting"); 

                });
            }
        }


        private string _Searchtext;
        public string Searchtext
        {
            get { return _Searchtext; }
            set
            {
                _Searchtext = value; 
                // A null value leaves ListPages unchanged because SearchList returns early.
                SearchList(_Searchtext);
                OnPropertyChanged("ListPages");

            }
        }


        private ObservableCollection<ClsNewVocabLesson> _listPages;
        public ObservableCollection<ClsNewVocabLesson> ListPages
        {
            get { return _listPages; }
            set { _listPages = value;   OnPropertyChanged("ListPages"); }
        }

        void SearchList(string str)
        {
            if (str == null)
                return;

            // Empty text restores the full list. Non-empty text while backuplist is still null
            // leaves ListPages as it is.
            if (string.IsNullOrEmpty(str))
            {
                ListPages = backuplist;
            }
            else if (backuplist != null)
            {

                // Matching is a case-insensitive substring test on Lesson, e.g. "UN" is lowered to
                // "un" and keeps "Unit 3". Wait() blocks until the filtered copy is in ListPages,
                // and backuplist is never replaced, so each search starts from all lessons.
                Task.Run(() =>
                {
                    var templist = new ObservableCollection<ClsNewVocabLesson>((backuplist.Where(itm => itm.Lesson.ToLowerInvariant()
                    .Contains(str.ToString().ToLower())).ToList()));
                    ListPages = new ObservableCollection<ClsNewVocabLesson>(templist);
                    OnPropertyChanged("ListPages");
                }).Wait();
            }

            OnPropertyChanged("ListPages");
            OnPropertyChanged("SearchList");
        }
        public VMLessonList()
        {
        }

        public VMLessonList(string thisgroup, string thisbook)
        {
            LoadList(thisgroup, thisbook);
        }

        ObservableCollection<ClsNewVocabLesson> backuplist;
        public async void LoadList(string thisgroup, string thisbook)
        {
            IsWaiting = true;
            ListPages = new ObservableCollection<ClsNewVocabLesson>();

            ClsHttpCallA<ObservableCollection<ClsNewVocabLesson>> ch = new ClsHttpCallA<ObservableCollection<ClsNewVocabLesson>>();
          
            // The HTTP call runs on the thread pool and is awaited, so backuplist is only assigned
            // once the server result is in ListPages.
            await Task.Run(async () =>
            {
                ListPages = await ch.CallHttp(
              "NewVocabAllAuth/ListNewVocabLesson/" + thisgroup.ToString()
              + "/" + thisbook.ToString(), "", "", "");
            });
            // Filtering only assigns new collections to ListPages, so this shared reference stays
            // complete.
            backuplist = ListPages;
            OnPropertyChanged("ListPages");
            IsWaiting = false;
        }

        private async Task NavigateDetail(ClsNewVocabLesson current)
        {
            if (IsWaiting)
                return;
            IsWaiting = true;
            await Task.Delay(1);
            var nextpage = new VocabList();
            var temp = new VmVocabList(current.BookGroupId, current.BookId, current.Lessonid);
            // The title joins this title and the lesson name, e.g. "Book 1" and "Lesson 4" give
            // "Book 1 - Lesson 4".
            temp.Ttitle_ = Ttitle_ + " - " + current.Lesson;
            nextpage.BindingContext = temp;
           
            await Application.Current.MainPage.Navigation.PushAsync(nextpage);
            // The flag is cleared only after PushAsync completes, so taps during the push are
            // ignored by the check above.
            IsWaiting = false;
            await Task.Delay(1);
        }
    }
}
