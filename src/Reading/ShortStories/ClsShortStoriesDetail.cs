/*
 * Models for short stories and their categories. Each setter stores its own value and also copies
 * it into a general-purpose field inherited from GeneralDetail or BookItem, so those fields always
 * match the last value set here.
 */
using ZalvaZo.Portable.CommonClass;
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.Reading.ShortStories
{
    public class ClsShortStoriesDetail:GeneralDetail
    {
        private int _Id;
        private string? _Name;
        private string? _Description { get; set; }


        /// <summary>
        /// Because `new` hides the base Id, this setter, and so the copy into GId, runs only when
        /// Id is set through a ClsShortStoriesDetail reference.
        /// </summary>
        public new int Id { get => _Id; set { _Id = value; GId = value; } }
        public int CatId { get; set; }
        public int SUB_TYPE_ID { get; set; }

        public string? Name { get => _Name; set { _Name = value; 
                GTitle = value; } }
        public new string? Description
        {
            get => _Description; set
            {
                // Decrypts and then trims. The `!` assumes Decrypt4E returns non-null. GContent
                // receives the same trimmed text.
                _Description = EncDec.Decrypt4E(value)!.Trim();
                GContent = _Description.Trim();
            }
        }
    }
    public class ClsShortStoryCat : BookItem
    {
        private int _Id;
        private string? _Name;
        public new int Id { get => _Id; set { _Id = value; MyPropertyId = value; } }
        public string? Name
        {
            get => _Name;
            set
            {
                _Name = value;
                MyProperty1 = value;
            }
        }
    }
}
