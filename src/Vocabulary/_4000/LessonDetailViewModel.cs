namespace ZalvaZo.Portable.Vocabulary._4000
{
    /// <summary>
    /// One unit of 4000 Essential Words, as tabs; previous and next step through Lessons.
    /// </summary>
    public class LessonDetailViewModel : VmLessonTabsDtl<Cls4000Main>
    {
        public LessonDetailViewModel() : base("_4000Auth/findthis/") { }

        public LessonDetailViewModel(int id) : this()
        {
            _ = LoadThis(id);
        }
    }
}
