/*
 * Plays media from a URL typed by the user, with play/pause and stop buttons, a position slider
 * and time labels, and shows a label whose words can be tapped. Play/Pause either pauses, resumes
 * a paused element, or loads the URL through SetMyAudio, which attaches the position and slider
 * handlers. Position updates push into the slider and labels under a shared lock. While the update
 * runs, both handlers are detached so that setting the slider does not call its own handler again.
 * While the user drags the slider, slider changes are ignored, and when the drag completes the
 * element seeks to the slider value.
 */
using CommunityToolkit.Maui.Core.Primitives;
using System;
using System.Diagnostics.CodeAnalysis;

namespace ZalvaZo.Portable.Component;

public partial class NewPage1234 : ContentPage
{
    /// <summary>
    /// True between drag start and drag completion; while set, slider value changes are ignored so
    /// only the final dragged value leads to a seek.
    /// </summary>
    private bool isUserDragging = false;
    /// <summary>
    /// Lock object shared by the position and slider handlers, so their detach, update and reattach
    /// steps do not interleave.
    /// </summary>
    object lokme = new object();
    public NewPage1234()
    {
        InitializeComponent();
        // InitializeComponent must run first so mainlayout exists before the sample label is
        // appended.
        MyLabel label = CreateWordTappableLabel("this is a test");
        mainlayout.Children.Add(label);
    }
    async void PlayPause_Clicked(object? sender, EventArgs e)
    {
        // Three cases: playing means pause; paused means resume without reloading; any other
        // state, such as stopped or never loaded, means loading the URL from scratch through
        // SetMyAudio.
        if (MyVidem.CurrentState == MediaElementState.Playing)
        {
            MyVidem.Pause();
            PlayButton.Text = "▶ Play";
        }
        else
        {
            // Start playing
            if (string.IsNullOrWhiteSpace(UrlEntry.Text))
            {
                // The URL is only checked when starting, so pausing still works with an empty
                // entry.
                await DisplayAlert("Error", "Please enter a valid URL", "OK");
                return;
            }
            if (MyVidem.CurrentState == MediaElementState.Paused)
                MyVidem.Play();
            else
                SetMyAudio();
            PlayButton.Text = "⏸ Pause";
        }
    }
    async void SetMyAudio()
    {
        string url = UrlEntry.Text;

        // Whitespace-only text passes this check, though PlayPause_Clicked rejects it before
        // calling here.
        if (string.IsNullOrEmpty(url))
            return;
        // Stop if already playing
        if (MyVidem.CurrentState == MediaElementState.Playing)
        {
            MyVidem.Stop();
        }

        // Set the source
        MyVidem.Source = url;
        MyVidem.PositionChanged += Current_PositionChanged1;
        PositionSlider.ValueChanged += PositionSlider_ValueChanged;
        // Start playback
        MyVidem.Play();
        // Duration is read right after Play; if it is still zero, Current_PositionChanged1 sets
        // the maximum later, when it sees a maximum of zero or less.
        PositionSlider.Maximum = MyVidem.Duration.TotalSeconds;
        PositionSlider.Minimum = 0;

    }
    void Current_PositionChanged1(object? sender, MediaPositionChangedEventArgs e)
    {
        lock (lokme)
        {
            // Detaching ValueChanged before assigning PositionSlider.Value keeps
            // PositionSlider_ValueChanged from running for this programmatic change; both handlers
            // are reattached at the end.
            MyVidem.PositionChanged -= Current_PositionChanged1;
            PositionSlider.ValueChanged -= PositionSlider_ValueChanged;
            
            // Update the UI
            if (PositionSlider.Maximum <= 0)
            {
                // Initialize slider if needed
                PositionSlider.Maximum = MyVidem.Duration.TotalSeconds;
            }

            // Update slider position without triggering value changed event
            PositionSlider.Value = e.Position.TotalSeconds;

            // Update time labels
            CurrentTimeLabel.Text = e.Position.ToString(@"hh\:mm\:ss");
            // The hh\:mm\:ss format shows only the hours component of 0 to 23, so 75 seconds shows
            // as 00:01:15 and any whole days are not shown.
            DurationLabel.Text = MyVidem.Duration.ToString(@"hh\:mm\:ss");
            MyVidem.PositionChanged += Current_PositionChanged1;
            PositionSlider.ValueChanged += PositionSlider_ValueChanged;
        }
    }

