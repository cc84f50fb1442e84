/*
 * Runs radio, podcasts, the dictionary and the words analyser, each test on its own phone from
 * LessonTests.PaidPhone that is disposed at the end. Output lines such as [media] play, stop and
 * pause, [speech] and [toast] show what the app did. The tests set SpeechToText.Heard before
 * tapping Speak or the microphone and expect it shown as the heard text. DictionaryHtml reads the
 * HTML the dictionary shows, from the top modal page if one is open and otherwise from the current
 * shell page.
 */
using CommunityToolkit.Maui.Media;
using ZalvaZo.Android;
using ZalvaZo.Android.CommonClass;
using ZalvaZo.Host;
using ZalvaZo.Portable.Component.WordsAnalyser;

namespace ZalvaZo.Tests;

/// <summary>Radio, podcasts, translation, the dictionary and the words analyser, run on the host's phone.</summary>
[Collection("Phone")]
public class RadioAndDictionaryTests
{
    [Fact]
    public void LoginSendsTheDevicesAndroidId()
    {
        using var phone = LessonTests.PaidPhone();
        // The logged-in user's id picks the matching user in the store, whose Device field holds
        // what the app sent at login.
        var device = phone.Store().Users.Single(u => u.Id == ZalvaZo.Portable.LogIn.ClsLoginedUser.Id).Device;
        Assert.Contains($"\"AndroidId\":\"{new DeviceHelper().GetDeviceID()}\"", device);
    }

    [Fact]
    public void RadioFindsAStationByNamePlaysItOnATapAndStopsItOnTheNext()
    {
        using var phone = LessonTests.PaidPhone();
        phone.Run("tap Radio");
        Assert.Matches(@"\[media\] play http://\S+/radio-1\.mp3", phone.Run("tap Learner Radio"));
        phone.Run("wait 1600");
        // The search ignores case: MUSIC finds Music and Talk and drops Learner Radio.
        var found = phone.Run("type Search MUSIC") + phone.Run("show");
        Assert.Contains("1. Music and Talk", found);
        Assert.DoesNotContain(". Learner Radio", found);

        // Tapping another station first stops the one that is playing, then plays the new one.
        var other = phone.Run("tap Songs");
        Assert.Matches(@"\[media\] stop http://\S+/radio-1\.mp3", other);
        Assert.Matches(@"\[media\] play http://\S+/radio-2\.mp3", other);
        phone.Run("wait 1600");
        // Tapping the playing station again stops it.
        Assert.Matches(@"\[media\] stop http://\S+/radio-2\.mp3", phone.Run("tap Songs"));
    }

    [Fact]
    public void PodcastCategoryOpensItsEpisodesPlayingTheFirstAndStepsThroughThem()
    {
        using var phone = LessonTests.PaidPhone();
        phone.Run("tap Podcasts");
        var opened = phone.Run("tap Podcasts for Beginners") + phone.Run("show");
        Assert.Contains("== Beginners ==", opened);
        Assert.Matches(@"\[media\] play http://\S+/podcast-b1\.mp3", opened);

        // Next wraps from the last episode back to the first, b2 then b1; Previous from the first
        // plays nothing; leaving the page pauses whichever episode is playing.
        Assert.Matches(@"\[media\] play \S+/podcast-b2\.mp3", phone.Run("tap Next"));
        Assert.Matches(@"\[media\] play \S+/podcast-b1\.mp3", phone.Run("tap Next"));
        Assert.DoesNotContain("[media] play", phone.Run("tap Previous"));
        Assert.Matches(@"\[media\] pause \S+/podcast-b\d\.mp3", phone.Run("back"));
    }

    [Fact]
    public void DictionaryOpensOnALessonWordAndFromTheMenu()
    {
        using var phone = LessonTests.PaidPhone();
        foreach (var command in new[] { "tap Everyday English Words", "tap Starter Words", "tap Lesson 1", "tap Dictionary" }) phone.Run(command);
        var html = DictionaryHtml();
        // The page's HTML begins with the Longman CSS and then holds the entry with its US
        // pronunciation link.
        Assert.StartsWith(new Css_Android().GetCssForLongman(), html);
        Assert.Matches(@"playmyaudio\('http://\S+/us-hello\.mp3'\)"">US</a>", html);
        Assert.Contains("a word you say when you meet someone", html);

        phone.Run("tap Close");
        foreach (var command in new[] { "tab Menu", "tap Dictionary", "type WordEntry train", "tap Search" }) phone.Run(command);
        Assert.Contains("a line of carriages", DictionaryHtml());
    }

    static string DictionaryHtml()
    {
        var navigation = Microsoft.Maui.Controls.Application.Current.Windows[0].Navigation;
        // A modal dictionary sits inside a NavigationPage, and the last item of ModalStack is the
        // top page.
        var page = navigation.ModalStack.Count > 0 ? ((NavigationPage)navigation.ModalStack[^1]).CurrentPage : Shell.Current.CurrentPage;
        return page.FindByName<HtmlWebViewSource>("HtmlSource").Html;
    }

    [Fact]
    public void WordsAnalyserListsALinesWordsEachToSpeakHearLookUpAndAddToLeitner()
    {
        using var phone = LessonTests.PaidPhone();
        foreach (var command in new[] { "tap Everyday English Words", "tap Starter Words", "tap Lesson 1", "tap In Media" }) phone.Run(command);
        var words = phone.Run("tap mindmap") + phone.Run("show");
        Assert.Contains("== Word Analyser ==", words);
        Assert.Contains("4. sam |", words);

        SpeechToText.Heard = "hello";
        // The heard "hello" matches the first word, so it is shown as Correct.
        Assert.Contains("1. hello | Correct : hello |", phone.Run("tap Speak") + phone.Run("show"));
        Assert.Matches(@"\[media\] play \S+/us-hello\.mp3", phone.Run("tap Listen"));
        phone.Run("tap Dictionary");
        Assert.Contains("1. hello | سلام |", phone.Run("tap Close") + phone.Run("show"));
        phone.Run("tap Leitner");
        Assert.Contains("[toast] hello was added", phone.Run("tap Save"));
        foreach (var command in new[] { "back", "back", "back", "back", "back", "tap The Flat Next Door", "tap Season 1", "tap Moving In", "tap Search And Show", "type Search good", "tap mindmap" }) phone.Run(command);
        // Here Listen speaks the word instead of playing a file.
        Assert.Equal("[speech] good", phone.Run("tap Listen").Trim());

        // Built straight from a string: words come out lowercased, the dash and punctuation are
        // dropped, and the repeated "wait" is listed once in first-seen order.
        Assert.Equal(["wait", "what"], new VmWordsAnalyser("Wait  - what? Wait").ListPages.Select(w => w.Text));
    }
}
