/*
 * View models for menu pages: each holds a bindable list of page entries, and picking an entry
 * opens a detail page on the main thread. VMMenuGeneral reads a comma-separated entry name whose
 * first letter picks the item type. It fetches that chapter over HTTP, wraps the items in
 * VmChapterGeneral and pushes a ChapterGeneral page. VMMenuGeneral2 opens a LessonList for entries
 * marked as step 2. VmMenuGrammar only fills a fixed catalogue. In the first two classes, the wait
 * flag is raised while a load or push is in progress.
 */
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.NewSpeakingListening;
using ZalvaZo.Portable.Vocabulary;
using ZalvaZo.Portable.Vocabulary.NewVocabAll;
using Microsoft.Maui.Platform;
using Newtonsoft.Json;
using System.Collections.ObjectModel;


namespace ZalvaZo.Portable.UIModels;
public class VMMenuGeneral : VmBaseClass
{
    /// <summary>
    /// Base address that LoadChapter and LoadChapter2 put in front of "g/b"; only the two-argument
    /// constructor sets it, so the parameterless one leaves it null.
    /// </summary>
    string ThisChapterArea;
    bool _wait;
    /// <summary>
    /// Busy flag; raising the property change lets the view show progress while chapters load.
    /// </summary>
    public bool wait
    {
        get => _wait;
        set { _wait = value; OnPropertyChanged("wait"); }
    }
    public VMMenuGeneral() { }
    public VMMenuGeneral(ObservableCollection<ClsPageIndex> thislist, string _ThisChapterApi) 
    { ListPages = thislist; ThisChapterArea = _ThisChapterApi; }
    
    ObservableCollection<ClsPageIndex> _listPages;
    public ObservableCollection<ClsPageIndex> ListPages
    {
        get => _listPages;
        set { _listPages = value; OnPropertyChanged("ListPages"); }
    }
    ClsPageIndex _ItemSelected;
    public ClsPageIndex ItemSelected
    {
        get => _ItemSelected;
        // Selection is consumed at once: after navigation is dispatched, the field is reset to
        // null and the change raised, so tapping the same entry again fires again.
        set
        {
            _ItemSelected = value;
            if (value != null)
            {
                // NavigateDetail only posts work to the main thread, so Wait returns once that
                // work is queued, not when the page is open.
                Task.Run(() => {
                    NavigateDetail(_ItemSelected._Name);
                }).Wait();
            }
            _ItemSelected = null;
            OnPropertyChanged("ItemSelected");
        }
    }
    private async void NavigateDetail(string current)
    {
        
        // The name is expected as "prefix,g,b"; for example "R,3,7" loads ThisChapterArea + "3/7".
        // A name with fewer than three parts throws inside the posted try block, which clears
        // wait.
        string[] splt = current.Split(',');
        // Both tests are separate ifs, but a name cannot start with both R and L/S, so at most one
        // branch runs.
        if (current.StartsWith("R"))
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    wait = true;
                    ObservableCollection<ClsNewStoriesDtl> thislist = await LoadChapter(splt[1], splt[2]);
                    ChapterGeneral _mch = new ChapterGeneral();
                    // A freshly created page has no parent, so only the count matters; an empty
                    // result opens nothing.
                    if (_mch.Parent == null && thislist.Count >= 1)
                    {
                        // Stories items use the "NewStoriesAuth/FindThis/" route, and the first
                        // item's BookName is passed in, which is why at least one item is
                        // required.
                        VmChapterGeneral<ClsNewStoriesDtl> mpp = new VmChapterGeneral<ClsNewStoriesDtl>(thislist, "NewStoriesAuth/FindThis/", thislist[0].BookName, false);
                        _mch.BindingContext = mpp;
                   
                        if (_mch.Parent == null)
                        {
                            await Application.Current.MainPage.Navigation.PushAsync(_mch);
                        }
                    }
                    wait = false;
                }
                catch (Exception)
                {
                    // A failed load or push opens nothing and clears the busy flag.
                    wait = false;
                }
            });
        }

        if (current.StartsWith("L") || current.StartsWith("S"))
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    wait = true;
                    // Yielding once lets the wait change be processed before the page is built.
                    await Task.Delay(1);
                    ChapterGeneral MchGeneral_6 = new ChapterGeneral();
                    if (MchGeneral_6.Parent == null)
                    {
                        // Same URL shape as the R branch, but the items deserialize as ClsNewDtl
                        // and the page uses the "NewLSAuth/FindThis/" route.
                        ObservableCollection<ClsNewDtl> thisList = await LoadChapter2(splt[1], splt[2]);

                        if (thisList.Count >= 1)
                        {
                            VmChapterGeneral<ClsNewDtl> mpp = new VmChapterGeneral<ClsNewDtl>(thisList, "NewLSAuth/FindThis/", thisList[0].BookName, false);
                            MchGeneral_6.BindingContext = mpp;
                        
                            if (MchGeneral_6.Parent == null)
                            {
                                await Application.Current.MainPage.Navigation.PushAsync(MchGeneral_6);
                            }
                        }
                    }
                    wait = false;
                }
                catch (Exception)
                {
                    // A failed load or push opens nothing and clears the busy flag.
                    wait = false;
                }
            });
        }
    }
    
    /// <summary>
    /// Fetches ThisChapterArea + g + "/" + b and returns the deserialized stories. It clears wait
    /// when the fetch ends, before the caller pushes the page, and the caller clears it again
    /// afterwards.
    /// </summary>
    async Task<ObservableCollection<ClsNewStoriesDtl>> LoadChapter(string g, string b)
    {
        wait = true;
        await Task.Delay(1);
        ObservableCollection<ClsNewStoriesDtl> m = new ObservableCollection<ClsNewStoriesDtl>();
        ZalvaZo.Portable.FetchBusiness.ClsHttpCallA<ObservableCollection<ClsNewStoriesDtl>> mp = new ZalvaZo.Portable.FetchBusiness.ClsHttpCallA<ObservableCollection<ClsNewStoriesDtl>>();
        // The HTTP call is awaited, so the UI thread stays free while it runs; the result replaces
        // the empty collection when it arrives.
        m = await mp.CallHttp(ThisChapterArea + g + "/" + b, "", "", "");
        wait = false;
        return m;
    }
    /// <summary>
    /// Same request as LoadChapter, but the result is typed as ClsNewDtl for the L and S entries.
    /// </summary>
    async Task<ObservableCollection<ClsNewDtl>> LoadChapter2(string g, string b)
    {
        wait = true;
        await Task.Delay(1);
        ObservableCollection<ClsNewDtl> m = new ObservableCollection<ClsNewDtl>();
        ZalvaZo.Portable.FetchBusiness.ClsHttpCallA<ObservableCollection<ClsNewDtl>> mp = new ZalvaZo.Portable.FetchBusiness.ClsHttpCallA<ObservableCollection<ClsNewDtl>>();
            m = await mp.CallHttp(ThisChapterArea + g + "/" + b, "", "", "");

        wait = false;
        return m;
    }
    

    

    

}



