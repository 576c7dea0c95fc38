/*
 * Packed pair of UInt16 values, 4 bytes.
 */
namespace NorbeRex.Granat2.Model
{
    using System;
    using System.Runtime.InteropServices;
    
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SirenTimeouts
    {
        public UInt16 Secure;
        public UInt16 Fire;
    }
}
