/*
 * Packed two-byte record of one output: its type code and zero-based zone index.
 */
using System.Runtime.InteropServices;

namespace NorbeRex.Lun27C.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct OutConfiguration
    {
        public byte Type;   // OutType
        public byte Zone;   // номер зоны (0..)
    }
}
