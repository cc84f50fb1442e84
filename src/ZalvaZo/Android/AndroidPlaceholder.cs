/*
 * Declares an empty internal class with no members or behavior.
 */
using Java.Lang;
using Android.Media;

namespace ZalvaZo.Android
{
    class AndroidPlaceholder
    {
    }
}
