/*
 * Main menu view model: it loads the whole menu list from the server, splits it by TypeMenue into
 * nine section collections, narrows it by search text, and opens a page when an item is tapped. A
 * tap runs ItemSelected, then NavigateDetail, then one section method picked by TypeMenue, which
 * picks a page by _Name. Some items first fetch a book or test list from the server and push it as
 * a submenu, and items flagged IsFromAllDb are handed to ClsAllGroup with a section key. The wait
 * flag is shared by all of these as both the busy state and the tap guard. Construction also
 * empties the MonkeyCache barrel and, after the menu loads, tries to log in with stored
 * credentials.
 */
using ZalvaZo.Portable.AllDb;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.LIstening.esl_bit;
using ZalvaZo.Portable.Listening.EnglisPod;
using ZalvaZo.Portable.Listening.BBC;
using ZalvaZo.Portable.Listening.EnglishAMinute;
using ZalvaZo.Portable.Listening.Eslr;
using ZalvaZo.Portable.Listening.TalkEnglish;
using ZalvaZo.Portable.Listening.EslpodCast;
using ZalvaZo.Portable.NewSpeakingListening;
using ZalvaZo.Portable.Radio;
using ZalvaZo.Portable.Reading.Books;
using ZalvaZo.Portable.Reading.EbookReader;
using ZalvaZo.Portable.Reading.EnglishNovelBooks;
using ZalvaZo.Portable.Reading.ShortStories;
using ZalvaZo.Portable.Type1;
using ZalvaZo.Portable.Utility;
using ZalvaZo.Portable.CommonClass;
using ZalvaZo.Portable.Writing;
using MonkeyCache.FileStore;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;
using ZalvaZo.Portable.Vocabulary.NewVocabAll;
using ZalvaZo.Portable.TestSection;
using ZalvaZo.Portable.Vocabulary.T504;
using ZalvaZo.Portable.Vocabulary._4000;
using ZalvaZo.Portable.Vocabulary.ConfusedWords;
using ZalvaZo.Portable.Vocabulary.VocabularyInUse;
using ZalvaZo.Portable.Grammar;
using ZalvaZo.Portable.Grammar.PracticalEnglishUsage;
using ZalvaZo.Portable.LIstening.RealListening;
using ZalvaZo.Portable.LIstening.StepToUnderstanding;
using ZalvaZo.Portable.LIstening.NewVoa;
using ZalvaZo.Portable.Listening.Ancedotes;
using ZalvaZo.Portable.BritishCouncil;
using ZalvaZo.Portable.Speaking.DailyConversation;
using ZalvaZo.Portable.Speaking.EnglishConversationPractice;
using ZalvaZo.Portable.Speaking.EnglishSpeakingPractice;
using ZalvaZo.Portable.Speaking.Ello;
using ZalvaZo.Portable.Speaking.EslFast;
using ZalvaZo.Portable.Speaking.SkeslBusinessConversationCourse;
namespace ZalvaZo.Portable.UIModels;

/// <summary>
/// Loading starts from the constructor and runs in the background, so ListPages and the section
/// lists stay null until the server answers, and stay null for good when there is no internet.
/// </summary>
public class VMMainMenuHorizental : VmBaseClass
{
    public ICommand GoToRadioCommand { get; set; }

    /// <summary>
    /// Backing field for wait. NavigateDetail reads it to block a second tap, and several section
    /// methods also set it.
    /// </summary>
    private bool _wait;

    /// <summary>
    /// Full menu as first loaded. SearchList always filters from this list and falls back to it, so
    /// narrowing the search never loses items.
    /// </summary>
    private ObservableCollection<ClsPageIndex> listPagesBackup { get; set; }

    /// <summary>
    /// Scratch list for the book submenus built by Listening and Reading. The same instance is
    /// cleared and refilled on each such tap and then passed to the new VMMenuGeneral.
    /// </summary>
    private ObservableCollection<ClsPageIndex> listPagesMnuG = new ObservableCollection<ClsPageIndex>();

    /// <summary>
    /// Backing field for ListPages, the list currently shown. At load it is the same instance as
    /// listPagesBackup, and each search after that replaces it with a new collection.
    /// </summary>
    ObservableCollection<ClsPageIndex> _listPages;

    /// <summary>
    /// InitiateAll is async void and yields at once on Task.Delay(1), so the constructor returns
    /// before any network work starts.
    /// </summary>
    public VMMainMenuHorizental()
    {
        InitiateAll();
    }

    /// <summary>
    /// Busy flag bound by the view. It also serves as the tap guard in NavigateDetail and is raised
    /// through onWaitModule by ClsAllGroup.
    /// </summary>
    public bool wait
    {
        get { return _wait; }
        set
        {
            _wait = value;
            OnPropertyChanged("wait");
        }
    }

    /// <summary>
    /// Setting it raises a change for the whole list, but the section lists below are refreshed
    /// only when UpdateAllSections runs.
    /// </summary>
    public ObservableCollection<ClsPageIndex> ListPages
    {
        get { return _listPages; }
        set
        {
            _listPages = value;
            OnPropertyChanged("ListPages");
        }
    }

