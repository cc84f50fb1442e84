/*
 * View model for one novel's chapter reader. The constructor that takes a book id starts LoadIt,
 * which fetches every chapter of that book over HTTP, stores them in ListChapter, selects the
 * first chapter and mirrors each chapter into a ClsTabView entry in ListBookNew. Choosing a
 * chapter through SelectedItem, or a tab through ListBookSelectCommand, passes that chapter's
 * content through ClsUtil.SetFontSizeAndTheme into webviewString. The wait flag is true while
 * LoadIt runs.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using ZalvaZo.Portable.Component;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.UIModels;
using ZalvaZo.Portable.Utility;
namespace ZalvaZo.Portable.Reading.EnglishNovelBooks;

public class VmEnglishNovelBooksDetail : VmBaseClass
{

    public int _DefaultSelectedIndex;

    public VmEnglishNovelBooksDetail(int bookid)
    {
        // LoadIt is async void and is not awaited, so the constructor returns before the chapters
        // arrive.
        LoadIt(bookid);
    }
	public VmEnglishNovelBooksDetail(){}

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

	private ObservableCollection<ClsTabView> _listBookNew  = new ObservableCollection<ClsTabView> ();
	public ObservableCollection<ClsTabView> ListBookNew {
		get { return _listBookNew; }
		set { _listBookNew = value; }
	}


	public ICommand ListBookSelectCommand {
		get {
			// parameters[0] must be a ClsTabView; its MyContent becomes the page text.
			return new Command<object[]>(new Action<object[]>(parameters => {
				var ss = parameters[0] as ClsTabView;
				var ee = parameters[1];
				_webviewString = ClsUtil.SetFontSizeAndTheme (ss.MyContent);
				OnPropertyChanged("webviewString");
				}
			));
		}
	}

	private bool _wait;
	public bool wait {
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

	public ICommand ItemTapCommand { get; set; }

	private string _webviewString = string.Empty;
    public string webviewString
    {
        get
        {
			return _webviewString;
		}
        set
        {
			_webviewString = value;
			OnPropertyChanged("webviewString");
		}
    }
    private ObservableCollection<Chapter> _listChapter;
    public ObservableCollection<Chapter> ListChapter
    {
        get { return _listChapter; }
        set
        {
            _listChapter = value;
            OnPropertyChanged("ListChapter"); // עדכון UI
        }
    }

    private int selectedIndex;
    public int SelectedIndex
    {
        get => selectedIndex;
        set
        {
            // Raises the notification only when the index actually changes.
            if (selectedIndex != value)
            {
                selectedIndex = value;
                OnPropertyChanged("SelectedIndex");
            }
        }
    }

    private Chapter selectedItem;
    public Chapter SelectedItem
    {
        get => selectedItem;
        set
        {
            selectedItem = value;
			// Writes the backing field and raises webviewString itself, so every assignment
			// refreshes the page, even one that repeats the current chapter.
			_webviewString = ClsUtil.SetFontSizeAndTheme (value.Content);
			OnPropertyChanged("webviewString");
			
        }
    }

	private async void LoadIt(int bookid)
	{
		wait = true;

		var ch = new ClsHttpCallA<ObservableCollection<Chapter>>();
		// The HTTP call and the ListChapter assignment run on a thread-pool thread, and the code
		// after the await runs only once the list is stored.
		await Task.Run(async () => {
			var data  = await ch.CallHttp($"EnglishNovelBooksAuth/ListChapterAll/{bookid}", "", "", "");
			ListChapter = data;
		});


		// אם רוצים לבחור פרק ראשון
		if (ListChapter.Count > 0)
		{
			SelectedItem = ListChapter[0];
		}
		OnPropertyChanged(nameof(ListChapter));
		OnPropertyChanged("webviewString");
		OnPropertyChanged(nameof(SelectedItem));
		// Cleared first so a repeated load does not duplicate tabs; each chapter becomes one tab,
		// with Name as _Description and Content as MyContent.
		ListBookNew.Clear();
		foreach (var c in ListChapter) {
			ListBookNew.Add (new ClsTabView { Id = c.Id, _Description = c.Name, MyContent = c.Content}); 
		}
		OnPropertyChanged("ListBookNew");
		// For example, three chapters give three tabs, and index 0 points at the first tab, which
		// matches the SelectedItem chosen above.
		DefaultSelectedIndex = 0;
		wait = false;
	}
}
