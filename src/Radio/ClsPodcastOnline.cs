/*
 * Holds one online podcast entry, with group fields for name, image and path, and item fields for
 * name, description and audio.
 */
using ZalvaZo.Portable.Utility;
using Microsoft.Maui.Graphics;

namespace ZalvaZo.Portable.Radio
{
    public class ClsPodcastOnline
    {

        public long Id { get; set; }

        #region Group

        public string GroupName { get; set; }
        public string GroupImage { get; set; }
        public string Path { get; set; }

        #endregion

        #region Item

        public string ItemName { get; set; }
        public string ItemDesc { get; set; }
        public string ItemAudio { get; set; }

        /// <summary>
        /// Read once when each instance is created, so a later dark-mode change does not recolour
        /// existing objects.
        /// </summary>
        public Color BorderColor { get; set; } = ClsUtil.MyDarkMode ? Colors.White : Colors.Black;

        #endregion
    }
}
