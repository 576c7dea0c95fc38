/*
 * ApnSettings is a packed block of three inline ANSI strings, 32, 16 and 16 characters long, for
 * the APN name, user and password.
 */
using System.Runtime.InteropServices;

namespace NorbeRex.Lun29C.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ApnSettings
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string Name;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string UserName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string Password;
    }
}
