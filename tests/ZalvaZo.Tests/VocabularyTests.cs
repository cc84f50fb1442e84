/*
 * Opens the vocabulary books on the shared PaidPhone fixture, both through phone.Home and from the
 * classic Menu tab. Each test taps down to a lesson or word list and checks its text, and > or
 * Next opens the following item. The last test also plays a word's sound, opens the Leitner form
 * with that word, saves it and finds it in the Leitner word list.
 */
namespace ZalvaZo.Tests;

/// <summary>The vocabulary books from the home menu and the classic menu, on one paid phone.</summary>
[Collection("Phone")]
public class VocabularyTests(PaidPhone phone) : IClassFixture<PaidPhone>
{
    [Fact]
    public void The504WordsFromTheClassicMenuOpenALessonAndTheNext()
    {
        Assert.DoesNotContain("[crash]", phone.Phone.Unreachable("tab Menu", "tap Vocabulary"));
        Assert.Contains("3. Confused English Words", phone.Run("tap Vocabulary", "show"));
        Assert.DoesNotContain("[crash]", phone.Phone.Unreachable("tap Everyday English Words"));
        var list = phone.Run("tap 504", "show");
        Assert.Contains("2. Lesson 2", list);
        Assert.Contains("he did not abandon his plan", phone.Run("tap Lesson 1", "show"));
        // > steps from Lesson 1 to the next lesson's text.
        Assert.Contains("A year of hardship.", phone.Run("tap >", "show"));
    }

    [Fact]
    public void The4000WordsOpenTheTappedUnitAndItsWordList()
    {
        Assert.Contains("6. Book 6", phone.Home("tap 4000 Essential Words", "show"));
        Assert.Contains("The Ancient Town", phone.Run("tap Unit 2", "show"));
        Assert.Contains("ancient : very old", phone.Run("tap Word List", "show"));
    }

    [Fact]
    public void VocabularyInUseOpensTheTappedUnit()
    {
        Assert.Contains("2. Unit 2: Word formation", phone.Home("tap Vocabulary In Use", "show"));
        Assert.Contains("Prefixes and suffixes make new words.", phone.Run("tap Word formation", "show"));
    }

    [Fact]
    public void ConfusedWordsOpenTheTappedPairAndTheNext()
    {
        Assert.Contains("Quiet means with little noise", phone.Home("tap Confused Words", "tap quiet", "show"));
        Assert.Contains("Lose means not find", phone.Run("tap Next", "show"));
    }

    [Fact]
    public void AGroupsLessonListsItsWordsWithIpaAndMeaningPronouncesThemAndAddsOneToLeitner()
    {
        Assert.Contains("2. Travel Words", phone.Home("tap Everyday English Words", "show"));
        var words = phone.Run("tap Travel Words", "tap At the Station", "show");
        Assert.Contains("1. train | treɪn | قطار |", words);
        Assert.Contains("[media] play http://127.0.0.1:", phone.Run("tap soundicon"));
        // The Leitner form opens with the lesson's word filled in as its question.
        Assert.Contains("[QuestionTxt] = train", phone.Run("tap Leitner", "show"));
        Assert.Contains("[toast] train was added", phone.Run("tap Save"));
        // The saved word then appears with its meaning in the Leitner tab's word list.
        Assert.Contains("train | قطار", phone.Run("tab Leitner", "tab Word's List", "show"));
    }
}
