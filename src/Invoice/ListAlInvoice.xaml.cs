using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.Invoice;

public partial class ListAlInvoice : ContentPage
{
    public ListAlInvoice()
    {
        InitializeComponent();
    }
    protected override bool OnBackButtonPressed()
    {
        ClsUtil.GoToMenu("mainmenu", true);
        // Returning true cancels the platform's default back navigation.
        return true;
    }
}
