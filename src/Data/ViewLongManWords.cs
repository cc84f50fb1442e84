/*
 * Holds just Word, one property from the LongMan shape.
 */
namespace ZalvaZo.Portable.Data
{
    public class ViewLongManWords
    {
        public string Word { get; set; }
    }
}
