/*
 * Generic list view model for the chapters of one section, holding items derived from
 * GeneralDetail. It keeps the full list in backuplist and exposes a filtered view in ListPages.
 * Search text narrows ListPages by matching against each item's GChapter. Selecting an item opens
 * one of two reused detail pages, audio or video depending on IsVideo. That page gets a view model
 * built from the item's GId, the ApiDetail string and a copy of the currently shown list.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.GeneralDictionary;
using ZalvaZo.Portable.LogIn;
using ZalvaZo.Portable.TestSection;
using ZalvaZo.Portable.Utility;
using ZalvaZo.Portable.Setting;
using ZalvaZo.Portable.Leitner;
using ZalvaZo.Portable.Type1;

namespace ZalvaZo.Portable.UIModels;

internal class VmChapterGeneral<T> : VmBaseClass where T : GeneralDetail 
{
    private bool _wait;

    public bool wait
    {
        get => _wait;
        set
        {
            _wait = value;
            OnPropertyChanged("wait");
        }
     }

    /// <summary>
    /// Copied into the audio detail view model as AudioEnabled. The video path does not use it.
    /// </summary>
    public bool EnableAudio { get; set; } = true;

    private ObservableCollection<T> _listPages;
    /// <summary>
    /// Unfiltered source for search. Every filter starts from it, so shortening the search text
    /// widens the results again.
    /// </summary>
    private ObservableCollection<T> backuplist;
    /// <summary>
    /// One page instance per kind is reused, and each navigation only replaces its BindingContext.
    /// </summary>
    private PgType1Detail dtlVoice = new();
    private PgType1DetailVideo dtlvideo = new();
    public string ApiDetail;

    public VmChapterGeneral()
    {
    }

    /// <summary>
    /// Every assignment refilters ListPages right away.
    /// </summary>
    public string Searchtext
    {
        get => _Searchtext;
        set
        {
            _Searchtext = value;
            SearchList(_Searchtext);
            OnPropertyChanged("ListPages");
        }
    }

    public VmChapterGeneral(
        ObservableCollection<T> _listPages1,
        string _ThisApiDtls,
        string Ttle,
        bool _IsVideo = false)
    {
        ApiDetail = _ThisApiDtls;
        ListPages = _listPages1;
        // Both fields start as the same collection, so ListPages is the full list until a search
        // replaces it.
        backuplist = _listPages1;
        _Title = Ttle;
        IsVideo = _IsVideo;
     }

    public ObservableCollection<T> ListPages
    {
        get => _listPages;
        set
        {
            _listPages = value;
            OnPropertyChanged("ListPages");
        }
    }

    private string _Searchtext;
 
   private string __Title;

    public string _Title
    {
        get => __Title;
        set
        {
            __Title = value;
            OnPropertyChanged("_Title");
        }
    }

    public bool IsVideo { get; set; }

    private T _ItemSelected;
    /// <summary>
    /// Behaves like the main menu selection: it starts navigation for a non-null item, then resets
    /// to default so the same row can be chosen again.
    /// </summary>
    public T ItemSelected
    {
        get => _ItemSelected;
        set
        {
            _ItemSelected = value;
            if (value != null)
            {
                NavigateDetail(_ItemSelected.GId);
            }

            _ItemSelected = default;
            OnPropertyChanged("ItemSelected");
        }
    }

    private async void NavigateDetail(int idrow)
    {
        if (wait)
        {
            return;
        }

        wait = true;
        await Task.Delay(1);
        if (!IsVideo)
        {
            // Pushes only when the reused page has no Parent, meaning it is not already shown. A
            // second push of the same instance is skipped.
            if (dtlVoice.Parent == null)
            {
                // Lessons is a snapshot of ListPages, so after a search the detail page sees only
                // the filtered items.
                dtlVoice.BindingContext = new VMPgType1Detail<T>(idrow, ApiDetail)
                {
                    Lessons = new List<T>(ListPages),
                    AudioEnabled = EnableAudio
                };
                if (dtlVoice.Parent == null)
                {
                    await Application.Current.MainPage.Navigation.PushAsync(dtlVoice);
                }
            }
        }
        else
        {
            if (dtlvideo.Parent == null)
            {
                dtlvideo.BindingContext = new VMPgType1DetailVideo<T>(idrow, ApiDetail) { Lessons = new List<T>(ListPages) };
                if (dtlvideo.Parent == null)
                {
                    await Application.Current.MainPage.Navigation.PushAsync(dtlvideo);
                }
            }
         }

        wait = false;
    }

 
    private void SearchList(string str)
    {
        // null leaves the list untouched, while an empty string restores the full list.
        if (str == null)
        {
            return;
        }

        if (string.IsNullOrEmpty(str))
        {
            ListPages = backuplist;
        }
        else
        {
            // Runs the filter on a worker thread and blocks on Wait, so the setter returns only
            // once ListPages is replaced. The match is a case-insensitive substring test, so "ch
            // 2" matches a GChapter of "Ch 2 Basics".
            Task.Run(() =>
                     {
                         var result =
                             new ObservableCollection<T>(backuplist.Where(itm =>
                                                                              itm.GChapter.ToLowerInvariant()
                                                                                  .Contains(str.ToString()
                                                                                      .ToLower()))
                                                                   .ToList());
                         ListPages = new ObservableCollection<T>(result);
                         OnPropertyChanged("ListPages");
                     }).Wait();
        }

        OnPropertyChanged("SearchList");
    }
}
