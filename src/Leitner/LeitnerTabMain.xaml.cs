/*
 * Hosts the Leitner tabs and gives the edit or list tab a new view model each time it becomes the
 * current page, so its data is fetched again on every visit. The hardware back button goes to the
 * main menu instead.
 */
using System;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;


namespace ZalvaZo.Portable.Leitner;



[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class LeitnerTabMain : TabbedPage
{
    public LeitnerTabMain ()
    {
        InitializeComponent ();
        this.CurrentPageChanged += CurrentPageHasChanged;
    }



    private void CurrentPageHasChanged(object sender, EventArgs e) {
        if (this.CurrentPage is LeitnerEdit) {
            LeitnerEdit box = this.CurrentPage as LeitnerEdit;
            box.BindingContext = new VMLeitnerEdit();
        }
        if (this.CurrentPage is LeitnerList) {
            LeitnerList box = this.CurrentPage as LeitnerList;
            box.BindingContext = new VmLeitnerList();
        }
       
        
    }

    protected override bool OnBackButtonPressed() {
        Portable.Utility.ClsUtil.GoToMenu("mainmenu", true);
        // Returning true marks the back press as handled, so the default back navigation does not
        // also run.
        return true;
    }

}
