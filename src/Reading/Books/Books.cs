/*
 * Holds one book-and-chapter record and copies several values into the shared fields of
 * GeneralDetail. The setters for rowid, book_name, chapter_title, chapter_text and
 * chapter_link_audio each also write GId, GTitle, GChapter, GContent or GMp3, so code that reads
 * GeneralDetail sees the same data. Chapter text is decrypted as it is assigned, and the image
 * path is rebuilt each time it is read.
 */
using ZalvaZo.Portable.CommonClass;
using ZalvaZo.Portable.Utility;
namespace ZalvaZo.Portable.Reading.Books
{
    public class Books : GeneralDetail
    {
        
        int _id;
        public int rowid
        {
            get
            {
                return _id;
            }
            set
            {
                // Assigning rowid also sets GId, so the base identifier always matches the last
                // value stored here.
                GId = value;
                _id = value;
            }
        }
        public string row_id { get; set ; }
        public int book_id_book { get; set ; }
        string _title;
        public string book_name
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                GTitle = _title;
            }
        }
        public string book_author { get; set ; }
        string _image;
        public string book_link_image
        {
            get
            {
                // Keeps only the file name after the last slash and joins it to the local pictures
                // folder, so "x/y/cover.jpg" becomes PathForPictures + "Books/imgs/cover.jpg"; a
                // value with no slash is kept whole because LastIndexOf returns -1 and Substring
                // starts at 0.
                return ClsUtil.PathForPictures + "Books/imgs/" +_image.Substring( _image.LastIndexOf("/") + 1);
            }
            set
            {
                _image = value;
            }
        }
        public string book_year_publish { get; set; }
        public string book_language { get; set; }
        public string book_country_of_origin { get; set; }
        public string book_readability { get; set; }
        public string book_word_count { get; set; }

        public string book_genre { get; set; }
        public string book_keywords { get; set; }
        public string book_text_hint_book { get; set; }

        public string loai{ get; set; }
        public int chapter_stt { get; set; }
        public string chapter_title {
            get
            {
                return _chapter;
            }
            set
            {
                // The value is kept in the public _chapter field declared further down and
                // mirrored into GChapter.
                _chapter = value;
                GChapter = _chapter;
            }
        }
        public string chapter_text_hint { get; set; }
        string _Conversation;
        public string chapter_text {
            get
            {
                return _Conversation;
            }
            set
            {
                // The assigned value goes through EncDec.Decrypt4E first, so the getter and
                // GContent both hold the decrypted text rather than what was assigned.
                _Conversation = EncDec.Decrypt4E(value);
                GContent = _Conversation;
            }
            }
        public string _chapter;
        public string _audio;
        public string chapter_link_audio {
            get
            {
                return _audio;
            }
            set
            {
                _audio = value;
                GMp3 = value;
            }
        }
        public string chapter_link_pdf { get; set; }
        public string chapter_word_count { get; set; }
}
}
