/*
 * Opens reading, story, series and catalogue lessons on one shared PaidPhone fixture, so the tests
 * share its login and state; most of them begin with phone.Home. phone.Run takes several commands
 * and returns their joined output, and phone.Phone reaches the underlying phone for Unreachable
 * and the store. Some steps edit store records or switch accounts partway through, to see the app
 * cope with missing subtitle lines and with an unpaid user, and the paid login is restored at the
 * end.
 */
using CommunityToolkit.Maui.Media;
using ZalvaZo.Portable.AllDb;

namespace ZalvaZo.Tests;

/// <summary>Reading, series, the subtitle search and the AllDb catalogue as a paid user opens them from the menus, on one paid phone.</summary>
[Collection("Phone")]
public class ReadingAndSeriesTests(PaidPhone phone) : IClassFixture<PaidPhone>
{
    [Fact]
    public void NovelsBooksStoriesGroupsAndEBooksOpenTheirChaptersFromBothMenus()
    {
        Assert.Contains("web: An old boat waits by the water", phone.Home("tap English Novel Books", "tap The Quiet Lake", "tap The Boat", "show"));
        var book = phone.Run("back", "back", "tap Stories With Audio", "tap The Garden Gate", "tap Behind the Gate", "show");
        Assert.Contains("[media] play http://127.0.0.1", book);
        Assert.Contains("book-1-2.mp3", book);
        Assert.Contains("a secret garden", book);
        Assert.Contains("the whole family cooks lunch", phone.Run("back", "back", "back", "tap Short Stories", "tap Family", "tap Sunday Lunch", "show"));
        Assert.DoesNotContain("[crash]", phone.Run("back", "back", "tap Story Books") + phone.Phone.Unreachable("tap The Red Kite"));
        Assert.Contains("1. The kite flies high over the trees", phone.Run("tap The Red Kite", "tap The Kite Flies", "show"));
        // Graded E-Books is reached here from the Menu tab's Reading tile; the search "market"
        // leaves Max the Dog out.
        var ebook = phone.Run("tab Menu", "tap Reading", "tap Graded E-Books", "type Search market", "show");
        Assert.DoesNotContain("Max the Dog", ebook);
        Assert.Contains("the market opens", phone.Run("tap The Market", "tap Early Morning", "show"));
        Assert.DoesNotContain("[crash]", ebook);
    }

    [Fact]
    public void AnEpisodeShowsItsSubtitleLinesAndNextOpensTheFollowingOne()
    {
        Assert.DoesNotContain("[crash]", phone.Menu() + phone.Phone.Unreachable("tap Series") + phone.Menu());
        var episode = phone.Home("tap The Flat Next Door", "tap Season 1", "tap Moving In", "show");
        Assert.Contains("== PgType1DetailVideo ==", episode);
        Assert.Contains("2. Good morning, Sam, welcome to the flat.", episode);
        // The toolbar > opens the following episode, whose video file and lines replace the
        // first's.
        var next = phone.Run("tap toolbar: >", "show");
        Assert.Contains("series-1-1-2.mp4", next);
        Assert.Contains("3. Hurry, the train leaves at nine.", next);
        // Setting the third episode's subtitle list to null makes A New Friend open with no lines;
        // it must still load its video without the crash marker.
        phone.Phone.Store().Record("Episodes", 3)["subVideo"]["LstTimeTxt"] = null;
        var noLines = phone.Home("tap The Flat Next Door", "tap Season 2", "tap A New Friend", "show");
        Assert.DoesNotContain("[crash]", noLines);
        Assert.Contains("series-1-2-1.mp4", noLines);
    }

