/*
 * Fixed-layout pair of bytes: an output's type value and the zone number it is tied to.
 */
using System.Runtime.InteropServices;

namespace NorbeRex.Lun29C.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct OutConfiguration
    {
        public byte Type;   // OutType
        public byte Zone;   // номер зоны (0..)
    }
}
