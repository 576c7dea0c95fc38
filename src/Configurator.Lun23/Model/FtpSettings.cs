/*
 * 34-byte packed record: 32-byte server name text, then a two-byte port at offset 32.
 */
using System.Runtime.InteropServices;

namespace NorbeRex.Lun23.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FtpSettings
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string ServerName;

        public ushort Port;
    }
}
