using ZalvaZo.Portable.LIstening.RealListening;

namespace ZalvaZo.Portable.BritishCouncil
{
    /// <summary>
    /// A British Council podcast lesson: the same fields as a Real English lesson.
    /// </summary>
    public class ClsBritishCouncilProfessional : ClsRealListening
    {
    }
}
