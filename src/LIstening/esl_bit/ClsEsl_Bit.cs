using ZalvaZo.Portable.LIstening.RealListening;

namespace ZalvaZo.Portable.LIstening.esl_bit
{
    /// <summary>
    /// An ESL-bit "read and listen" lesson: the same fields as a Real English lesson (id, title, audio,
    /// Mycontent decrypted on set).
    /// </summary>
    public class ClsEsl_Bit : ClsRealListening
    {
    }
}
