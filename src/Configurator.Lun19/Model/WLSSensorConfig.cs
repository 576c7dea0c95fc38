using System;
using System.Runtime.InteropServices;

namespace Configurator.Lun19.Model
{
    /// <summary>
    /// Настройка WLS-датчика
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct WLSSensorConfig
    {
        public byte WlsConfig;              // WlsConfigType
        public byte TerminalZoneNumber;     // номер оконечной зоны с 0, 0xFF - нет
    }
}
