using System;
using System.Runtime.InteropServices;

namespace Configurator.Lun19.Model
{
    /// <summary>
    /// Радиосистема: тип приёмника и таймауты потери/восстановления датчиков
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct RadioConfiguration
    {
        public byte WirelessZonesRecieverType;  // WirelesRecieverTypeEnum
        public ushort SensorLostTout;           // время потери датчика
        public byte SensorAutoRestoreTout;      // время автовосстановления датчика
    }
}
