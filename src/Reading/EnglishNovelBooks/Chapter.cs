/*
 * Holds one chapter of a book. Content is decrypted with EncDec.Decrypt4E when it is assigned, and
 * Name is cut out of the stored raw _Name string each time it is read.
 */
using ZalvaZo.Portable.CommonClass;

namespace ZalvaZo.Portable.Reading.EnglishNovelBooks
{
    public class Chapter
    {
        public int Id { get; set; }
        public int BookId { get; set; }
        public string? _Name { get; set; }
        public string? Name { get { return fndchapter(_Name); } set { _Name = value; } }
        private string _Content = "";
        public string Content { get => _Content; set { _Content = EncDec.Decrypt4E(value); } }
        public int Position { get; set; }
        /// <summary>
        /// Returns the text that starts two characters after the first colon and ends two
        /// characters before the first comma.
        /// </summary>
        private string fndchapter(string thisstr)
        {
            var ss = thisstr.IndexOf(":") + 2;
            var nn = (thisstr.IndexOf(",") - 1) - ss;
            return thisstr.Substring(ss, nn);
        }
    }
}
