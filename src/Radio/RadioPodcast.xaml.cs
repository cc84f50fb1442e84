/*
 * Defines a content page with no logic beyond loading its XAML markup.
 */
using ZalvaZo.Portable.Radio;

namespace ZalvaZo.Portable.Radio;

public partial class RadioPodcast : ContentPage
{
    public RadioPodcast()
	{
		InitializeComponent();
	}
}
