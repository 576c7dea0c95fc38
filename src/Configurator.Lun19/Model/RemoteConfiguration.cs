/*
 * Packed 35-byte record: one byte, two 16-byte inline strings, then a ushort port.
 */
using System;
using System.Runtime.InteropServices;


namespace Configurator.Lun19.Model
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RemoteConfiguration
    {
        public byte WorkMode;

        /// <summary>
        /// Inline 16-byte buffer that holds up to 15 characters plus a terminating null.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string CMDNumber;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string IP;

        public ushort Port;
    }
}
