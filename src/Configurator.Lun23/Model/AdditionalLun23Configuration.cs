/*
 * Fixed-layout block holding two password arrays, each marshaled inline as exactly two elements,
 * with no padding between fields.
 */
using System.Runtime.InteropServices;

namespace NorbeRex.Lun23.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct AdditionalLun23Configuration
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public GroupPasswords[] GroupPass;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public KeyboardPasswords[] KeyboardPass;
    }
}