    /// <summary>
    /// These nine lists are rebuilt as new collections by UpdateAllSections, one for each TypeMenue
    /// from 1 to 9. Their own setters raise no change, so UpdateAllSections raises one after each
    /// assignment.
    /// </summary>
    public ObservableCollection<ClsPageIndex> ListPagesListening { get; set; }
    public ObservableCollection<ClsPageIndex> ListPagesReading { get; set; }
    public ObservableCollection<ClsPageIndex> ListPagesSpeaking { get; set; }
    public ObservableCollection<ClsPageIndex> ListPagesVocabulary { get; set; }
    public ObservableCollection<ClsPageIndex> ListPagesGrammar    { get; set; }
    public ObservableCollection<ClsPageIndex> ListPagesWritting  { get; set; }
    public ObservableCollection<ClsPageIndex> ListPagesSeries { get; set; }
    public ObservableCollection<ClsPageIndex> ListPagesTest { get; set; }

    /// <summary>
    /// Holds the items with TypeMenue 9, which NavigateDetail sends to RadioPodcast.
    /// </summary>
    public ObservableCollection<ClsPageIndex> ListPagesRadioPodcast { get; set; }

    private ClsPageIndex _ItemSelected;
    /// <summary>
    /// Acts as a tap trigger, not as a stored selection. The setter starts navigation, then sets
    /// the value back to null and raises a change, so the view's selection is cleared.
    /// </summary>
    public ClsPageIndex ItemSelected
    {
        get { return _ItemSelected; }
        set
        {
            _ItemSelected = value;
            if (value != null)
            {
                // NavigateDetail is async void, so this call returns at its first await and the
                // setter goes on to reset the selection while the page is still loading.
                NavigateDetail(_ItemSelected);
            }
            _ItemSelected = null;
            OnPropertyChanged("ItemSelected");
        }
    }

    /// <summary>
    /// Only one navigation runs at a time: while wait is true, further taps are ignored. TypeMenue
    /// picks the section (1 listening, 2 reading, 3 speaking, 4 vocabulary, 5 grammar, 6 writing, 7
    /// series, 8 test, 9 radio). Any other value, or a load or push that throws, opens nothing but
    /// still clears wait.
    /// </summary>
    async void NavigateDetail(ClsPageIndex itemSelected)
    {
        // Several section methods set wait to false themselves before they return, so the guard
        // can open again before this method reaches its end.
        if (wait) return;
            wait = true;
        try
        {
            switch (itemSelected.TypeMenue)
            {
                case 1:
                    await Listening(itemSelected);
                    break;
                case 2:
                    await Reading(itemSelected);
                    break;
                case 3:
                    await Speaking(itemSelected);
                    break;
                case 4:
                    await Vocab(itemSelected);
                    break;
                case 5:
                    await Grammar(itemSelected);
                    break;
                case 6:
                    await Writting(itemSelected);
                    break;
                case 7:
                    await Series(itemSelected);
                    break;
                case 8:
                    await Test(itemSelected);
                    break;
                case 9:
                    await RadioPodcast(itemSelected);
                    break;
            }
        }
        catch (Exception)
        {
            // A failed load or push opens nothing, and the menu takes taps again.
        }
        wait = false;
    }

    /// <summary>
    /// Only _Name "1" (radio page) and "2" (podcast page) open anything. The busy flag is set
    /// around each push here as well as in NavigateDetail.
    /// </summary>
    private async Task RadioPodcast(ClsPageIndex current)
    {
        switch (current._Name)
        {
            case "1":
                wait = true;
                await App.Current.MainPage.Navigation.PushAsync(new Radio.Radio(),true);
                wait = false;
                break;
            case "2":
                wait = true;
                await App.Current.MainPage.Navigation.PushAsync(new Radio.RadioPodcast(), true);
                wait = false;
                break;
        }
    }

