using System;
using System.Runtime.InteropServices;

namespace Configurator.Lun19.Model
{
    /// <summary>
    /// Канал команд удаленного управления
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct NewRemoteConfiguration
    {
        public byte WorkMode;       // RemoteConfigWorkMode
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string IP;
        public ushort Port;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public DialNumber[] CMDNumber;  // номера, с которых принимаются команды
    }
}
