using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod3.Model
{
    /// <summary>
    /// Тип и настройки беспроводного датчика (Crow/LunAir/LUN-R)
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CrowWirelessSensors
    {
        public byte type;
        public uint settings;
    }
}
