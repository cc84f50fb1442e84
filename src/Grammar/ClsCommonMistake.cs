/*
 * A common-mistake entry whose id, word and description setters also copy each value into the
 * inherited GId, GTitle and GContent. Unlike the Collins classes, description reaches GContent
 * unchanged, and group_id is not mirrored to any inherited member.
 */
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.Grammar
{
    public class ClsCommonMistake : GeneralDetail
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
        public int group_id { get; set; }
        private string _word;
        public string word
        {
            get => _word;
            set
            {
                _word = value;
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
                // No decryption here, so GContent and description always hold the same string.
                GContent = value;
            }
        }
    }
}
