/*
 * Packs LAN/Wi-Fi settings with no padding: a mode byte, address, gateway and mask as four-byte
 * arrays, two domain-name records, two 16-bit ports, three attempt bytes, two 32-character strings
 * and a 32-bit timeout.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun25Mod2.Model
{
    /// <summary>
    /// LAN/Wi-Fi module settings
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct WifiConfiguration
    {
        public byte Enable;   //LanWifiWorkMode
        /// <summary>
        /// Each IPv4 field is four separate bytes and must hold exactly four entries when
        /// marshalled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public byte[] IPAddres;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public byte[] GW;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public byte[] SubNetMask;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Lun25DomainNameConfig[] PCNDomainName;
        public ushort PCN1_Port;
        public ushort PCN2_Port;
        public byte AttemptConnect;
        public byte CountAttempt;
        public byte WaitAckAnswer;
        /// <summary>
        /// ByValTStr with SizeConst 32 keeps at most 31 characters plus the terminating null.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string APN;   //Имя_Wi-Fi_точки_доступа
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string Password;   //Пароль_Wi-Fi
        public uint TestTimeout;
    }
}
