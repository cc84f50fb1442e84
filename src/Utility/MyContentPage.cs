/*
 * ContentPage subclass, visible only inside its assembly, whose constructor adds no behaviour.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

using Microsoft.Maui.Controls.Xaml;


using Microsoft.Maui.Handlers;

namespace ZalvaZo.Portable.Utility
{
    internal class MyContentPage : ContentPage
    {


        public MyContentPage()
        {

            
              
             



        }








    }
}
