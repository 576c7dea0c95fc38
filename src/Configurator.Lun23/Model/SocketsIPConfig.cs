/*
 * Two domain-name entries in sequence, each 32 one-byte characters, byte-packed.
 */
using System.Runtime.InteropServices;

namespace NorbeRex.Lun23.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SocketsIPConfig
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public DomainNameConfig[] PCNDomainName;
    }
}
