/*
 * String and dictionary helpers: they hash a string's ASCII bytes with MD5 or SHA-256 and return
 * lowercase hex, or find the first key mapped to a given value.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Configurator.Core.Extensions
{
    public static class Lun11Extensions
    {
        public static string ToMD5Hash(this string input)
        {
            MD5 md5Hasher = MD5.Create();
            // Encoding.ASCII turns each non-ASCII character into '?', so such strings are hashed
            // as if they held '?'.
            byte[] data = md5Hasher.ComputeHash(Encoding.ASCII.GetBytes(input));
            StringBuilder sBuilder = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                // "x2" gives two lowercase hex digits per byte, so MD5 yields 32 characters and
                // SHA-256 yields 64.
                sBuilder.Append(data[i].ToString("x2"));
            }
            return sBuilder.ToString();
        }

        public static T FindKeyByValue<T, V>(this IDictionary<T, V> dic, V value)
        {
            // A linear scan: the first match in enumeration order wins, and default(T) is returned
            // when none matches.
            return dic
                .Where(item => item.Value.Equals(value))
                .Select(item => item.Key)
                .FirstOrDefault();
        }

        public static string ToSHA256Hash(this string input)
        {
            SHA256 sha256Hasher = SHA256.Create();
            byte[] data = sha256Hasher.ComputeHash(Encoding.ASCII.GetBytes(input));
            StringBuilder sBuilder = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                sBuilder.Append(data[i].ToString("x2"));
            }
            return sBuilder.ToString();
        }
    }
}
