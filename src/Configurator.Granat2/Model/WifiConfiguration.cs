/*
 * Holds settings for the panel's LAN or Wi-Fi link, marshalled as ANSI with no padding. The two
 * text fields are ByValTStr buffers of 33 and 65 bytes. The marshaller keeps a terminating NUL in
 * those buffers, leaving at most 32 and 64 usable characters. Each address is a 4-byte array. The
 * proxy's CreateConfiguration allocates every array at its declared size.
 */
namespace NorbeRex.Granat2.Model
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Подключение панели по LAN / Wi-Fi.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct WifiConfiguration
    {
        /// <summary>
        /// Имя сети Wi-Fi.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
        public string APN;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
        public string Password;

        public Byte AttemptConnect;
        public Byte dhcpEnabled;

        /// <summary>
        /// LanWifiWorkMode.
        /// </summary>
        public Byte lan_wifi_mode;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public Byte[] IPAddres;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public Byte[] GW;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public Byte[] SubNetMask;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public Byte[] PrimDns;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public Byte[] SecDns;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128, ArraySubType = UnmanagedType.U1)]
        public Byte[] reserv;
    }
}
