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
    /// An essay category (tab): its Id is the key (MyPropertyId), its Name the tab text (MyProperty1).
    /// </summary>
    public class ClsEssayCategory : BookItem
    {
        public new int Id { get => MyPropertyId; set => MyPropertyId = value; }
        public string Name { get => MyProperty1; set => MyProperty1 = value; }
    }
}
