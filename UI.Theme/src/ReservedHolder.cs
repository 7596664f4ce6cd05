using System;
using System.Security.Cryptography;
using System.Text;

namespace UI.Theme
{
    /// <summary>
    /// Encrypts the values UIManager keeps in the registry: TripleDES keyed by the MD5 hash of the
    /// key string, with the cipher text written as Base64.
    /// </summary>
    public static class ReservedHolder
    {
        #region Methods
        public static string Encrypt(string text, string key)
        {
            using (TripleDES cipher = CreateCipher(key))
            using (ICryptoTransform encryptor = cipher.CreateEncryptor())
            {
                byte[] plain = Encoding.UTF8.GetBytes(text);

                return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        /// <summary>
        /// Returns null when the text can't be decrypted with this key: a missing value, text that
        /// is not Base64, or cipher text whose padding does not come out with this key.
        /// </summary>
        public static string Decrypt(string text, string key)
        {
            try
            {
                using (TripleDES cipher = CreateCipher(key))
                using (ICryptoTransform decryptor = cipher.CreateDecryptor())
                {
                    byte[] encrypted = Convert.FromBase64String(text);

                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(encrypted, 0, encrypted.Length));
                }
            }

            catch
            {
                return null;
            }
        }

        private static TripleDES CreateCipher(string key)
        {
            TripleDES cipher = TripleDES.Create();

            using (MD5 md5 = MD5.Create())
                cipher.Key = md5.ComputeHash(Encoding.UTF8.GetBytes(key));

            cipher.Mode = CipherMode.ECB;
            cipher.Padding = PaddingMode.PKCS7;

            return cipher;
        }
        #endregion
    }
}
