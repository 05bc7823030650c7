/*
 * RSA decryption with a key given as XML (RSACryptoServiceProvider.ToXmlString form). The text is
 * Base64; a text longer than one key block is decrypted block by block. Used by the licence checks
 * (FrameworkTools, FileDecode, IDParser, Motion_Tools): a wrong key or text throws, as those callers
 * expect.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace Blueprint.Data
{
    public class RSACryptography
    {
        public RSACryptography()
        {
        }

        /// <summary>
        /// RSA解密
        /// </summary>
        /// <param name="xml_private_key">XML格式的密钥</param>
        /// <param name="encrypted_text">Base64格式的密文</param>
        /// <returns>解密后的明文</returns>
        public string RSADecrypt(string xml_private_key, string encrypted_text)
        {
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(xml_private_key);
                byte[] data = Convert.FromBase64String(encrypted_text.Trim());
                int block = rsa.KeySize / 8;
                List<byte> result = new List<byte>();
                for (int i = 0; i < data.Length; i += block)
                {
                    byte[] part = new byte[Math.Min(block, data.Length - i)];
                    Array.Copy(data, i, part, 0, part.Length);
                    result.AddRange(rsa.Decrypt(part, false));
                }
                return Encoding.UTF8.GetString(result.ToArray());
            }
        }
    }
}
