/*
 * Plays an audio file through the cross-platform media manager and highlights, in a list, the
 * timed row whose FromTime to ToTime range holds the current playback position. Setting Mp3Path
 * starts playback and subscribes to position updates. Each update finds the matching row, turns
 * the previous row white, paints the new one green and scrolls it to the centre. Tapping a row
 * seeks to its FromTime, and a slider handler seeks to the slider value unless a position update
 * is under way. A static lock keeps position updates and row taps from running at once.
 */
using ZalvaZo.Portable.AllDb;
using MediaManager;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace ZalvaZo.Portable.MediManager;

public partial class MediManagerAudio : ContentView, INotifyPropertyChanged
{
    /// <summary>
    /// Row last painted green. UnselectBefore turns it back to white when another row is
    /// highlighted.
    /// </summary>
    ClsAllDtlDtl BeforeitemSelected;
    double _TimeSecondSlider;
    /// <summary>
    /// Starts at -10, which neither a real index nor IndexOf's -1 can equal, so the first position
    /// update always goes on to highlight.
    /// </summary>
    public int Currentrowindex { get; set; } = -10;
    /// <summary>
    /// Cleared while a position update runs, so slider changes made in that window do not seek
    /// playback.
    /// </summary>
    public bool SliderValueChangeEnable = true;
    /// <summary>
    /// Static, so the lock is shared by every instance of this view.
    /// </summary>
    static object lokme = new();
    public double TimeSecondSlider
    {
        get { return _TimeSecondSlider; }
        set
        {
            _TimeSecondSlider = value;
        }
    }

    #region Bindable property

    /// <summary>
    /// Assigning this property reaches OnPropertyChanged, which hands the collection to the list as
    /// its ItemsSource.
    /// </summary>
    public static readonly BindableProperty ListDtlDtlProperty = BindableProperty.Create("ListDtlDtl", typeof(ObservableCollection<ClsAllDtlDtl>), typeof(MediManagerAudio), null, BindingMode.TwoWay, propertyChanged: null);
    public ObservableCollection<ClsAllDtlDtl> ListDtlDtl
    {
        get => (ObservableCollection<ClsAllDtlDtl>)GetValue(ListDtlDtlProperty);
        set => SetValue(ListDtlDtlProperty, value);
    }

    public static readonly BindableProperty Mp3PathProperty = BindableProperty.Create("Mp3PathProperty", typeof(string), typeof(string), null, BindingMode.OneWay, null);
    public string Mp3Path
    {
        get => (string)GetValue(Mp3PathProperty);
        set => SetValue(Mp3PathProperty, value);
    }

    public static readonly BindableProperty ShowTranslateProperty = BindableProperty.Create("ShowTranslateProperty", typeof(bool), typeof(bool), null, BindingMode.OneWay, null);
    /// <summary>
    /// Bindings call SetValue directly and skip this setter, which is why OnPropertyChanged repeats
    /// the same loop over the rows.
    /// </summary>
    public bool ShowTranslate
    {
        get => (bool)GetValue(ShowTranslateProperty);
        set
        {
            SetValue(ShowTranslateProperty, value);
            if (ListDtlDtl != null)
            {
                foreach (var iteme in ListDtlDtl)
                {
                    iteme.TxtTranslateShow = value;
                }
            }
        }
    }

    #endregion Bindable property

    public MediManagerAudio()
    {
        InitializeComponent();

        // One span gives a single-column vertical list.
        GridItemsLayout gridItemsLayout = new GridItemsLayout(1, ItemsLayoutOrientation.Vertical);
        gridItemsLayout.Span = 1;
        LstChapter.ItemsLayout = gridItemsLayout;
    }

