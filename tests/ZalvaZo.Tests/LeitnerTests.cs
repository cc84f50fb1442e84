/*
 * Tests the Leitner tab on a logged-in phone with paid time. PaidPhone wraps the phone that
 * LessonTests.PaidPhone gives, finds the server user by the app's logged-in Id, and can end or
 * restore that user's paid time through the invoices. Each add, edit, delete and answer is first
 * tried unpaid and must alert that nothing was done, then tried paid and must succeed. The tests
 * end by reading the server's boxes and cards to check the due dates that the answers set.
 */
extern alias server;
using CommunityToolkit.Maui.Media;
using ZalvaZo.Host;
using ZalvaZo.Portable.LogIn;
using Server = server::ZalvaZo.Server;

namespace ZalvaZo.Tests;

/// <summary>LessonTests' paid phone, with the commands these tests repeat.</summary>
public sealed class PaidPhone : IDisposable
{
    public Phone Phone { get; } = LessonTests.PaidPhone();
    /// <summary>
    /// Matches the server user to the Id the app holds statically after log-in.
    /// </summary>
    public Server.User User => Phone.Store().Users.Single(u => u.Id == ClsLoginedUser.Id);

    /// <summary>Runs the commands in turn; returns what the phone printed.</summary>
    public string Run(params string[] commands) => string.Concat(commands.Select(Phone.Run));

    /// <summary>Runs the commands from the home menu, back on its root page first.</summary>
    public string Home(params string[] commands) => From("Home", "MainMenuHorizental", commands);

    /// <summary>Runs the commands from the classic menu, back on its root page first.</summary>
    public string Menu(params string[] commands) => From("Menu", "MainMenu", commands);

    string From(string tab, string root, string[] commands)
    {
        // Goes back at most five times until the tab shows its root page header; if that is never
        // seen, the commands still run from wherever the phone is.
        for (var i = 0; i < 5 && !Run("tab " + tab, "show").Contains($"== {root} =="); i++) Run("back");
        return Run(commands);
    }

    /// <summary>Adds a card through the Leitner tab's Add page.</summary>
    public string AddCard(string question, string answer, string ipa = "") =>
        Run("tab Leitner", "tab Add", "type QuestionTxt " + question, "type Example: دیدن " + answer, "type Example: siː " + ipa, "tap Save");

    /// <summary>Ends the user's paid time, as when it runs out (content then answers 402), or gives it back.</summary>
    public void Paid(bool paid) => ((List<Server.Invoice>)Phone.Store().Invoices(User).ThisReturnObject).ForEach(i => i.InvoiceExpireAfterDays = paid ? 30 : 0);

    /// <summary>
    /// Disposing PaidPhone disposes the phone it wraps.
    /// </summary>
    public void Dispose() => Phone.Dispose();
}

/// <summary>The Leitner tab: cards added, listed, edited and deleted; study with the card's helpers; what the answers send.</summary>
[Collection("Phone")]
public class LeitnerTests
{
    [Fact]
    public void CardsAreAddedWithThePagesChecksListedEditedAndDeletedAtOnce()
    {
        using var p = new PaidPhone();
        Assert.DoesNotContain("apple", p.Run("tab Leitner", "show"));
        // A card with a question only fails the page's check before anything is sent.
        Assert.Contains("[alert] : Data Is not valid! try again", p.Run("tab Add", "type QuestionTxt apple", "tap Save"));
        p.Paid(false);
        Assert.Contains("[alert] : apple was not added! try again", p.AddCard("apple", "سیب", "ˈæpəl"));
        p.Paid(true);
        // The fields kept from the refused AddCard are saved again as they are, with no retyping.
        Assert.Contains("[toast] apple was added", p.Run("tab Leitner", "tab Add", "tap Save"));

        Assert.Contains("1. apple | سیب", p.Run("tab Word's List", "show"));
        Assert.Contains("[Example: siː] = ˈæpəl", p.Run("tap apple", "show"));
        p.Paid(false);
        Assert.Contains("[alert] : apples was not updated! try again", p.Run("type QuestionTxt apples", "tap Save"));
        p.Paid(true);
        var edited = p.Run("tab Leitner", "tab Word's List", "tap apple", "type QuestionTxt apples", "tap Save", "show");
        Assert.Contains("[toast] apples was updated", edited);
        Assert.Contains("== LeitnerEdit ==", edited);
        Assert.Contains("1. apples | سیب", edited);

        // Answering No to the delete prompt keeps the card in the list.
        Assert.Contains("1. apples", p.Run("type Search app", "answer No", "tap delete.png", "show"));
        p.Paid(false);
        Assert.Contains("[alert] : apples was not deleted! try again", p.Run("tap delete.png"));
        p.Paid(true);
        Assert.Contains("[toast] apples Deleted", p.Run("tab Leitner", "tab Word's List", "type Search app", "tap delete.png"));
        // An empty search lists every card, and the card must also be gone from the list after
        // leaving the tab and coming back.
        Assert.DoesNotContain("apples", p.Run("type Search ", "show") + p.Run("tab Study", "tab Word's List", "show"));
    }

