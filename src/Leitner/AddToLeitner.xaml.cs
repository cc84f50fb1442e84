/*
 * Page that handles the back button itself, closing the modal when its view model says it is modal
 * and otherwise returning to the Leitner menu.
 */
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.Leitner;

public partial class AddToLeitner : ContentPage
{
    bool IsItModal;
    public AddToLeitner()
    {
        InitializeComponent();
        IsItModal = Navigation.ModalStack.Contains(this);
    }
    protected override bool OnBackButtonPressed()
    {
        try
        {
            var vm = BindingContext as VMAddToLeitner;
            if (vm != null)
            {
                if (vm.IsItModal)
                    Application.Current.MainPage.Navigation.PopModalAsync();
                else
                    ClsUtil.GoToMenu("Leitner", true);
            }
        }
        catch (Exception) { }
        // Returning true marks the press as handled, so default back navigation never runs.
        return true;
    }
}