    /// <summary>
    /// Two independent checks follow the switch. A _Name starting with "L" opens a book submenu,
    /// and IsFromAllDb hands the item to ClsAllGroup. Numeric names from "1" to "14" push fixed
    /// pages. Cases 9 to 11 open the same list page with level 1, 2 or 3.
    /// </summary>
    private async Task Listening(ClsPageIndex current)
    {
        switch (current._Name)
        {
            case "1":
                await App.Current.MainPage.Navigation.PushAsync(new PgType1List("") { BindingContext = new VMPgType1List<ClsEsl_Bit>("Esl_bitAuth/List") { Ttitle_ = "Esl Listening Reading", ApiDetail = "Esl_bitAuth/findthis/" } });
                break;
            case "2":
                await App.Current.MainPage.Navigation.PushAsync(new STAList());
                break;
            case "3":
                await App.Current.MainPage.Navigation.PushAsync(new PgType1List("") { BindingContext = new VMPgType1List<ClsRealListening>("RealListeningauth/list") { Ttitle_ = "Real Listening", ApiDetail = "RealListeningauth/findthis/" } });
                break;
            case "4":
                await App.Current.MainPage.Navigation.PushAsync(new NvoaList());
                break;
            case "5":
                await App.Current.MainPage.Navigation.PushAsync(new BBCList());
                break;
            case "6":
                await App.Current.MainPage.Navigation.PushAsync(new PgType1List("EslrAuth/list") { BindingContext = new VMPgType1List<ClsEnglish_Listening_Speaking>("ESLRauth/list") { Ttitle_ = "Everyday English Listening", ApiDetail = "ESLRauth/findthis/" } });
                break;
            case "7":
                await App.Current.MainPage.Navigation.PushAsync(new EslPodCastList() { BindingContext = new VmEslPodCastList("EslPodCastAuth/list") { Ttitle_ = "EslPodcast", ApiDetail = "EslPodCastAuth/findthis/" } });
                break;
            case "8":
                await App.Current.MainPage.Navigation.PushAsync(new PgType1List("ListenAMinuteAuth/list") { BindingContext = new VMPgType1List<ListenAMinute>("ListenAMinuteAuth/list") { Ttitle_ = "English A Minute", ApiDetail = "ListenAMinuteAuth/findthis/" } });
                break;
            case "9":
                await App.Current.MainPage.Navigation.PushAsync(new TalkEnglishList(7, 1, "Basic English Listining"));
                break;
            case "10":
                await App.Current.MainPage.Navigation.PushAsync(new TalkEnglishList(7, 2, "Intermediate English Listining"));
                break;
            case "11":
                await App.Current.MainPage.Navigation.PushAsync(new TalkEnglishList(7, 3, "Advanced English Listining"));
                break;
            case "12":
                await App.Current.MainPage.Navigation.PushAsync(new AncedotesList());
                break;
            case "13":
                await App.Current.MainPage.Navigation.PushAsync(new PgType1List("") { BindingContext = new VMPgType1List<ClsBritishCouncilProfessional>("BBCAuth/BritishCouncil/ListAll") { Ttitle_ = "British Council Podcast", ApiDetail = "BBCAuth/BritishCouncil/findthis/" } });
                break;
            case "14":
                await App.Current.MainPage.Navigation.PushAsync(new EnglishPodList());
                break;
        }
        // Example: _Name "L12" passes "12" to LoadBooksListening, which requests
        // NewLSAuth/ListNewLSBook/12.
        if (current._Name.StartsWith("L"))
        {
            // If the call returns null, the foreach below throws. NavigateDetail catches that, so
            // nothing opens.
            List<ClsNewBook> books = await LoadBooksListening(current._Name.Substring(1));
            if (listPagesMnuG != null)
                listPagesMnuG.Clear();
            foreach (ClsNewBook dt in books)
            {
                // Each book becomes "L,<GroupId>,<Id>". For example, GroupId 3 and Id 7 give
                // "L,3,7", which VMMenuGeneral receives along with the NewLSAuth/ListNewLSDtl/
                // detail endpoint.
                listPagesMnuG.Add(new ClsPageIndex()
                {
                    _Name = "L," + dt.GroupId.ToString() + "," + dt.Id.ToString(),
                    _Img = dt.BookNamePicture,
                    _Description = dt.BookName,
                });
            }
            MenuGeneral windo1 = new MenuGeneral();

            if (windo1.Parent == null)
            {
                VMMenuGeneral vmGen = new VMMenuGeneral(listPagesMnuG, "NewLSAuth/ListNewLSDtl/");
                windo1.BindingContext = vmGen;
                // Unlike Reading, this push happens only when at least one book came back, so an
                // empty group opens no submenu.
                if (windo1.Parent == null && listPagesMnuG.Count > 0 && vmGen != null)
                    await App.Current.MainPage.Navigation.PushAsync(windo1);
            }
        }
        if (current.IsFromAllDb == true)
        {
            // The onWait callback lets ClsAllGroup switch this menu's busy flag while it loads.
            // The string "listenings" names the section it loads for.
            ClsAllGroup _cls = new ClsAllGroup();
            _cls.onWait = onWaitModule;
            await _cls.LoadAllDbGroupWithMenuOrList(current, "listenings");
        }
    }

    /// <summary>
    /// The HTTP call is awaited, so the UI thread stays free while it runs. The one-millisecond
    /// delays give the view a chance to show and hide the busy state set around it.
    /// </summary>
    public async Task<List<ClsNewBook>> LoadBooksListening(string Thisgroupid)
    {
        wait = true;
        await Task.Delay(1);
        // This empty list is replaced by whatever CallHttp returns. It is not a fallback.
        List<ClsNewBook> ListPages1 = new List<ClsNewBook>();

        ClsHttpCallA<List<ClsNewBook>> httpCall = new ClsHttpCallA<List<ClsNewBook>>();
        ListPages1 = await httpCall.CallHttp("NewLSAuth/ListNewLSBook/" + Thisgroupid, "", "", "");
        wait = false;
        await Task.Delay(1);
        return ListPages1;
    }


