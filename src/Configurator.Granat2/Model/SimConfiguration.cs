/*
 * Packed 98-byte record: two bytes followed by the 96-byte APN block.
 */
namespace NorbeRex.Granat2.Model
{
    using System;
    using System.Runtime.InteropServices;
    
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct SimConfiguration
    {
        public Byte enable;
        public Byte work_roaming;
        public ApnSettings Apn;
    }
}
