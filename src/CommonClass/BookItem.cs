namespace ZalvaZo.Portable.CommonClass
{
    /// <summary>
    /// A category (tab) of a two-level list: MyPropertyId is its key when positive, else MyProperty1,
    /// which is also the text shown on the tab.
    /// </summary>
    public class BookItem
    {
        public int Id { get; set; }
        public int MyPropertyId { get; set; }
        public string MyProperty1 { get; set; }
    }
}
