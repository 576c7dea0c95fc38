/*
 * Video-server socket block: a 16-character IP text, a binary 16-bit port and an enable byte,
 * packed with no padding.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod3.Model
{
    /// <summary>
    /// Сокет видеосервера Wi-Fi
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct VideoSocketConfiguration
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string IP;
        public ushort Port;
        public byte Enable;
    }
}
