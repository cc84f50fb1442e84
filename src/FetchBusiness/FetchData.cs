/*
 * Wraps HTTP calls to one base service address and turns JSON replies into typed objects.
 * FetchAllData builds a language- and count-specific URL and deserializes the reply. ClsHttpCallA
 * sends GETs with bearer, version and encoded headers. Each reply is kept for a day, encrypted, in
 * the Barrel file cache unless its URL matches an exclusion entry, and later calls for the same
 * key are served from that cache. ClsHttpPost sends a JSON body. Both classes expose the last
 * response in Response and, on failure, return an empty instance and queue navigation or an alert
 * on the main thread, chosen by status code.
 */
using System.Text;
using ZalvaZo.Portable.Data;
using Newtonsoft.Json;

namespace ZalvaZo.Portable.FetchBusiness
{
    public static class FetchData
    {
        /// <summary>
        /// The URL is BaseAllAddress, then Languages and a slash, then theUserChoice, then "/top"
        /// only when top isn't zero. For example, "en", "Words" and top 10 give
        /// ".../api/en/Words/10", while top 0 gives ".../api/en/Words".
        /// </summary>
        public static async Task<T> FetchAllData<T>(string theUserChoice, string Languages, int top = 0)
        {
            T Rs = JsonConvert.DeserializeObject<T>("");
            using (var client = new HttpClient())
            {
                var languageAddress = BaseAllAddress + Languages + "/";
                var topPart = top == 0 ? "" : "/" + top.ToString();
                client.BaseAddress = new Uri(languageAddress + theUserChoice + topPart);
                client.DefaultRequestHeaders.Accept.Clear();
                CryptoHelper.Encrypt(CryptoHelper.clientid + theUserChoice, CryptoHelper.var1test);
                var address = languageAddress + theUserChoice + topPart;
                using (var response = await client.GetAsync(address))
                {
                    // A non-success status throws nothing. The method then returns the value set
                    // before the request.
                    if (response.IsSuccessStatusCode)
                    {
                        Rs = JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
                    }
                }
            }
            return Rs;
        }

        public static string BaseAllAddressHTTP = "http://service.example/VerifyPayZarinPal";

        public static string BaseAllAddress = "https://service.example:5332/api/";
    }

