using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod5.Model
{
    /// <summary>
    /// Точка доступа для удаленного обновления
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GprsUpdate
    {
        public ApnSettings Apn;
    }
}
