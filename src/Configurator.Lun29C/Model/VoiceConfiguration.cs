/*
 * Byte-packed voice block: four 16-byte ANSI strings, each holding at most 15 characters plus the
 * terminator, then a 32-bit test timeout and three one-byte settings.
 */
using System.Runtime.InteropServices;

namespace NorbeRex.Lun29C.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VoiceConfiguration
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
