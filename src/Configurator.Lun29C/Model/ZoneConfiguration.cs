/*
 * Byte-packed zone entry: a zone type byte, a group byte and its line settings.
 */
using System.Runtime.InteropServices;

namespace NorbeRex.Lun29C.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ZoneConfiguration
    {
        public byte ZoneType;
        public byte Group;
        public Line Line;
    }
}
