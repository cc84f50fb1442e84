/*
 * Declares per-platform service contracts for audio playback, a base address, device identity and
 * short toast messages, plus the event data the audio player sends. Playback progress goes to
 * listeners through PositionChanged, which carries both the current position and the total
 * duration, so a listener can compute progress without calling back into the player.
 */
namespace ZalvaZo.Portable
{
    public interface IAudioPlayerService
    {
        bool IsPlaying { get; }

        void PlayAudioFromUrl(string url, int FromPosition = 0);
        void Pause();
        void Stop();
        void ContinueFrom(float Percentage);
        void SetVolume(float volume);
        TimeSpan GetDuration();
        TimeSpan GetCurrentPosition();
        void SeekTo(int position);

        event EventHandler<AudioPlayerServicePositionChangedEventArgs> PositionChanged;

        void SeekToPercentage(float percentage);
    }

    public interface IBaseUrl
    {
        string Get();
    }

    public interface IDevice
    {
        Task<string> GetPushNotificationToken();
        string GetDeviceID();
    }

    public interface IToast
    {
        void ShortToast(string message);
    }

    public class AudioPlayerServicePositionChangedEventArgs : EventArgs
    {
        public TimeSpan CurrentPosition { get; set; }
        public TimeSpan TotalDuration { get; set; }
    }
}
