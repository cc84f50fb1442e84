/*
 * Page that sends users who are not logged in to the login menu, binds a fresh VMLeitnerEdit on
 * each appearance otherwise, and sends Back to the main menu.
 */
using ZalvaZo.Portable.LogIn;
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.Leitner;

public partial class LeitnerEdit : ContentPage
{
	
	public LeitnerEdit()
	{
		InitializeComponent();


	}

    protected override void OnAppearing()
    {
        base.OnAppearing();


        if (!ClsLoginedUser.IsUserLogined())
        {
            ClsUtil.GoToMenu("login");
            return;
        }
        BindingContext = new VMLeitnerEdit();
    }
    protected override bool OnBackButtonPressed()
    {
        ClsUtil.GoToMenu("mainmenu");
        // Returning true marks the press handled, so the default back navigation does not also
        // run.
        return true;
    }
}
