/*
 * Two view models for reading books. VmBooksList loads the book list and keeps that collection so
 * it can filter by name as the search text changes. Selecting a book fetches its chapters and
 * pushes a ChapterGeneral page bound to a VmChapterGeneral. VmBooksDtl takes a book id, fetches
 * its chapters, fills the tab list and selects the first chapter. That chapter's text and audio
 * are then fetched into the HTML string webviewString. Both models set wait while their requests
 * run.
 */
using System;
using Microsoft.Maui.Controls;
using System.Reflection.Emit;
using System.ComponentModel;
using System.Collections.ObjectModel;
using Microsoft.Maui;
using System.Web;
using System.Diagnostics.Contracts;
using ZalvaZo.Portable.Utility;
using ZalvaZo.Portable.Component;
using ZalvaZo.Portable.UIModels;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using System.Windows.Input;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.CommonClass;

namespace ZalvaZo.Portable.Reading.Books
{
    /// <summary>
    /// LoadIt and loadit2 are async void, so the constructor and setters start them without
    /// waiting, and progress shows only through wait and property-change events.
    /// </summary>
    public class VmBooksDtl : VmBaseClass
    {
        private ObservableCollection<Component.ClsTabView> _listBookNew = new ObservableCollection<Component.ClsTabView>();

        public int _DefaultSelectedIndex;
        public int DefaultSelectedIndex
        {
            get { return _DefaultSelectedIndex; }
            set
            {
                _DefaultSelectedIndex = value;
                OnPropertyChanged("DefaultSelectedIndex");
            }
        }

        public ObservableCollection<ClsTabView> ListBookNew
        {
            get { return _listBookNew; }
            set { _listBookNew = value; }
        }

        /// <summary>
        /// A new Command is built on every read. The first element of its parameter array must be
        /// the tapped ClsTabView, whose Id is the chapter row id passed to loadit2.
        /// </summary>
        public ICommand ListBookSelectCommand
        {
            get
            {
                return new Command<object[]>(
                   (parameters) =>
                   {
                       var item = parameters[0] as ClsTabView;
                       var page = parameters[1];
                       loadit2(item.Id);

                   });
            }
        }

        public ICss Css1 { get; set; }

        private bool _wait;
        public bool wait
        {
            get { return _wait; }
            set
            {
                _wait = value;
                OnPropertyChanged("wait");
            }
        }

        public ICommand ItemTapCommand { get; set; }


        private string _webviewString = string.Empty;
        public string webviewString
        {
            get { return _webviewString; }
            set
            {
                _webviewString = value;
                OnPropertyChanged("webviewString");
            }
        }

        /// <summary>
        /// Returns before the chapters arrive, because LoadIt is not awaited.
        /// </summary>
        public VmBooksDtl(int bookid)
        {
            LoadIt(bookid);
        }

        public VmBooksDtl()
        {
        }

        /// <summary>
        /// Fetches every chapter of the book and selects the first one once the request ends, which
        /// starts loadit2. It then rebuilds ListBookNew with one tab per chapter, in the order the
        /// server sent them.
        /// </summary>
        async void LoadIt(int bookid)
        {
            wait = true;
            ClsHttpCallA<ObservableCollection<Books>> ch = new ClsHttpCallA<ObservableCollection<Books>>();


            await Task.Run(async () =>
            {
                var allcomment = await ch.CallHttp("BooksAuth/ListChapterAll/" + bookid, "", "", "");
                // A null reply becomes an empty collection, so the Count check and loop below
                // still run.
                ListChapter = allcomment ?? new ObservableCollection<Books>();
            });

            // Only a non-empty list selects a chapter. With no chapters, SelectedItem stays null
            // and no chapter text is fetched.
            if (ListChapter.Count > 0)
            {
                SelectedItem = ListChapter[0];
            }

            OnPropertyChanged("ListChapter");
            OnPropertyChanged("webviewString");
            OnPropertyChanged("SelectedItem");


            // Cleared before refilling so the tabs mirror ListChapter exactly. For example, three
            // chapters give three tabs whose Ids are their rowids, in the same order.
            ListBookNew.Clear();

            foreach (Books item in ListChapter)
            {
                ListBookNew.Add(new ClsTabView() { Id = item.rowid, _Description = item.chapter_text });
            }

            OnPropertyChanged("ListBookNew");
            // Points the tabs at the first one, matching the chapter selected above.
            DefaultSelectedIndex = 0;

            wait = false;
        }

        ObservableCollection<Books> _listChapter = new ObservableCollection<Books>();
        public ObservableCollection<Books> ListChapter
        {
            get { return _listChapter; }
            set
            {
                _listChapter = value;
                OnPropertyChanged("ListChapter");
            }
        }

        private int selectedIndex;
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

        private Books selectedItem;
        public Books SelectedItem
        {
            get => selectedItem;
            // Assigning a chapter starts loadit2 for its rowid without waiting. The webviewString
            // notification below therefore fires before the new text is ready, and loadit2 raises
            // it again when done.
            set
            {
                selectedItem = value;
                loadit2(value.rowid);
                OnPropertyChanged("webviewString");
            }
        }

