using Android.App;
using Android.Content;
using Android.Speech;
using Android.OS;
using Android.Views;
using Java.Util;

namespace ZalvaZo.Platforms.Android
{
    /// <summary>
    /// One recognition per call; each call makes a new recognizer, and the task ends on the first
    /// result or error, which also destroys that recognizer.
    /// </summary>
    public class SpeechToTextService
    {
        private readonly Activity _activity;
        private SpeechRecognizer _speechRecognizer;
        private Intent _speechIntent;

        public SpeechToTextService(Activity activity)
        {
            _activity = activity;
        }

        public Task<string> ListenAsync(CancellationToken cancellationToken)
        {

            var tcs = new TaskCompletionSource<string>();
            _speechRecognizer = SpeechRecognizer.CreateSpeechRecognizer(_activity);
            _speechIntent = new Intent(RecognizerIntent.ActionRecognizeSpeech);
            _speechIntent.PutExtra(RecognizerIntent.ExtraLanguageModel, RecognizerIntent.LanguageModelFreeForm);
            // Uses the device locale and prefers on-device recognition where available.
            _speechIntent.PutExtra(RecognizerIntent.ExtraLanguage, Java.Util.Locale.Default.ToLanguageTag());

            _speechIntent.PutExtra(RecognizerIntent.ExtraPartialResults, true);

            _speechRecognizer.SetRecognitionListener(new SpeechRecognitionListener(tcs));
            _speechIntent.PutExtra(RecognizerIntent.ExtraPreferOffline, true); // API level 23
            _speechRecognizer.StartListening(_speechIntent);
            var recognizer = _speechRecognizer;
            tcs.Task.ContinueWith(_ => recognizer.Destroy(), TaskContinuationOptions.ExecuteSynchronously);



            // Handle cancellation
            cancellationToken.Register(() =>
            {
                // Stopping asks for final results rather than cancelling, so the task can still
                // end with text or an error.
                _speechRecognizer.StopListening();
            });


            return tcs.Task;
        }


        private class SpeechRecognitionListener : Java.Lang.Object, IRecognitionListener
        {
            private readonly TaskCompletionSource<string> _tcs;

            public SpeechRecognitionListener(TaskCompletionSource<string> tcs)
            {
                _tcs = tcs;
            }

            /// <summary>
            /// Only the best match is returned, and null means speech was heard but nothing was
            /// recognised.
            /// </summary>
            public void OnResults(Bundle results)
            {
                var matches = results.GetStringArrayList(SpeechRecognizer.ResultsRecognition);
                if (matches != null && matches.Count > 0)
                {
                    _tcs.TrySetResult(matches[0]);
                }
                else
                {
                    // TrySet is used so a later callback cannot throw on a task that has already
                    // finished.
                    _tcs.TrySetResult(null);
                }
            }

            /// <summary>
            /// The error code ends up in the exception message.
            /// </summary>
            public void OnError(SpeechRecognizerError error)
            {
                _tcs.TrySetException(new Exception($"Speech recognition failed: {error}"));
            }

            public void OnReadyForSpeech(Bundle @params)
            {
                // Called when the recognizer is ready to receive speech
            }

            public void OnBeginningOfSpeech()
            {
                // Called when the user starts speaking
            }

            public void OnRmsChanged(float rmsdB)
            {
                // The sound level in the audio stream has changed
            }

            public void OnBufferReceived(byte[] buffer)
            {
                // Called when more sound has been received
            }

            public void OnEndOfSpeech()
            {
                // Called when the user has finished speaking
            }

            public void OnPartialResults(Bundle partialResults)
            {
                // Called when partial results are available
            }

            public void OnEvent(int eventType, Bundle @params)
            {
                // Called when a new event type has occurred
            }
        }
    }
}
