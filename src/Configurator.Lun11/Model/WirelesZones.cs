using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11.Model
{
    /// <summary>
    /// Беспроводная зона
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct WirelesZones
    {
        /// <summary> Группа (с 0) </summary>
        public byte Group;
        /// <summary> Идентификатор датчика (uint.MaxValue - нет) </summary>
        public uint SensorId;
        /// <summary> Тип зоны; 0x10 - тихая, 0x40 - подтип, 0x80 - инверсия </summary>
        public byte ZoneTypeAndSilentAndKeyFob;
    }
}
