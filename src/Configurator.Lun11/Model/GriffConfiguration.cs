using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11.Model
{
    /// <summary>
    /// Дополнительные задержки постановки и снятия группы (ГРИФ)
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GriffConfiguration
    {
        /// <summary> Задержка постановки (с) </summary>
        public uint ArmDelay;
        /// <summary> Задержка снятия (с) </summary>
        public uint DisarmDelay;
    }
}
