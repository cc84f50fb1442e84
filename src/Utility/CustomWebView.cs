/*
 * WebView subclass whose OnSwipeDirectionChanged lets outside code raise SwipeDirectionChanged
 * with a direction string.
 */
using System;
using Microsoft.Maui.Controls;

namespace ZalvaZo.Portable.Utility
{
    public class CustomWebView : WebView
    {
        public event EventHandler<string> SwipeDirectionChanged;

        public virtual void OnSwipeDirectionChanged(string direction)
        {
            SwipeDirectionChanged?.Invoke(this, direction);
        }



    }
}
