/*
 * MAUI page that gets a new view model each time it appears and whose back button leads to the
 * main menu.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.Leitner
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LeitnerList : ContentPage
	{
		public LeitnerList()
		{
			InitializeComponent();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Rebuilt on every appearance, so coming back to this page reloads its bound data.
			BindingContext = new VmLeitnerList();
		}

		protected override bool OnBackButtonPressed()
		{
			ClsUtil.GoToMenu("mainmenu", true);
			// Returning true marks the press as handled, so MAUI skips its own back navigation.
			return true;
		}
	}
}
