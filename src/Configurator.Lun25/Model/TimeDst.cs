using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun25.Model
{
    /// <summary>
    /// Daylight saving time switch point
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
