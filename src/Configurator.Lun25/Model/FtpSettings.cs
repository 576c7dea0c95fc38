/*
 * A server name in a fixed 32-byte ANSI field followed by a 16-bit port, packed to 34 bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun25.Model
{
    /// <summary>
    /// Remote update (FTP) server
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FtpSettings
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string ServerName;
        public ushort Port;
    }
}