    /// <summary>
    /// Follows the same shape as Listening. Numeric names from "1" to "4" push fixed pages, a name
    /// starting with "R" opens a book submenu, and IsFromAllDb goes to ClsAllGroup with "readings".
    /// </summary>
    private async Task Reading(ClsPageIndex current)
    {
        switch (current._Name)
        {
            case "1":
                await App.Current.MainPage.Navigation.PushAsync(new EnglishNovelBooksList());
                break;
            case "2":
                await App.Current.MainPage.Navigation.PushAsync(new BooksList());
                break;
            case "3":
                var ssd = new PgType2List();
                // A two-level list. The first endpoint lists the categories and the second lists
                // the stories in a category. Audio is turned off for this list.
                var ssdd = new VMPgType2List<ClsShortStoriesDetail, ClsShortStoryCat>("ShortStoriesAuth/ListShortStoriesCat/", "ShortStoriesAuth/ListShortStoriesDetail/")
                { Ttitle_ = "Short Stories", ApiDetail = "ShortStoriesAuth/findthis/", AudioEnabled = false };
                

                ssd.BindingContext = ssdd;
                await App.Current.MainPage.Navigation.PushAsync(ssd);

                break;
            case "4":
                await App.Current.MainPage.Navigation.PushAsync(new EbookReaderMain());
                break;
        }
        if (current._Name.StartsWith("R"))
        {
            // Example: "R5" fetches NewStoriesAuth/ListNewStoriesBook/5. Each book becomes
            // "R,<GroupBooksId>,<Id>", such as "R,2,40".
            List<ClsNewStoriesBook> books = await LoadBooksReading(current._Name.Substring(1));
            if (listPagesMnuG != null)
                listPagesMnuG.Clear();
            foreach (ClsNewStoriesBook dt in books)
            {
                listPagesMnuG.Add(new ClsPageIndex()
                {
                    _Name = "R," + dt.GroupBooksId.ToString() + "," + dt.Id.ToString(),
                    _Img = dt.BookNamePicture,
                    _Description = dt.BookName,
                });
            }
            MenuGeneral windo1 = new MenuGeneral();
            VMMenuGeneral vmGen = new VMMenuGeneral(listPagesMnuG, "NewStoriesAuth/ListNewStoriesDtl/");
            windo1.BindingContext = vmGen;
            // This push has no count check, so an empty group still opens an empty submenu.
            await App.Current.MainPage.Navigation.PushAsync(windo1);
        }
        if (current.IsFromAllDb == true)
        {
            ClsAllGroup _cls = new ClsAllGroup();
           _cls.onWait = onWaitModule;
            await _cls.LoadAllDbGroupWithMenuOrList(current, "readings");
        }
    }

    /// <summary>
    /// Unlike LoadBooksListening, it does not touch wait. The busy state during this call comes
    /// only from NavigateDetail.
    /// </summary>
    public async Task<List<ClsNewStoriesBook>> LoadBooksReading(string Thisgroupid)
    {
        ClsHttpCallA<List<ClsNewStoriesBook>> httpCall = new ClsHttpCallA<List<ClsNewStoriesBook>>();
        return await httpCall.CallHttp("NewStoriesAuth/ListNewStoriesBook/" + Thisgroupid, "", "", "");
    }


