/*
 * Builds its whole layout in code, with no markup: a vertical stack holding one welcome label,
 * centered both ways.
 */
using Microsoft.Maui.Controls;

namespace ZalvaZo.Portable.Component;

public class NewPage1 : ContentPage
{
	public NewPage1()
	{
		Content = new VerticalStackLayout
		{
			Children = {
				new Label { 
					Text = "Welcome to .NET MAUI!",
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                }
			}
		};
	}
}
