/*
 * Encrypts and decrypts strings with TripleDES in ECB mode and PKCS7 padding, turning UTF-8 text
 * into Base64 and back. Both methods share one static provider, setting its key, mode and padding
 * before each transform and calling Clear after it. Encrypt returns its input unchanged on any
 * exception, while Decrypt lets errors such as invalid Base64 or a bad key length propagate.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace ZalvaZo.Portable.Data
{
    public static class CryptoHelper
    {
        public static string Encrypt(string input, string key)
        {
            try
            {
                byte[] inputBArray = Encoding.UTF8.GetBytes(input);
                // The key's UTF-8 bytes must be 16 or 24 long; other lengths throw, and the catch
                // below then returns the input.
                tripleDES.Key = Encoding.UTF8.GetBytes(key);
                tripleDES.Mode = CipherMode.ECB;
                tripleDES.Padding = PaddingMode.PKCS7;
                ICryptoTransform cTransform = tripleDES.CreateEncryptor();
                // For "abc" the 3 bytes pad to one 8-byte block, giving 8 cipher bytes and 12
                // Base64 characters.
                byte[] resultArray = cTransform.TransformFinalBlock(inputBArray, 0, inputBArray.Length);
                tripleDES.Clear();
                return Convert.ToBase64String(resultArray, 0, resultArray.Length);
            }
            catch (Exception)
            {
                return input;
            }
            }
        public static string Decrypt(string input, string key)
        {
            byte[] inputArray = Convert.FromBase64String(input);
            tripleDES.Key = Encoding.UTF8.GetBytes(key);
            tripleDES.Mode = CipherMode.ECB;
            tripleDES.Padding = PaddingMode.PKCS7;
            ICryptoTransform cTransform = tripleDES.CreateDecryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(inputArray, 0, inputArray.Length);
            tripleDES.Clear();
            return Encoding.UTF8.GetString(resultArray);
        }
        #region Varibales
        public static string PathOfEslPodcastMp3 = "EslPodcast/";
        public static string PathOfBooksMp3 = "Books/";
        public static string clientid = "001";
        public static string var1test = "YOUR-KEY-16CHARS";
        private static TripleDESCryptoServiceProvider tripleDES = new TripleDESCryptoServiceProvider();

        #endregion
    }
}
