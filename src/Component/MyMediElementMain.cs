/*
 * Extends the base lesson player by adding controls to the base's grid: a hidden WebView for fixed
 * HTML text in row 0, and a centred row of Previous, -5s, +5s and Next buttons in row 4. Every
 * bindable property here shares one change handler, ShowParts, which works out all visibility from
 * the current values, so the properties can be set in any order. Button taps and player events are
 * passed on to bound commands, and seeks never go below zero.
 */
using System.Windows.Input;

namespace ZalvaZo.Portable.Component
{
    /// <summary>
    /// The lesson player: MyMediElement's timed rows and player, plus a WebView for fixed text, the
    /// next/previous and backward/forward buttons, and the commands and switches the lesson pages bind.
    /// IsAudioVideo: 0 text only, 1 audio, 2 video.
    /// </summary>
    public class MyMediElementMain : MyMediElement
    {
        /// <summary>
        /// Defaults to 1, audio, so a player with no bindings shows an 80-high audio area.
        /// </summary>
        public static readonly BindableProperty IsAudioVideoProperty = Create(nameof(IsAudioVideo), typeof(int), 1);
        public static readonly BindableProperty IsFixedTextProperty = Create(nameof(IsFixedText), typeof(bool), false);
        public static readonly BindableProperty FixedTextProperty = Create(nameof(FixedText), typeof(string), "");
        public static readonly BindableProperty EnableTextAreaProperty = Create(nameof(EnableTextArea), typeof(bool), true);
        public static readonly BindableProperty VisibleAudioVideoSectionProperty = Create(nameof(VisibleAudioVideoSection), typeof(bool), true);
        public static readonly BindableProperty EnableNextPreviousProperty = Create(nameof(EnableNextPrevious), typeof(bool), true);
        public static readonly BindableProperty EnableBackwardForwardProperty = Create(nameof(EnableBackwardForward), typeof(bool), true);
        public static readonly BindableProperty NextCommandProperty = Create(nameof(NextCommand), typeof(ICommand), null);
        public static readonly BindableProperty PrevCommandProperty = Create(nameof(PrevCommand), typeof(ICommand), null);
        public static readonly BindableProperty OnWaitCommandProperty = Create(nameof(OnWaitCommand), typeof(ICommand), null);
        public static readonly BindableProperty PositionChangedCommandProperty = Create(nameof(PositionChangedCommand), typeof(ICommand), null);
        public static readonly BindableProperty MediaOpenedCommandProperty = Create(nameof(MediaOpenedCommand), typeof(ICommand), null);

        /// <summary>
        /// Every property is registered through this helper, so any change re-runs ShowParts. The
        /// owner type is MyMediElementMain, so the cast in the callback holds.
        /// </summary>
        static BindableProperty Create(string name, Type type, object defaultValue) =>
            BindableProperty.Create(name, type, typeof(MyMediElementMain), defaultValue, propertyChanged: (b, o, n) => ((MyMediElementMain)b).ShowParts());

        public int IsAudioVideo { get => (int)GetValue(IsAudioVideoProperty); set => SetValue(IsAudioVideoProperty, value); }
        public bool IsFixedText { get => (bool)GetValue(IsFixedTextProperty); set => SetValue(IsFixedTextProperty, value); }
        public string FixedText { get => (string)GetValue(FixedTextProperty); set => SetValue(FixedTextProperty, value); }
        public bool EnableTextArea { get => (bool)GetValue(EnableTextAreaProperty); set => SetValue(EnableTextAreaProperty, value); }
        public bool VisibleAudioVideoSection { get => (bool)GetValue(VisibleAudioVideoSectionProperty); set => SetValue(VisibleAudioVideoSectionProperty, value); }
        public bool EnableNextPrevious { get => (bool)GetValue(EnableNextPreviousProperty); set => SetValue(EnableNextPreviousProperty, value); }
        public bool EnableBackwardForward { get => (bool)GetValue(EnableBackwardForwardProperty); set => SetValue(EnableBackwardForwardProperty, value); }
        public ICommand NextCommand { get => (ICommand)GetValue(NextCommandProperty); set => SetValue(NextCommandProperty, value); }
        public ICommand PrevCommand { get => (ICommand)GetValue(PrevCommandProperty); set => SetValue(PrevCommandProperty, value); }
        public ICommand OnWaitCommand { get => (ICommand)GetValue(OnWaitCommandProperty); set => SetValue(OnWaitCommandProperty, value); }
        /// <summary>Runs with the playback position (a TimeSpan) on each position change.</summary>
        public ICommand PositionChangedCommand { get => (ICommand)GetValue(PositionChangedCommandProperty); set => SetValue(PositionChangedCommandProperty, value); }
        /// <summary>Runs with the media path once the player has opened it.</summary>
        public ICommand MediaOpenedCommand { get => (ICommand)GetValue(MediaOpenedCommandProperty); set => SetValue(MediaOpenedCommandProperty, value); }

