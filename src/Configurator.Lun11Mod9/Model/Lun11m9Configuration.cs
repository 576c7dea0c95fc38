using System;
using System.Runtime.InteropServices;
using NorbeRex.Lun11Mod5.Model;

namespace NorbeRex.Lun11Mod9.Model
{
    /// <summary>
    /// Структура конфигурации LUN-11 мод.9 (блок флеш-памяти с адреса 0x0805B000, не более 0x3000 байт):
    /// поля мод.5 и за ними настройки, которых у мод.5 нет
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class Lun11m9Configuration : Lun11m5Configuration
    {
        public const int SiaAcctLengthConst = 16;
        public const int SiaKeyLengthConst = 16;

        /// <summary> Порт расширителей, клавиатур, МРВ-8 и WiFi/Lan: 0 - MON, иначе RS485 </summary>
        public byte MonRs485;
        /// <summary> Номер объекта SIA </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = SiaAcctLengthConst)]
        public char[] SIA_acct;
        /// <summary> Ключ шифрования SIA </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = SiaKeyLengthConst, ArraySubType = UnmanagedType.U1)]
        public byte[] SIA_key;
        public byte Res03;
    }
}
