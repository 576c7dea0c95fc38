/*
 * Packed per-group schedule: three restriction bytes, then seven disarm times and seven arm times
 * as 16-bit values.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod3.Model
{
    /// <summary>
    /// Without padding the layout is 3 + 7 × 2 + 7 × 2 = 31 bytes.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GroupScheduleTime
    {
        /// <summary>
        /// Stored as raw bytes rather than bool, keeping each restriction exactly one byte wide.
        /// </summary>
        public byte armDisable;     //запретить_постановку_на_охрану (rs485_datatype="uint8" rs485_access="rw" )
        public byte disarmDisable;  //запретить_снятие_с_охраны (rs485_datatype="uint8" rs485_access="rw" )
        public byte athomeDisable;  //запрет_режима_частичной_охраны

        //скрыть_свойство_Время_снятия (rs485_datatype="skip" rs485_access="rw" )
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
        public ushort[] timeDisarm;

        //скрыть_свойство_Время_постановки (rs485_datatype="skip" rs485_access="rw" )
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
        public ushort[] timeArm;        
    }
}