    /// <summary>
    /// Numeric names from "1" to "12" each push one page, and the IsFromAllDb check runs after the
    /// switch. Cases 2, 3, 7 and 8 use the two-level category and detail view model. Cases 7 and 8
    /// put it on PgType3List instead of PgType2List.
    /// </summary>
    private async Task Speaking(ClsPageIndex current)
    {
        switch (current._Name)
        {
            case "1":
                await App.Current.MainPage.Navigation.PushAsync(new BCList());
                break;
            case "2":
                var chh = new PgType2List();
                var chh1 = new VMPgType2List<ClsEslFastConversations, ClsEslFastCategories1>("EslFastAuth/ListCategories1/", "EslFastAuth/ListEslFastConversations/")
                { Ttitle_ = "Esl Fast Learning", ApiDetail = "EslFastAuth/FindThis/" };
                chh.BindingContext = chh1;
                await App.Current.MainPage.Navigation.PushAsync(chh);
                break;
            case "3":
                var cr = new PgType2List();
                var cr1 = new VMPgType2List<ClsElloLessonDetail, BookItem>("EllloAuth/ListCategory/", "EllloAuth/ListThisCategory/")
                { Ttitle_ = "Natural English conversations", ApiDetail = "EllloAuth/findthis/" };

                cr.BindingContext = cr1;
                await App.Current.MainPage.Navigation.PushAsync(cr);
                break;
            case "4":
                var chh2 = new PgType1List();

                var chhh3 = new VMPgType1List<Conversation>("ConversationAuth/list")
                { Ttitle_ = "Daily Conversation", ApiDetail = "ConversationAuth/findthis/" };
                chh2.BindingContext = chhh3;

                await App.Current.MainPage.Navigation.PushAsync(chh2);
                break;
            case "5":
                var cht2 = new PgType1List();

                // The last path segment selects the package group. Cases 5, 6, 9, 10, 11 and 12
                // send groups 1 to 6 in that order.
                var vmTT = new VMPgType1List<ClsTalkEnglishDetail>("talkenglishmainAuth/ListAllThisPackageGroup/1")
                { Ttitle_ = "English Speak Basic", ApiDetail = "talkenglishmainAuth/findthis/" };
                cht2.BindingContext = vmTT;
                await App.Current.MainPage.Navigation.PushAsync(cht2);
                break;
            case "6":
                PgType1List ch2ww = new PgType1List();

                VMPgType1List<ClsTalkEnglishDetail> vmT1 = new VMPgType1List<ClsTalkEnglishDetail>("talkenglishmainAuth/ListAllThisPackageGroup/2")
                { Ttitle_ = "English Speak Basic", ApiDetail = "talkenglishmainAuth/findthis/" };
                ch2ww.BindingContext = vmT1;
                await App.Current.MainPage.Navigation.PushAsync(ch2ww);
                break;
            case "7":
                var chww = new PgType3List();
                var vmECP = new VMPgType2List<ClsECPLesson, BookItem>("ECPAuth/ListCategory/", "ECPAuth/ListThisCategory/")
                { Ttitle_ = "Daily Conversation Practice", ApiDetail = "ECPAuth/findthis/" };
                chww.BindingContext = vmECP;
                await App.Current.MainPage.Navigation.PushAsync(chww);
                break;
            case "8":
                PgType3List pageESP = new PgType3List();
                VMPgType2List<ClsESPLesson, BookItem> vm1ESP = new VMPgType2List<ClsESPLesson, BookItem>("ESPAuth/ListCategory/", "ESPAuth/ListThisCategory/")
                { Ttitle_ = "English Speaking Practice", ApiDetail = "ESPAuth/findthis/" };
                pageESP.BindingContext = vm1ESP;
                await App.Current.MainPage.Navigation.PushAsync(pageESP);
                break;
            case "9":
                var chww1 = new PgType1List();
                var vmBusiness = new VMPgType1List<ClsTalkEnglishDetail>("talkenglishmainAuth/ListAllThisPackageGroup/3")
                { Ttitle_ = "Business English Speaking", ApiDetail = "talkenglishmainAuth/findthis/" };
                chww1.BindingContext = vmBusiness;
                await App.Current.MainPage.Navigation.PushAsync(chww1);
                break;
            case "10":
                var chww2 = new PgType1List();
                var vmInterview = new VMPgType1List<ClsTalkEnglishDetail>("talkenglishmainAuth/ListAllThisPackageGroup/4")
                { Ttitle_ = "Job Interview", ApiDetail = "talkenglishmainAuth/findthis/" };
                chww2.BindingContext = vmInterview;
                await App.Current.MainPage.Navigation.PushAsync(chww2);
                break;
            case "11":
                var chww4 = new PgType1List();
                var vmTravel = new VMPgType1List<ClsTalkEnglishDetail>("talkenglishmainAuth/ListAllThisPackageGroup/5")
                { Ttitle_ = "Travell English", ApiDetail = "talkenglishmainAuth/findthis/" };
                chww4.BindingContext = vmTravel;
                await App.Current.MainPage.Navigation.PushAsync(chww4);
                break;
            case "12":
                var chww5 = new PgType1List();
                var vmIdioms = new VMPgType1List<ClsTalkEnglishDetail>("talkenglishmainAuth/ListAllThisPackageGroup/6")
                { Ttitle_ = "Idioms & Phrase", ApiDetail = "talkenglishmainAuth/findthis/" };
                chww5.BindingContext = vmIdioms;
                await App.Current.MainPage.Navigation.PushAsync(chww5);
                break;
        }

        if (current.IsFromAllDb == true)
        {
            ClsAllGroup _cls = new ClsAllGroup();
            _cls.onWait = onWaitModule;
            await _cls.LoadAllDbGroupWithMenuOrList(current, "speakings");
        }
    }

