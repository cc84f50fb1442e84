/*
 * Hosts the invoice tabs and gives the Buy or ListAlInvoice page a fresh view model each time that
 * page becomes the current tab.
 */
using Microsoft.Maui.Controls.Xaml;

namespace ZalvaZo.Portable.Invoice
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class invoiceTabMain : TabbedPage
    {


        public invoiceTabMain()
        {
            InitializeComponent();

            CurrentPageChanged += CurrentPageHasChanged;


        }



        void CurrentPageHasChanged(object sender, EventArgs e)
        {
            if (CurrentPage is Buy)
            {
                Buy buyPage = CurrentPage as Buy;

                // A new VmBuy is made on every visit, so nothing from an earlier visit to this tab
                // carries over.
                buyPage.BindingContext = new VmBuy();
            }
            if (CurrentPage is ListAlInvoice)
            {
                ListAlInvoice listPage = CurrentPage as ListAlInvoice;

                listPage.BindingContext = new VMListAlInvoice();
            }

        }



    }

}