    protected override async void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);

        if (propertyName == Mp3PathProperty.PropertyName)
        {
            await SetMyAudio();
        }
        if (propertyName == ListDtlDtlProperty.PropertyName)
        {
            LstChapter.ItemsSource = ListDtlDtl;
        }


        if (propertyName == ShowTranslateProperty.PropertyName && ListDtlDtl != null)
        {
            foreach (var iteme in ListDtlDtl)
            {
                iteme.TxtTranslateShow = ShowTranslate;
            }
        }
    }

    #region Controlles Event

    async Task SetMyAudio()
    {
        if (string.IsNullOrEmpty(Mp3Path))
        {
            return;
        }
        // Stops any playing track before the new path starts.
        if (CrossMediaManager.Current.State == MediaManager.Player.MediaPlayerState.Playing)
        {
            await CrossMediaManager.Current.Stop();
        }
        await CrossMediaManager.Current.Play(Mp3Path);
        // The handler is removed before it is added, so new paths keep exactly one subscription.
        CrossMediaManager.Current.PositionChanged -= Current_PositionChanged;
        CrossMediaManager.Current.PositionChanged += Current_PositionChanged;
    }
    void Current_PositionChanged(object sender, MediaManager.Playback.PositionChangedEventArgs e)
    {
        lock (lokme)
        {
            if (ListDtlDtl == null)
            {
                return;
            }
            // Both ends are inclusive and the first match wins. For example, with a row from 10 to
            // 15, a position of 12.4 seconds selects it. With no match the result is null, and
            // IndexOf gives -1.
            ClsAllDtlDtl? rowselected = ListDtlDtl.Where(d => d.FromTime <= (decimal)e.Position.TotalSeconds && d.ToTime >= (decimal)e.Position.TotalSeconds).FirstOrDefault();
            // Returns while the position stays inside the same row, so rows are not repainted on
            // every tick.
            if (ListDtlDtl.IndexOf(rowselected) == Currentrowindex)
            {
                return;
            }
            SliderValueChangeEnable = false;
            // The rows are redrawn on the UI thread because PositionChanged can be raised from a
            // player thread.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                UnselectBefore(rowselected);
                SelectCurrentRow(rowselected);
            });
            #region Slider

            // Writes the backing field directly, bypassing the TimeSecondSlider setter.
            _TimeSecondSlider = e.Position.TotalSeconds;

            #endregion Slider
            SliderValueChangeEnable = true;
        }
    }
    void SelectCurrentRow(ClsAllDtlDtl? rowselected)
    {
        #region Show ClsBook.DB_Book_Ayat  کل صفحه
        // Rows of type "fix" are never highlighted.
        if (rowselected != null && rowselected.SubtitleType != "fix")
        {
            var ii = ListDtlDtl.IndexOf(rowselected);
            if (ii >= 0)
            {

                Currentrowindex = ii;
                if (ListDtlDtl[ii].TxtBackColor != System.Drawing.Color.Green)
                {
                    ListDtlDtl[ii].TxtBackColor = System.Drawing.Color.Green;
                    // Replacing the item with null and then with itself makes the collection raise
                    // replace notifications, so the list redraws the row in its new colour.
                    ListDtlDtl[ii] = null;
                    ListDtlDtl[ii] = rowselected;
                    base.OnPropertyChanged("ListDtlDtl");
                }
                BeforeitemSelected = rowselected;
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // Group index -1 means no grouping, and the row is centred without animation.
                    LstChapter.ScrollTo(ii, -1, ScrollToPosition.Center, false);
                });
            }

        }
        #endregion Show Ayat  کل صفحه
    }
    void UnselectBefore(ClsAllDtlDtl? rowselected)
    {
        #region UnselectBefore item

        // Runs only when both rows are set and the previous row is not already white.
        if (BeforeitemSelected != null && rowselected != null && BeforeitemSelected.TxtBackColor != System.Drawing.Color.White && BeforeitemSelected != null && rowselected != null)
        {
            BeforeitemSelected.TxtBackColor = System.Drawing.Color.White;
            // The row may no longer be in the collection. In that case its colour changes but no
            // redraw is forced.
            int iii = ListDtlDtl.IndexOf(BeforeitemSelected);
            if (iii >= 0)
            {
                ListDtlDtl[iii] = null;
                ListDtlDtl[iii] = BeforeitemSelected;
                base.OnPropertyChanged("ListDtlDtl");
            }

        }

        #endregion
    }

    /// <summary>
    /// Seeks to the new slider value in seconds, for example 42.0 gives 00:00:42.
    /// </summary>
    private void Slider1_ValueChanged2(object sender, ValueChangedEventArgs e)
    {
        if (SliderValueChangeEnable == false)
        {
            return;
        }
        try
        {
            TimeSpan timeSpan = TimeSpan.FromSeconds(e.NewValue);
            CrossMediaManager.Current.SeekTo(timeSpan);
        }
        catch (Exception ex)
        {

        }

    }

    #endregion Controlles Event
    #region Controlles Event

    /// <summary>
    /// Playing pauses, Paused resumes from the current position and Stopped restarts from second 0.
    /// Any other player state does nothing.
    /// </summary>
    private void onPlayPause(object sender, EventArgs e)
    {
        if (CrossMediaManager.Current.State == MediaManager.Player.MediaPlayerState.Playing)
        {
            Pause();
        }
        else if (CrossMediaManager.Current.State == MediaManager.Player.MediaPlayerState.Paused)
        {
            Playit(-1);
        }
        else if (CrossMediaManager.Current.State == MediaManager.Player.MediaPlayerState.Stopped)
        {
            Playit(0);
        }
    }
    /// <summary>
    /// A negative playfrom means resume where playback stands.
    /// </summary>
    void Playit(int playfrom = -1)
    {
        if (playfrom < 0)
        {
            CrossMediaManager.Current.Play();
        }
        else
        {
            // Playit with a value of 0 or more seeks there and starts playback.
            CrossMediaManager.Current.SeekTo(TimeSpan.FromSeconds((long)playfrom));
            CrossMediaManager.Current.Play();
        }

    }
    void Pause()
    {
        CrossMediaManager.Current.Pause();
    }

    /// <summary>
    /// A tap seeks to the row's start and highlights it, under the same lock as position updates.
    /// </summary>
    private void LstChapter_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        lock (lokme)
        {
            if (e.CurrentSelection == null || e.CurrentSelection.Count == 0)
            {
                return;
            }
            ClsAllDtlDtl selecteditem = (ClsAllDtlDtl)e.CurrentSelection.FirstOrDefault();
            // Rows of type "fix" cannot be tapped to seek.
            if (selecteditem.SubtitleType == "fix")
            {
                return;
            }
            UnselectBefore(selecteditem);
            // The decimal FromTime becomes seconds, for example 12.5 gives 00:00:12.5.
            CrossMediaManager.Current.SeekTo(TimeSpan.FromSeconds((double)selecteditem.FromTime));
            SelectCurrentRow(selecteditem);

            // Clearing the selection lets a second tap on the same row raise SelectionChanged
            // again.
            LstChapter.SelectedItem = null;
        }

    }

    #endregion Controlles Event
}
