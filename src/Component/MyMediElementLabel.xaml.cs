/*
 * Plays an audio source and shows its transcript as a column of tappable labels, turning green the
 * label whose time span contains the playback position. Setting Mp3Path starts playback through
 * SetMyAudio, and setting ListDtlDtl rebuilds both the visible labels and the _labels list, with
 * onWait called before and after. Each PositionChanged event searches _labels, recolors the match
 * and scrolls to it. Tapping a label seeks playback to its FromTime.
 */
using CommunityToolkit.Maui.Core.Primitives;
using ZalvaZo.Portable.AllDb;
using System.Collections.ObjectModel;

namespace ZalvaZo.Portable.Component;

public partial class MyMediElementLabel : ContentView
{
    public Action<bool> onWait { get; set; }
    public static readonly BindableProperty HeightVideoProperty =
        BindableProperty.Create(nameof(HeightVideoProperty), typeof(int), typeof(int), 350, defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty ListDtlDtlProperty =
        BindableProperty.Create(nameof(ListDtlDtl), typeof(ObservableCollection<ClsAllDtlDtl>), typeof(MyMediElementLabel), defaultBindingMode: BindingMode.TwoWay);

    public int HeightVideo
    {
        get { return (int)GetValue(HeightVideoProperty); }
        set { SetValue(HeightVideoProperty, value); }
    }

    public ObservableCollection<ClsAllDtlDtl> ListDtlDtl
    {
        get { return (ObservableCollection<ClsAllDtlDtl>)GetValue(ListDtlDtlProperty); }
        set { SetValue(ListDtlDtlProperty, value); }
    }
    public static readonly BindableProperty Mp3PathProperty =
        BindableProperty.Create(nameof(Mp3PathProperty), typeof(string), typeof(string), defaultBindingMode: BindingMode.TwoWay);

    public string Mp3Path
    {
        get { return (string)GetValue(Mp3PathProperty); }
        set { SetValue(Mp3PathProperty, value); }
    }

    public static readonly BindableProperty ShowTranslateProperty =
        BindableProperty.Create(nameof(ShowTranslateProperty), typeof(bool), typeof(bool), defaultBindingMode: BindingMode.TwoWay);

    public bool ShowTranslate
    {
        get { return (bool)GetValue(ShowTranslateProperty); }
        set { SetValue(ShowTranslateProperty, value); }
    }
    public MyMediElementLabel()
    {
        InitializeComponent();
        _labels = new List<MyCustomLabel>();
    }

    protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);
        if (propertyName == Mp3PathProperty.PropertyName)
        {
            SetMyAudio();
        }
        if (propertyName == ListDtlDtlProperty.PropertyName)
        {
            onWait?.Invoke(true);

            // Both collections are cleared together so _labels always mirrors the displayed labels
            // that the position handler searches.
            LabelStack.Children.Clear();
            _labels.Clear();
            // One recognizer is shared by all labels, and OnLabelTapped tells them apart by its
            // sender.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += OnLabelTapped;
            // A null ListDtlDtl leaves no labels.
            foreach (var item in ListDtlDtl ?? [])
            {
                MyCustomLabel labelitem = new MyCustomLabel
                {
                    Text = item.Txt,
                    HorizontalOptions = LayoutOptions.Start,
                    FromTime = item.FromTime,
                    ToTime = item.ToTime,
                    OrderShow = item.OrderDtlDtl,
                };
                labelitem.GestureRecognizers.Add(tapGestureRecognizer);
                _labels.Add(labelitem);
                LabelStack.Children.Add(labelitem);
            }
            onWait?.Invoke(false);
        }
    }
    private async void SetMyAudio()
    {
        if (string.IsNullOrEmpty(Mp3Path))
            return;

        // Playback is stopped before the source is replaced.
        if (MyVidem.CurrentState == MediaElementState.Playing)
        {

            MyVidem.Stop();
        }
        MyVidem.Source = Mp3Path;
        // Removing before adding keeps one subscription even when a new path is set several times.
        MyVidem.PositionChanged -= Current_PositionChanged1;
        MyVidem.PositionChanged += Current_PositionChanged1;
        MyVidem.Play();
    }
    private List<MyCustomLabel> _labels;
    /// <summary>
    /// Static, so all instances of this view share one lock.
    /// </summary>
    private static readonly object lokme = new();
    public bool SliderValueChangeEnable = true;
    private MyCustomLabel BeforeitemSelected;
    private void Current_PositionChanged1(object sender, CommunityToolkit.Maui.Core.Primitives.MediaPositionChangedEventArgs e)
    {
        lock (lokme)
        {
            // The flag reads false only while a position update runs.
            SliderValueChangeEnable = false;
            // Both bounds are inclusive and the first match wins: at 12 s, labels spanning 10–12
            // and 12–15 both match, so the first in _labels is chosen.
            var label = _labels.Where(d => (decimal)e.Position.TotalSeconds >= d.FromTime && (decimal)e.Position.TotalSeconds <= d.ToTime).FirstOrDefault();
            // With no match, as in a gap between spans, the previous highlight stays green.
            if (label != null)
            {
                if (BeforeitemSelected != null)
                {
                    BeforeitemSelected.TextColor = Colors.Black;
                }
                label.TextColor = Colors.Green;
                BeforeitemSelected = label;
                // The scroll is started but not awaited.
                scrollview.ScrollToAsync(label, ScrollToPosition.Start, animated: true);
            }
            SliderValueChangeEnable = true;
        }
    }
    private void OnLabelTapped(object sender, EventArgs e)
    {
        if (sender is MyCustomLabel item)
        {
            // FromTime is a decimal, so it is cast to double for TimeSpan.FromSeconds.
            MyVidem.SeekTo(TimeSpan.FromSeconds((double)item.FromTime));
        }
    }
}
