/*
 * A compiled-XAML MAUI page hosting the Media11 control; it pauses the control when the page
 * disappears, and releases it and disconnects its handler on back press.
 */
using System;
using ZalvaZo.Portable.Utility;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using Newtonsoft.Json;
using ZalvaZo.Portable.Component;
namespace ZalvaZo.Portable.Type1;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class PgType1DetailVideo : ContentPage
{
    
    public PgType1DetailVideo()
    {
        InitializeComponent();
    }

    private void DicClick(object sender, EventArgs e)
    {
    }

     protected override bool OnBackButtonPressed()
     {
        // Teardown runs before the base call, so it happens whatever that call returns.
        Media11.ReleaseAll();
        Media11.Handler?.DisconnectHandler();
         return base.OnBackButtonPressed();
     }
     protected override void OnDisappearing()
     {
         // This only pauses; full release is left to the back-button path.
         Media11.PauseIt();
         base.OnDisappearing();
     }
}
