/*
 * Category entry that copies Category1ID into MyPropertyId and Category1Name into MyProperty1, so
 * code working with BookItem sees its id and name; Levels is only stored.
 */
namespace ZalvaZo.Portable.Speaking.EslFast
{
    public class ClsEslFastCategories1: ZalvaZo.Portable.CommonClass.BookItem
    {
       private int _Category1ID { get; set; }
       public int Category1ID { get { return _Category1ID; } set { _Category1ID = value; MyPropertyId = value; } }
       private string _Category1Name;
       public string Category1Name { get { return _Category1Name; } set { _Category1Name = value; MyProperty1 = value;  } }
       public string Levels { get; set; }


    }
}
