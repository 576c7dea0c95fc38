using System;
using System.Runtime.InteropServices;

namespace Configurator.Lun19.Model
{
    /// <summary>
    /// Пользователь: пароль, пароль под принуждением, группы, телефон
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct UserConfig
    {
        public uint Password;       // 4 ASCII-цифры
        public uint DuresPassword;  // 4 ASCII-цифры
        public byte Attribute;      // бит 0 - группа 1, бит 1 - группа 2
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string UserPhone;
    }
}
