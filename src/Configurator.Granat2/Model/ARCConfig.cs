/*
 * Packed settings block with no padding, fields back to back in declaration order; with the
 * declared sizes Marshal.SizeOf gives 449 bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Granat2.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ARCConfig
    {
        public Byte enable;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.U1)]
        public Char[] PanelId;
        public Byte PcnType;
        /// <summary>
        /// Marshaling lays six 34-byte socket entries inline here, taking 204 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public SocketConfiguration[] Sockets;
        public Byte duplicateCodesWithSms;
        /// <summary>
        /// With Pack = 1 this UInt32 starts at offset 223, off any 4-byte boundary.
        /// </summary>
        public UInt32 testTimeout;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.U1)]
        public Byte[] SIA_key;
        public Byte surgard_time_enabled;
        public Byte use_SIA_key;
        public Byte keepConnection;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 37, ArraySubType = UnmanagedType.U1)]
        public Char[] arcID;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 37, ArraySubType = UnmanagedType.U1)]
        public Char[] arcKey;
        public Byte reserved_wifi_atempt_count;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128, ArraySubType = UnmanagedType.U1)]
        public Byte[] reserv;
    };
}
