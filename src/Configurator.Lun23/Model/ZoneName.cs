/*
 * One zone name as a 15-character inline string, byte-packed.
 */
using System.Runtime.InteropServices;

namespace NorbeRex.Lun23.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ZoneName
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
        public string Text;
    }
}
