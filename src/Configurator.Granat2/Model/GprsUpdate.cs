/*
 * Packed record holding only the APN block, so its 96-byte layout matches ApnSettings exactly.
 */
namespace NorbeRex.Granat2.Model
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Конфигурация GPRS-соединения
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct GprsUpdate
    {
        public ApnSettings Apn;
    }
}
