using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod5.Model
{
    /// <summary>
    /// Доменные имена серверов ПЦН и видеосервера для канала (GSM/LAN)
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SocketsIpConfiguration
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public DomainNameConfig[] PcnDomainName;
        public DomainNameConfig VideoDomainName;
    }
}
