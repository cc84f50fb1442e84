/*
 * Lesson record for the business conversation course, kept as received; its string fields start as
 * "" instead of null.
 */
using ZalvaZo.Portable.Utility;
using System.Net.Http;

namespace ZalvaZo.Portable.Speaking.SkeslBusinessConversationCourse
{
    public class ClsSkeslBC
    {
        public int id { get; set; }
        private string _image;
        /// <summary>
        /// The getter prepends ClsUtil.PathForPictures on every read while the setter stores the
        /// raw name, so assigning a read value back doubles the prefix.
        /// </summary>
        public string image { get { return ClsUtil.PathForPictures + _image; } set { _image = value; } }
        public string First { get; set; } = "";
        public string Second { get; set; } = "";
        public string ChannelAll { get; set; } = "";
        public string ChannelA { get; set; } = "";
        public string ChannelB { get; set; } = "";
        public string Category { get; set; } = "";
        public string SubCategory { get; set; } = "";
        public string Title { get; set; } = "";
        public string Dialogue { get; set; } = "";

    }
}
