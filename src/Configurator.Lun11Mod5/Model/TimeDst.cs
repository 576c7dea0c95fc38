/*
 * Four packed bytes give one daylight-saving switch point, which AdditionalViewModel reads through
 * its month, week, day and hour lookups.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod5.Model
{
    /// <summary>
    /// Момент перехода на летнее/зимнее время
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TimeDst
    {
        public byte Month;
        public byte Week;
        public byte Day;
        public byte Hour;
    }
}
