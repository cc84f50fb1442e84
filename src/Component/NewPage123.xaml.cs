/*
 * Fetches detail rows for a numeric id typed into the editor, passes them to Media1, and lets a
 * radio button switch Media1's translation display.
 */
using ZalvaZo.Portable.AllDb;
namespace ZalvaZo.Portable.Component;

public partial class NewPage123 : ContentPage
{
	
    ClsAllDtlDtl dallclasse = new ClsAllDtlDtl();
	public NewPage123()
	{
		InitializeComponent();
        dallclasse.WaitChanged += A_WaitChanged;
        loadit();
    }
    private async void loadit()
    {
        
    }

    private void A_WaitChanged(bool _Wait)
    {
        
    }
    private async void butt_Clicked(object sender, EventArgs e)
    {
        // Non-numeric or empty input returns silently, leaving Media1 unchanged.
        if (!Int32.TryParse(editor.Text, out int id))
            return;
        var v_DataTbale2 = await dallclasse.GetAllDbDtlDtl(id);
        Media1.ListDtlDtl = v_DataTbale2;
        // Mp3Path comes from the first row's conversation_a; with null or no rows, the previous
        // path stays.
        if (v_DataTbale2 != null && v_DataTbale2.Count > 0)
            Media1.Mp3Path = v_DataTbale2[0].conversation_a;
        
        //via editor.text ی IdDtlardtl رو دریافت میکنیم را


    }

    private void RadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        if(Media1 !=null)
        {
            // ShowTranslate mirrors whether _1 is checked; this is skipped while Media1 is null.
            if(_1.IsChecked)
            {
                Media1.ShowTranslate = true;
            }else
            {
                Media1.ShowTranslate = false;
            }
        }
    }
}
