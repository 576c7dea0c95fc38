using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun25Mod2.Model
{
    /// <summary>
    /// Copying of user rights: Num - source user number (bit 15 - copy, bit 16 - selected),
    /// Mask - mask of the target users (256 bits)
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Copyright
    {
        public int Num;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.U4)]
        public uint[] Mask;
    }
}
