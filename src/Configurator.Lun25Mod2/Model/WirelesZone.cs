using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun25Mod2.Model
{
    /// <summary>
    /// Radio zone
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct WirelesZone
    {
        public uint SensorId;   //идентификатор_датчика
        public byte ZoneTypeAndSilentAndKeyFob;   //тип_зоны | тихая | брелок
        public byte Group;   //группа
    }
}
