/*
 * One group's schedule: three one-byte disable flags, then seven disarm times and seven arm times,
 * for 3 + 14 + 14 = 31 bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun25.Model
{
    /// <summary>
    /// Arm/disarm schedule of a group (7 days)
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GroupScheduleTime
    {
        public byte armDisable;
        public byte disarmDisable;
        public byte athomeDisable;
        /// <summary>
        /// There is one entry per day, counted in minutes since midnight, so for example 18:30 is
        /// stored as 1110.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7, ArraySubType = UnmanagedType.U2)]
        public ushort[] timeDisarm;   //минуты_от_начала_суток
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7, ArraySubType = UnmanagedType.U2)]
        public ushort[] timeArm;   //минуты_от_начала_суток
    }
}