    /// <summary>
    /// Sets wait itself and clears it at the end. If something throws in between, the reset here is
    /// skipped and NavigateDetail clears the flag instead.
    /// </summary>
    private async Task Vocab(ClsPageIndex current)
    {
        wait = true;
        await Task.Delay(1);
        // Items with _Extra "1" never reach the numeric switch. Of these, only _NextStep 1 opens
        // anything here, and any other step value opens nothing.
        if (current._Extra == "1")
        {
            if (current._NextStep == 1)
            {
                ObservableCollection<ClsNewVocabBook> NewVocabBook = new ObservableCollection<ClsNewVocabBook>();

                ObservableCollection<ClsPageIndex> _lp = new ObservableCollection<ClsPageIndex>();


                OnPropertyChanged("wait");

                ClsHttpCallA<ObservableCollection<ClsNewVocabBook>> CallApi = new ClsHttpCallA<ObservableCollection<ClsNewVocabBook>>();
                // _MainId picks the book group to fetch. The result is turned into second-step
                // menu entries for MenuGeneral2.
                NewVocabBook = await CallApi.CallHttp("NewVocabAllAuth/ListNewVocabBook/" + current._MainId, "", "", "");
                foreach (ClsNewVocabBook mnu in NewVocabBook)
                {
                    // Example: BookGroupId 4 and BookId 9 give _Name "-4" and _MainId "4,9", with
                    // _NextStep 2 marking the next level. A null picture becomes an empty string.
                    _lp.Add(new ClsPageIndex()
                    {
                        _Name = "-" + mnu.BookGroupId.ToString(),
                        _Description = mnu.BookName.ToString(),
                        _Img = mnu.BookNamePicture ?? "",
                        _Extra = "1",
                        _MainId = mnu.BookGroupId.ToString() + "," + mnu.BookId.ToString(),
                        _NextStep = 2
                    });
                }
                MenuGeneral2 windo = new MenuGeneral2();
                VMMenuGeneral2 VVM = new VMMenuGeneral2(_lp);
                windo.BindingContext = VVM;
                await App.Current.MainPage.Navigation.PushAsync(windo);

            }
        }
        else
        {
            switch (current._Name)
            {
                case "1":
                    await App.Current.MainPage.Navigation.PushAsync(new T504List());
                    break;
                case "2":
                    await App.Current.MainPage.Navigation.PushAsync(new _4000List());
                    break;
                case "3":
                    var chh5 = new PgType1List();
                    var chhh5 = new VMPgType1List<ClsConfusedWords>("ConfusedWordsAuth/List")
                    { Ttitle_ = "Confused English Words", ApiDetail = "ConfusedWordsAuth/findthis/", AudioEnabled = false };
                    chh5.BindingContext = chhh5;
                    await App.Current.MainPage.Navigation.PushAsync(chh5);

                    break;
                case "4":
                    await App.Current.MainPage.Navigation.PushAsync(new VIUList());
                    break;
            }
        }
        // This runs whichever branch was taken above, so an IsFromAllDb item is also handed over
        // with the "vocabs" key.
        if (current.IsFromAllDb == true)
        {
            ClsAllGroup _cls = new ClsAllGroup();
            _cls.onWait = onWaitModule;
            await _cls.LoadAllDbGroupWithMenuOrList(current, "vocabs");
        }
        wait = false;
    }
    /// <summary>
    /// Fixed pages only, with no IsFromAllDb handling, so an item outside "1" to "5" opens nothing.
    /// </summary>
    private async Task Grammar(ClsPageIndex current)
    {
        switch (current._Name)
        {
            case "1":
                var chh1 = new PgType1List();
                var chhh1 = new VMPgType1List<ClsCommonMistake>("CommonMistakeAuth/List")
                { Ttitle_ = "Common Mistakes in English", ApiDetail = "CommonMistakeAuth/findthis/", AudioEnabled = false };
                chh1.BindingContext = chhh1;
                await App.Current.MainPage.Navigation.PushAsync(chh1);
                break;
            case "2":
                PracticalEnglishUsageList Cls2 = new PracticalEnglishUsageList();
                VmPracticalEnglishUsageList VM = new VmPracticalEnglishUsageList { Ttitle_ = "Practical English Usage" };
                Cls2.BindingContext = VM;
                await App.Current.MainPage.Navigation.PushAsync(Cls2);
                break;
            case "3":
                var chh3 = new PgType1List();
                var chhh3 = new VMPgType1List<ClsCollinsEnglishUsage>("CollinsEnglishUsageAuth/List")
                { Ttitle_ = "Collins English usage", ApiDetail = "CollinsEnglishUsageAuth/findthis/", AudioEnabled = false };
                chh3.BindingContext = chhh3;
                await App.Current.MainPage.Navigation.PushAsync(chh3);
                break;
            case "4":
                var chh4 = new PgType1List();
                var chhh4 = new VMPgType1List<ClsCollinsGrammar>("CollinsGrammarAuth/List2")
                { Ttitle_ = "Collins English Grammar", ApiDetail = "CollinsGrammarAuth/findthis/", AudioEnabled = false };
                chh4.BindingContext = chhh4;
                await App.Current.MainPage.Navigation.PushAsync(chh4);
                break;
            case "5":
                var p4 = new ZalvaZo.Portable.VoaVido.VoaVideoList();
                // The argument 4 is passed to the video list view model as given. The title is set
                // here.
                p4.BindingContext = new ZalvaZo.Portable.VoaVido.VmVoaVideoList(4) { MainTitle = "Voa EveryDay Grammar TV" };
                await App.Current.MainPage.Navigation.PushAsync(p4);
                break;
        }
    }
    /// <summary>
    /// Only _Name "1" (letter list) and "2" (essay categories, then essays) open a page. Audio is
    /// off for both.
    /// </summary>
    private async Task Writting(ClsPageIndex current)
    {
        switch (current._Name)
        {
            case "1":
                var ent = new PgType1List();

                var b = new VMPgType1List<ClsLetter>("EssayLetterAuth/ListLetter")
                { AudioEnabled = false, Ttitle_ = "Letter Writing Example", ApiDetail = "EssayLetterAuth/FindLetter/" };
                ent.BindingContext = b;
                await App.Current.MainPage.Navigation.PushAsync(ent);
                break;
            case "2":
                var chh1 = new PgType2List();
                var chhh1 = new VMPgType2List<ClsLetter, ClsEssayCategory>("EssayLetterAuth/ListEssayCat/", "EssayLetterAuth/ListEssay/")
                { Ttitle_ = "Essay Writting Learning", ApiDetail = "EssayLetterAuth/FindEssay/", AudioEnabled = false };
                chh1.BindingContext = chhh1;
                await App.Current.MainPage.Navigation.PushAsync(chh1);
                break;
        }
    }
    /// <summary>
    /// Items not flagged IsFromAllDb must have a numeric _Name. int.Parse throws FormatException on
    /// anything else, and NavigateDetail swallows that, so nothing opens.
    /// </summary>
    private async Task Series(ClsPageIndex current)
    {
        if (current.IsFromAllDb == true)
        {
            ClsAllGroup _cls = new ClsAllGroup();
            _cls.onWait = onWaitModule;
            await _cls.LoadAllDbGroupWithMenuOrList(current, "series");
        }
        else
        {
            VmMenuSeasons VmContent = new VmMenuSeasons(int.Parse(current._Name), "");
            MenuSeasons MenuS = new MenuSeasons();
            MenuS.BindingContext = VmContent;
            await App.Current.MainPage.Navigation.PushAsync(MenuS);
        }
        wait = false;
    }
    /// <summary>
    /// _MainId picks the parent test group. An empty reply opens nothing.
    /// </summary>
    private async Task Test(ClsPageIndex current)
    {
        ObservableCollection<ClsNewTestGroup> ListPages = new ObservableCollection<ClsNewTestGroup>();

        ClsHttpCallA<ObservableCollection<ClsNewTestGroup>> CallApi = new ClsHttpCallA<ObservableCollection<ClsNewTestGroup>>();
       

        ObservableCollection<ClsPageIndex> _lp = new ObservableCollection<ClsPageIndex>();

        ListPages = await CallApi.CallHttp("NewTestAuth/ListNewTestParrent/" + current._MainId.ToString(), "", "", "");
        if (ListPages.Count > 0)
        {

            foreach (ClsNewTestGroup mnu in ListPages)
            {
                // Each group becomes an entry with _Name "-<Id>", _MainId "<Id>" and _Extra
                // "test". For example, Id 15 gives "-15" and "15".
                _lp.Add(new ClsPageIndex()
                {
                    _Name = "-" + mnu.Id.ToString(),
                    _Description = mnu.Name,
                    _Img = mnu.Picture,
                    _Extra = "test",
                    _MainId = mnu.Id.ToString()
                });
            }

            // Only the first group's MenueList decides the layout for the whole list. A value of 1
            // opens MenuTest, and any other value opens MenuTestList, which also gets the tapped
            // item's description.
            if (ListPages[0].MenueList == 1)
            {
                MenuTest windo = new MenuTest();
                VMMenuTest VVM = new VMMenuTest(_lp);
                windo.BindingContext = VVM;
                await App.Current.MainPage.Navigation.PushAsync(windo);
            }
            else
            {
                MenuTestList windo = new MenuTestList();
                VMMenuTestList VVM = new VMMenuTestList(_lp, current._Description);
                windo.BindingContext = VVM;
                await App.Current.MainPage.Navigation.PushAsync(windo);
            }

        }
    }

