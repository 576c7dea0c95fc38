/*
 * Three fixed 32-byte ANSI text fields, 96 bytes in all; ByValTStr truncates longer strings so
 * each keeps a null terminator.
 */
namespace NorbeRex.Granat2.Model
{
    using System.Runtime.InteropServices;
    
    
    [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi, Pack=1)]
    public struct ApnSettings
    {
        
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=32)]
        public string Name;
        
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=32)]
        public string UserName;
        
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=32)]
        public string Password;
    }
}
