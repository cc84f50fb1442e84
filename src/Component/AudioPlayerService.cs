/*
 * Plays audio through a MediaElement handed in at construction: each call sets its source to a
 * URL, then starts playback right away.
 */
using CommunityToolkit.Maui.Views;

namespace ZalvaZo.Portable.Component;

public class AudioPlayerService
{
    private MediaElement _mediaElement;

    public AudioPlayerService(MediaElement mediaElement)
    {
        _mediaElement = mediaElement;
    }

    public void PlayAudioFromUrl(string url)
    {
        _mediaElement.Source = url;
        _mediaElement.Play();
    }
}
