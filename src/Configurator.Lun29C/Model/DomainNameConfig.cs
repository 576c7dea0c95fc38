/*
 * DomainNameConfig is a 32-byte name buffer; ArraySubType U1 marshals each char as a single byte.
 */
using System.Runtime.InteropServices;

namespace NorbeRex.Lun29C.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DomainNameConfig
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.U1)]
        public char[] IP;
    }
}
