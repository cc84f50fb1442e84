/*
 * View model for the novel list page. The constructor starts LoadList, which fetches the book list
 * over HTTP, shows it in ListPages and keeps that same list in backuplist. Searchtext filters
 * backuplist into ListPages by a case-insensitive match on the name, and empty text restores the
 * full list. Setting ItemSelected to a book opens that book's detail page.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.UIModels;
namespace ZalvaZo.Portable.Reading.EnglishNovelBooks;

class VmEnglishNovelBooksList:VmBaseClass
{
	
	public VmEnglishNovelBooksList()
	{
		LoadList();
	}
	


	private ReadingBook _ItemSelected;
	public ReadingBook ItemSelected {
		get
		{
			return _ItemSelected;
		}
		set
		{
			_ItemSelected = value;
			if (value != null)
			{
				NavigateDetail(_ItemSelected.id); 	
			}

			// Clearing the value right after navigating and raising the change removes the list's
			// highlight, so tapping the same book again reaches this setter once more.
			_ItemSelected = null;
			OnPropertyChanged("ItemSelected");
		}
	}

	public ICommand ItemTapCommand { get; set; }

	private string _Ttitle_;
	public string Ttitle_
	{
		get
		{
			return _Ttitle_;
		}
		set
		{
			_Ttitle_ = value;
			OnPropertyChanged("Ttitle_");
		}
	}

	private bool _wait;
	public bool wait
	{
		get
		{
			return _wait;
		}
		set
		{
			_wait = value;
			OnPropertyChanged("wait");
		}
	}

	private string _Searchtext;
	public string Searchtext
	{
		get
		{
			return _Searchtext;
		}
		set
		{
			_Searchtext = value;
			SearchList(_Searchtext);
			OnPropertyChanged("ListPages");
		}
	}
	
	private ObservableCollection<ReadingBook> _listPages;
    public ObservableCollection<ReadingBook> ListPages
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
    private ObservableCollection<ReadingBook> backuplist;
    private void SearchList(string str)
    {
	    // A null query changes nothing, while an empty string restores the full list; for example,
	    // "" shows backuplist, and "dick" keeps only names containing it.
	    if (str == null)
	    {
		    return;
	    }

	    if (string.IsNullOrEmpty(str))
	    {
		    ListPages = backuplist;
	    }
	    else if (backuplist != null)
	    {
		    Task.Run(() => {
		    // Name and query are both lowercased, so "Dick" matches "moby DICK"; Wait() blocks
		    // until ListPages holds the filtered list.
		    var  LS = new ObservableCollection<ReadingBook>(backuplist.Where(itm => itm.Name.ToLowerInvariant().Contains(str.ToString().ToLower())).ToList());
		    ListPages = new ObservableCollection<ReadingBook>(LS);
		    OnPropertyChanged("ListPages");
		    }).Wait();
	    }
	    OnPropertyChanged("ListPages");
	    OnPropertyChanged("SearchList");
    }

    public async void LoadList() {
	    wait = true;
	    // An empty list is shown first, so the view has a collection to bind while the request
	    // runs.
	    ListPages = new ObservableCollection<ReadingBook> ();
	    ClsHttpCallA<ObservableCollection<ReadingBook>> ch = new ClsHttpCallA<ObservableCollection<ReadingBook>>();
	    await Task.Run(async () => {
		    var w = await ch.CallHttp($"EnglishNovelBooksAuth/list", "", "", "");
		    ListPages = w;
	    });
	    
	    OnPropertyChanged("ListPages");
	    // Keeps the loaded list as the unfiltered source for later searches; a search before the
	    // load ends leaves the list as it is.
	    backuplist = ListPages;
	    OnPropertyChanged("ListPages");
	    wait = false;
    }
    

	private void NavigateDetail(int _id)
	{
		// The page is created and pushed on the main thread because navigation changes the UI.
		MainThread.BeginInvokeOnMainThread(async () => {
			var _cha = new EnglishNovelBooksDetail(_id);
			await Application.Current.MainPage.Navigation.PushAsync(_cha);
		});
	}
	
	
}
