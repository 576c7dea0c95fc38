using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun25.Model
{
    /// <summary>
    /// Monitoring station address of a GSM socket
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DomainNameConfig
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.U1)]
        public char[] IP;   //доменное_имя_или_IP_ПЦН
    }
}
