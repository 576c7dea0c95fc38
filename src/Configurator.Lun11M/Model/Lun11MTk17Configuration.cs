using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11M.Model
{
    /// <summary>
    /// Автодозвон ТК-17
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Lun11MTk17Configuration
    {
        /// <summary> Параметры дозвона на ПЦН </summary>
        public Lun11MTk17PcnConfig PcnConfig;
        public byte enabled;
        /// <summary> Задержка первого теста (с) </summary>
        public uint firstTestDelay;
        /// <summary> Период теста (с) </summary>
        public uint test_tout;
    }
}
