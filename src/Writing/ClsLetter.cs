using ZalvaZo.Portable.CommonClass;
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.Writing
{
    /// <summary>
    /// A letter or essay: id, title and its text, decrypted on set.
    /// </summary>
    public class ClsLetter : GeneralDetail
    {
        int _id;
        public int id { get => _id; set { _id = value; GId = value; } }

        string _title;
        public string title { get => _title; set { _title = value; GTitle = value; } }

        string _description;
        public string description { get => _description; set { _description = EncDec.Decrypt2E(value); GContent = _description; } }
    }

    /// <summary>
    /// An essay category (tab): MyPropertyId is its key, MyProperty1 its name.
    /// </summary>
    public class ClsEssayCategory : BookItem
    {
    }
}
