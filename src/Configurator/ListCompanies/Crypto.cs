using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace ListCompanies
{
    /// <summary>
    /// Encrypts the cached list of security companies (DevicesLfu\CompanyList.txt): AES-256-CBC with a key derived
    /// from the pass phrase (SHA-256), a random IV before the cipher text and an HMAC-SHA256 of both after it.
    /// </summary>
    public class Crypto
    {
        private const int IvSize = 16;
        private const int MacSize = 32;
        private readonly byte[] _key;
        private readonly byte[] _macKey;

        public Crypto(string passPhrase)
        {
            if (string.IsNullOrEmpty(passPhrase))
                throw new ArgumentException("Empty pass phrase", nameof(passPhrase));
            using (var sha = SHA256.Create())
            {
                _key = sha.ComputeHash(Encoding.UTF8.GetBytes(passPhrase));
                _macKey = sha.ComputeHash(Encoding.UTF8.GetBytes("mac:" + passPhrase));
            }
        }

        /// <summary>
        /// Encrypts the text; returns IV + cipher text + MAC in base64.
        /// </summary>
        public string Encrypt(string text)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = _key;
                aes.GenerateIV();
                using (var ms = new MemoryStream())
                {
                    ms.Write(aes.IV, 0, aes.IV.Length);
                    using (var cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        var data = Encoding.UTF8.GetBytes(text ?? string.Empty);
                        cs.Write(data, 0, data.Length);
                    }
                    var body = ms.ToArray();
                    return Convert.ToBase64String(body.Concat(Mac(body, body.Length)).ToArray());
                }
            }
        }

        /// <summary>
        /// Decrypts the base64-decoded result of Encrypt. Throws CryptographicException for another key or damaged data.
        /// </summary>
        public string Decrypt(byte[] encrypted)
        {
            if (encrypted == null || encrypted.Length < IvSize + 16 + MacSize)
                throw new CryptographicException("Encrypted data too short");
            var bodyLength = encrypted.Length - MacSize;
            if (!Mac(encrypted, bodyLength).SequenceEqual(encrypted.Skip(bodyLength)))
                throw new CryptographicException("Wrong key or damaged data");
            using (var aes = Aes.Create())
            {
                aes.Key = _key;
                aes.IV = encrypted.Take(IvSize).ToArray();
                using (var ms = new MemoryStream(encrypted, IvSize, bodyLength - IvSize))
                using (var cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Read))
                using (var reader = new StreamReader(cs, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        private byte[] Mac(byte[] data, int length)
        {
            using (var hmac = new HMACSHA256(_macKey))
            {
                return hmac.ComputeHash(data, 0, length);
            }
        }
    }
}
