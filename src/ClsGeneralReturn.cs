using Newtonsoft.Json;
using ZalvaZo.Portable.CommonClass;

namespace ZalvaZo.Portable
{
    /// <summary>Status of a web service reply; ErrorCode 0 is success.</summary>
    public class ResponseStatus
    {
        public int ErrorCode { get; set; }
        public string ErrorDescription { get; set; }
    }

    /// <summary>The envelope of a web service reply, whose payload is ThisReturnObject.</summary>
    public class ClsGeneralReturn<T> : ResponseStatus
    {
        public T ThisReturnObject { get; set; }

        /// <summary>
        /// Reads a reply that came encrypted with Encrypt5E and the class key. A reply that is empty or
        /// does not read gives an empty envelope whose payload is a new T, as every caller reads it.
        /// </summary>
        public ClsGeneralReturn<T> MakeClass(string json)
        {
            ClsGeneralReturn<T> rtn = null;
            try
            {
                rtn = JsonConvert.DeserializeObject<ClsGeneralReturn<T>>(EncDec.Decrypt5E(json) ?? "");
            }
            catch (JsonException)
            {
            }
            rtn ??= new ClsGeneralReturn<T>();
            if (rtn.ThisReturnObject == null && typeof(T).GetConstructor(Type.EmptyTypes) != null)
                rtn.ThisReturnObject = Activator.CreateInstance<T>();
            return rtn;
        }
    }
}