    void PositionSlider_ValueChanged(object? sender, Microsoft.Maui.Controls.ValueChangedEventArgs e)
    {
        // Check if user is actually dragging
        if (isUserDragging)
            return;
        // Seeking happens in OnSliderDragCompleted, not in this handler.
        lock (lokme)
        {
            PositionSlider.ValueChanged -= PositionSlider_ValueChanged;
            MyVidem.PositionChanged -= Current_PositionChanged1;
            var newPosition = e.NewValue;
            var myvalue = TimeSpan.FromSeconds(e.NewValue);
            MyVidem.PositionChanged += Current_PositionChanged1;
            PositionSlider.ValueChanged += PositionSlider_ValueChanged;
        }
        return;

    }

    // Slider drag started event handler
    private void OnSliderDragStarted(object? sender, EventArgs e)
    {
        isUserDragging = true;
    }

    // Slider drag completed event handler
    private void OnSliderDragCompleted(object? sender, EventArgs e)
    {
        // Set the media position to the slider's final value
        var newPosition = TimeSpan.FromSeconds(PositionSlider.Value);
        // The slider holds seconds, so a value of 90.5 seeks to 00:01:30.5.
        MyVidem.SeekTo(newPosition);

        isUserDragging = false;
    }

    void Stop_Clicked(object? sender, EventArgs e)
    {
        // Only acts in the Playing state; a paused element stays paused.
        if (MyVidem.CurrentState == MediaElementState.Playing)
        {
            MyVidem.Stop();
        }
    }
    public MyLabel CreateWordTappableLabel(string inputText)
    {
        var formattedText = new FormattedString();

        // Split words (including punctuation & spaces)
        var words = System.Text.RegularExpressions.Regex.Split(inputText, @"(\s+)");

        foreach (var word in words)
        {
            var span = new Span
            {
                Text = word,
                TextColor = Colors.Blue,
                FontSize = 16
            };

            // Add tap gesture recognizer
            var tapGesture = new TapGestureRecognizer
            {
                Command = new Command(() => OnWordTapped(span)), // Call OnWordTapped method
                CommandParameter = span // Pass the word reference
            };

            span.GestureRecognizers.Add(tapGesture);
            formattedText.Spans.Add(span);
        }

        return new MyLabel
        {
            FormattedText = formattedText,
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Center,
            BackgroundColor = Colors.Transparent
        };
    }
    async void OnWordTapped(object sender)
    {
        // Any sender that is not a Span casts to null, and then no alert is shown.
        var span = sender as Span;
        if (span != null)
        {
            // A tapped whitespace span trims to an empty string and shows an empty alert.
            string tappedText = span.Text.Trim();  // Trim spaces
            await DisplayAlert("Tapped Word", tappedText, "OK");
        }
    }

}
/// <summary>
/// View model whose setters raise OnPropertyChanged with the property's name on every set, even
/// when the value is unchanged.
/// </summary>
public class VmPage1 : UIModels.VmBaseClass
{
    public System.Windows.Input.ICommand MediaOpenedCommand { get; }
    public System.Windows.Input.ICommand CmdOnPronounce { get; }

    public System.Windows.Input.ICommand CmdOnTranslate { get; }

    private TimeSpan _currentPosition;
    private double _PlayFrom;
    private double _PlayTo;
    TimeSpan CurrentPosition { get; set; }
    public int HeighOfWebview { get { return _HeighOfWebview; } set { _HeighOfWebview = value; OnPropertyChanged("HeighOfWebview"); } }
    public int _HeighOfWebview = 60;
    public int IsAudioVideo1 { get { return _IsAudioVideo; } set { _IsAudioVideo = value; OnPropertyChanged("IsAudioVideo1"); } }
    int _IsAudioVideo = 1;
    public string TxtSelected { get { return _TxtSelected; } set { _TxtSelected = value;    OnPropertyChanged("TxtSelected"); } }
    string _TxtSelected = string.Empty;
    public string mp3 { get { return _mp3; } set { _mp3 = value;     OnPropertyChanged("mp3"); } }
    string _mp3 = string.Empty;
    public string MyTitle { get { return _MyTitle; } set { _MyTitle = value;     OnPropertyChanged("MyTitle"); } }
    string _MyTitle = string.Empty;
    public bool wait { get { return _wait; } set { _wait = value;     OnPropertyChanged("wait"); } }
    bool _wait = false;

    MyMediElementMain mymedi;
    public VmPage1()
    {


    }

}
