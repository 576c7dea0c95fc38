/*
 * 224 packed bytes: settings byte, 71-byte GPRS block, three inline 27-byte sockets, then the
 * 71-byte voice block.
 */
using System.Runtime.InteropServices;

namespace NorbeRex.Lun23.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SimConfiguration
    {
        public byte GSMSettings;

        public GprsConfiguration GPRS;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public SocketConfiguration[] Sockets;

        public VoiceConfiguration Voice;
    }
}
