/*
 * Packed record of three flag bytes followed by two inline arrays of seven UInt16 values, 31
 * bytes.
 */
namespace NorbeRex.Granat2.Model
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public struct GroupScheduleTime
    {
        public Byte armDisable;
        public Byte disarmDisable;
        public Byte athomeDisable;

        /// <summary>
        /// Each array contributes 14 bytes to the image, timeDisarm before timeArm.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
        public UInt16[] timeDisarm;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
        public UInt16[] timeArm;
    }
}
