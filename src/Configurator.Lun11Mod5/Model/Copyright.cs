using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod5.Model
{
    /// <summary>
    /// Копирование прав пользователя: Num - номер пользователя-источника (бит 15 - копировать, бит 16 - выбран),
    /// Mask - маска пользователей-получателей (512 бит)
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Copyright
    {
        public int Num;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.U4)]
        public uint[] Mask;
    }
}
