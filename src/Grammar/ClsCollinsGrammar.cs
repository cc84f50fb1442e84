/*
 * A grammar topic whose id, Title and description setters also copy each value into the inherited
 * GId, GTitle and GContent. The description is kept as received, while GContent gets the text
 * returned by Decrypt2E.
 */
using ZalvaZo.Portable.CommonClass;
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.Grammar
{
    public class ClsCollinsGrammar : GeneralDetail
    {
        private int _id;
        public int id
        {
            get => _id;
            set
            {
                _id = value;
                GId = value;
            }
        }
        private string _Title;
        public string Title
        {
            get => _Title;
            set
            {
                _Title = value;
                GTitle = value;
            }
        }
        private string _description;

        public string description
        {
            get => _description;
            set
            {
                _description = value;
                // Decryption runs on every assignment, so a deserializer that sets description
                // once produces GContent exactly once, and the raw value is still kept in
                // _description.
                GContent = EncDec.Decrypt2E(value);
            }
        }
    }
}
