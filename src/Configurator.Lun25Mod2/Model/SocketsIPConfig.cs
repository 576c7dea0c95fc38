using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun25Mod2.Model
{
    /// <summary>
    /// Monitoring station addresses of a SIM card
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SocketsIPConfig
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public DomainNameConfig[] PCNDomainName;
    }
}
