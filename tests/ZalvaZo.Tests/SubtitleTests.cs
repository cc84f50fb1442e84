/*
 * Checks how ClsAllDtl.OkThisSubtitles turns each subtitle form into cues. Lesson builds a lesson
 * from an audio/video flag, a subtitle type and the raw text, optionally under another culture,
 * and returns the parsed lesson. Lines flattens its cues to start, end and trimmed text so whole
 * cue lists can be compared at once, while TxtHtml is checked for the player's click handler.
 */
using System.Globalization;
using ZalvaZo.Portable.AllDb;

namespace ZalvaZo.Tests;

/// <summary>The subtitle rules the lesson players rest on: the cue times of each subtitle form.</summary>
public class SubtitleTests
{
    /// <summary>The lesson built as on a phone of the given culture (the current one if null).</summary>
    static ClsAllDtl Lesson(int audioVideo, string type, string subtitle, string culture = null)
    {
        // The culture is restored in finally so a parse that throws does not leave later tests
        // running under de-DE.
        var before = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = culture == null ? before : new CultureInfo(culture);
        try
        {
            var lesson = new ClsAllDtl { Id = 7, IsAudioVideo = audioVideo, SubtitleType = type, conversation_a = "a.mp3", mainConversation_dec = subtitle };
            // The lesson is passed to its own method; the returned lesson carries the Subtitle
            // cues and TxtHtml the tests read.
            return lesson.OkThisSubtitles(lesson);
        }
        finally { CultureInfo.CurrentCulture = before; }
    }

    static List<(double From, double To, string Txt)> Lines(int audioVideo, string type, string subtitle, string culture = null) =>
        Lesson(audioVideo, type, subtitle, culture).Subtitle.LstTimeTxt.Select(l => (l.FromTime, l.Totime, l.Txt.Trim())).ToList();

    [Fact]
    public void AudioCueTimesOfTheNonSrtAndLeftForms()
    {
        // Tags inside a sen element are dropped from the cue text, and bounds gives start and end
        // in seconds.
        var non = "<sen bounds=\"0.5,2.5\">Good <b>morning</b>.</sen><sen bounds=\"2.5,75.25\">Here you are.</sen>";
        Assert.Equal([(0.5, 2.5, "Good morning."), (2.5, 75.25, "Here you are.")], Lines(1, "non", non));
        // A phone whose culture writes a decimal comma reads the same times and calls the player with a period.
        Assert.Equal([(0.5, 2.5, "Good morning."), (2.5, 75.25, "Here you are.")], Lines(1, "non", non, "de-DE"));
        Assert.Contains("onclick=\"playfrom(0.5); \"", Lesson(1, "non", non, "de-DE").TxtHtml);
        var srt = "1\n00:00:01,000 --> 00:00:03,000\nIs this the bus\nto town?\n\n2\n00:01:03,000 --> 00:01:06,500\nNo, take the next one.\n";
        // 00:01:03,000 becomes 63 seconds, and a cue's two text lines join with a space.
        Assert.Equal([(1, 3, "Is this the bus to town?"), (63, 66.5, "No, take the next one.")], Lines(1, "srt", srt));
        // CRLF line endings must yield the same cues as LF.
        Assert.Equal([(1, 3, "Is this the bus to town?"), (63, 66.5, "No, take the next one.")], Lines(1, "srt", srt.Replace("\n", "\r\n")));
        var left = Lines(1, "left", "[00:01]Hello, is that Mark?[00:04]Yes, speaking.[01:07]Can we meet?[01:10]");
        // Each cue starts 0.005 after its bracket time and ends at the next one: [00:04] to
        // [01:07] gives 4.005 to 67.
        Assert.Equal([(1.005, 4, "Hello, is that Mark?"), (4.005, 67, "Yes, speaking."), (67.005, 70, "Can we meet?")], left);
        // Without a closing time the last line runs on to the end.
        Assert.Equal([(1.005, 4, "Hello, is that Mark?"), (4.005, 82800, "Yes, speaking.")], Lines(1, "left", "[00:01]Hello, is that Mark?[00:04]Yes, speaking."));
        Assert.Contains("onclick=\"playfrom(1.005); \"", Lesson(1, "left", "[00:01]Hello, is that Mark?[00:04]Yes, speaking.", "de-DE").TxtHtml);
    }

    [Fact]
    public void AVideosNonSubtitlesAreConvertedToSrtCuesWithTheirTimes()
    {
        var non = "<sen bounds=\"0.5,2.5\">Look at the <i>flowers</i>.</sen><sen bounds=\"75.25,77\">They are beautiful.</sen>";
        // With flag 2 the non form is converted to srt cues, yet the times come out unchanged.
        Assert.Equal([(0.5, 2.5, "Look at the flowers."), (75.25, 77, "They are beautiful.")], Lines(2, "non", non));
        Assert.Equal([(0.5, 2.5, "Look at the flowers."), (75.25, 77, "They are beautiful.")], Lines(2, "non", non, "de-DE"));
        Assert.Contains("onclick=\"playfrom(0.5); \"", Lesson(2, "non", non, "de-DE").TxtHtml);
        // 00:00:00,500 reads as 0.5 seconds.
        Assert.Equal([(0.5, 2.5, "Look at the flowers.")], Lines(2, "srt", "1\r\n00:00:00,500 --> 00:00:02,500\r\nLook at\r\nthe flowers.\r\n"));
    }
}
