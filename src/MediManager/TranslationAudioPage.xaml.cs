/*
 * Code-behind for a page that loads detail lines for a number typed into the editor and hands them
 * to the Media1 control, with the first line's conversation_a as its audio path; a radio button
 * toggles the control's translation display.
 */
using ZalvaZo.Portable.AllDb;
using ZalvaZo.Portable.Utility;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using System;

namespace ZalvaZo.Portable.MediManager
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TranslationAudioPage : ContentPage
    {
        ClsAllDtlDtl cls = new ClsAllDtlDtl();
        public TranslationAudioPage()
        {
            InitializeComponent();
            cls.WaitChanged += A_WaitChanged;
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

            // Non-numeric input loads nothing.
            if (!int.TryParse(editor.Text, out int id))
                return;
            var dtls = await cls.GetAllDbDtlDtl(id);
            // A null or empty result leaves the control unchanged, which also keeps dtls[0] below
            // in range.
            if (dtls == null || dtls.Count == 0)
                return;
            
            Media1.ListDtlDtl = dtls;
            Media1.Mp3Path = dtls[0].conversation_a;

        }

        private void RadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (translateRadio.IsChecked)
            {
                Media1.ShowTranslate=true;
            }
            else
            {
                Media1.ShowTranslate = false;
            }

        }
    }
}
