/*
 * Declares dictionary lookups returning ClsTotalDic lists, one taking a cancellation token, and a
 * separate cancel method.
 */
namespace ZalvaZo.Portable.GeneralDictionary
{
    public interface IFindLongmanWordTask
    {
        Task<List<ClsTotalDic>> FindLongmanWord(string ThisWord, CancellationToken Thistoken);
        Task<bool> CancelTask();
        Task<List<ClsTotalDic>> FindLongman(string ThisWord);
    }
}
