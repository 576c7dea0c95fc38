/*
 * Four packed bytes; Pack = 1 places the ushort GroupMask at offset 1 and Zone at 3.
 */
using System.Runtime.InteropServices;

namespace NorbeRex.Lun23.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct OutConfiguration
    {
        public byte Type;

        public ushort GroupMask;

        public byte Zone;
    }
}
