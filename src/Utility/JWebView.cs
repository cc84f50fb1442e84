/*
 * WebView subclass that adds nothing beyond a parameterless constructor.
 */
using Microsoft.Maui.Controls;

namespace ZalvaZo.Portable.Utility
{
    public class JWebView : WebView
    {
       


        public JWebView()
        {
        }















    }




}
