namespace ZalvaZo.Portable.TestSection;

/// <summary>
/// Menu test page.
/// </summary>
public partial class MenuTest : ContentPage
{
    /// <summary>
    /// Initializes a new instance of the <see cref="MenuTest"/> class.
    /// </summary>
    public MenuTest()
    {
        // Builds the XAML layout; bindings resolve only once a BindingContext is set.
        this.InitializeComponent();
    }
}
