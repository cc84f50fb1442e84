/*
 * Holds a single book level string with no checks on its value.
 */
namespace ZalvaZo.Portable.LIstening.StepToUnderstanding
{
    public class ClsCategory
    {
        public string booklevel { get; set; }
    }
}
