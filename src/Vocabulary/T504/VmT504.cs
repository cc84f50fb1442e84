using ZalvaZo.Portable.Type1;

namespace ZalvaZo.Portable.Vocabulary.T504
{
    /// <summary>
    /// The lessons of 504 Essential Words (searchable by title); a tap opens T504Dtl.
    /// </summary>
    public class VmT504List : VMPgType1List<Cls504>
    {
        public VmT504List() : base("T504Auth/List")
        {
            ApiDetail = "T504Auth/findthis/";
        }

        protected override void NavigateDetail(int _id) =>
            MainThread.BeginInvokeOnMainThread(async () => await new VmT504Dtl(ApiDetail).Open(new T504Dtl(), ListPages, _id));
    }

    public class VmT504Dtl : VmLessonTabsDtl<Cls504>
    {
        public VmT504Dtl() : this("T504Auth/findthis/") { }
        public VmT504Dtl(string apiDetail) : base(apiDetail) { }
    }
}
