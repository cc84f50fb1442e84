/*
 * Declares a contract returning stylesheet, script and Bootstrap markup as strings.
 */
namespace ZalvaZo.Portable.CommonClass
{
    public interface ICss
    {
        string GetCssForLongman();
        string GetAllJavaScript();
        string GetAllBootStrap(bool byjavaload = true);
    }
}
