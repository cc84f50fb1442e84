/*
 * Backs the ebook list screen: it downloads every book with its level, shows them as one list and
 * as six lists split by level, filters them by search text, and opens a chapter page for a tapped
 * book. ListPages is the list on screen, listPagesBackup keeps the full download, and
 * UpdateAllSections rebuilds the six level lists from ListPages after each load or search. The
 * wait flag is raised around each load, search and navigation.
 */
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.UIModels;
using System.Collections.ObjectModel;

namespace ZalvaZo.Portable.Reading.EbookReader
{
    public class VmEbookReaderMain: VmBaseClass
    {
        public VmEbookReaderMain()
        {
            // InitiateAll is async void and its first await yields, so the constructor returns at
            // once and the lists fill in later through change notifications.
            InitiateAll();
        }
		private bool _wait;
		
        /// <summary>
        /// The full result of the last download; searches filter this collection, so clearing the
        /// text can restore every book.
        /// </summary>
        private ObservableCollection<ClsPageIndex> listPagesBackup;
        public ObservableCollection<ClsPageIndex> ListPages1 { get; set; }=new ObservableCollection<ClsPageIndex>();
        public ObservableCollection<ClsPageIndex> ListPages2 { get; set; } = new ObservableCollection<ClsPageIndex>();
        public ObservableCollection<ClsPageIndex> ListPages3 { get; set; } = new ObservableCollection<ClsPageIndex>();
        public ObservableCollection<ClsPageIndex> ListPages4 { get; set; } = new ObservableCollection<ClsPageIndex>();
        public ObservableCollection<ClsPageIndex> ListPages5 { get; set; } = new ObservableCollection<ClsPageIndex>();
        public ObservableCollection<ClsPageIndex> ListPages6 { get; set; } = new ObservableCollection<ClsPageIndex>();
        private string _Searchtext = "";
        public string Searchtext
        {
            get
            {
                return _Searchtext;
            }
            set
            {
                if(_Searchtext!=value)
                {
                    _Searchtext = value;
                    // Runs only when the text actually changes, so setting the same value again
                    // does not filter again.
                    SearchList(_Searchtext);
                }
                
            }
        }
        async void SearchList(string searchtext)
        {
            await Task.Delay(1);
            this.wait = true;
            if (string.IsNullOrEmpty(searchtext))
            {
                ListPages = listPagesBackup;
            }
            else if (listPagesBackup != null)
            {
                   // Filters the full list after lowering both the description and the search
                   // text, so the match ignores case; Wait blocks until the filter is done so the
                   // count check below sees the new list.
                   Task.Run(() =>
                    {
                        var tmp= new ObservableCollection<ClsPageIndex>(this.listPagesBackup.Where(itm =>
                    itm._Description.ToLowerInvariant().Contains(searchtext.ToString().ToLower())).ToList());
                    ListPages = new ObservableCollection<ClsPageIndex>(tmp);                        
                    }).Wait();
            }
            if(ListPages != null) {
                // A search with no matches falls back to the full list, so typing "zzz" when no
                // title contains it shows every book instead of an empty screen.
                if (ListPages.Count == 0)
                { ListPages = listPagesBackup;}
            }            
            UpdateAllSections();
            this.wait = false;
            await Task.Delay(1);
        }
        public async void InitiateAll()
        {            
            await Task.Delay(1);
            this.wait = true;

            var networkAccess = Microsoft.Maui.Networking.Connectivity.NetworkAccess;

            // Without internet access the download is skipped and ListPages stays as it was, which
            // is null on the first load.
            bool hasInternet = networkAccess == Microsoft.Maui.Networking.NetworkAccess.Internet;

            if (hasInternet)
            {
                ClsGeneralReturn<List<ClsEbookReader>> lsrtn = new ClsGeneralReturn<List<ClsEbookReader>>();
                var cnt = new ClsHttpCallA<string>();
                var a = await cnt.CallHttp("EbookReader/ListAllBooksWithLevel", "", "", "");
                lsrtn = lsrtn.MakeClass(a);
                // A null parse result stops the load early and clears wait.
                if (lsrtn == null) { 
                this.wait = false;
                return;
                }
               var ls= lsrtn.ThisReturnObject;
                if (ListPages==null)
                { ListPages = new ObservableCollection<ClsPageIndex>(); }
                ListPages.Clear();
                foreach (var itm in ls)
                {
                    // _Extra carries the book level as text, which UpdateAllSections compares with
                    // "1" to "6".
                    ListPages.Add(new ClsPageIndex()
                    {
                        ThisId = itm.id,
                        _Name = itm.BookName,
                        _Img = itm.ImageAddress,
                        _Description = itm.BookName,
                        _Extra=itm.booklevel.ToString()                        
                    });
                }
                // The backup refers to the same collection as ListPages; searches assign new
                // collections to ListPages, so this one stays the full list.
                listPagesBackup = ListPages;
                UpdateAllSections();


            }
            this.wait = false;
       await Task.Delay(1);
        }
        void UpdateAllSections()
        {
            if (ListPages != null)
            {
                // Each section holds the shown books whose level text is exactly "1" through "6",
                // so a book at any other level appears only in ListPages. New collections are
                // assigned, which is why the notifications below are raised.
                ListPages1 = new ObservableCollection<ClsPageIndex>(this.ListPages.Where(itm =>
                                   itm._Extra == "1").ToList());
                ListPages2 = new ObservableCollection<ClsPageIndex>(this.ListPages.Where(itm =>
                                  itm._Extra == "2").ToList());
                ListPages3 = new ObservableCollection<ClsPageIndex>(this.ListPages.Where(itm =>
                                   itm._Extra == "3").ToList());
                ListPages4 = new ObservableCollection<ClsPageIndex>(this.ListPages.Where(itm =>
                                   itm._Extra == "4").ToList());
                ListPages5 = new ObservableCollection<ClsPageIndex>(this.ListPages.Where(itm =>
                                   itm._Extra == "5").ToList());
                ListPages6 = new ObservableCollection<ClsPageIndex>(this.ListPages.Where(itm =>
                                  itm._Extra == "6").ToList());
                OnPropertyChanged("ListPages1");
                OnPropertyChanged("ListPages2");
                OnPropertyChanged("ListPages3");
                OnPropertyChanged("ListPages4");
                OnPropertyChanged("ListPages5");
                OnPropertyChanged("ListPages6");
                
            }
        }
        public bool wait
        {
            get
            {
                return _wait;
            }
            set
            {
                _wait = value;
                // Raises a change notification on every set so bindings follow the busy state.
                this.OnPropertyChanged("wait");
            }
        }
        ObservableCollection<ClsPageIndex> _listPages;
        public ObservableCollection<ClsPageIndex> ListPages
        {
            get
            {
                return _listPages;
            }
            set
            {
                _listPages = value;
                OnPropertyChanged("ListPages");
            }
        }
        ClsPageIndex _ItemSelected;
        public ClsPageIndex ItemSelected
        {
            get
            {
                return _ItemSelected;
            }
            set
            {
                _ItemSelected = value;
                // Navigation runs only for a real item; the selection is then reset to null and
                // announced, so the list shows nothing selected and tapping the same book again
                // fires the setter again.
                if(value != null) { 
                    NavigateDetail(_ItemSelected);
                
                }
                _ItemSelected = null;
                OnPropertyChanged("ItemSelected");
            }
        }
        async void NavigateDetail(ClsPageIndex itemSelected)
        {
            // Ignores taps while a load, search or earlier navigation holds wait, which keeps two
            // chapter pages from being pushed at once.
            if (wait) { return; }
            this.wait= true;
            ClsGeneralReturn<ObservableCollection<ClsEbookReaderDetail>> lsrtn = new ClsGeneralReturn<ObservableCollection<ClsEbookReaderDetail>>();
            var cnt = new ClsHttpCallA<string>();
            // Chapters are requested by ThisId, which InitiateAll copied from the downloaded book
            // id.
            var a= await cnt.CallHttp("EbookReader/ListChapterAll/"+ itemSelected.ThisId.ToString(), "", "", "");
      lsrtn = lsrtn.MakeClass(a);
            var ls = lsrtn.ThisReturnObject;
            ChapterGeneral chp = new ChapterGeneral();
            VmChapterGeneral<ClsEbookReaderDetail> vm = new VmChapterGeneral<ClsEbookReaderDetail>(ls,
                "EbookReader/findthis/", itemSelected._Description,false);
            // Audio is turned off for this page; wait is cleared only after the push completes.
            vm.EnableAudio = false;
            chp.BindingContext = vm;
            await Microsoft.Maui.Controls.Application.Current.MainPage.Navigation.PushAsync(chp);
            this.wait = false;
        }
        
    }
}
