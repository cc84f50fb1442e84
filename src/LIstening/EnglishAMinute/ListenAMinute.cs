using ZalvaZo.Portable.LIstening.RealListening;

namespace ZalvaZo.Portable.Listening.EnglishAMinute
{
    /// <summary>
    /// An "English a Minute" lesson: the same fields as a Real English lesson.
    /// </summary>
    public class ListenAMinute : ClsRealListening
    {
    }
}
