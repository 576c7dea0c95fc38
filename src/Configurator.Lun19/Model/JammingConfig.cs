using System;
using System.Runtime.InteropServices;

namespace Configurator.Lun19.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct JammingConfig
    {
        public byte Enable; //!< Флаг включения режима детектора глушения.
        public uint Duration; //!< Время длительности состояния глушения для фиксации.
    }
}
