using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.Invoice;

public partial class ListAlInvoice : ContentPage
{
    public ListAlInvoice()
    {
        InitializeComponent();
    }
    protected override void OnAppearing()
    {
        base.OnAppearing();
        // As the Leitner pages: a new view model each time the tab is shown, so a login or a
        // payment made since shows.
        BindingContext = new VMListAlInvoice();
    }
    protected override bool OnBackButtonPressed()
    {
        ClsUtil.GoToMenu("mainmenu", true);
        // Returning true cancels the platform's default back navigation.
        return true;
    }
}
