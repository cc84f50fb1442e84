/*
 * A page that stores the size it gets at each layout pass in static fields, which start at 1280 by
 * 720.
 */
namespace ZalvaZo.Portable.UIModels
{
    public partial class MenuGeneral : ContentPage
    {
        /// <summary>
        /// Static, so all instances share the last size any one of them was given.
        /// </summary>
        static double screen_width = 1280;
        static double screen_height = 720;

        public MenuGeneral()
        {
            InitializeComponent();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            screen_width = width;
            screen_height = height;
        }
    }
}
