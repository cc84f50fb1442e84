using System.Collections.ObjectModel;

namespace ZalvaZo.Portable.Vocabulary.T504
{
    /// <summary>
    /// The lessons of 504 Essential Words; a lesson opens in T504Dtl.
    /// </summary>
    public class VmT504List : VmLessonList<Cls504>
    {
        public ObservableCollection<Cls504> ListPages => Lessons;

        public VmT504List()
        {
            LoadList("T504Auth/List");
        }

        protected override string TitleOf(Cls504 lesson) => lesson.LessonTxt;

        protected override ContentPage DetailPage(Cls504 lesson, List<Cls504> lessons) =>
            new T504Dtl { BindingContext = new VmT504Dtl(lesson.id) { Lessons = lessons } };
    }

    public class VmT504Dtl : VmLessonTabsDtl<Cls504>
    {
        public VmT504Dtl() { }
        public VmT504Dtl(int id) : base("T504Auth/findthis/", id) { }
    }
}
