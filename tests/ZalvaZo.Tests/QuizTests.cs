/*
 * Exercises the test section's quizzes on the shared PaidPhone fixture and calls
 * ClsMakeTest.MakeTestMe directly. The quiz tests tap options and read the screen; the scoring
 * test then reads the current page's VMListTestRadio to check the colours shown after a compare.
 * The gap tests build lesson lines with Lines and check how many sentences come out, how many
 * words each wraps in *** and ]]], and that short or empty input still ends.
 */
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using ZalvaZo.Portable.AllDb;
using ZalvaZo.Portable.MakeTest;
using ZalvaZo.Portable.TestSection;

namespace ZalvaZo.Tests;

/// <summary>The test section's quizzes and MakeTest's fill-the-gap test, on one paid phone.</summary>
[Collection("Phone")]
public class QuizTests(PaidPhone phone) : IClassFixture<PaidPhone>
{
    [Fact]
    public void TheClassicMenusTestTilesOpenAGroupsTestsAndAQuiz()
    {
        Assert.Contains("2. Vocabulary Tests", phone.Run("tab Menu", "tap AllTest", "show"));
        Assert.Contains("1. Everyday Words", phone.Run("tap Vocabulary Tests", "show"));
        // Only the first question's line is checked after the option taps, with water marked.
        var quiz = phone.Run("tap Everyday Words", "tap ( ) water", "tap ( ) house", "show");
        Assert.Contains("1. You drink ___ when you are thirsty. | ( ) bread | (x) water | ( ) a book", quiz);
    }

    [Fact]
    public void AQuestionScoresByTheOptionsTextOrNumberAndCompareColoursTheRightAndTheWrongChoice()
    {
        Assert.Contains("2. Articles", phone.Home("tap Grammar Tests", "show"));
        // The first question's answer is the text "an", the second's the option number "2" (also "an").
        phone.Run("tap Articles", "tap ( ) an", "tap ( ) an", "tap ( ) the");
        // The answer command sets the reply to the sheet that Finish opens; the third tap changes
        // an earlier choice, leaving one of the two questions right.
        Assert.Contains("[sheet] Your Scores: 1/2 questions", phone.Run("answer Compare Your Answers", "tap Finish"));
        // The screen text carries no colours, so the page's view model is read: the first question
        // is expected green and red, the second green.
        var questions = ((VMListTestRadio)Shell.Current.CurrentPage.BindingContext).ListPages;
        Assert.Equal((Colors.Green, Colors.Red), (questions[0].DefaultColor2, questions[0].DefaultColor3));
        Assert.Equal(Colors.Green, questions[1].DefaultColor2);
        // Cancel And Continue goes back to the quiz without changing anything, so Finish reports
        // 1/2 again.
        Assert.Contains("[sheet] Your Scores: 1/2 questions", phone.Run("answer Cancel And Continue", "tap Finish"));
    }

    static ObservableCollection<ClsAllDtlDtl> Lines(params string[] texts) => new(texts.Select(t => new ClsAllDtlDtl { Txt = t }));

    [Fact]
    public void EachGapSentenceHidesAFifthOfItsWordsButNeverTheFirst()
    {
        // Each sentence has 11 words, so a fifth rounded down is 2 hidden words; the 28 sentences
        // are expected to give 7 distinct gap lines.
        var texts = Enumerable.Range(1, 28).Select(i => $"Number{i} people often walk to the station together in the morning").ToArray();
        var test = new ClsMakeTest().MakeTestMe(Lines(texts));

        Assert.Equal(7, test.Count);
        Assert.Equal(7, test.Select(t => t.Txt).Distinct().Count());
        foreach (var line in test)
        {
            Assert.Equal(2, Regex.Matches(line.Txt, @"\*\*\*\w+\]\]\]").Count);
            Assert.Matches(@"^Number\d+ ", line.Txt);
            // Removing the markers must give back one of the input sentences, so hiding wraps
            // words and changes nothing else.
            Assert.Contains(Regex.Replace(line.Txt, @"\*\*\*|\]\]\]", "").Trim(), texts);
        }
    }

    [Fact]
    public void ALessonWithFewerLinesThanTestsEndsWithTheLinesItHas()
    {
        // Task.Run with a 10-second Wait makes a MakeTestMe that never returns fail the test
        // instead of hanging the run.
        var make = Task.Run(() => new ClsMakeTest().MakeTestMe(Lines("Is this the bus to town?", "We are going home now.")));
        Assert.True(make.Wait(TimeSpan.FromSeconds(10)), "MakeTestMe did not end");
        Assert.InRange(make.Result.Count, 1, 2);
        var repeated = Task.Run(() => new ClsMakeTest().MakeTestMe(Lines("Yes yes yes.")));
        Assert.True(repeated.Wait(TimeSpan.FromSeconds(10)), "MakeTestMe did not end on a word that also stands first");
        // The first word is never hidden, so exactly one later "yes" is wrapped; the expected line
        // has no full stop, and ignoreCase leaves letter case unchecked.
        Assert.Equal("Yes ***yes]]] yes", repeated.Result.Single().Txt.Trim(), ignoreCase: true);
        // No lines and a single blank line must both give an empty result.
        Assert.All(new[] { Lines(), Lines(" ") }, lines => Assert.Empty(new ClsMakeTest().MakeTestMe(lines)));
    }
}
