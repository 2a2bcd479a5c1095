/*
 * Encrypts and decrypts strings and byte arrays with Rijndael, using one static key and vector
 * shared by every instance. The string methods wrap the byte methods and add UTF-8 and Base64
 * conversion, so Decrypt(string) expects output from Encrypt(string).
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;


namespace LaserGUI817.ControlClasses
{
    public class SimplerAES
    {
        // placeholder key material
        private static byte[] key = new byte[32];
        private static byte[] vector = new byte[16];
        private ICryptoTransform encryptor, decryptor;
        private UTF8Encoding encoder;
        public SimplerAES()
        {
            // The transforms are built once per instance with RijndaelManaged's default CBC mode
            // and PKCS7 padding.
            RijndaelManaged rm = new RijndaelManaged();
            encryptor = rm.CreateEncryptor(key, vector);
            decryptor = rm.CreateDecryptor(key, vector);
            encoder = new UTF8Encoding();
        }
        

        public string Encrypt(string unencrypted)
        {
            return Convert.ToBase64String(Encrypt(encoder.GetBytes(unencrypted)));
        }
        public string Decrypt(string encrypted)
        {
            return encoder.GetString(Decrypt(Convert.FromBase64String(encrypted)));
        }
       
        public byte[] Encrypt(byte[] buffer)
        {
            MemoryStream ms = new MemoryStream();
            // Disposing the CryptoStream flushes the final padded block into ms, so ms is read
            // only after the using block ends.
            using (CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
            {
                cs.Write(buffer, 0, buffer.Length);
            }
            return ms.ToArray();
        }
        public byte[] Decrypt(byte[] buffer)
        {
            MemoryStream ms = new MemoryStream();
            // The final block is unpadded on dispose, so input from another key or truncated input
            // throws there.
            using (CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Write))
            {
                cs.Write(buffer, 0, buffer.Length);
            }
            return ms.ToArray();
        }

    }
}
