using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod3.Model
{
    /// <summary>
    /// Доменные имена серверов ПЦН и видеосервера для канала (GSM/LAN)
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Lun11M3SocketsIPConfig
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Lun11M3DomainNameConfig[] PCNDomainName;
        public Lun11M3DomainNameConfig VideoDomainName;
    }
}
