/*
 * Registers a new user from the page's entry fields. Clicking register shows the activity
 * indicator, validates the fields with isValid, and then builds a UsersRegisterDto with a trimmed,
 * lowercased email and an encrypted password. It posts the DTO as JSON to the Users/NewUser
 * endpoint and reads the reply as a ResponseStatus. An ErrorCode of 0 leaves the page, and any
 * other result is shown in an alert.
 */
using System.ComponentModel.DataAnnotations;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using ZalvaZo.Portable.Component;
using ZalvaZo.Portable.CommonClass;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.Utility;
using Newtonsoft.Json;

namespace ZalvaZo.Portable.LogIn;

public partial class PgNewRegisteration
{
    private const string
        emailRegex =
            @"^(?("")("".+?(?<!\\)""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$";

    private const string mobileregex = @"^(?!0+$)(\+\d{1,3}[- ]?)?(?!0+$)\d{10,15}$";

    public PgNewRegisteration()
    {
        InitializeComponent();
    }

    private async void ButtonRegister_Clicked(object sender, EventArgs e)
    {
        activityindicator.IsEnabled = true;
        activityindicator.IsRunning = true;
        activityindicator.IsVisible = true;
        // The one-millisecond delay yields to the UI thread, so the indicator can appear before
        // validation and the request run.
        await Task.Delay(1); 
        // isValid returns an empty string when every check passes. Otherwise it returns all
        // failed-check messages joined together, which go into a single alert.
        var data = isValid();
        if (data != "")
        {
            await Application.Current.MainPage.DisplayAlert("Error", data, "OK");
        }
        else
        {
            try
            {
                var ss = new UsersRegisterDto();
                // The normalized email is written back to the entry, so the value passed to
                // Encrypt2E and Encrypt matches the value sent in UserEmail.
                UserEmail.Text = UserEmail.Text.Trim().ToLower();
                UserPass1.Text = UserPass1.Text.Trim();

                ss.extra = EncDec.Encrypt2E(UserEmail.Text.Trim());

                ss.UserEmail = UserEmail.Text.Trim();
                ss.UserName = UserName.Text.Trim();
                ss.UserFamily = UserFamily.Text.Trim();
                ss.ConfirmPassword = UserPass1.Text.Trim();
                ss.UserPassWord = UserPass1.Text.Trim();
                ss.UserMobile = UserTel.Text.Trim(); 
                // The plain password is replaced by EncDec.Encrypt applied to the email and
                // password. ConfirmPassword is then set to this same encrypted value, so the two
                // fields sent always match.
                ss.UserPassWord = EncDec.Encrypt(ss.UserEmail, ss.UserPassWord);
          
                ss.ConfirmPassword = ss.UserPassWord;
                ss.UserEmail = ss.UserEmail.Trim();
                ss.UserName = ss.UserName.Trim();
                ss.UserFamily = ss.UserFamily.Trim();

                var content = new StringContent(JsonConvert.SerializeObject(ss), Encoding.UTF8, "application/json");
                var handler = new HttpClientHandler(); 
                var httpClient = new HttpClient(handler);
                var httpResponse = await httpClient.PostAsync(FetchData.BaseAllAddress + "Users/NewUser", content);

                var ds = await httpResponse.Content.ReadAsStringAsync();
                var results = JsonConvert.DeserializeObject<ResponseStatus>(ds);
          
                // An ErrorCode of 0 means success. Any other code shows the server's
                // ErrorDescription, and the user stays on the page.
                if (results.ErrorCode == 0)
                {
                    var msg = " Your registration was successful!" + Environment.NewLine +
                              " Confirm your registration by clicking on the link sent in our E-mail and completing your profile in next 24 hours. " + Environment.NewLine;
                    await Application.Current.MainPage.DisplayAlert("registeration ok", msg, "OK");
                    await Navigation.PopAsync(); 
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("registeration Problem", results.ErrorDescription, "OK");
                }
            }
            catch (ValidationException)
            {
            }
            catch (Exception ex)
            {
                // Exceptions from the request or the deserialization are shown to the user and not
                // rethrown. The indicator is then hidden below.
                await Application.Current.MainPage.DisplayAlert("registeration Problem", ex.Message, "OK");
            }
        }

        activityindicator.IsEnabled = false;
        activityindicator.IsRunning = false;
        activityindicator.IsVisible = false;
    }

    private string isValid()
    {
        var error = "";
        var isEmail = Regex.IsMatch(UserEmail.Text.Trim(), emailRegex, RegexOptions.IgnoreCase,
            TimeSpan.FromMilliseconds(1250));

        // Checks can pile up. For a matching password "abc" with a valid email and names, only the
        // "less than 6" message is returned.
        if (string.IsNullOrEmpty(UserEmail.Text.Trim()) || !isEmail)
        {
            error += "Your Email address Is Not Valid" + Environment.NewLine;
        }

        if (string.IsNullOrEmpty(UserPass1.Text.Trim()) ||
            string.IsNullOrEmpty(UserPass2.Text.Trim()))
        {
            error += "Your Password or Re-password is Empty" + Environment.NewLine;
        }

        if (UserPass1.Text.Trim() != UserPass2.Text.Trim())
        {
            error += "Your Password and Re-password is Not Equal" + Environment.NewLine;
        }

        // Together with the next check, this limits the trimmed password to 6 through 10
        // characters.
        if (UserPass1.Text.Trim().Length < 6)
        {
            error += "Your Password lenght is less than 6" + Environment.NewLine;
        }

        if (UserPass1.Text.Trim().Length > 10)
        {
            error += "Your Password lenght is more than 10" + Environment.NewLine;
        }

        if (UserName.Text.Trim().Length < 2)
        {
            error += "Your Name In Not Valid" + Environment.NewLine;
        }

        if (UserFamily.Text.Trim().Length < 2)
        {
            error += "Your Family In Not Valid" + Environment.NewLine;
        }

        return error;
    }

    private void ButtonBack_Clicked(object sender, EventArgs e)
    {
        Navigation.PopAsync();
    }

    /// <summary>
    /// Returning true tells the platform the hardware back press is handled. The app then goes to
    /// the main menu instead of popping this page.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        ClsUtil.GoToMenu("mainmenu", true);
        return true;
    }
}