        /// <summary>
        /// Starts hidden; ShowParts decides whether it or LstChapter fills the text area.
        /// </summary>
        readonly WebView FixedTextView = new() { IsVisible = false };
        readonly Button PrevButton = new() { Text = "Previous" }, NextButton = new() { Text = "Next" };
        readonly Button BackwardButton = new() { Text = "-5s" }, ForwardButton = new() { Text = "+5s" };

        public MyMediElementMain()
        {
            // Requires the base Content to be a Grid with at least five row definitions, or the
            // cast and the row 4 lookup throw.
            var grid = (Grid)Content;
            // ShowParts can show FixedTextView or LstChapter but never both, because their
            // visibility tests differ only in IsFixedText.
            grid.Add(FixedTextView, 0, 0);
            grid.RowDefinitions[4].Height = GridLength.Auto;
            grid.Add(new HorizontalStackLayout { Spacing = 10, HorizontalOptions = LayoutOptions.Center, Children = { PrevButton, BackwardButton, ForwardButton, NextButton } }, 0, 4);
            PrevButton.Clicked += (s, e) => PrevCommand?.Execute(null);
            NextButton.Clicked += (s, e) => NextCommand?.Execute(null);
            // SeekTo clamps the result, so at 00:03 a -5s tap goes to 00:00. Forward taps are not
            // clamped here.
            BackwardButton.Clicked += (s, e) => SeekTo(MyVidem.Position - TimeSpan.FromSeconds(5));
            ForwardButton.Clicked += (s, e) => SeekTo(MyVidem.Position + TimeSpan.FromSeconds(5));
            // Passes the new position (a TimeSpan) as the command parameter.
            MyVidem.PositionChanged += (s, e) => PositionChangedCommand?.Execute(e.Position);
            // Passes the base's Mp3Path, not the event args.
            MyVidem.MediaOpened += (s, e) => MediaOpenedCommand?.Execute(Mp3Path);
            // Property-changed callbacks do not fire for default values, so the first layout is
            // worked out here. With the defaults that is LstChapter shown, the 80-high audio
            // player shown and all four buttons visible.
            ShowParts();
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            // A change of ListDtlDtl is bracketed by OnWaitCommand(true) before the base handles
            // it and OnWaitCommand(false) after, so a bound page can show a busy state meanwhile.
            if (propertyName == ListDtlDtlProperty.PropertyName)
                OnWaitCommand?.Execute(true);
            base.OnPropertyChanged(propertyName);
            if (propertyName == ListDtlDtlProperty.PropertyName)
                OnWaitCommand?.Execute(false);
        }

        void ShowParts()
        {
            // A null FixedText shows an empty page instead of failing.
            FixedTextView.Source = new HtmlWebViewSource { Html = FixedText ?? "" };
            FixedTextView.IsVisible = EnableTextArea && IsFixedText;
            LstChapter.IsVisible = EnableTextArea && !IsFixedText;
            // Relies on MyVidem sitting directly inside a Grid, whose visibility and first row
            // stand for the whole player.
            var player = (Grid)MyVidem.Parent;
            player.IsVisible = VisibleAudioVideoSection && IsAudioVideo != 0;
            // For example, IsAudioVideo 2 (video) gives a 250-high row; 1 gives 80.
            player.RowDefinitions[0].Height = IsAudioVideo == 2 ? 250 : 80;
            PrevButton.IsVisible = NextButton.IsVisible = EnableNextPrevious;
            // The skip buttons follow the player, so IsAudioVideo 0 hides them even when
            // EnableBackwardForward is true.
            BackwardButton.IsVisible = ForwardButton.IsVisible = EnableBackwardForward && player.IsVisible;
        }

        public void PauseIt() => MyVidem.Pause();

        /// <summary>Plays from the given second.</summary>
        public void PlayIt(double position)
        {
            // Seeks before playing. For example, PlayIt(12.5) starts at 00:00:12.5, and a negative
            // value starts at zero.
            SeekTo(TimeSpan.FromSeconds(position));
            MyVidem.Play();
        }

        public void SeekTo(TimeSpan position) => MyVidem.SeekTo(position < TimeSpan.Zero ? TimeSpan.Zero : position);

        /// <summary>Stops the player and lets go of its source, as the pages do when they are left for good.</summary>
        public void ReleaseAll()
        {
            MyVidem.Stop();
            // Stops first, then drops the source, so playback does not continue on a cleared
            // player.
            MyVidem.Source = null;
        }
    }
}
