/*
 * Holds socket settings as a byte-packed sequential struct with fixed-size inline string fields,
 * so it can be marshalled to and from a flat binary form.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11.Model
{
    /// <summary>
    /// Настройки сокетов
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SocketConfiguration
    {
        public byte SocketSettings;
        /// <summary>
        /// With the default ANSI marshalling, the struct takes 1+16+6+4 = 27 bytes; a string longer
        /// than its field size minus one is truncated to leave room for the terminator.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string IP;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
        public string Port;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string Protocol;
    }
}
