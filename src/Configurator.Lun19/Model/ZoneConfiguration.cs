using System;
using System.Runtime.InteropServices;

namespace Configurator.Lun19.Model
{
    /// <summary>
    /// Зона (проводная или радиозона)
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct ZoneConfiguration
    {
        public byte ZoneType;
        public byte Group;          // номер группы с 0
        public byte Silent;         // 1 - тихая тревога
        public uint RadioID;        // идентификатор радиодатчика
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string Info;         // описание зоны (до 63 символов)
    }
}
