using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11.Model
{
    /// <summary>
    /// Точка доступа для удалённого обновления (на каждую SIM)
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GprsUpdate
    {
        public ApnSettings Apn;
    }
}
