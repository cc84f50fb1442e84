/*
 * Looks up a word through the dictionary service using ClsHttpCallA. Each cancellable lookup first
 * waits one second and then runs under a static semaphore shared by all instances, so only one
 * such lookup proceeds at a time. An unauthorized response yields an empty list instead of the
 * deserialized data.
 */
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.GeneralDictionary;
using Microsoft.Maui.Controls;
using Newtonsoft.Json;
using System.Net;

namespace ZalvaZo.Android.GeneralDictionary
{
    public class FindLongmanWordTask_android : IFindLongmanWordTask
    {
        private CancellationTokenSource source;
        private CancellationToken token;
        ClsHttpCallA<List<ClsTotalDic>> _ht;

        public FindLongmanWordTask_android()
        {
            source = new CancellationTokenSource();
            token = source.Token;
            _ht = new ClsHttpCallA<List<ClsTotalDic>>();
        }

        public Task<bool> CancelTask()
        {
            source.Cancel();
            return Task.FromResult(true);
        }

        private static SemaphoreSlim lokme = new SemaphoreSlim(1, 1);

        public async Task<List<ClsTotalDic>> FindLongmanWord(string ThisWord, CancellationToken Thistoken)
        {
            // The added trailing space is removed again by Trim in FindLongman, so the request
            // path carries only the word.
            ThisWord += " ";

            // The delay comes before the semaphore, so quick successive calls each wait a second
            // and then queue on the semaphore.
            await Task.Delay(1000);

            // The semaphore makes lookups from different calls run one at a time, awaiting the
            // result while it is held.
            await lokme.WaitAsync();
            try
            {
                var t = Task.Run( () => FindLongman(ThisWord), Thistoken);
                // IsCanceled is true when the token was already cancelled as Task.Run scheduled
                // the work; in that case an empty list is returned without awaiting.
                if (t.IsCanceled == false)
                {
                    return await t;
                }
                else { return new List<ClsTotalDic>(); }
            }
            finally { lokme.Release(); }
        }

        public async Task<List<ClsTotalDic>> FindLongman(string ThisWord)
        {
            List<ClsTotalDic> jj = await _ht.CallHttp(
                    "GeneralDicAuth/FindAllDictionary" + "/" + ThisWord.Trim(),
                    "",
                    "",
                    "");

            // Reads the status kept on _ht after the call; a 401 replaces whatever was
            // deserialized with an empty list.
            if (_ht.Response.StatusCode == HttpStatusCode.Unauthorized)
            { ; jj = new List<ClsTotalDic>(); }

            return jj;

        }



    }
}
