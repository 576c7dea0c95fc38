/*
 * Two ushort timeouts, Secure then Fire, in four packed bytes.
 */
using System.Runtime.InteropServices;

namespace NorbeRex.Lun23.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SirenTimeouts
    {
        public ushort Secure;
        public ushort Fire;
    }
}