/// <summary>
/// Menu whose entries open a lesson list directly from the entry's ids rather than from a fetched
/// chapter.
/// </summary>
public class VMMenuGeneral2 : VmBaseClass
{
    bool _wait;
    public bool wait
    {
        get => _wait;
        set { _wait = value; OnPropertyChanged("wait"); }
    }
    public VMMenuGeneral2() { }
    public VMMenuGeneral2(ObservableCollection<ClsPageIndex> thislist, string _ThisChapterApi)
    { ListPages = thislist; }
    ObservableCollection<ClsPageIndex> _listPages;
    public ObservableCollection<ClsPageIndex> ListPages
    {
        get => _listPages;
        set { _listPages = value; OnPropertyChanged("ListPages"); }
    }
    ClsPageIndex _ItemSelected;
    public ClsPageIndex ItemSelected
    {
        get => _ItemSelected;
        set
        {
            _ItemSelected = value;
            if (value != null)
            {
                // Awaiting NavigateDetail still ends as soon as its UI work is posted, because the
                // push happens later on the main thread.
                Task.Run(async () => {
                    await NavigateDetail(_ItemSelected);
                }).Wait();
            }
            _ItemSelected = null;
            OnPropertyChanged("ItemSelected");
        }
    }
    public VMMenuGeneral2(ObservableCollection<ClsPageIndex> _L) { ListPages = _L; }

    private async Task NavigateDetail(ClsPageIndex current)
    {
        // While wait is true, further selections are ignored rather than queued.
        if (wait)
        {
            return;
        }
        // Only entries with _NextStep equal to 2 navigate; any other value does nothing.
        if (current._NextStep == 2)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                wait = true;
                await Task.Delay(1);
                LessonList m = new LessonList();
                // _MainId holds two comma-separated ids; "12,4" gives VMLessonList("12", "4"), and
                // the entry's description becomes Ttitle_.
                string[] _idesBNb = (current._MainId).Split(',');
                VMLessonList mp = new VMLessonList((_idesBNb[0]), (_idesBNb[1]));
                mp.Ttitle_=current._Description;
                m.BindingContext = mp;

                await Application.Current.MainPage.Navigation.PushAsync(m);
                wait = false;
                await Task.Delay(1);
            });
        }
    }
}



/// <summary>
/// Static grammar catalogue: five entries named "1" to "5", each with a description and image file;
/// it has no selection handling.
/// </summary>
class VmMenuGrammar : VmBaseClass
{
    ObservableCollection<ClsPageIndex> _listPages;
    public ObservableCollection<ClsPageIndex> ListPages
    {
        get => _listPages;
        set { _listPages = value; OnPropertyChanged("ListPages"); }
    }
    public VmMenuGrammar()
    {
        ListPages = new ObservableCollection<ClsPageIndex>();
        ListPages.Add(new ClsPageIndex() 
        { _Name = "1", _Description = "Common Mistakes in English", _Img = "imgCommomMistakes.jpg" });

        ListPages.Add(new ClsPageIndex()
        { _Name = "2", _Description = "Practical English Usage", _Img = "imgPracticalEnglishUsage.jpg" });

        ListPages.Add(new ClsPageIndex()
        { _Name = "3", _Description = "English usage", _Img = "imgCobuildEnglishUsage.jpg" });

        ListPages.Add(new ClsPageIndex()
        { _Name = "4", _Description = "Collins Cobuild Grammar", _Img = "imgCollinsCobuildGrammar.jpg" });

        ListPages.Add(new ClsPageIndex()
        { _Name = "5", _Description = "Voa EveryDay Grammar TV", _Img = "imgEverydayGrammar.jpg" });


        // Reassigning through the setter raises the ListPages change again now that all five
        // entries are in place.
        ListPages = ListPages;
        OnPropertyChanged("ListPages");

    }
}
