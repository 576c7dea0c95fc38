using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun25.Model
{
    /// <summary>
    /// One IP socket of a SIM card
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SocketConfiguration
    {
        public byte SocketSettings;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string IP;   //IP_адрес_сервера
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
        public string Port;   //Порт_сервера
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string Protocol;   //TCP/UDP
    }
}
