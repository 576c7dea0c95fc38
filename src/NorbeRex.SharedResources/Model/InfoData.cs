/*
 * Two 64-bit fields packed in declared order with no padding, 16 bytes in all, for interop.
 */
namespace NorbeRex.SharedResources.Model
{
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    public struct InfoData
    {
        public ulong Name;
        public ulong Data;
    }
}
