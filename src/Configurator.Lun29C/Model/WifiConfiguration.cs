/*
 * Byte-packed Wi-Fi block: an enable byte, 32-byte ANSI APN and Password strings, 4-byte IP, mask
 * and gateway arrays, two domain-name entries, two 16-bit ports and three one-byte retry settings.
 */
using System.Runtime.InteropServices;

namespace NorbeRex.Lun29C.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct WifiConfiguration
    {
        public byte Enable;
        /// <summary>
        /// ByValTStr with SizeConst 32 keeps at most 31 characters, because the last byte holds the
        /// terminator.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string APN;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string Password;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public byte[] IPAddres;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public byte[] SubNetMask;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public byte[] GW;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public DomainNameConfig[] PcnDomainName;
        public ushort PortPcn1;
        public ushort PortPcn2;
        public byte CountAttempt;
        public byte AttemptConnect;
        public byte WaitAckAnswer;
    }
}
