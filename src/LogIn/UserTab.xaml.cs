/*
 * Tabbed page whose back button goes to the main menu.
 */
using ZalvaZo.Portable.Utility;
using Microsoft.Maui.Controls;

namespace ZalvaZo.Portable.LogIn

{
    public partial class UserTab : TabbedPage
    {
        public UserTab()
        {
            InitializeComponent();
        }
        protected override bool OnBackButtonPressed()
        {
            ClsUtil.GoToMenu("mainmenu", true);
            // True marks the press handled, so default back navigation does not also run.
            return true;
        }
    }
}
