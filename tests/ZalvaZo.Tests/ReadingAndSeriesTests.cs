using CommunityToolkit.Maui.Media;
using ZalvaZo.Host;

namespace ZalvaZo.Tests;

/// <summary>Reading, series, the subtitle search and the AllDb catalogue as a paid user opens them from the menus.</summary>
[Collection("Phone")]
public class ReadingAndSeriesTests
{
    static string Run(Phone phone, params string[] commands) => string.Concat(commands.Select(phone.Run));

    [Fact]
    public void NovelsBooksStoriesGroupsAndEBooksOpenTheirChaptersFromBothMenus()
    {
        using var phone = LessonTests.PaidPhone();
        Assert.Contains("web: An old boat waits by the water", Run(phone, "tap English Novel Books", "tap The Quiet Lake", "tap The Boat", "show"));
        var book = Run(phone, "back", "back", "tap Stories With Audio", "tap The Garden Gate", "tap Behind the Gate", "show");
        Assert.Contains("[media] play http://127.0.0.1", book);
        Assert.Contains("book-1-2.mp3", book);
        Assert.Contains("a secret garden", book);
        Assert.Contains("the whole family cooks lunch", Run(phone, "back", "back", "back", "tap Short Stories", "tap Family", "tap Sunday Lunch", "show"));
        Assert.Contains("1. The kite flies high over the trees", Run(phone, "back", "back", "tap Story Books", "tap The Red Kite", "tap The Kite Flies", "show"));
        var ebook = Run(phone, "tab Menu", "tap Reading", "tap Graded E-Books", "type Search market", "show");
        Assert.DoesNotContain("Max the Dog", ebook);
        Assert.Contains("the market opens", Run(phone, "tap The Market", "tap Early Morning", "show"));
        Assert.DoesNotContain("[crash]", ebook);
    }

    [Fact]
    public void AnEpisodeShowsItsSubtitleLinesAndNextOpensTheFollowingOne()
    {
        using var phone = LessonTests.PaidPhone();
        var episode = Run(phone, "tap The Flat Next Door", "tap Season 1", "tap Moving In", "show");
        Assert.Contains("== PgType1DetailVideo ==", episode);
        Assert.Contains("2. Good morning, Sam, welcome to the flat.", episode);
        var next = Run(phone, "tap toolbar: >", "show");
        Assert.Contains("series-1-1-2.mp4", next);
        Assert.Contains("3. Hurry, the train leaves at nine.", next);
    }

    [Fact]
    public void SubtitleLinesAreSearchedReplayedTranslatedSpokenAndAnalysedAndAWordIsFoundInAllSubtitles()
    {
        using var phone = LessonTests.PaidPhone();
        Run(phone, "tap The Flat Next Door", "tap Season 1", "tap The Train", "tap Search And Show", "type Search table");
        Assert.Contains("[media] play", Run(phone, "tap next to your book"));
        var all = Run(phone, "type Search", "show");
        Assert.Contains("1. Where is my ticket?", all);
        Assert.Contains("3. Hurry, the train leaves at nine.", all);
        SpeechToText.Heard = "where is my ticket";
        var ticket = Run(phone, "type Search ticket", "tap translate.png", "tap microphone.png", "show");
        Assert.Contains("1. Where is my ticket? | Correct : where is my ticket | Where is my بلیت", ticket);
        Assert.Contains("Incorrect : where is my ticket", Run(phone, "type Search train", "tap microphone.png", "show"));
        SpeechToText.Heard = "";
        Assert.Contains("1. hurry", Run(phone, "tap mindmap.png", "show"));
        var found = Run(phone, "tap In Media", "show");
        Assert.Contains("== PgSearchWordInSrt ==", found);
        Assert.Contains("1. The Flat Next Door - Episode 2: The Train | Hurry, the train leaves at nine.", found);
    }

    [Fact]
    public void TheCatalogueLeadsToLessonsWithSubtitleRowsNextPreviousAndAFillInTest()
    {
        using var phone = LessonTests.PaidPhone();
        var lesson = Run(phone, "tap Listening Library", "tap Everyday Audio", "tap At the Bakery", "show");
        Assert.Contains("== PageDtlMedia ==", lesson);
        Assert.Contains("2. Here you are, that is one pound.", lesson);
        Assert.Contains("2. No, take the next one.", Run(phone, "tap toolbar: >", "show"));
        Assert.Contains("1. Good morning, two rolls please.", Run(phone, "tap toolbar: <", "show"));
        var test = Run(phone, "tap toolbar:", "show");
        Assert.Contains("== MyTestPage ==", test);
        Assert.Contains("[Say/Type] = \n", test);
        Assert.Matches(@"\[Say/Type\] = \w+\n", Run(phone, "tap Answers", "show"));
        var text = Run(phone, "back", "back", "back", "back", "tap Reading Library", "tap Reading Corner", "tap A Letter Home", "show");
        Assert.Contains("web: Dear Mum, the city is big", text);
        Assert.DoesNotContain("[crash]", lesson + test + text);
    }
}
