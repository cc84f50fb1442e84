using ZalvaZo.Portable.LIstening.RealListening;
using ZalvaZo.Portable.UIModels;

namespace ZalvaZo.Portable.Listening.EnglisPod
{
    /// <summary>EnglishPod: category tabs, searchable lessons; a tap opens the lesson page.</summary>
    public class VMEnglishPodList : VmTabbedLessons<ClsEnglishPod>
    {
        public VMEnglishPodList() : base("EnglishPodAuth/") { }
    }

    /// <summary>An EnglishPod lesson: a Real English lesson whose title comes as name.</summary>
    public class ClsEnglishPod : ClsRealListening
    {
        public string name { get => title; set => title = value; }
    }
}
