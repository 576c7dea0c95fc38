/*
 * Packed four-byte record giving a month, week, day and hour, each as a one-byte code.
 */
using System.Runtime.InteropServices;

namespace NorbeRex.Lun27C.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TimeDst
    {
        public byte Month;  // MonthEnum
        public byte Week;   // WeekEnum
        public byte Day;    // DaysEnum
        public byte Hour;   // HourEnum
    }
}
