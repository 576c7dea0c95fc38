/*
 * Packed block of four 16-byte text fields, then a four-byte timeout and three single bytes:
 * 64+4+1+1+1 = 71 bytes, the same layout as VoiceConfiguration field for field.
 */
using System.Runtime.InteropServices;

namespace NorbeRex.Lun23.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CSDConfiguration
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string FirstPCNOrlan;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string SecondPCNOrlan;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string FirstQueryOrlan;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string SecondQueryOrlan;

        public uint TestTimeout;

        public byte AckTimeout;

        public byte AttemptCount;

        public byte WorkSettings;
    }
}
