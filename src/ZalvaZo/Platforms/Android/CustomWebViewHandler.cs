/*
 * Sets up the native Android WebView for each MAUI WebView using this handler, and turns
 * horizontal flings on it into swipe notifications. A touch listener passes every touch event to a
 * gesture detector. The detector's fling callback picks Left or Right and calls back into the
 * handler. The handler forwards the direction to the virtual view when that view is a
 * CustomWebView.
 */
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Webkit;
using ZalvaZo.Portable.Utility;
using Kotlin.Contracts;
using Microsoft.Maui.Handlers;
using Android.Views;
using Microsoft.Maui.Graphics;


namespace ZalvaZo.Platforms.Android
{
    public class CustomWebViewHandler : WebViewHandler
    {
        public CustomWebViewHandler() : base()
        {
        }

        protected override void ConnectHandler(global::Android.Webkit.WebView platformView)
        {
            base.ConnectHandler(platformView);

            // Disable the WebView application cache
            platformView.Settings.JavaScriptEnabled = true;
            platformView.Settings.SetAppCacheEnabled(false);

            platformView.Settings.JavaScriptEnabled = true;
            platformView.Settings.DomStorageEnabled = true;

            if (ClsUtil.MyDarkMode)
            {
                platformView.SetBackgroundColor(global::Android.Graphics.Color.Black);

            }

            // When the detector reports a handled fling, the listener returns true and Android
            // treats that touch event as consumed.
            platformView.SetOnTouchListener(new SwipeTouchListener(platformView, this));


        }


        protected override void DisconnectHandler(global::Android.Webkit.WebView platformView)
        {
            base.DisconnectHandler(platformView);
        }

        public void RaiseSwipeDirectionChanged(string direction)
        {
            // Virtual views of any other type are ignored, so a swipe then has no effect.
            if (this.VirtualView is CustomWebView customWebView)
            {
                customWebView.OnSwipeDirectionChanged(direction);
            }
        }
    }

    public class SwipeTouchListener : Java.Lang.Object, global::Android.Views.View.IOnTouchListener
    {
        private readonly global::Android.Views.GestureDetector gestureDetector;
        private readonly CustomWebViewHandler handler;

        public SwipeTouchListener(global::Android.Webkit.WebView webView, CustomWebViewHandler handler)
        {
            this.handler = handler;
            gestureDetector = new global::Android.Views.GestureDetector(webView.Context, new GestureListener(handler));
        }

        public bool OnTouch(global::Android.Views.View v, global::Android.Views.MotionEvent e)
        {
            return gestureDetector.OnTouchEvent(e);
        }
    }

    public class GestureListener : global::Android.Views.GestureDetector.SimpleOnGestureListener
    {
        /// <summary>
        /// Units are pixels and pixels per second: a fling must move more than 100 px horizontally
        /// at more than 100 px/s.
        /// </summary>
        private const int SWIPE_THRESHOLD = 100;
        private const int SWIPE_VELOCITY_THRESHOLD = 100;

        private readonly CustomWebViewHandler handler;

        public GestureListener(CustomWebViewHandler handler)
        {
            this.handler = handler;
        }

        public override bool OnFling(global::Android.Views.MotionEvent e1, global::Android.Views.MotionEvent e2, float velocityX, float velocityY)
        {
            float diffX = e2.GetX() - e1.GetX();
            float diffY = e2.GetY() - e1.GetY();

            // Only mostly horizontal motion counts; for example, dx 150 with dy 40 passes, while
            // dx 150 with dy 200 returns false.
            if (Math.Abs(diffX) > Math.Abs(diffY))
            {
                if (Math.Abs(diffX) > SWIPE_THRESHOLD && Math.Abs(velocityX) > SWIPE_VELOCITY_THRESHOLD)
                {
                    // A positive dx means the finger moved rightward, which is reported as Right.
                    if (diffX > 0)
                    {
                        handler.RaiseSwipeDirectionChanged("Right");
                    }
                    else
                    {
                        handler.RaiseSwipeDirectionChanged("Left");
                    }
                    return true;
                }
            }
            return false;
        }
    }

}
