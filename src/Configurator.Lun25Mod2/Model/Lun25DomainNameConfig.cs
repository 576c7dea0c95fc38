using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun25Mod2.Model
{
    /// <summary>
    /// Monitoring station address of the LAN/Wi-Fi module
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Lun25DomainNameConfig
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.U1)]
        public char[] IP;   //доменное_имя_или_IP_ПЦН
    }
}
