/*
 * Settings page whose back button goes to "mainmenu" through ClsUtil.GoToMenu, not the default
 * back navigation.
 */
using ZalvaZo.Portable.Utility;
using System.Runtime.CompilerServices;
using System.Security.AccessControl;

namespace ZalvaZo.Portable.Setting;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SettingList : ContentPage
{
    public SettingList()
    {
        InitializeComponent();

    }

    protected override bool OnBackButtonPressed()
    {
        ClsUtil.GoToMenu("mainmenu", true);
        // Returning true marks the press as handled, so the default back navigation does not also
        // run.
        return true;
    }
}
