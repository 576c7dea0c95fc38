/*
 * Packed LAN channel block: an enable byte, the device address, gateway, mask and two DNS servers
 * as four-byte arrays, two station endpoints each made of an address and a port, three retry and
 * wait bytes, and a 32-bit test period.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod3.Model
{
    /// <summary>
    /// Настройки LAN канала
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct LanComConfiguration
    {
        /// <summary>
        /// With Pack = 1 the block adds up to 1 + 5 × 4 + (4 + 2) × 2 + 3 + 4 = 40 bytes, so every
        /// offset below depends on this exact order.
        /// </summary>
        public byte Enable;
        /// <summary>
        /// Each address is a raw four-byte array, one byte per octet, with no text form.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public byte[] IPAddres;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public byte[] GW;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public byte[] SubNetMask;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public byte[] PrimDNS;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public byte[] SecDNS;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public byte[] PCN1_IP;
        /// <summary>
        /// Unsigned 16-bit, so ports 0 through 65535 fit.
        /// </summary>
        public ushort PCN1_Port;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public byte[] PCN2_IP;
        public ushort PCN2_Port;
        public byte AttemptConnect;
        public byte CountAttempt;
        public byte WaitAckAnswer;
        public uint TestTimeout;
    }
}
