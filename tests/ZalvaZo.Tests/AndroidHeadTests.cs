/*
 * Tests the Android head's audio player and its Bootstrap CSS builder without a device. The static
 * constructor uses reflection to install a main-thread implementation that treats every thread as
 * the main one and runs posted actions at once, so the head's posts run inline.
 */
using System.Reflection;
using Android.Media;
using Microsoft.Maui.ApplicationModel;
using ZalvaZo.Android.CommonClass;
using ZalvaZo.Platforms.Android;
using ZalvaZo.Portable;

namespace ZalvaZo.Tests;

public class AndroidHeadTests
{
    // The head posts to the main thread; here every thread counts as the main one.
    static AndroidHeadTests() =>
        typeof(MainThread).GetMethod("SetCustomImplementation", BindingFlags.NonPublic | BindingFlags.Static)
            .Invoke(null, [(Func<bool>)(() => true), (Action<Action>)(action => action())]);

    [Fact]
    public async Task AudioPlayerPlaysATrackAndSeeksToAShareOfIt()
    {
        const string track = "http://media.test/word.mp3";
        // Gives the track a length of 200000 ms; the track starts at 1000 ms, so the first
        // position tick must be at or after that.
        MediaPlayer.Lengths[track] = 200000;
        var player = new AudioPlayerService();
        var firstTick = new TaskCompletionSource<AudioPlayerServicePositionChangedEventArgs>();
        player.PositionChanged += (s, e) => firstTick.TrySetResult(e);

        player.PlayAudioFromUrl(track, 1000);
        var tick = await firstTick.Task.WaitAsync(TimeSpan.FromSeconds(10));

        Assert.True(player.IsPlaying);
        Assert.Equal(TimeSpan.FromMilliseconds(200000), tick.TotalDuration);
        Assert.True(tick.CurrentPosition >= TimeSpan.FromMilliseconds(1000));
        player.Pause();
        // A quarter share of 200000 ms is 50000 ms.
        player.SeekToPercentage(0.25f);
        Assert.Equal(TimeSpan.FromMilliseconds(50000), player.GetCurrentPosition());
        // A share above one must end at the duration, not beyond it.
        player.SeekToPercentage(3f);
        Assert.Equal(player.GetDuration(), player.GetCurrentPosition());
    }

    [Fact]
    public void BootStrapHeadHoldsTheCssAndTheAudioScriptWhenAskedFor()
    {
        var css = new Css_Android();

        // The CSS without the script must be a prefix of the CSS with it, which only adds the
        // playmyaudio function.
        var plain = css.GetAllBootStrap(false);
        var withScript = css.GetAllBootStrap(true);

        Assert.Contains("* Bootstrap", plain);
        Assert.DoesNotContain("playmyaudio", plain);
        Assert.StartsWith(plain, withScript);
        Assert.Contains("function playmyaudio(thisaudio)", withScript);
    }
}
