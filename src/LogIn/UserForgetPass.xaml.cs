/*
 * Sends a forgotten-password request for the typed e-mail. SendMe shows the busy indicator while
 * SendForgetPass posts, then shows an alert. The alert reports success only when ErrorCode is 0.
 * Otherwise it shows the server's description, or a fixed message when there is no reply.
 */
using Newtonsoft.Json;
using ZalvaZo.Portable.CommonClass;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.LogIn
{
    /// <summary>
    /// Asks the web service to send the user of the typed e-mail a way to reset the password.
    /// </summary>
    public partial class UserForgetPass : ContentPage
    {
        public UserForgetPass()
        {
            InitializeComponent();
        }

        private async void SendMe(object sender, EventArgs e)
        {
            activityindicator.IsRunning = activityindicator.IsVisible = true;
            var t = await SendForgetPass(UserEmail.Text);
            activityindicator.IsRunning = activityindicator.IsVisible = false;
            await Application.Current.MainPage.DisplayAlert("Forget Password",
                t?.ErrorCode == 0 ? "Your request was sent, please check your Email." : t?.ErrorDescription ?? "No answer from the server", "OK");
        }

        /// <summary>
        /// Posts the device details with the e-mail, encrypted, to users/PushNotifyForgetPass.
        /// </summary>
        public static async Task<ResponseStatus> SendForgetPass(string email)
        {
            var userinfo = await ClsUtil.GetUserDeviceInformation();
            // A null e-mail becomes empty, and the address is trimmed and lower-cased before it
            // joins the device details.
            userinfo.UserEmail = (email ?? "").Trim().ToLower();
            var t = new ClsGeneralReturn<string>();
            // The whole device record is sent as JSON, encrypted with the class key, and carried
            // as the string payload of the envelope.
            t.ThisReturnObject = EncDec.Encrypt5E(JsonConvert.SerializeObject(userinfo), EncDec.KeyForEncryptClassess2);
            return await new ClsHttpPost<ResponseStatus, ClsGeneralReturn<string>>().CallHttp("users/PushNotifyForgetPass", t);
        }

        protected override bool OnBackButtonPressed()
        {
            ClsUtil.GoToMenu("mainmenu", true);
            // Returning true stops the default back navigation, so Back always leads to the main
            // menu.
            return true;
        }
    }
}
