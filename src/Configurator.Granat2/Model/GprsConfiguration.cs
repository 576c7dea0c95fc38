/*
 * Packed record with the 96-byte APN block first, then a timeout and three single-byte settings,
 * 103 bytes in all.
 */
namespace NorbeRex.Granat2.Model
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Конфигурация GPRS-соединения
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct GprsConfiguration
    {
        public ApnSettings Apn;

        /// <summary>
        /// Unaligned UInt32 at offset 96, since Pack = 1 adds no padding.
        /// </summary>
        public UInt32 TestTimeout;
        public Byte ConfirmationTimeout;
        public Byte AttemptCount;
        public Byte WorkSettings;
    }
}
