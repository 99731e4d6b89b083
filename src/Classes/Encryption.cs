using System;
using System.Security.Cryptography;
using System.Text;

namespace NumerologyExplorer.Classes
{
    public static class Encryption
    {
        /// <summary>
        /// Encrypts the text with AES (CBC, PKCS7). The AES key and IV are derived from the given key,
        /// so the same text and key always give the same Base64 string.
        /// </summary>
        /// <param name="text">Text to encrypt</param>
        /// <param name="key">Secret the AES key and IV are derived from</param>
        /// <returns>Base64 of the cipher text</returns>
        public static string Encrypt(this string text, string key)
        {
            byte[] hash = SHA512.HashData(Encoding.UTF8.GetBytes(key));
            using (Aes aes = Aes.Create())
            {
                aes.Key = hash.AsSpan(0, 32).ToArray();
                byte[] iv = hash.AsSpan(32, 16).ToArray();
                byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), iv, PaddingMode.PKCS7);
                return Convert.ToBase64String(cipher);
            }
        }
    }
}
