using Newtonsoft.Json;

namespace ZalvaZo.Portable.CommonClass
{
    /// <summary>
    /// The client proof sent in the "valrito" header of each GET: the moment of the request, encrypted
    /// with the class key, which the web service decrypts and checks.
    /// </summary>
    public class ClsSecureMe
    {
        public long Ticks { get; set; } = DateTime.UtcNow.Ticks;

        public string EncryptMe(ClsSecureMe obj) => EncDec.Encrypt5E(JsonConvert.SerializeObject(obj), EncDec.KeyForEncryptClassess2);
    }
}
