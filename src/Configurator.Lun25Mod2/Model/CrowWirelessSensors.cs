using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun25Mod2.Model
{
    /// <summary>
    /// Type and settings of a Crow/LunAir radio sensor
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CrowWirelessSensors
    {
        public byte type;
        public uint settings;
    }
}
