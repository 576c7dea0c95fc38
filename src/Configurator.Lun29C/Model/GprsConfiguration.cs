/*
 * GprsConfiguration is the packed GPRS settings of one SIM: APN block, 32-bit test timeout, then
 * three single bytes. ClonePCN copies TestTimeout; CloneGPRS copies the rest.
 */
using System.Runtime.InteropServices;

namespace NorbeRex.Lun29C.Model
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
