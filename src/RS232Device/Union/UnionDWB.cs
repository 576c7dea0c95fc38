/*
 * Overlays four bytes on one 32-bit value so a uint can be split into bytes or built from them; on
 * little-endian machines b0 is the least significant byte.
 */
using System.Runtime.InteropServices;

namespace Configurator.RS232Device.Union
{
    [StructLayout(LayoutKind.Explicit)]
    public struct UnionDWB
    {
        [FieldOffset(0)]
        public byte b0;
        [FieldOffset(1)]
        public byte b1;
        [FieldOffset(2)]
        public byte b2;
        [FieldOffset(3)]
        public byte b3;
        [FieldOffset(0)]
        public uint dw;

    }
}
