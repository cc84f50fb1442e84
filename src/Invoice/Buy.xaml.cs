/*
 * Shows a purchase page that redirects users who are not logged in to the login menu, or else
 * initializes and rebinds its VmBuy view model; the clipboard-dictionary flag is off while the
 * page is visible.
 */
using ZalvaZo.Portable.LogIn;
using ZalvaZo.Portable.Utility;
using Microsoft.Maui.Controls.Xaml;


namespace ZalvaZo.Portable.Invoice;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class Buy : ContentPage
{
    #region constructor

    public Buy()
    {
        InitializeComponent();
        CommunityToolkit.Mvvm.Messaging.WeakReferenceMessenger.Default.Register<Application, string, string>
        (
            Application.Current,
            "UpdatePayment",
            async (sender, arg) =>
            {
                return;
            }
        );
    }

    #endregion

    #region methods

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        ClsUtil.IsClipBoardDictionaryActive = false;

        if (!ClsLoginedUser.IsUserLogined(false))
        {
            ClsUtil.GoToMenu("login", true);
        }
        else
        {
            // Assumes BindingContext already holds a VmBuy.
            VmBuy vm = (VmBuy)BindingContext;
            await vm.InitializeAsync();
            // Clearing the context first makes bindings re-read data loaded by InitializeAsync.
            BindingContext = null;
            BindingContext = vm;
        }        
    }


    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        ClsUtil.IsClipBoardDictionaryActive = true;
    }

    protected override bool OnBackButtonPressed()
    {
        ClsUtil.GoToMenu("mainmenu", true);
        // Returning true suppresses the default back navigation.
        return true;
    }


    #endregion

}
