/*
 * A MAUI content page whose code only builds its layout from XAML.
 */
using ZalvaZo.Portable.Component;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;


namespace ZalvaZo.Portable.Vocabulary.NewVocabAll
{
    public partial class LessonList : ContentPage
    {
        public LessonList()
        {
            // Loads the XAML-declared controls; they don't exist until this call runs.
            InitializeComponent();
        }
    }
}
