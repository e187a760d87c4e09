/*
 * Encrypts strings with AES in CBC mode with PKCS7 padding. The key is fixed and shared by every
 * instance. Encrypt draws a fresh IV each time and stores it in front of the ciphertext. Decrypt
 * reads those first 16 bytes back as the IV. Output and input are Base64 text.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace com.zalrotor.airong.utils.services
{
    public class ZalrotorAES
    {
        private readonly RijndaelManaged aes;
        private readonly UTF8Encoding encoder;

        /// <summary>
        /// Built from the UTF-8 bytes of a fixed string. The byte count sets the AES key size, and
        /// every instance can read what any other wrote.
        /// </summary>
        private static readonly byte[] Key = Encoding.UTF8.GetBytes("REPLACE_WITH_A_32_BYTE_SECRETKEY");

        public ZalrotorAES()
        {
            aes = new RijndaelManaged();
            aes.Padding = PaddingMode.PKCS7;
            aes.Mode = CipherMode.CBC;
            aes.Key = Key;

            encoder = new UTF8Encoding();
        }

        public string Encrypt(string unencrypted)
        {
            byte[] buffer = encoder.GetBytes(unencrypted);
            aes.GenerateIV();
            byte[] iv = aes.IV;

            using (ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV))
            using (MemoryStream output = new MemoryStream())
            using (CryptoStream stream = new CryptoStream(output, encryptor, CryptoStreamMode.Write))
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                // The IV goes straight into the MemoryStream, ahead of anything that passes
                // through the CryptoStream, so it sits unencrypted at the front. For example, "42"
                // gives 16 IV bytes and 16 padded cipher bytes, which is 32 bytes or 44 Base64
                // characters.
                output.Write(iv, 0, iv.Length);
                writer.Write(buffer);
                stream.FlushFinalBlock();
                return System.Convert.ToBase64String(output.ToArray());
            }
        }

        public string Decrypt(string encrypted)
        {
            byte[] buffer = System.Convert.FromBase64String(encrypted);

            using (MemoryStream input = new MemoryStream(buffer))
            {
                byte[] iv = new byte[16];
                // The IV is the first block, 16 bytes for AES. It is set on the shared aes object
                // before the decryptor is created, and the remaining bytes are decrypted and read
                // as text.
                input.Read(iv, 0, 16);
                aes.IV = iv;

                using (ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV))
                using (CryptoStream stream = new CryptoStream(input, decryptor, CryptoStreamMode.Read))
                using (StreamReader reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
