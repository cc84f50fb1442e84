// Stand-in for Plugin.MediaManager and MediaManager.Forms (packages not served here). A device
// stand-in: it plays nothing, it keeps its state and position and prints what it is asked to play.
namespace MediaManager.Player
{
    public enum MediaPlayerState { Stopped, Loading, Buffering, Playing, Paused, Failed }
}

namespace MediaManager.Playback
{
    public class PositionChangedEventArgs(TimeSpan position) : EventArgs
    {
        public TimeSpan Position { get; } = position;
    }
}

namespace MediaManager
{
    using MediaManager.Playback;
    using MediaManager.Player;

    public interface IMediaManager
    {
        MediaPlayerState State { get; }
        event EventHandler<PositionChangedEventArgs> PositionChanged;
        Task Play();
        Task<object> Play(string uri);
        Task Pause();
        Task Stop();
        Task SeekTo(TimeSpan position);
    }

    public static class CrossMediaManager
    {
        public static IMediaManager Current { get; } = new DeviceMediaManager();
    }

    class DeviceMediaManager : IMediaManager
    {
        string source;
        public MediaPlayerState State { get; private set; } = MediaPlayerState.Stopped;
        public event EventHandler<PositionChangedEventArgs> PositionChanged;

        public Task Play()
        {
            // State jumps to Playing with nothing played; the library passes through Loading and
            // Buffering first.
            State = MediaPlayerState.Playing;
            Console.WriteLine($"[media] play {source}");
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns the uri string itself, where the library returns a media item.
        /// </summary>
        public async Task<object> Play(string uri)
        {
            source = uri;
            await Play();
            return uri;
        }

        public Task Pause()
        {
            State = MediaPlayerState.Paused;
            return Task.CompletedTask;
        }

        public Task Stop()
        {
            State = MediaPlayerState.Stopped;
            return Task.CompletedTask;
        }

        public Task SeekTo(TimeSpan position)
        {
            // PositionChanged fires only on a seek, not as playback moves on as in the library.
            PositionChanged?.Invoke(this, new PositionChangedEventArgs(position));
            return Task.CompletedTask;
        }
    }
}

namespace MediaManager.Forms
{
    public class VideoView : View
    {
        public static readonly BindableProperty AutoPlayProperty = BindableProperty.Create(nameof(AutoPlay), typeof(bool), typeof(VideoView), false);
        public static readonly BindableProperty ShowControlsProperty = BindableProperty.Create(nameof(ShowControls), typeof(bool), typeof(VideoView), true);
        public bool AutoPlay { get => (bool)GetValue(AutoPlayProperty); set => SetValue(AutoPlayProperty, value); }
        public bool ShowControls { get => (bool)GetValue(ShowControlsProperty); set => SetValue(ShowControlsProperty, value); }
    }
}
