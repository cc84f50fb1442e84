/*
 * Drives an audio player service from a page: a URL entry starts playback, buttons pause and stop
 * it, and a position slider stays in step both ways. Position events from the service set the
 * slider as a percentage and update the time labels on the main thread. Moving the slider seeks
 * the player. Each handler detaches both handlers while it works. Leaving the page stops playback
 * and unsubscribes.
 */
using System;
using Microsoft.Maui.Devices;

namespace ZalvaZo.Portable.AudioPlayerAndroid;

public partial class testpage1 : ContentPage
{
    private readonly IAudioPlayerService _audioPlayer;
    private bool _isSeeking;
    private double _lastVolume = 0.5;
    public bool SliderValueChangeEnable=true;
    private static object lokme = new object();
    public testpage1()
    {
        InitializeComponent();
        // The page resolves the player once, and every handler below uses that instance; the
        // PositionChanged subscription lasts until OnDisappearing.
        _audioPlayer = ServiceHelper.GetService<IAudioPlayerService>();

        _audioPlayer.PositionChanged += OnPositionChanged;
    }



    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // Playback stops here, and removing the handler means the service no longer calls into the
        // page after it leaves the screen.
        _audioPlayer.Stop();
        _audioPlayer.PositionChanged -= OnPositionChanged;
    }

    private void LoadUrl_Clicked(object sender, EventArgs e)
    {
        if (!string.IsNullOrWhiteSpace(UrlEntry.Text))
        {
            _audioPlayer.Stop();
            _audioPlayer.PlayAudioFromUrl(UrlEntry.Text, 0);
        }
    }
    private async void PlayPause_Clicked(object sender, EventArgs e)
    {
        if (_audioPlayer.IsPlaying)
        {
            _audioPlayer.Pause();
            PlayButton.Text = "▶ Play";
        }
        else
        {
            if (string.IsNullOrWhiteSpace(UrlEntry.Text))
            {
                await DisplayAlert("Error", "Please enter a valid URL", "OK");
                return;
            }

            _audioPlayer.PlayAudioFromUrl(UrlEntry.Text, 15);
            PlayButton.Text = "⏸ Pause";
        }
    }
    private void Stop_Clicked(object sender, EventArgs e)
    {
        _audioPlayer.Stop();
        PlayButton.Text = "▶ Play";
        PositionSlider.Value = 0;
    }


    private  void PositionSlider_ValueChanged(object sender, ValueChangedEventArgs e)
    {
        // Both handlers are removed while seeking, so setting Value below does not re-enter this
        // handler.
        _audioPlayer.PositionChanged -= OnPositionChanged;
        PositionSlider.ValueChanged -= PositionSlider_ValueChanged;



        var newValue = e.NewValue;
        var percent = newValue / PositionSlider.Maximum;
        // The slider value is read as a fraction of Maximum: a value of 50 with Maximum 100 on a
        // 200000 ms track seeks to 100000 ms.
        var positionMs = (int)(percent * _audioPlayer.GetDuration().TotalMilliseconds);
        _audioPlayer.SeekTo(positionMs);
        PositionSlider.Value = e.NewValue;
        _audioPlayer.PositionChanged += OnPositionChanged;

        PositionSlider.ValueChanged += PositionSlider_ValueChanged;
    }
    private void OnPositionChanged(object sender, AudioPlayerServicePositionChangedEventArgs e)
    {

        PositionSlider.ValueChanged -= PositionSlider_ValueChanged;
        _audioPlayer.PositionChanged -= OnPositionChanged;


        MainThread.InvokeOnMainThreadAsync(() =>
        {
            // Gives the position as a percentage of duration, for example 30 s of 120 s gives 25;
            // a zero duration makes the double division non-finite.
            PositionSlider.Value = e.CurrentPosition.TotalMilliseconds / e.TotalDuration.TotalMilliseconds * 100;

            CurrentTimeLabel.Text = e.CurrentPosition.ToString(@"hh\:mm\:ss");
            DurationLabel.Text = e.TotalDuration.ToString(@"hh\:mm\:ss");
        });

        PositionSlider.ValueChanged += PositionSlider_ValueChanged;
        _audioPlayer.PositionChanged += OnPositionChanged;
    }

    private void LoadUrl_Clicked2(object sender, EventArgs e)
    {

    }
}
