using System;
using System.Runtime.InteropServices;

namespace Configurator.Lun19.Model
{
    /// <summary>
    /// Sim-карта: режим работы, канал GPRS и канал Voice/CSD
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct SimConfiguration
    {
        public byte WorkType;       // WorkType
        public GPRSConfiguration GprsConfiguration;
        public VoiceCSDConfiguration VoiceCsdConfiguration;
    }
}
