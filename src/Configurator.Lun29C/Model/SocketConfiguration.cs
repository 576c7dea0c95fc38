/*
 * Byte-packed socket entry: a settings byte, a 32-byte IP text with one byte per char, then fixed
 * ANSI strings for the port (6 bytes) and the protocol (4 bytes).
 */
using System.Runtime.InteropServices;

namespace NorbeRex.Lun29C.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SocketConfiguration
    {
        public byte SocketSettings;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.U1)]
        public char[] IP;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
        public string Port;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string Protocol;
    }
}
