using System;
using System.Security.Cryptography;
using System.Text;

namespace IDComponent.Utility
{
    /// <summary>
    /// The product's reversible encryptions: AES-256-CBC with the SHA-256 of a key text as the
    /// key and the MD5 of that key as the initialisation vector, so one text always gives one result.
    /// Content goes into URLs and channel names and so uses URL-safe base64; passwords are
    /// stored as plain base64.
    /// </summary>
    public partial class Util
    {
        private const string ContentKey = "IDComponent.Content";
        private const string PasswordKey = "IDComponent.Password";

        public static string EncryptContent(string text)
        {
            return ToUrlSafeBase64(Crypt(Encoding.UTF8.GetBytes(text ?? string.Empty), DeriveKey(ContentKey), true));
        }

        /// <summary>The text EncryptContent was given; empty when the input is not such a result.</summary>
        public static string DecryptContent(string encrypted)
        {
            try
            {
                return Encoding.UTF8.GetString(Crypt(FromUrlSafeBase64(encrypted.Trim()), DeriveKey(ContentKey), false));
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public static string EncryptPwd(string password)
        {
            return Convert.ToBase64String(Crypt(Encoding.UTF8.GetBytes(password ?? string.Empty), DeriveKey(PasswordKey), true));
        }

        /// <summary>The password EncryptPwd was given; empty when the input is not such a result.</summary>
        public static string DecryptPwd(string encrypted)
        {
            try
            {
                return Encoding.UTF8.GetString(Crypt(Convert.FromBase64String(encrypted.Trim()), DeriveKey(PasswordKey), false));
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Encrypts data with a key derived from the key bytes; the derived key is handed back
        /// through aesKey and reused when aesKey is already set. The result is base64.
        /// </summary>
        public static string AESEncrypt(byte[] data, byte[] key, ref byte[] aesKey)
        {
            if (aesKey == null)
            {
                using (SHA256 sha = SHA256.Create())
                    aesKey = sha.ComputeHash(key);
            }
            return Convert.ToBase64String(Crypt(data, aesKey, true));
        }

        private static byte[] DeriveKey(string keyText)
        {
            using (SHA256 sha = SHA256.Create())
                return sha.ComputeHash(Encoding.UTF8.GetBytes(keyText));
        }

        private static byte[] Crypt(byte[] data, byte[] key, bool encrypt)
        {
            using (Aes aes = Aes.Create())
            using (MD5 md5 = MD5.Create())
            {
                aes.Key = key;
                aes.IV = md5.ComputeHash(key);
                using (ICryptoTransform transform = encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor())
                    return transform.TransformFinalBlock(data, 0, data.Length);
            }
        }
    }
}
