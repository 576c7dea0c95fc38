using System;
using System.Runtime.InteropServices;

namespace Configurator.Lun19.Model
{
    /// <summary>
    /// SMS: номера телефонов пользователей и фильтры событий
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct SMSConfiguration
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public DialNumber[] Phone_numbers;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public uint[] FilterSet;    // SMSEventsEnum на каждый номер
        public byte EnableNumbers;  // бит на номер
    }
}
