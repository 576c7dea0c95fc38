/*
 * Packed schedule record: two bytes followed by two inline arrays of seven UInt16 values, 30 bytes
 * in all.
 */
namespace NorbeRex.Granat2.Model
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    [Serializable]
    public struct EquipmentPmScheduleConf
    {
        
        public Byte onByDay;
        
        public Byte offByDay;
        
        /// <summary>
        /// Marshaling places seven UInt16 values here, 14 bytes, with timeOff right after.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=7)]
        public ushort[] timeOn;
        
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=7)]
        public ushort[] timeOff;
    }
}
