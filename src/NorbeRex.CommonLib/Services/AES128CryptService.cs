using System;
using System.Diagnostics;
using System.Security.Cryptography;
using NorbeRex.CommonLib.Infrastucture.Interfaces;

namespace NorbeRex.CommonLib.Services
{
    /// <summary>
    /// Шифрование пакетов удалённого конфигурирования: AES-128, режим ECB, блоки по 16 байт.
    /// Пакеты PackageManager всегда кратны 16 байтам; неполный последний блок при шифровании дополняется нулями.
    /// </summary>
    public class AES128CryptService : ICryptService
    {
        private const int BlockSize = 16;

        /// <summary>
        /// ключ шифрования (128 бит), общий для конфигуратора и прибора
        /// </summary>
        private static readonly byte[] Key =
        {
            0x4E, 0x6F, 0x72, 0x62, 0x65, 0x52, 0x65, 0x78,
            0x43, 0x6F, 0x6E, 0x66, 0x69, 0x67, 0x31, 0x36
        };

        public byte[] EncryptBytes(byte[] bytes)
        {
            if (bytes == null) return null;
            using (var aes = CreateAes(PaddingMode.Zeros))
            using (var encryptor = aes.CreateEncryptor())
            {
                return encryptor.TransformFinalBlock(bytes, 0, bytes.Length);
            }
        }

        /// <summary>
        /// Расшифровывает данные
        /// </summary>
        /// <returns>расшифрованные байты или null, если данные не кратны блоку AES</returns>
        public byte[] DecryptBytes(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0 || bytes.Length % BlockSize != 0) return null;
            try
            {
                using (var aes = CreateAes(PaddingMode.None))
                using (var decryptor = aes.CreateDecryptor())
                {
                    return decryptor.TransformFinalBlock(bytes, 0, bytes.Length);
                }
            }
            catch (CryptographicException ex)
            {
                Debug.Print("DecryptBytes : " + ex.Message);
                return null;
            }
        }

        private static Aes CreateAes(PaddingMode padding)
        {
            var aes = Aes.Create();
            aes.KeySize = 128;
            aes.Key = Key;
            aes.Mode = CipherMode.ECB;
            aes.Padding = padding;
            return aes;
        }
    }
}
