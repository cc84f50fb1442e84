/*
 * Holds one subtitle line for binding: its timing, source text, translation and spoken text. Text
 * strips leading CR/LF and every angle-bracket tag on each read, while TextTranslate and
 * SpeechedText raise a change notice only when the value really changes.
 */
using System.Text.RegularExpressions;
using ZalvaZo.Portable.UIModels;
using ZalvaZo.Portable.Utility;
using Color = Microsoft.Maui.Graphics.Color;
namespace ZalvaZo.Portable.NewSeries
{
    public class ClsGetWordsInSrt : VmBaseClass
    {
        public int IdLink { get; set; }
        public string Name { get; set; }
        private string _Text { get; set; }
        /// <summary>
        /// Example: a stored "\r\n&lt;i&gt;Hi&lt;/i&gt; there" reads back as "Hi there". The raw
        /// value is kept, so the strip repeats on every read, and a value must be set before the
        /// first read.
        /// </summary>
        public string Text { get { return Regex.Replace(_Text.TrimStart(new char[] { '\r', '\n' }), "<[^>]*>", String.Empty); } set { _Text = value; } }
        private string _TextTranslate = "";
        public string TextTranslate { get => _TextTranslate; set { if (_TextTranslate != value) { _TextTranslate = value; OnPropertyChanged("TextTranslate"); } } }
        private string _SpeechedText = "";
        public string SpeechedText { get => _SpeechedText; set { if (_SpeechedText != value) { _SpeechedText = value; OnPropertyChanged("SpeechedText"); } } }
        public double FromTime { get; set; }
        public double Totime { get; set; }
        public string conversation_a { get; set; }
        public int IsAudioVideo { get; set; }
        /// <summary>
        /// Chosen once when the object is built, so a later change of the dark-mode flag does not
        /// update it.
        /// </summary>
        public Color TxtBackColor { get; set; } = ClsUtil.MyDarkMode ? Colors.White : Colors.Black;
        public string ExtraTag1 { get; set; }
        public string ExtraTag2 { get; set; }
        public string ExtraTag3 { get; set; }
    }
}
