using System.Security.Cryptography;
using System.Text;

namespace ZalvaZo.Portable.CommonClass
{
    /// <summary>
    /// The one symmetric cipher shared with the web service (which compiles this same file): AES-256-CBC
    /// keyed by the SHA-256 of the key text. The IV is taken from an HMAC of the text, so the same text and
    /// key always give the same result and addresses built from it stay the same. The result is IV + cipher
    /// in URL-safe base64 without padding, because it travels in URL paths and headers.
    /// Null or empty text passes through; text that does not decrypt gives null.
    /// </summary>
    public static class EncDec
    {
        public static string KeyForEncryptClassess2 = "ZalvaZo.Classes.2";
        const string Key2E = "ZalvaZo.Content.2E";
        const string Key4E = "ZalvaZo.Content.4E";

        public static string Encrypt(string key, string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            var aesKey = SHA256.HashData(Encoding.UTF8.GetBytes(key ?? ""));
            var plain = Encoding.UTF8.GetBytes(text);
            using var aes = Aes.Create();
            aes.Key = aesKey;
            var iv = HMACSHA256.HashData(aesKey, plain)[..16];
            var cipher = aes.EncryptCbc(plain, iv);
            return Convert.ToBase64String([.. iv, .. cipher]).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        public static string Decrypt2(string key, string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            try
            {
                var b64 = text.Trim().Replace('-', '+').Replace('_', '/');
                var all = Convert.FromBase64String(b64.PadRight(b64.Length + (4 - b64.Length % 4) % 4, '='));
                using var aes = Aes.Create();
                aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key ?? ""));
                return Encoding.UTF8.GetString(aes.DecryptCbc(all[16..], all[..16]));
            }
            catch (Exception ex) when (ex is FormatException or CryptographicException or ArgumentException)
            {
                return null;
            }
        }

        public static string Encrypt2(string key, string text) => Encrypt(key, text);

        public static string Encrypt2E(string text) => Encrypt(Key2E, text);
        public static string Decrypt2E(string text) => Decrypt2(Key2E, text);

        public static string Encrypt3E(this string text, string key) => Encrypt(key, text);
        public static string Decrypt3E(this string text, string key) => Decrypt2(key, text);

        public static string Encrypt4E(string text) => Encrypt(Key4E, text);
        public static string Decrypt4E(this string text) => Decrypt2(Key4E, text);

        public static string Encrypt5E(string text, string key) => Encrypt(key ?? KeyForEncryptClassess2, text);
        public static string Decrypt5E(this string text, string key = null) => Decrypt2(key ?? KeyForEncryptClassess2, text);
    }
}
