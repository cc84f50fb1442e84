/*
 * View model for the user profile page. The constructor blocks on an HTTP fetch that uses the
 * logged-in user's name and token. On success it fills the four fields; otherwise it returns to
 * the root page, shows a message and opens login. SaveUserProfile validates with ChkAll, posts the
 * update, and pops the page if the server reports success.
 */
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.LogIn;
using ZalvaZo.Portable.UIModels;
using ZalvaZo.Portable.Utility;
using System.Windows.Input;

namespace ZalvaZo.Portable.Setting;

public class VmUserProfiles : VmBaseClass
{
    private ICommand IBackTo;
    public ICommand BackTo
    {
        get { return IBackTo; }
    }
    private ICommand ISaveUserProfile;
    public ICommand SaveUserProfile
    {
        get { return ISaveUserProfile; }
    }
    private bool _wait;
    public bool IsBusy
    {
        get => _wait;
        // Change notification is sent to the main thread because IsBusy is also set after awaits
        // that may resume elsewhere, such as after ConfigureAwait(false) in OnSaveUserProfile.
        set { _wait = value; MainThread.BeginInvokeOnMainThread(() => { OnPropertyChanged("IsBusy"); }); }
    }
    private string _UserName;
    private string _UserFamily = "";
    private string _UserEmail = "";
    private string _UserMobile = "";
    public string UserName
    {
        get
        {
            return _UserName;
        }
        set
        {
            _UserName = value;OnPropertyChanged("UserName");
        }
    }
    public string UserFamily
    {
        get
        {
            return _UserFamily;
        }
        set
        {
            _UserFamily = value; OnPropertyChanged("UserFamily");
        }
    }
    public string UserEmail
    {
        get
        {
            return _UserEmail;
        }
        set
        {
            _UserEmail = value; OnPropertyChanged("UserEmail");
        }
    }
    public string UserMobile
    {
        get
        {
            return _UserMobile;
        }
        set
        {
            _UserMobile = value; OnPropertyChanged("UserMobile");
        }
    }
    public VmUserProfiles()
    {
        {
            ISaveUserProfile = new Command(OnSaveUserProfile);
            IBackTo = new Command(OnBackTo);
            ClsGeneralReturn<UserProfileDto> generalReturn = new ClsGeneralReturn<UserProfileDto>();
            var Rtn = "";
            IsBusy = true;
            // Task.Run plus Wait blocks the constructing thread until the response string arrives.
            // A failure inside surfaces as an AggregateException from Wait.
            Task.Run(async () => { Rtn = await new ClsHttpCallA<string>().CallHttp("UserProfileAuth/GetUserProfile/" + ClsLoginedUser.UserName + "/" + ClsLoginedUser.UserToken); }).Wait();
            // MakeClass builds the result from the raw response. Only ErrorCode 0 counts as
            // success; a null result or any other code goes to the else branch.
            generalReturn = generalReturn.MakeClass(Rtn);
            if (generalReturn?.ErrorCode == 0)
            {
                UserName = generalReturn.ThisReturnObject.UserName;
                UserFamily = generalReturn.ThisReturnObject.UserFamily;
                UserMobile = generalReturn.ThisReturnObject.UserMobile;
                UserEmail = generalReturn.ThisReturnObject.UserEmail;
            }
            else
            {
                // UI navigation is queued on the main thread in this order: pop to root, show the
                // message, then open the login menu.
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.Navigation.PopToRootAsync();
                    ClsUtil.ShowMessageMe("قبل از دیدن و اصلاح پروفایل خود لازمه لاگین کنید");
                    ClsUtil.GoToMenu("login", true);
                });
            }
        }
        // Runs before the queued navigation executes.
        IsBusy = false;
    }
    private async void OnBackTo(object obj)
    {
        await Application.Current.MainPage.Navigation.PopAsync();
    }
    private async void OnSaveUserProfile(object obj)
    {
        IsBusy = true;
        ClsHttpPost<ResponseStatus, UserProfileDto> _http = 
            new ClsHttpPost<ResponseStatus, UserProfileDto>();
        // Name and family are coalesced to "", while mobile and email are passed as they are.
        // ChkAll returns null or empty when valid, or else the message to show.
        var saveme = new UserProfileDto {UserName = UserName ?? "", UserFamily = UserFamily ?? "", UserMobile = UserMobile
           , UserEmail = UserEmail, Token = ClsLoginedUser.UserToken } ;
        var ChkStr = saveme.ChkAll();
        if (string.IsNullOrEmpty(ChkStr))
            {
            var rtn = await _http.CallHttp("UserProfileAuth/UpdateUserProfile", saveme);
            // Either a nonzero ErrorCode or a response that is missing or unsuccessful (`!= true`
            // covers null) counts as failure.
            if (rtn.ErrorCode != 0 || _http.Response?.IsSuccessStatusCode != true)
            {
                ClsUtil.ShowMessageMe(rtn.ErrorDescription ?? "اطلاعات بروز رسانی نشد");
                IsBusy = false;
                return;
            }
            ClsUtil.ShowMessageMe("اطلاعات بروز رسانی گردید");
            // ConfigureAwait(false) lets the final IsBusy = false run off the main thread, which
            // IsBusy's setter handles by dispatching.
            await Application.Current.MainPage.Navigation.PopAsync().ConfigureAwait(false);
        }
        else{ ClsUtil.ShowMessageMe(ChkStr); }
        IsBusy = false;
    }
}
