/*
 * AES (CBC, PKCS7) over text, as GarreFenNet reads and rewrites its launch file: EncryptRSA gives the
 * cipher text in Base64, DecryptRSA takes it back. Key and IV come from the caller.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public class AESEncryption
{
    public string EncryptRSA(string content, byte[] key, byte[] iv)
    {
        using (Aes aes = Aes.Create())
        using (ICryptoTransform encryptor = aes.CreateEncryptor(key, iv))
        {
            byte[] plain = Encoding.UTF8.GetBytes(content);
            return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
        }
    }

    public string DecryptRSA(string content, byte[] key, byte[] iv)
    {
        using (Aes aes = Aes.Create())
        using (ICryptoTransform decryptor = aes.CreateDecryptor(key, iv))
        {
            byte[] cipher = Convert.FromBase64String(content);
            return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
        }
    }
}
