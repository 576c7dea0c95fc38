/*
 * FtpSettings is the update server name as a 32-character inline string, followed by a 16-bit
 * port.
 */
using System.Runtime.InteropServices;

namespace NorbeRex.Lun29C.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FtpSettings
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string ServerName;
        public ushort Port;
    }
}
