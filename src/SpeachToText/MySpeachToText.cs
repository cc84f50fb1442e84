/*
 * Turns one spoken phrase into text that a caller can await. StartSpeachToText checks microphone
 * permission and asks for it when it is missing. It then attaches handlers to the shared
 * SpeechToText.Default, starts listening in US English with partial results, and waits on a
 * TaskCompletionSource. OnRecognitionCompleted or StopListening ends that wait, and the finally
 * block detaches the handlers and clears _isListening. A denial or an exception comes back as a
 * message string.
 */
using Microsoft.Maui.ApplicationModel;
using CommunityToolkit.Maui.Media;
using System;
using System.Threading.Tasks;
using System.Threading;
using System.Globalization;

namespace ZalvaZo.Portable.SpeachToText
{
    public class MySpeachToText
    {

        /// <summary>
        /// Every write uses TrySetResult, so whichever of the completed event and StopListening
        /// comes first decides the returned string; later writes are ignored.
        /// </summary>
        private TaskCompletionSource<string> _recognitionTask;
        private bool _isListening;
        private CancellationTokenSource _cancellationTokenSource;
        public async Task<string> StartSpeachToText(CancellationToken cancellationToken = default)
        {
            // A second start while one is running gets an empty string at once; the first call
            // keeps waiting.
            if (_isListening) return "";
            _isListening = true;
            _recognitionTask = new TaskCompletionSource<string>();
            try
            {
                var status = await Permissions.CheckStatusAsync<Permissions.Microphone>();
                if (status != PermissionStatus.Granted)
                {
                    status = await Permissions.RequestAsync<Permissions.Microphone>();
                    if (status != PermissionStatus.Granted) return "Microphone permission denied";
                }
                // The handlers are attached before StartListenAsync so that a result raised as
                // soon as listening begins still has a receiver.
                SpeechToText.Default.RecognitionResultCompleted += OnRecognitionCompleted;
                SpeechToText.Default.RecognitionResultUpdated += OnRecognitionUpdated;
                var speechOptions = new SpeechToTextOptions { Culture = CultureInfo.GetCultureInfo("en-US"), ShouldReportPartialResults = true };
                await SpeechToText.Default.StartListenAsync(speechOptions, cancellationToken);
                // Returns only once the completed event or StopListening has set the result.
                return await _recognitionTask.Task;
            }
            catch (Exception ex) { return "Error: " + ex.Message; }
            finally { Cleanup(); _isListening = false; }
        }

        private void OnRecognitionUpdated(object sender, CommunityToolkit.Maui.Media.SpeechToTextRecognitionResultUpdatedEventArgs e){  }

        private void OnRecognitionCompleted(object sender, CommunityToolkit.Maui.Media.SpeechToTextRecognitionResultCompletedEventArgs e)
        {
            if (e.RecognitionResult.IsSuccessful) _recognitionTask?.TrySetResult(e.RecognitionResult.Text); else _recognitionTask?.TrySetResult("Recognition failed");
        }
        /// <summary>
        /// Removing a handler that was never added does nothing for C# events, so calling this
        /// after a permission denial leaves the events unchanged.
        /// </summary>
        private void Cleanup()
        {
           SpeechToText.Default.RecognitionResultCompleted -= OnRecognitionCompleted;
           SpeechToText.Default.RecognitionResultUpdated -= OnRecognitionUpdated;
        }
        public async Task StopListening()
        {
            // The result is set in finally, so even if StopListenAsync throws, a pending
            // StartSpeachToText still returns "Stopped by user".
            if (!_isListening) return;
            try { await SpeechToText.Default.StopListenAsync(CancellationToken.None); }
            finally { _recognitionTask?.TrySetResult("Stopped by user"); Cleanup(); _isListening = false; }
        }

    }
}
