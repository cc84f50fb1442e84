/*
 * Plain data for one tab: an id, a description kept in the public __ddesc field, text content, and
 * a selected colour set to white or black from ClsUtil.MyDarkMode once, when each instance is
 * created.
 */
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.Component
{
    public class ClsTabView
    {
        public int Id { get; set; }
        public string _Description
        {
            get
            {
                return __ddesc;
            }
            set
            {
                if (__ddesc != value)
                {
                    __ddesc = value;
                }
            }
        }

        public string __ddesc = "";
        public Color TabSelectedColor { get; set; } = ClsUtil.MyDarkMode ? Colors.White : Colors.Black;
        public string MyContent { get; set; } = "";

    }
}