    [Fact]
    public void SubtitleLinesAreSearchedReplayedTranslatedSpokenAndAnalysedAndAWordIsFoundInAllSubtitles()
    {
        phone.Home("tap The Flat Next Door", "tap Season 1", "tap The Train", "tap Search And Show", "type Search table");
        // Search has narrowed the lines to "table", and tapping a shown line replays it.
        Assert.Contains("[media] play", phone.Run("tap next to your book"));
        // An empty search brings back every line.
        var all = phone.Run("type Search", "show");
        Assert.Contains("1. Where is my ticket?", all);
        Assert.Contains("3. Hurry, the train leaves at nine.", all);
        SpeechToText.Heard = "where is my ticket";
        // Translate and microphone act on the filtered line: the heard text matches "Where is my
        // ticket?" and is Correct, while the same text against the train line is Incorrect.
        var ticket = phone.Run("type Search ticket", "tap translate.png", "tap microphone.png", "show");
        Assert.Contains("1. Where is my ticket? | Correct : where is my ticket | Where is my بلیت", ticket);
        Assert.Contains("Incorrect : where is my ticket", phone.Run("type Search train", "tap microphone.png", "show"));
        // Cleared so that later steps and tests do not get this recognition.
        SpeechToText.Heard = "";
        Assert.Contains("1. hurry", phone.Run("tap mindmap.png", "show"));
        // In Media looks the analysed word up across every subtitle and lists each episode with
        // its line.
        var found = phone.Run("tap In Media", "show");
        Assert.Contains("== PgSearchWordInSrt ==", found);
        Assert.Contains("1. The Flat Next Door - Episode 2: The Train | Hurry, the train leaves at nine.", found);
    }

    [Fact]
    public void TheCatalogueLeadsToLessonsWithSubtitleRowsNextPreviousAndAFillInTest()
    {
        var lesson = phone.Home("tap Listening Library", "tap Everyday Audio", "tap At the Bakery", "show");
        Assert.Contains("== At the Bakery ==", lesson);
        Assert.Contains("2. Here you are, that is one pound.", lesson);
        var next = phone.Run("tap toolbar: >", "show");
        Assert.Contains("== At the Bus Stop ==", next);
        Assert.Contains("2. No, take the next one.", next);
        // The replay runs in a task with a 30-second limit, so a replay that never ends fails the
        // test; afterwards the tapped row must be the list's selected item.
        Assert.True(Task.Run(() => phone.Run("tap No, take the next one.", "wait 300")).Wait(TimeSpan.FromSeconds(30)), "the row's replay did not end");
        var rows = Shell.Current.CurrentPage.GetVisualTreeDescendants().OfType<CollectionView>().Single();
        Assert.Equal("No, take the next one.", ((ClsAllDtlDtl)rows.SelectedItem).Txt);
        Assert.Contains("1. Good morning, two rolls please.", phone.Run("tap toolbar: <", "show"));
        // The unlabelled toolbar button opens the fill-in test, whose answer field stays empty
        // until Answers fills in a word.
        var test = phone.Run("tap toolbar:", "show");
        Assert.Contains("== MyTestPage ==", test);
        Assert.Contains("[Say/Type] = \n", test);
        Assert.Matches(@"\[Say/Type\] = \w+\n", phone.Run("tap Answers", "show"));
        var text = phone.Home("tap Reading Library", "tap Reading Corner", "tap A Letter Home", "show");
        Assert.Contains("web: Dear Mum, the city is big", text);
        Assert.DoesNotContain("[crash]", lesson + test + text);

        // Another account, unpaid, on the same phone: the lists come from the phone's cache, and a lesson
        // the server will not give it (or the next one from a lesson opened before) opens the Pay tab.
        var me = phone.User.UserEmail;
        Phones.LogIn(phone.Phone);
        var unpaid = phone.Home("tap Listening Library", "tap Everyday Audio", "tap A Phone Call", "show");
        Assert.Contains("== Buy ==", unpaid);
        var further = phone.Home("tap Listening Library", "tap Everyday Audio", "tap At the Bus Stop", "tap toolbar: >", "show");
        Assert.Contains("== Buy ==", further);
        Assert.DoesNotContain("[crash]", unpaid + further);
        // The fixture's phone is shared by the class's other tests, so the paid user logs back in.
        Phones.LogIn(phone.Phone, me, "secret1");
    }
}
