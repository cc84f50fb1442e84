/*
 * Holds one step entry: the text is decrypted when it is assigned, and the mp3 and image getters
 * return their stored file names prefixed with the Steps folder under ClsUtil.PathForPictures.
 */
using ZalvaZo.Portable.CommonClass;
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.LIstening.StepToUnderstanding
{
    public class ClsSteptoUndrestanding
    {
        private string _text;
        private string _image;
        public int id { get; set; }
        public string booklevel { get; set; }
        public string text
        {
            get
            {
                return _text;
            }
            set
            {
                // Decrypts on set, so assigning the getter's result back would decrypt
                // already-plain text.
                _text = EncDec.Decrypt2E(value);
            }
        }
        public string UnitName { get; set; }
        private string _mp3 { get; set; }
        public string mp3
        {
            get
            {
                // Example: prefix "P/" and "a.mp3" give "P/Steps/a.mp3".
                return ClsUtil.PathForPictures + "Steps/" + _mp3;
            }
            set
            {
                _mp3 = value;
            }
        }
        public string image
        {
            get
            {
                return ClsUtil.PathForPictures + "Steps/" + _image;
            }
            set
            {
                _image = value;
            }
        }
    }
}
