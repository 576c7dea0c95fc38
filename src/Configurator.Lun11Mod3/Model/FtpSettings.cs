/*
 * Packed FTP server location: a 32-byte Ansi name followed by a 16-bit port.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod3.Model
{
    /// <summary>
    /// FTP сервер удаленного обновления
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct FtpSettings
    {
        /// <summary>
        /// At most 31 characters are marshalled; the last byte holds the terminator.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string ServerName;
        public ushort Port;
    }
}
