namespace NorbeRex.Granat2.Model
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Момент перехода на летнее/зимнее время (MonthEnum, WeekEnum, DaysEnum, HourEnum).
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TimeDst
    {
        public Byte Month;
        public Byte Week;
        public Byte Day;
        public Byte Hour;
    }
}
