/*
 * AES text encryption with a password: the key is the SHA-256 of the password and the IV the MD5
 * of it (CBC, PKCS7); the encrypted text is Base64. Used by the licence checks (IDParser,
 * EncryptionTimer): a wrong password or text throws, as those callers expect.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Blueprint.Data
{
    public class NetCryptoHelper
    {
        /// <summary>
        /// AES加密
        /// </summary>
        public static string EncryptAes(string text, string password)
        {
            using (Aes aes = CreateAes(password))
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                byte[] data = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }

        /// <summary>
        /// AES解密
        /// </summary>
        public static string DecryptAes(string encrypted_text, string password)
        {
            using (Aes aes = CreateAes(password))
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                byte[] data = Convert.FromBase64String(encrypted_text.Trim());
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }

        private static Aes CreateAes(string password)
        {
            byte[] pass = Encoding.UTF8.GetBytes(password);
            Aes aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            using (SHA256 sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(pass);
            }
            using (MD5 md5 = MD5.Create())
            {
                aes.IV = md5.ComputeHash(pass);
            }
            return aes;
        }
    }
}
