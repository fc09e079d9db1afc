using System;
using System.Security.Cryptography;
using System.Text;

namespace RFIDDemo
{
    /// <summary>
    /// DES加解密，密文为Base64。密钥（及向量）取密钥字符串的前8个字符；不足8个字符的密钥被拒绝（抛出异常）。
    /// </summary>
    public class Encryption
    {
        public static string DesEncrypt(string text, string key)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            using (DES des = DES.Create())
                return Convert.ToBase64String(des.CreateEncryptor(Key(key), Key(key)).TransformFinalBlock(data, 0, data.Length));
        }

        public static string DesDecrypt(string text, string key)
        {
            byte[] data = Convert.FromBase64String(text);
            using (DES des = DES.Create())
                return Encoding.UTF8.GetString(des.CreateDecryptor(Key(key), Key(key)).TransformFinalBlock(data, 0, data.Length));
        }

        private static byte[] Key(string key)
        {
            // A key shorter than 8 characters throws here; characters after the eighth are
            // ignored.
            return Encoding.ASCII.GetBytes(key.Substring(0, 8));
        }
    }
}
