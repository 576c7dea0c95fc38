using System;
using System.Runtime.InteropServices;

namespace Configurator.Lun19.Model
{
    /// <summary>
    /// Выход управления внешними устройствами
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct OutsConfiguration
    {
        public byte OutType;        // OutTypeEnum
        public ushort Tout;         // время работы выхода
    }
}
