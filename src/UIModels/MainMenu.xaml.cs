/*
 * Menu page that asks before quitting on a back press, rebinds its context each time it appears,
 * and on every size change sets mm's items layout to a vertical grid of three columns in landscape
 * or two otherwise.
 */
using System;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace ZalvaZo.Portable.UIModels
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainMenu : ContentPage
    {
        private static double screen_width = 1280d;
        private static double screen_height = 720d;

        public MainMenu()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            object context = BindingContext;
            // Clearing and restoring the same context makes every binding evaluate again on each
            // appearance.
            BindingContext = null;
            BindingContext = context;
        }

        protected override bool OnBackButtonPressed()
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                if (await DisplayAlert("", "Exit the application?", "Yes", "No"))
                {
                    Environment.Exit(0);
                }
            });
            // Returning true consumes the back press, so the page stays open and the app exits
            // only after "Yes".
            return true;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            screen_width = width;
            screen_height = height;
            int span;
            // Example: 1280 by 720 gives 3 columns, while an equal width and height gives 2.
            if (screen_width > screen_height)
            {
                span = 3;
            }
            else
            {
                span = 2;
            }
            mm.ItemsLayout = new GridItemsLayout(span, ItemsLayoutOrientation.Vertical);
        }
    }
}