        /// <summary>
        /// Fetches one chapter by row id and builds webviewString. It takes the head text from
        /// Css1.GetAllBootStrap(true) and appends, through ClsUtil.SetFontSizeAndTheme with false,
        /// the chapter text, three line breaks and the markup ClsUtil.MakeMp3View makes from the
        /// chapter's audio link.
        /// </summary>
        private async void loadit2(int rowid)
        {
            wait = true;
            ClsHttpCallA<Books> ch = new ClsHttpCallA<Books>();
            // This local hides the SelectedItem property, so the fetched chapter only feeds the
            // HTML and does not replace the current selection.
            Books SelectedItem = new Books();

            await Task.Run(async () =>
            {
                SelectedItem = await ch.CallHttp("BooksAuth/findthis/" + rowid, "", "", "");

            });

            // ICss is obtained through ServiceHelper on every load and stored in Css1.
            Css1 = ServiceHelper.GetService<ICss>();
            var head = Css1.GetAllBootStrap(true);

            webviewString = head +
                ClsUtil.SetFontSizeAndTheme(SelectedItem.chapter_text + "<br><br><br>" +
                                            ClsUtil.MakeMp3View(SelectedItem.chapter_link_audio, ""),
                                            false);

            OnPropertyChanged("webviewString");

            wait = false;
        }
    }

    /// <summary>
    /// Book list with a name search; choosing a book opens its chapters on a new page.
    /// </summary>
    public class VmBooksList : VmBaseClass
    {
        private bool _wait;
        public bool wait
        {
            get { return _wait; }
            set
            {
                _wait = value;
                OnPropertyChanged("wait");
            }
        }

        public VmBooksList()
        {
            LoadList();
        }

        private ObservableCollection<Books> _lessons;
        public ObservableCollection<Books> Lessons
        {
            get { return _lessons; }
            set
            {
                _lessons = value;
                OnPropertyChanged("Lessons");
            }
        }

        private ObservableCollection<Books> backuplist;


        Books _ItemSelected;
        public Books ItemSelected
        {
            get { return _ItemSelected; }
            // Selection works as a one-shot trigger: a non-null value opens the book, then the
            // field is reset to null and the change raised, so the same book can be chosen again.
            set
            {
                _ItemSelected = value;
                if (value != null)
                    NavigateDetail(_ItemSelected.book_id_book, _ItemSelected.book_name);

                _ItemSelected = null;
                OnPropertyChanged("ItemSelected");
            }

        }

        private string _Ttitle_;
        public string Ttitle_
        {
            get { return _Ttitle_; }
            set
            {
                _Ttitle_ = value;
                OnPropertyChanged("Ttitle_");
            }
        }


        public ICommand ItemTapCommand { get; set; }

        string _Searchtext;
        public string Searchtext
        {
            get { return _Searchtext; }
            // Each change filters Lessons at once through SearchList.
            set
            {
                _Searchtext = value;
                SearchList(_Searchtext);
                OnPropertyChanged("Lessons");
            }
        }

        /// <summary>
        /// Keeps the books in backuplist whose name contains str. Book names are lowered
        /// invariantly and the text with the current culture, so "HAR" matches a book named
        /// "Harbor". Null text does nothing.
        /// </summary>
        void SearchList(string str)
        {

            if (str == null)
                return;

            // Empty text restores the full list. Non-empty text that arrives before LoadList has
            // stored backuplist leaves Lessons unchanged.
            if (string.IsNullOrEmpty(str))
            {
                Lessons = backuplist;
            }
            else if (backuplist != null)
            {
                // The filter runs on a pool thread, but Wait blocks the caller until it ends, so
                // Lessons is already replaced when SearchList returns.
                Task.Run(() =>
                {
                    var li = new ObservableCollection<Books>(
                        backuplist.Where(itm => itm.book_name.ToLowerInvariant().Contains(str.ToString().ToLower())).ToList());
                    Lessons = new ObservableCollection<Books>(li);
                    OnPropertyChanged("Lessons");

                }).Wait();
            }

            OnPropertyChanged("Lessons");
        }


        /// <summary>
        /// Called from the constructor without awaiting. It shows an empty list while the request
        /// runs, then keeps the reply in both Lessons and backuplist.
        /// </summary>
        async void LoadList()
        {
            wait = true;

            Lessons = new ObservableCollection<Books>();

            ClsHttpCallA<ObservableCollection<Books>> ch = new ClsHttpCallA<ObservableCollection<Books>>();
            Lessons = await ch.CallHttp("BooksAuth/List", "", "", "");

            OnPropertyChanged("Lessons");


            // backuplist refers to the same collection as Lessons. Searches later assign new
            // collections to Lessons and leave this one whole for the empty-search reset.
            backuplist = Lessons;

            OnPropertyChanged("Lessons");


            wait = false;
        }

        /// <summary>
        /// Returns at once while wait is set, so a second choice during loading or navigation is
        /// ignored. Otherwise it fetches the book's chapters and pushes a ChapterGeneral page onto
        /// the main page's navigation stack.
        /// </summary>
        async void NavigateDetail(int book_id_book, string bookname = "")
        {
            if (wait)
                return;
            wait = true;
            ClsHttpCallA<ObservableCollection<Books>> ch = new ClsHttpCallA<ObservableCollection<Books>>();

            var pageList = await ch.CallHttp("BooksAuth/ListChapterAll/" + book_id_book, "", "", "");

            ChapterGeneral pg = new ChapterGeneral();
            // Gets the chapter list, the same BooksAuth/findthis/ route that loadit2 uses for one
            // chapter, the book name and false.
            VmChapterGeneral<Books> vmgeneral = new VmChapterGeneral<Books>(pageList, "BooksAuth/findthis/", bookname, false);
            pg.BindingContext = vmgeneral;
            await Application.Current.MainPage.Navigation.PushAsync(pg);

            wait = false;
        }
    }
}
