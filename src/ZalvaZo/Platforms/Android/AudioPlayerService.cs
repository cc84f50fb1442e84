/*
 * Plays audio from a URL with Android MediaPlayer and reports progress through PositionChanged.
 * Playback starts when asynchronous preparation finishes. A one-shot poll timer then checks every
 * half second, up to twenty times, for a positive duration. Once it finds one, it raises one event
 * and starts a one-second timer that keeps raising events while the player is playing. Pause,
 * Stop, errors and completion stop that timer, and ContinueFrom resumes at a fraction of the
 * length and restarts it.
 */
using Android.Media;
using ZalvaZo.Portable;
using Microsoft.Maui.ApplicationModel;
using System.Timers;
using Java.Lang;
using Application = Android.App.Application;

namespace ZalvaZo.Platforms.Android
{
    public class AudioPlayerService : IAudioPlayerService
    {
        MediaPlayer _mediaPlayer;
        System.Timers.Timer _positionTimer;
        /// <summary>
        /// Set true when playback starts or resumes, and false by Pause or Stop; completion and
        /// errors leave it unchanged.
        /// </summary>
        bool _IsPlaying;
        public bool IsPlaying
        {
            get { return _IsPlaying; }
        }

        public event EventHandler<AudioPlayerServicePositionChangedEventArgs> PositionChanged;

        public void Pause()
        {
            _mediaPlayer?.Pause();
            _IsPlaying = false;
            StopPositionUpdates();
        }

        /// <summary>
        /// FromPosition is in milliseconds and is applied by SeekTo once playback has started.
        /// </summary>
        public void PlayAudioFromUrl(string url, int FromPosition = 0)
        {
            StopPositionUpdates();
            if (_mediaPlayer != null)
            {
                // The old player is released before being replaced, so its native resources do not
                // stay held alongside the new one.
                _mediaPlayer.Release();
                _mediaPlayer = null;
            }

            _mediaPlayer = new MediaPlayer();
            var attributes = new AudioAttributes.Builder()
                .SetContentType(AudioContentType.Music)
                .SetUsage(AudioUsageKind.Media)
                .Build();

            _mediaPlayer.SetAudioAttributes(attributes); // 🔊 Set output to media speaker
            _mediaPlayer.SetDataSource(url);
            // Preparation runs in the background, and playback begins in the Prepared handler
            // rather than here, so IsPlaying stays false until then.
            _mediaPlayer.PrepareAsync();

            _mediaPlayer.Prepared += (sender, args) =>
            {
                _mediaPlayer.Start();
                // The seek is queued to the main thread, so playback may start at zero briefly
                // before jumping.
                SeekTo(FromPosition);
                _IsPlaying = true;
                // Duration can still be unknown right after preparation, so it is polled before
                // regular position updates begin.
                PollForValidDuration();
            };

            _mediaPlayer.Error += (sender, args) => StopPositionUpdates();

            _mediaPlayer.Completion += (s, e) => StopPositionUpdates();
        }


        /// <summary>
        /// Releases the player, so ContinueFrom and the seek methods do nothing until
        /// PlayAudioFromUrl creates a new one.
        /// </summary>
        public void Stop()
        {
            _mediaPlayer?.Stop();
            _mediaPlayer?.Release();
            _mediaPlayer = null;
            _IsPlaying = false;

            StopPositionUpdates();
        }

        public void SetVolume(float volume)
        {
            _mediaPlayer?.SetVolume(volume, volume);
        }

        public TimeSpan GetDuration()
        {
            // MediaPlayer reports -1 ms when the length is unknown, which becomes a negative
            // TimeSpan here.
            return _mediaPlayer != null ? TimeSpan.FromMilliseconds(_mediaPlayer.Duration) : TimeSpan.Zero;
        }

        public TimeSpan GetCurrentPosition()
        {
            return _mediaPlayer != null ? TimeSpan.FromMilliseconds(_mediaPlayer.CurrentPosition) : TimeSpan.Zero;
        }

