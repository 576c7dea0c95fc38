using System;
using System.Runtime.InteropServices;

namespace Configurator.Lun19.Model
{
    /// <summary>
    /// Тип и настройки беспроводного датчика Crow
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct CrowWirelessSensors
    {
        public byte type;
        public uint settings;
    }
}
