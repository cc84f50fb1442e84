using ZalvaZo.Portable.UIModels;

namespace ZalvaZo.Portable.Vocabulary.NewVocabAll
{
    /// <summary>
    /// One word of a lesson; SpeechedText is what the user said back, shown as it changes.
    /// </summary>
    public class ClsNewVocabDtl : VmBaseClass
    {
        public int Id { get; set; }
        public string Word { get; set; }
        public string WordIPA { get; set; }
        public string WordMeningF { get; set; }
        private string _SpeechedText = "";
        public string SpeechedText { get => _SpeechedText; set => SetProperty(ref _SpeechedText, value); }
    }
}
