/*
 * Declares an empty internal class with no members.
 */
using Android.App;
using Android.Runtime;
using ZalvaZo.Portable.CommonClass;

namespace ZalvaZo.Android.AndroidDownloadFile
{
    class DownloadPlaceholder
    {
    }
}
