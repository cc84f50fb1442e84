/*
 * Menu page entry holding display fields and navigation flags; its only logic normalizes the
 * subtitle type and derives the test flag from it.
 */
using System;

namespace ZalvaZo.Portable.UIModels
{
    public class ClsPageIndex
    {
       

        public int TypeMenue { get; set; }
        public string? _Name { get; set; }
        public string? _Description { get; set; }
        public string? _Img { get; set; }
        public string? _Extra { get; set; }
        public string? _MainId { get; set; }

        public long ThisId { get; set; } = -1;

        public int _NextStep { get; set; }

        public bool IsFromAllDb { get; set; }

        public bool IsThisLastLevel { get; set; }

        public string SubtitleType
        {
            get { return _SubtitleType; }
            // Null becomes empty, then the value is trimmed and lowercased, e.g. " Fix " is stored
            // as "fix".
            set { _SubtitleType = (value??"")?.Trim().ToLower(); }
        }

        public bool IsTestEnabel
        {
            // False only when the subtitle type equals "fix"; writing the public _SubtitleType
            // field directly skips the setter's lowercasing.
            get {
                if (_SubtitleType == "fix")
                {
                    return false;
                }
                return true; } 
        }

        public int? IsAudioVideo { get; set; } = 1;

        public string _SubtitleType = "";
        private bool _IsTestEnabel = true;
    }
}
