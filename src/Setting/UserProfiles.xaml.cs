/*
 * Code-behind for a compiled XAML content page; the constructor only loads its markup.
 */
namespace ZalvaZo.Portable.Setting;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UserProfiles : ContentPage
{
    public UserProfiles()
	{
		// Builds the page's controls from XAML; must run before they are used.
		InitializeComponent();
	}

}
