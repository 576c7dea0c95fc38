/*
 * DialNumber holds one phone number as a 16-character inline ANSI string.
 */
using System.Runtime.InteropServices;

namespace NorbeRex.Lun29C.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DialNumber
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string NumberForDial;
    }
}
