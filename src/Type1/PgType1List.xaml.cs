using System.Diagnostics.CodeAnalysis;
namespace ZalvaZo.Portable.Type1;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class PgType1List : ContentPage
{
    string _thisapiload;
    public PgType1List()//سازنده چون با نیت استارت اجرا شده نیازی به ورودی
    {
        InitializeComponent();
    }
    /// <summary>
    /// A call with no argument picks the parameterless constructor instead, so _thisapiload stays
    /// null.
    /// </summary>
    public PgType1List(string thisapiload = "")
    {
        InitializeComponent();
        _thisapiload = thisapiload;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
    }
}
