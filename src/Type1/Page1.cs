/*
 * Builds a page whose content is a StackLayout with one welcome label. The page's binding context
 * is set to a new VmPgType1ListForXaml before the content is assigned, so the layout inherits it.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace ZalvaZo.Portable.Type1
{
    public class Page1<T> : ContentPage  {
        public Page1(){
            var myActivityIndicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Color = Colors.Red
            };

            // Given to the page, the BindingContext carries over to the StackLayout set below.
            BindingContext = new VmPgType1ListForXaml();

            Content = new StackLayout
            {
                Children = {
                    new Label { Text = "Welcome to Xamarin.Forms!" }
                }
            };
        }
    }
}
