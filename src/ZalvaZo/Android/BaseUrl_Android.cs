/*
 * Supplies the Android asset folder URL as the base address for local web content.
 */
using ZalvaZo.Portable;

namespace ZalvaZo.Android
{
    public class BaseUrl_Android : IBaseUrl
    {
       
        public string Get() => "file:///android_asset/";
    }
}