    /// <summary>
    /// Each call builds its own HttpClient. The Response field keeps the last reply so callers can
    /// read the status after CallHttp returns.
    /// </summary>
    public class ClsHttpCallA<T>
    {
        string BaseAdd = FetchData.BaseAllAddress;
        /// <summary>
        /// Entries are matched case-insensitively as substrings of the full request URL. Matching
        /// replies are never written to the cache, although they can still be read from it.
        /// </summary>
        private static string ExcludeFromCach = "Users/;/UserProfile;GetAllMenu/GetAll;RadioAuth;LeitnerAuth";
        public HttpResponseMessage Response;
        /// <summary>
        /// Optional extra headers, added to every request after the fixed ones. Adding a header
        /// name that is already present makes the Add call throw, and the outer catch then returns
        /// the result.
        /// </summary>
        public List<Header> ExtraHeaders;
        /// <summary>
        /// The optional header argument, when given, replaces the computed "valrito" value.
        /// MainAddressWithNoEncrypt changes only the cache key and never the URL that is requested.
        /// </summary>
        public async Task<T> CallHttp(string thisaddres, string auth = "", string addheaderkamran = "", string MainAddressWithNoEncrypt = "")
        {
            // The application id is set before Barrel.Current is used, so every read and write
            // goes to the same cache store.
            MonkeyCache.FileStore.Barrel.ApplicationId = "braredor-1";
            T Rs;
            Rs = default(T);
            var token = Utility.ClsUtil.GetToken();
            string[] ArrayExcludeFromCach = ClsHttpCallA<T>.ExcludeFromCach.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            HttpClientHandler httpClientHandler = new HttpClientHandler();

            using (var client = new HttpClient(httpClientHandler))
            {
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
                client.DefaultRequestHeaders.Add("Vr", Utility.ClsUtil.VersionMobile);
                client.DefaultRequestHeaders.Add("qaz", Portable.CommonClass.EncDec.Encrypt2(token, Portable.LogIn.ClsLoginedUser.UserName));
                client.Timeout = TimeSpan.FromSeconds(60);

                // Exactly one "valrito" header is sent: the caller's value, or else one produced
                // by ClsSecureMe.
                if (!string.IsNullOrEmpty(addheaderkamran))
                {
                    client.DefaultRequestHeaders.Add("valrito", addheaderkamran);
                }
                else
                {
                    Portable.CommonClass.ClsSecureMe encryptionObject = new Portable.CommonClass.ClsSecureMe();
                    var EncodedData = encryptionObject.EncryptMe(encryptionObject);
                    client.DefaultRequestHeaders.Add("valrito", EncodedData);
                }
                if (ExtraHeaders != null)
                    foreach (var h in ExtraHeaders)
                        client.DefaultRequestHeaders.Add(h.HeaderName, h.HeaderValue);

                var baseAddress = BaseAdd + thisaddres;
                // The cache key gets the same base prefix as the request, so both keys use the
                // same full-URL form.
                if (!string.IsNullOrEmpty(MainAddressWithNoEncrypt))
                {
                    MainAddressWithNoEncrypt = BaseAdd + MainAddressWithNoEncrypt;
                }
                // Stripping newline, return and tab characters keeps them out of the request URL
                // and the default cache key. The alternate key is not stripped.
                baseAddress = baseAddress.Replace("\n", "").Replace("\r", "").Replace("\t", "");
                HttpResponseMessage response = null;

                try
                {
                    var networkAccess = Microsoft.Maui.Networking.Connectivity.NetworkAccess;
                    Utility.PgInternetConnection Pg = new Utility.PgInternetConnection();
                    Pg.isShows = false;
                    // The connectivity check runs before the cache lookup, so a cached reply is
                    // not returned while offline. Response also keeps its previous value on this
                    // path.
                    if (networkAccess != Microsoft.Maui.Networking.NetworkAccess.Internet)
                    {
                        Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            await Microsoft.Maui.Controls.Shell.Current.DisplayAlert("Internet Problem", "No internet access", "ok");
                            Utility.ClsUtil.GoToMenu("mainmenu", true);
                        });
                        // String has no parameterless constructor, so an empty string is built
                        // from an empty char array. Other types need a public parameterless
                        // constructor, or the cast or creation throws into the outer catch.
                        if (typeof(T).ToString().ToLower().Contains("string"))
                        {
                            Rs = (T)Activator.CreateInstance(typeof(string), "".ToCharArray());
                        }
                        else
                        {
                            Rs = (T)Activator.CreateInstance(typeof(T));
                        }

                        return Rs;
                    }

                    var address = "";
                    // The key used to read the cache is the same one used below to write it, so a
                    // stored reply is found by the next call with the same arguments.
                    if (string.IsNullOrEmpty(MainAddressWithNoEncrypt))
                    {
                        address = baseAddress;
                    }
                    else
                    {
                        address = MainAddressWithNoEncrypt;
                    }
                    var isexpire = MonkeyCache.FileStore.Barrel.Current.IsExpired(address);
                    if (!isexpire)
                    {
                        // Cached values are stored encrypted and must be decrypted with the same
                        // key used by Encrypt5E below before they are deserialized.
                        var Sv = MonkeyCache.FileStore.Barrel.Current.Get<string>(address);
                        var jsstring = Portable.CommonClass.EncDec.Decrypt5E(Sv, Portable.CommonClass.EncDec.KeyForEncryptClassess2);
                        var ThisCs = JsonConvert.DeserializeObject<T>(jsstring);
                        // A cache hit makes no request, so a synthetic OK response is stored so
                        // that callers checking Response.StatusCode treat it like a live reply.
                        Response = new HttpResponseMessage();
                        Response.StatusCode = System.Net.HttpStatusCode.OK;
                        return ThisCs;
                    }

                    response = await client.GetAsync(baseAddress);
                    Response = response;
                    if (response.IsSuccessStatusCode)
                    {

                        try
                        {
                            var ser = await response.Content.ReadAsStringAsync();

                            Rs = JsonConvert.DeserializeObject<T>(ser);
                            var IsExcluded = false;
                            // The loop doesn't stop at the first match. Any matching entry marks
                            // the URL as excluded, for example BaseAdd plus "Users/5" contains
                            // "users/".
                            for (int i = 0; i < ArrayExcludeFromCach.Length; i++)
                            {
                                if (baseAddress.ToLower().Contains(ArrayExcludeFromCach[i].ToLower()))
                                {
                                    IsExcluded = true;
                                }
                            }
                            if (!IsExcluded)
                            {
                                if (string.IsNullOrEmpty(MainAddressWithNoEncrypt))
                                {
                                    // The raw JSON text, not the object, is encrypted and stored
                                    // with a one-day lifetime. A repeat call within that day reads
                                    // from the cache instead of the server.
                                    MonkeyCache.FileStore.Barrel.Current.Add(baseAddress, Portable.CommonClass.EncDec.Encrypt5E(ser, Portable.CommonClass.EncDec.KeyForEncryptClassess2), TimeSpan.FromDays(1));
                                }
                                else
                                {
                                    MonkeyCache.FileStore.Barrel.Current.Add(MainAddressWithNoEncrypt, Portable.CommonClass.EncDec.Encrypt5E(ser, Portable.CommonClass.EncDec.KeyForEncryptClassess2), TimeSpan.FromDays(1));
                                }
                            }
                            return Rs;
                        }
                        catch (Exception ae)
                        {
                            // A reply that fails to deserialize yields a fresh instance through
                            // Activator. For T = string this throws, and the outer catch returns
                            // null.
                            Rs = (T)Activator.CreateInstance(typeof(T));
                            return Rs;
                        }

                    }

                    if (typeof(T).ToString().ToLower().Contains("string"))
                    {
                        Rs = (T)Activator.CreateInstance(typeof(string), "".ToCharArray());
                    }

                    else
                    {
                        Rs = (T)Activator.CreateInstance(typeof(T));
                    }

                    // Navigation and alerts are queued with BeginInvokeOnMainThread, so the method
                    // returns the empty result before the user is moved. Other failing codes
                    // return the empty result silently.
                    switch (response.StatusCode)
                    {
                        case System.Net.HttpStatusCode.Unauthorized:
                            Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(() =>
                            {
                                Utility.ClsUtil.GoToMenu("login", true);
                            });
                            break;
                        case System.Net.HttpStatusCode.PaymentRequired:
                            Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(() =>
                            {
                                Utility.ClsUtil.GoToMenu("pay", true);
                            });
                            break;
                        case System.Net.HttpStatusCode.TooManyRequests:
                            Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(() =>
                            {
                                Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert("", "too many request", "OK");
                            });
                            break;
                        default:
                            break;
                    }
                    return Rs;
                }
                catch (Exception ex1)
                {
                    // Any exception in the try block, including a timeout after the 60-second
                    // limit, ends here. The result is whatever Rs held: default(T) if nothing was
                    // assigned yet.
                    return Rs;
                }
            }
        }
    }

    public class ClsHttpPost<Res, Dat>
    {
        string BaseAdd = FetchData.BaseAllAddress;
        public HttpResponseMessage Response;
        public List<Header> ExtraHeaders;
        /// <summary>
        /// Data_ is serialized to UTF-8 JSON as the request body. Unlike CallHttp for GET, there is
        /// no connectivity check, no cache and no "valrito" header, and the client keeps
        /// HttpClient's default timeout.
        /// </summary>
        public async Task<Res> CallHttp(string thisaddres, Dat Data_)
        {
            var token = Utility.ClsUtil.GetToken();
            Res Rs;
            Rs = default(Res);
            var httpContent = new StringContent(JsonConvert.SerializeObject(Data_), Encoding.UTF8, "application/json");

            HttpClientHandler httpClientHandler = new HttpClientHandler();

            var client = new HttpClient(httpClientHandler);
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
            client.DefaultRequestHeaders.Add("Vr", Utility.ClsUtil.VersionMobile);
            client.DefaultRequestHeaders.Add("qaz", Portable.CommonClass.EncDec.Encrypt2(token, Portable.LogIn.ClsLoginedUser.UserName));
            var baseAddress = BaseAdd + thisaddres;
            baseAddress = baseAddress.Replace("\n", "").Replace("\r", "").Replace("\t", "");
            HttpResponseMessage response = null;
            // A failed send is swallowed and leaves response null. The null check below then
            // routes it to the empty-result branch.
            try
            {
                response = await client.PostAsync(baseAddress, httpContent);
            }
            catch (Exception r) { }
            Response = response;
            if (response != null && response.IsSuccessStatusCode)
            {

                var ser = await response.Content.ReadAsStringAsync();
                try
                {
                    // For a string result, every double quote is removed from the body, so the
                    // JSON string "\"abc\"" becomes abc. Quotes inside the text are removed too.
                    if (typeof(Res).ToString().ToLower().Contains("string"))
                    {
                        ser = ser.Replace("\"", "");
                        Rs = (Res)Activator.CreateInstance(typeof(string), ser.ToCharArray());
                    }
                    else
                        Rs = JsonConvert.DeserializeObject<Res>(ser);
                    return Rs;
                }
                catch (Exception ex)
                {
                    // If deserialization fails, the result is an empty string or a
                    // parameterless-constructed Res rather than default.
                    if (typeof(Res).ToString().ToLower().Contains("string"))
                    {
                        Rs = (Res)Activator.CreateInstance(typeof(string), "".ToCharArray());
                        return Rs;
                    }
                    Rs = (Res)Activator.CreateInstance(typeof(Res));
                    return Rs;
                }
            }
            else
            {
                if (typeof(Res).ToString().ToLower().Contains("string"))
                {
                    Rs = (Res)Activator.CreateInstance(typeof(string), "".ToCharArray());
                }
                else
                {
                    Rs = (Res)Activator.CreateInstance(typeof(Res));
                }


                // With a null response the switch sees null, matches no case and falls to default,
                // so no navigation happens.
                switch (response?.StatusCode)
                {
                    case System.Net.HttpStatusCode.Unauthorized:
                        Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(() =>
                        {
                            Utility.ClsUtil.GoToMenu("login", true);
                        });
                        break;
                    case System.Net.HttpStatusCode.PaymentRequired:
                        Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(() =>
                        {
                            Utility.ClsUtil.GoToMenu("pay", true);
                        });
                        break;
                    case System.Net.HttpStatusCode.TooManyRequests:
                        Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(() =>
                        {
                            Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert("", "too many request", "OK");
                        });
                        break;
                    default:
                        break;
                }
                return Rs;
            }
        }
    }

    /// <summary>
    /// Name and value of an extra request header, used by both HTTP classes.
    /// </summary>
    public class Header
    {
        public string HeaderName { get; set; }
        public string HeaderValue { get; set; }
    }
}
