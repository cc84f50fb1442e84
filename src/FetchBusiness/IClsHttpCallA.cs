/*
 * Declares a generic HTTP call returning a typed result, plus token retrieval.
 */
namespace ZalvaZo.Portable.FetchBusiness
{
    public interface IClsHttpCallA<T>
    {
        Task<T> CallHttp(string thisaddres, string auth = "", string addheaderkamran = "");
        Task<string> GetToken();
    }
}
