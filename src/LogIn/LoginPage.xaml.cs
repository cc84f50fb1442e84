/*
 * Pre-fills the user name and password from secure storage whenever the page appears, and reports
 * whether a session token exists. Login checks connectivity, shows a busy indicator around
 * ClsUtil.LoginMe and clears the password on a nonzero ErrorCode. Other handlers open
 * registration, request a forgotten password, or send Back to the main menu.
 */
using ZalvaZo.Portable.CommonClass;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.Utility;
using Microsoft.Maui.Animations;
using Microsoft.Maui.Controls.Xaml;
using System;
using System.Threading.Tasks;

namespace ZalvaZo.Portable.LogIn
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            UserName.Text = await Microsoft.Maui.Storage.SecureStorage.GetAsync("UserName");
            Pass.Text = await Microsoft.Maui.Storage.SecureStorage.GetAsync("UserPassWord");
            // Status depends only on a token held in ClsLoginedUser, not on the stored credentials
            // loaded above.
            if (ClsLoginedUser.UserToken != null)
            {
                UserLogined.Text = "You Are Login as " + ClsLoginedUser.UserName;
            }
            else
            {
                UserLogined.Text = "You Are Not Login.Please Login Or Register For new User ";
            }

        }
        private async void LoginMe(object sender, EventArgs e)
        {
            if (ClsUtil.MakeInternetConnection())
            {
                activityindicator.IsEnabled = true;
                activityindicator.IsRunning = true;
                activityindicator.IsVisible = true;

                // Yields briefly so the indicator can render before the login call starts.
                await Task.Delay(1);
                // Null fields become empty strings, so the login call always gets trimmed,
                // non-null values.
                var t = await ClsUtil.LoginMe(UserName.Text?.Trim() ?? "", Pass.Text?.Trim() ?? "");
                activityindicator.IsEnabled = false;
                activityindicator.IsRunning = false;
                activityindicator.IsVisible = false;

                // On failure only the password is cleared, leaving the user name for a retry.
                if (t.ErrorCode != 0)
                {
                    Pass.Text = "";
                }

            }

        }
        private async void GoToNewRegisteration(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new PgNewRegisteration());

        }
        private async void GoToForgetPassWord(object sender, EventArgs e)
        {
            await UserForgetPass.SendForgetPass(UserName.Text);

        }
        protected override bool OnBackButtonPressed()
        {
            ClsUtil.GoToMenu("mainmenu", true);
            // Returning true cancels the default back navigation after redirecting.
            return true;
        }

    }
}