    /// <summary>
    /// Callback given to ClsAllGroup. It marshals the flag change to the main thread, since the
    /// caller may report from elsewhere. Setting wait already raises the change, so the explicit
    /// call raises it a second time.
    /// </summary>
    private async void onWaitModule(bool obj)
    {
        await Task.Delay(1);
        MainThread.BeginInvokeOnMainThread(async () =>
        {
            wait = obj;
            OnPropertyChanged("wait");
            await Task.Delay(1);
        });

    }

    string _Searchtext = "";
    /// <summary>
    /// SearchList runs only when the text really changes. The ListPages change is raised on every
    /// set, even when the text is the same.
    /// </summary>
    public string Searchtext
    {
        get { return _Searchtext; }

        set
        {
            if (_Searchtext != value)
            {
                _Searchtext = value;
                SearchList(_Searchtext);
            }
            OnPropertyChanged("ListPages");
        }
    }

    /// <summary>
    /// Always filters the full backup, never the current list, so deleting characters widens the
    /// results again.
    /// </summary>
    async void SearchList(string searchtext)
    {
        await Task.Delay(1);
        wait = true;
        if (string.IsNullOrEmpty(searchtext))
        {
            ListPages = listPagesBackup;
        }
        else
        {
            Task.Run(() =>
            {
                // The match ignores case. For example, "bbc" matches a description "BBC Learning
                // English". The filter runs on the thread pool, but Wait blocks this method until
                // it finishes.
                ObservableCollection<ClsPageIndex> result = new ObservableCollection<ClsPageIndex>((listPagesBackup ?? new ObservableCollection<ClsPageIndex>()).Where(itm => itm._Description.ToLowerInvariant().Contains(searchtext.ToString().ToLower())).ToList());
                ListPages = new ObservableCollection<ClsPageIndex>(result);
            }).Wait();
        }
        // A search with no hits gives an empty list, which is swapped back to the full backup, so
        // the view then shows the whole menu instead of nothing.
        if (ListPages != null && ListPages.Count <= 0)
            ListPages = listPagesBackup;

        UpdateAllSections();
        wait = false;
        await Task.Delay(1);
    }
    /// <summary>
    /// Items whose TypeMenue is outside 1 to 9 appear only in ListPages and in no section list.
    /// When ListPages is null, the section lists keep their old values.
    /// </summary>
    void UpdateAllSections()
    {
        if (ListPages != null)
        {
            OnPropertyChanged("ListPages");

            ListPagesListening = new ObservableCollection<ClsPageIndex>(ListPages.Where(itm => itm.TypeMenue == 1).ToList());
            OnPropertyChanged("ListPagesListening");

            ListPagesReading = new ObservableCollection<ClsPageIndex>(ListPages.Where(itm => itm.TypeMenue == 2).ToList());
            OnPropertyChanged("ListPagesReading");

            ListPagesSpeaking = new ObservableCollection<ClsPageIndex>(ListPages.Where(itm => itm.TypeMenue == 3).ToList());
            OnPropertyChanged("ListPagesSpeaking");

            ListPagesVocabulary = new ObservableCollection<ClsPageIndex>(ListPages.Where(itm => itm.TypeMenue == 4).ToList());
            OnPropertyChanged("ListPagesVocabulary");            

            ListPagesGrammar = new ObservableCollection<ClsPageIndex>(ListPages.Where(itm => itm.TypeMenue == 5).ToList());
            OnPropertyChanged("ListPagesGrammar");

            ListPagesWritting = new ObservableCollection<ClsPageIndex>(ListPages.Where(itm => itm.TypeMenue == 6).ToList());
            OnPropertyChanged("ListPagesWritting");

            ListPagesSeries = new ObservableCollection<ClsPageIndex>(ListPages.Where(itm => itm.TypeMenue == 7).ToList());
            OnPropertyChanged("ListPagesSeries");

            ListPagesTest = new ObservableCollection<ClsPageIndex>(ListPages.Where(itm => itm.TypeMenue == 8).ToList());
            OnPropertyChanged("ListPagesTest");

            ListPagesRadioPodcast = new ObservableCollection<ClsPageIndex>(ListPages.Where(itm => itm.TypeMenue == 9).ToList());
            OnPropertyChanged("ListPagesRadioPodcast");

        }
    }

