/*
 * Drives a paid user's phone through text commands and checks what each screen shows. PaidPhone
 * builds a fresh account through the registration and login pages, then has the server's store
 * mark an invoice paid for it; other test classes reuse it too. Run joins the output of several
 * commands so one assertion covers a whole sequence. Each test taps menus, filters lists, opens
 * lessons and looks for their text, their media lines and the absence of the crash marker.
 */
using Newtonsoft.Json.Linq;
using ZalvaZo.Host;

namespace ZalvaZo.Tests;

/// <summary>Listening, speaking, grammar and writing lessons as a paid user opens them from the menus.</summary>
[Collection("Phone")]
public class LessonTests
{
    /// <summary>A phone whose user registered and logged in through the app's pages, then was paid by the server's store.</summary>
    internal static Phone PaidPhone()
    {
        var phone = Phones.Start();
        // A new GUID in the address gives each call an account the server has not seen, so
        // registration never meets an existing user.
        var email = $"u{Guid.NewGuid():N}@test.example";
        // Order matters: register, log in with the same email and password, then return to Home;
        // the paid invoice is granted only after the pages have created the account.
        foreach (var c in new[] { "tab New Registration", "type UserName Test", "type UserFamily User", "type UserEmail " + email, "type UserPass1 secret1",
            "type UserPass2 secret1", "tap register", "tab Login", "type UserName " + email, "type Pass secret1", "tap Login", "tab Home" })
            phone.Run(c);
        phone.Store().GivePaidInvoice(email);
        return phone;
    }

    /// <summary>
    /// string.Concat enumerates the lazy Select in order, so the commands run one after another and
    /// their outputs are joined in that order.
    /// </summary>
    static string Run(Phone phone, params string[] commands) => string.Concat(commands.Select(phone.Run));

    [Fact]
    public void AListFiltersOnSearchAndATapOpensTheLessonWithItsTextAndSource()
    {
        using var phone = PaidPhone();
        Assert.Contains("A Walk in the Park", Run(phone, "tap Esl Listening Reading", "show"));
        // Typing into Search filters the list already shown: "lost" keeps The Lost Key and drops A
        // Walk in the Park.
        var found = Run(phone, "type Search lost", "show");
        Assert.Contains("The Lost Key", found);
        Assert.DoesNotContain("A Walk in the Park", found);
        var lesson = Run(phone, "tap The Lost Key", "show");
        Assert.Contains("[media] play", lesson);
        Assert.Contains("eslbit-2.mp3", lesson);
        Assert.Contains("Sara cannot find her key", lesson);

        // The two backs leave the lesson and the filtered list before the Menu tab is opened; the
        // video lesson must render its page without the crash marker.
        var video = Run(phone, "back", "back", "tab Menu", "tap Speaking", "tap English In a Minute", "tap Break the Ice", "show");
        Assert.Contains("== VoaVideoDtl ==", video);
        Assert.Contains("To break the ice", video);
        Assert.DoesNotContain("[crash]", video);
    }

    [Fact]
    public void ASpeakingListIsTitledAsItsMenuEntryAndALessonOpensAgainWithItsText()
    {
        using var phone = PaidPhone();
        Assert.Contains("Esl Fast Learning\n", Run(phone, "tap Esl Fast Conversation", "show"));
        Assert.DoesNotContain("[crash]", Run(phone, "back", "tab Menu", "tap Speaking") + phone.Unreachable("tap ZalvaZo Library"));
        Assert.Contains("Natural English conversations\n", Run(phone, "tap Natural English Conversation", "show"));
        // The same lesson is opened twice with a back between, so the second open must still bring
        // its text.
        var again = Run(phone, "tab Home", "tap English Speaking Basics", "tap I would like", "back", "tap I would like", "show");
        Assert.Contains("I would like a glass of water.", again);
        var business = Run(phone, "back", "back", "tap English Business Conversation", "tap Phone", "tap Taking a Message", "show");
        Assert.Contains("B: Please ask him to call me.", business);
        Assert.DoesNotContain("[crash]", again + business);
    }

    [Fact]
    public void TheClassicListeningTileOpensATabbedListWhoseTabsLoadTheirLessons()
    {
        using var phone = PaidPhone();
        Assert.DoesNotContain("[crash]", Run(phone, "tab Menu", "tap Listening") + phone.Unreachable("tap Short audio books"));
        var list = Run(phone, "tap American English Listening", "show");
        Assert.Contains("Health", list);
        Assert.Contains("Walking Every Day", list);
        // Tapping the second tab replaces the first tab's lessons with its own.
        var science = Run(phone, "tap 2. Science", "show");
        Assert.Contains("The Moon", science);
        Assert.DoesNotContain("Walking Every Day", science);
        var lesson = Run(phone, "tap The Moon", "show");
        Assert.Contains("voa-3.mp3", lesson);
        Assert.Contains("The moon moves around the Earth", lesson);
    }

    [Fact]
    public void NextAndPreviousStepThroughTheWordsOfTheList()
    {
        using var phone = PaidPhone();
        Run(phone, "tap Practical English Usage", "tap affect");
        Assert.Contains("Affect is usually a verb", Run(phone, "tap >", "show"));
        Assert.Contains("Advice is uncountable", Run(phone, "tap >", "show"));
        // < returns to the earlier word, so stepping works in both directions.
        Assert.Contains("Affect is usually a verb", Run(phone, "tap <", "show"));
    }

    [Fact]
    public void ABookGroupOpensItsBooksThenChaptersThenTheLesson()
    {
        using var phone = PaidPhone();
        Assert.DoesNotContain("[crash]", phone.Unreachable("tap Listening Books"));
        Assert.Contains("Sea Days", Run(phone, "tap Listening Books", "show"));
        Assert.Contains("Chapter 2: A Busy Day", Run(phone, "tap The Little Shop", "show"));
        var lesson = Run(phone, "tap Chapter 1", "show");
        Assert.Contains("ls-101.mp3", lesson);
        Assert.Contains("May opens her little shop", lesson);
        // Edits the store's record 102 so that chapter arrives with an empty time-text array; the
        // first toolbar > then shows no media line, and the second shows ls-101 again.
        phone.Store().Record("NewLSDtl", 102)["Sub2Data"]["LstTimeTxt"] = new JArray();
        Assert.DoesNotContain("media: ", Run(phone, "tap toolbar: >", "show"));
        Assert.Matches(@"media: \S+/ls-101\.mp3", Run(phone, "tap toolbar: >", "show"));
    }
}