        void StartPositionUpdates()
        {
            // Any earlier timer is disposed first, so only one update timer fires each second.
            _positionTimer?.Dispose();
            _positionTimer = new System.Timers.Timer(1000);
            _positionTimer.Elapsed += (s, e) => UpdatePosition();
            _positionTimer.AutoReset = true;
            _positionTimer.Enabled = true;
        }
        void UpdatePosition()
        {
            try
            {
                // Checks the player's own playing state, so a paused or finished track sends no
                // event even if the timer is still running.
                if (_mediaPlayer != null && _mediaPlayer.IsPlaying == true)
                {
                    var duration = GetDuration();
                    var args = new AudioPlayerServicePositionChangedEventArgs
                    {
                        CurrentPosition = GetCurrentPosition(),
                        TotalDuration = duration
                    };

                    // Elapsed runs on a timer thread, so the event is raised on the main thread
                    // for UI listeners, with arguments captured beforehand.
                    MainThread.InvokeOnMainThreadAsync(() =>
                    {

                        if (PositionChanged != null && duration.TotalMilliseconds > 0)
                        {
                            PositionChanged?.Invoke(this, args);
                        }
                    });
                }
            }
            catch (IllegalStateException)
            {
                // MediaPlayer is in invalid state (likely Stopped or Released)
            }
            catch (System.Exception)
            {
            }
        }

        void StopPositionUpdates()
        {
            _positionTimer?.Stop();
            _positionTimer?.Dispose();
            _positionTimer = null;
        }

        public void SeekTo(int position)
        {
            if (_mediaPlayer != null)
            {
                var mil = position;
                MainThread.InvokeOnMainThreadAsync(() =>
                {

                    _mediaPlayer.SeekTo(mil);
                });
            }
        }

        /// <summary>
        /// Resumes the existing player at a fraction of its length; for example, 0.25 of a 200000
        /// ms track seeks to 50000 ms. It then restarts the position timer directly, without
        /// polling.
        /// </summary>
        public void ContinueFrom(float Percentage)
        {
            if (_mediaPlayer != null)
            {

                this.SeekToPercentage(Percentage);
                _mediaPlayer.Start();
                _IsPlaying = true;


                StartPositionUpdates();
            }
        }

        /// <summary>
        /// Out-of-range fractions are clamped, so 1.5 seeks to the end and -0.2 to the start.
        /// </summary>
        public void SeekToPercentage(float percentage)
        {
            if (_mediaPlayer == null)
                return;

            // Clamp percentage between 0.0f and 1.0f
            percentage = System.Math.Clamp(percentage, 0.0f, 1.0f);

            // Calculate the target position in milliseconds
            var targetMs = (long)(_mediaPlayer.Duration * percentage);

            // Clamp if needed (you likely don't need this again, but it's safe)
            _mediaPlayer.SeekTo((int)System.Math.Clamp(targetMs, 0, int.MaxValue));
        }

        /// <summary>
        /// Restarts the one-shot timer only after each main-thread check, so ticks never overlap.
        /// With the defaults it gives up after 20 × 500 ms = 10 s without raising any event.
        /// </summary>
        void PollForValidDuration(int maxAttempts = 20, int delayMs = 500)
        {
            int attempt = 0;

            System.Timers.Timer pollTimer = null;
            pollTimer = new System.Timers.Timer(delayMs);
            pollTimer.AutoReset = false;
            pollTimer.Elapsed += (s, e) =>
            {
                // The duration is read on the timer thread, while the decision on it is made on
                // the main thread.
                var duration = GetDuration();
                attempt++;

                Microsoft.Maui.ApplicationModel.MainThread.InvokeOnMainThreadAsync(() =>
                {
                    if (duration.TotalMilliseconds > 0)
                    {
                        pollTimer.Stop();
                        pollTimer.Dispose();

                        PositionChanged?.Invoke(this, new AudioPlayerServicePositionChangedEventArgs
                        {
                            CurrentPosition = GetCurrentPosition(),
                            TotalDuration = duration
                        });

                        StartPositionUpdates();
                    }
                    else if (attempt >= maxAttempts)
                    {
                        // Even after polling, duration is invalid — might be a stream or stuck file
                        pollTimer.Stop();
                        pollTimer.Dispose();
                    }
                    else
                    {
                        // Continue polling
                        pollTimer.Start();
                    }
                });
            };
            pollTimer.Start();
        }



    }
}