    /// <summary>
    /// Each construction empties every entry in the MonkeyCache barrel under this application id
    /// before anything is loaded. Without internet access, the menu is not fetched and no login is
    /// tried.
    /// </summary>
    public async void InitiateAll()
    {
        await Task.Delay(1); wait = true;

        Barrel.ApplicationId = "braredor-1";
        Barrel.Current.EmptyAll();
        if (Connectivity.NetworkAccess == NetworkAccess.Internet)
        {
            ClsGeneralReturn<ObservableCollection<ClsPageIndex>> lsrtn = new ClsGeneralReturn<ObservableCollection<ClsPageIndex>>();
            var httpCall = new ClsHttpCallA<string>();
            // The menu comes back as a raw string. MakeClass turns it into the wrapper whose
            // ThisReturnObject becomes ListPages.
            var value = await httpCall.CallHttp("GetAllMenu/GetAll", "", "", "");
            lsrtn = lsrtn.MakeClass(value);
            ListPages = lsrtn.ThisReturnObject;

            // The backup is the same instance as ListPages at this point. Searches later assign
            // new collections to ListPages, so the backup keeps the full list.
            listPagesBackup = ListPages;

            UpdateAllSections();
                    await Task.Delay(1);
                    // Login runs only after the menu is shown, so a slow or failed login does not
                    // hold back the menu.
                    await LogIn();
        }
        wait = false;
        await Task.Delay(1);
    }
    /// <summary>
    /// Gives up quietly when there is no connection, when a user is already logged in, or when no
    /// user name is stored. Any exception, such as a missing stored password making Trim throw, is
    /// swallowed and ends the attempt without a message.
    /// </summary>
    private async Task LogIn()
    {
        try
        {

            if (ClsUtil.MakeInternetConnection() == false) return;
                    if (ClsUtil.IsLogined() == true) return;

                    string userName = await SecureStorage.GetAsync("UserName");
                    if (String.IsNullOrEmpty(userName)) return;
                    // The stored user name is trimmed and lowercased before login. The password is
                    // only trimmed.
                    userName = userName.Trim().ToLower();
                    string Pass = await SecureStorage.GetAsync("UserPassWord");
                    wait = true;
                    await Task.Delay(1);
                    await ClsUtil.LoginMe(userName.Trim(), Pass.Trim());
                    wait = false;
                    await Task.Delay(1);
        }
        catch (Exception)
        {
        }
    }
}
