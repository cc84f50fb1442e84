// Stand-in for CommunityToolkit.Maui's MediaElement (package not served here). A device stand-in:
// it plays nothing, it keeps its source, state and position (which runs on with the clock while
// playing), raises PositionChanged and prints what it is asked to play.
using CommunityToolkit.Maui.Core.Primitives;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Views")]

namespace CommunityToolkit.Maui.Core.Primitives
{
    public enum MediaElementState { None, Opening, Buffering, Playing, Paused, Stopped, Failed }

    public class MediaPositionChangedEventArgs(TimeSpan position) : EventArgs
    {
        public TimeSpan Position { get; } = position;
    }
}

namespace CommunityToolkit.Maui.Views
{
    public class MediaElement : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(string), typeof(MediaElement),
            propertyChanged: (b, o, n) => { if (!string.IsNullOrEmpty((string)n)) ((MediaElement)b).MediaOpened?.Invoke(b, EventArgs.Empty); });
        public static readonly BindableProperty ShouldAutoPlayProperty = BindableProperty.Create(nameof(ShouldAutoPlay), typeof(bool), typeof(MediaElement), false);
        public static readonly BindableProperty ShouldLoopPlaybackProperty = BindableProperty.Create(nameof(ShouldLoopPlayback), typeof(bool), typeof(MediaElement), false);
        public static readonly BindableProperty ShouldShowPlaybackControlsProperty = BindableProperty.Create(nameof(ShouldShowPlaybackControls), typeof(bool), typeof(MediaElement), true);

        public string Source { get => (string)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public bool ShouldAutoPlay { get => (bool)GetValue(ShouldAutoPlayProperty); set => SetValue(ShouldAutoPlayProperty, value); }
        public bool ShouldLoopPlayback { get => (bool)GetValue(ShouldLoopPlaybackProperty); set => SetValue(ShouldLoopPlaybackProperty, value); }
        public bool ShouldShowPlaybackControls { get => (bool)GetValue(ShouldShowPlaybackControlsProperty); set => SetValue(ShouldShowPlaybackControlsProperty, value); }

        public MediaElementState CurrentState { get; private set; } = MediaElementState.None;
        TimeSpan position;
        long playingSince;
        public TimeSpan Position => CurrentState == MediaElementState.Playing ? position + System.Diagnostics.Stopwatch.GetElapsedTime(playingSince) : position;
        /// <summary>Nothing is decoded here, so the length stays unknown (zero) unless the device sets it.</summary>
        public TimeSpan Duration { get; set; }

        public event EventHandler<MediaPositionChangedEventArgs> PositionChanged;
        /// <summary>The device opens a source as soon as it is set.</summary>
        public event EventHandler MediaOpened;

        public void Play()
        {
            (position, playingSince) = (Position, System.Diagnostics.Stopwatch.GetTimestamp());
            CurrentState = MediaElementState.Playing;
            Console.WriteLine($"[media] play {Source}");
        }

        public void Pause()
        {
            position = Position;
            CurrentState = MediaElementState.Paused;
            Console.WriteLine($"[media] pause {Source}");
        }

        public void Stop()
        {
            CurrentState = MediaElementState.Stopped;
            position = TimeSpan.Zero;
            Console.WriteLine($"[media] stop {Source}");
        }

        public Task SeekTo(TimeSpan position, CancellationToken token = default)
        {
            (this.position, playingSince) = (position, System.Diagnostics.Stopwatch.GetTimestamp());
            // As a device's player: the position is reported after the seek has returned.
            Dispatcher.Dispatch(() => PositionChanged?.Invoke(this, new MediaPositionChangedEventArgs(Position)));
            return Task.CompletedTask;
        }
    }
}
