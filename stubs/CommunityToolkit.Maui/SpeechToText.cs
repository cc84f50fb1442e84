// Stand-in for CommunityToolkit.Maui's speech recognition (package not served here). A device
// stand-in: there is no microphone, so it "hears" whatever the host put in Heard.
using System.Globalization;

namespace CommunityToolkit.Maui.Media
{
    public interface ISpeechToText
    {
        event EventHandler<SpeechToTextRecognitionResultUpdatedEventArgs> RecognitionResultUpdated;
        event EventHandler<SpeechToTextRecognitionResultCompletedEventArgs> RecognitionResultCompleted;
        Task StartListenAsync(SpeechToTextOptions options, CancellationToken cancellationToken = default);
        Task StopListenAsync(CancellationToken cancellationToken = default);
    }

    public class SpeechToTextOptions
    {
        public CultureInfo Culture { get; init; }
        public bool ShouldReportPartialResults { get; init; }
    }

    public class SpeechToTextResult(string text, Exception exception)
    {
        public string Text { get; } = text;
        public bool IsSuccessful => exception is null;
    }

    public class SpeechToTextRecognitionResultUpdatedEventArgs(string text) : EventArgs
    {
        public string RecognitionResult { get; } = text;
    }

    public class SpeechToTextRecognitionResultCompletedEventArgs(SpeechToTextResult result) : EventArgs
    {
        public SpeechToTextResult RecognitionResult { get; } = result;
    }

    public class SpeechToText : ISpeechToText
    {
        public static ISpeechToText Default { get; } = new SpeechToText();

        /// <summary>What the user says next, set by the host (the microphone stand-in).</summary>
        public static string Heard { get; set; } = "";

        public event EventHandler<SpeechToTextRecognitionResultUpdatedEventArgs> RecognitionResultUpdated;
        public event EventHandler<SpeechToTextRecognitionResultCompletedEventArgs> RecognitionResultCompleted;

        /// <summary>
        /// The toolkit's recognizer listens in the background and reports results as speech
        /// arrives. This stub ignores the options and raises both events synchronously, before
        /// returning, with the whole of Heard as one result.
        /// </summary>
        public Task StartListenAsync(SpeechToTextOptions options, CancellationToken cancellationToken = default)
        {
            var said = Heard;
            var result = string.IsNullOrEmpty(said)
                ? new SpeechToTextResult("", new InvalidOperationException("nothing heard"))
                : new SpeechToTextResult(said, null);
            Console.WriteLine($"[speech] heard \"{said}\"");
            RecognitionResultUpdated?.Invoke(this, new SpeechToTextRecognitionResultUpdatedEventArgs(said));
            RecognitionResultCompleted?.Invoke(this, new SpeechToTextRecognitionResultCompletedEventArgs(result));
            return Task.CompletedTask;
        }

        public Task StopListenAsync(CancellationToken cancellationToken = default) => Task.CompletedTask;
    }
}
