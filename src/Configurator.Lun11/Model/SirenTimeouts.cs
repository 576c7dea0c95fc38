using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11.Model
{
    /// <summary>
    /// Время звучания сирены
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SirenTimeouts
    {
        /// <summary> Охрана (с) </summary>
        public ushort Secure;
        /// <summary> Пожар (с) </summary>
        public ushort Fire;
    }
}
