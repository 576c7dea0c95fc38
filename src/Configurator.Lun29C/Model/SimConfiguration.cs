/*
 * Byte-packed SIM block, laid out in declaration order: a GSM settings byte, GPRS settings, two
 * socket entries, then voice settings.
 */
using System.Runtime.InteropServices;

namespace NorbeRex.Lun29C.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SimConfiguration
    {
        public byte GSMSettings;
        public GprsConfiguration GPRS;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public SocketConfiguration[] Sockets;
        public VoiceConfiguration Voice;
    }
}
