using System;
using System.Runtime.InteropServices;

namespace NorbeRex.LunTK.Model
{
    /// <summary>
    /// Момент перехода на летнее/зимнее время
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct TimeDst
    {
        public byte Month;  // 1..12
        public byte Week;   // WeekEnum
        public byte Day;    // 0 - воскресенье .. 6 - суббота
        public byte Hour;   // 0..23
    }
}
