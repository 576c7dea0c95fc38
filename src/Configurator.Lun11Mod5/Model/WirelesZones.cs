using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod5.Model
{
    /// <summary>
    /// Беспроводная зона
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct WirelesZones
    {
        public uint SensorId;                   //идентификатор_датчика
        public uint ZoneTypeAndSilentAndKeyFob; //тип_зоны | тихая | брелок
        public byte Group;                      //группа
    }
}
