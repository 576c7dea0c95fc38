using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Granat2.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SirenConfiguration
    {
        /// <summary>
        /// Длительность тревоги
        /// </summary>
        public UInt16 alarmTout;
        /// <summary>
        /// Длительность тревоги при пожаре
        /// </summary>
        public UInt16 fireTout;
        public Byte armAck;
    }
}
