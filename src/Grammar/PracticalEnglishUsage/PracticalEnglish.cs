/*
 * A usage entry whose description is decrypted as it is assigned, using the entry's own id as the
 * key. A separate plain record links a child word to a main word.
 */
using ZalvaZo.Portable.CommonClass;

namespace ZalvaZo.Portable.Grammar.PracticalEnglishUsage
{
    public class PracticalEnglish
    {
        public int id { get; set; }
        public string word { get; set; }
        private string _description;
        public string description
        {
            get => _description;
            set
            {
                // The key is this.id at the moment of assignment, so id must be set before
                // description. Otherwise the key is "0", the text of the int default.
                _description = EncDec.Decrypt5E(value, this.id.ToString());
            }
        }
    }

    public class PracticalEnglishRelatedWord
    {
        public int id { get; set; }
        public string child { get; set; }
        public string main { get; set; }

    }

}
