/*
 * Packed layout with no padding: three bytes, then two inline arrays of seven ushorts, for 31
 * bytes when marshaled.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun19.Model
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GroupScheduleTime
    {
        public byte armDisable;
        public byte disarmDisable;
        public byte athomeDisable;

        /// <summary>
        /// The array length must equal SizeConst, 7, for marshaling to succeed.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
        public ushort[] timeDisarm;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
        public ushort[] timeArm;
    }

}
