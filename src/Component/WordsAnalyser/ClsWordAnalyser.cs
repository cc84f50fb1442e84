/*
 * Holds a text with its translation and spoken form for data binding. Reading Text strips leading
 * line breaks, then every angle-bracket tag, so "\r\n<b>Hi</b>" reads as "Hi". Only TextTranslate
 * and SpeechedText notify, and only on change.
 */
using System.Text.RegularExpressions;

namespace ZalvaZo.Portable.Component.WordsAnalyser;
public class ClsWordAnalyser : UIModels.VmBaseClass
{
    string _Text { get; set; } = "";
    public string Text { get { return Regex.Replace(_Text.TrimStart(new char[] { '\n', '\r' }), "<[^>]*>", ""); } set { _Text = value; } }
    string _TextTranslate = "";
    public string TextTranslate {
        get { return _TextTranslate; }
        set {
            if (_TextTranslate != value)
            {
                _TextTranslate = value;
                OnPropertyChanged("TextTranslate");
            }
        } }
    string _SpeechedText = "";
    public string SpeechedText
    {
        get { return _SpeechedText; }
        set
        {
            if (_SpeechedText != value)
            {
                _SpeechedText = value;
                OnPropertyChanged("SpeechedText");
            }
        }
    }

}