    [Fact]
    public void TheStudyCardHidesTheAnswerAndPronouncesShowsSpeaksBackLooksUpAndSearchesTheWord()
    {
        using var p = new PaidPhone();
        p.AddCard("hello", "سلام", "həˈloʊ");
        var card = p.Run("tab Study", "show");
        Assert.Contains("hello\n/həˈloʊ/\n", card);
        Assert.Contains("image: Microsoft.Maui.Controls.StreamImageSource", card);
        Assert.DoesNotContain("سلام", card);
        Assert.Contains("[media] play http://127.0.0.1:", p.Run("tap playnew.png"));
        Assert.Contains("سلام", p.Run("tap hello", "show"));

        // Heard fakes what speech recognition returns. "Hello!" must count as correct for "hello",
        // so case and punctuation are ignored. It is reset afterwards because it is static.
        SpeechToText.Heard = "Hello!";
        Assert.Contains("Correct : Hello!", p.Run("tap microphone.png", "show"));
        SpeechToText.Heard = "yellow";
        Assert.Contains("Incorrect : yellow # hello", p.Run("tap microphone.png", "show"));
        SpeechToText.Heard = "";

        Assert.Contains("hello /həˈloʊ/ a word you say when you meet someone", p.Run("tap Show In Dictionary", "show"));
        var media = p.Run("back", "tap hello", "tap In Media", "show");
        Assert.Contains("== PgSearchWordInSrt ==", media);
        Assert.Contains("| Hello, I am Sam.", media);
    }

    [Fact]
    public void IKnowItMovesTheCardUpAndDontKnowBackToTheFirstBoxThenNothingIsLeftToStudy()
    {
        using var p = new PaidPhone();
        p.AddCard("hello", "سلام");
        p.AddCard("book", "کتاب");
        // The card is edited from the study page. A card with no IPA shows "//" under the
        // question.
        Assert.Contains("hi\n//\n", p.Run("tab Study", "tap edit.png", "type QuestionTxt hi", "tap Save", "show"));
        p.Paid(false);
        Assert.Contains("[alert] : Your answer was not saved! try again", p.Run("tap I Know It"));
        p.Paid(true);
        Assert.Contains("book\n//\n", p.Run("tab Leitner", "tab Study", "tap I Know It", "show"));
        Assert.Contains("There is nothing to study !", p.Run("tap Don't Know", "show"));

        // The user has a single box, and its cards are keyed by question.
        var box = ((IEnumerable<Server.Box>)p.Phone.Store().Boxes(p.User).ThisReturnObject).Single().LeinterBoxesId;
        var cards = ((List<Server.Card>)p.Phone.Store().Cards(p.User, box, false).ThisReturnObject).ToDictionary(c => c.Question);
        // "I Know It" moves the card to sub-box 2, due two days from today.
        Assert.Equal((2, DateTime.Today.AddDays(2)), (cards["hi"].SubBoxNumber, cards["hi"].DueDate.Date));
        Assert.Equal(1, cards["book"].SubBoxNumber);
        // "Don't Know" puts the card back in sub-box 1, due now, so it shows up again when the
        // Study tab is reopened below, while "hi" does not.
        Assert.True(cards["book"].DueDate <= DateTime.Now);

        var again = p.Run("tab Word's List", "tab Study", "show");
        Assert.Contains("book", again);
        Assert.DoesNotContain("hi\n", again);
    }
}
