/*
 * Per-SIM GPRS settings, byte-packed: the APN record, then a four-byte test timeout and three
 * single-byte settings.
 */
using System.Runtime.InteropServices;

namespace NorbeRex.Lun27C.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GprsConfiguration
    {
        public ApnSettings Apn;
        public uint TestTimeout;
        public byte ConfirmationTimeout;
        public byte AttemptCount;
        public byte WorkSettings;
    }
}
