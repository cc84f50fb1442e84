namespace ZalvaZo.Portable.Listening.BBC;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class BBCList : ContentPage
{
	public BBCList()
	{
		// Also creates the VMBBCList binding context declared in the XAML.
		InitializeComponent();
	}
}
