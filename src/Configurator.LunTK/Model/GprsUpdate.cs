using System;
using System.Runtime.InteropServices;

namespace NorbeRex.LunTK.Model
{
    /// <summary>
    /// Точка доступа для удалённого обновления (на каждую SIM)
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct GprsUpdate
    {
        public ApnSettings Apn;
    }
}
