/*
 * Lays out LAN/Wi-Fi settings as a fixed-size, byte-packed block for marshaling to and from raw
 * bytes; field order and sizes set every offset, so moving or resizing one field shifts all later
 * fields.
 */
using System;
using System.Runtime.InteropServices;

namespace Configurator.Lun19.Model
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct LAN_WifiConfiguration
    {
        public byte WorkMode;

        public byte DHCP_Enable;

        /// <summary>
        /// Under the default ANSI charset this reserves 16 bytes, and one byte goes to the
        /// terminator, leaving 15 characters.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string StaticIP;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string Gateway;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string SubNetMask;

        /// <summary>
        /// Both socket settings are stored inline, back to back.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.Struct)]
        public SocketConfiguration[] SocketConfiguration;

        public byte Ack_Tout;

        public byte AttemptCount;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string PrimDNS;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string SecDNS;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string APN;

        public byte SecutiryType;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string Password;
    }
}
