/*
 * Code-behind for a MAUI content page compiled from XAML; its constructor only builds the page
 * from markup.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
namespace ZalvaZo.Portable.Listening.BBC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BBCDetail : ContentPage
    {
        int _id;
        VMBBCDetail v1;
        public BBCDetail()
        {
            // Builds the page's XAML elements; this must run before any code touches them.
            InitializeComponent();
        }


    }
}
