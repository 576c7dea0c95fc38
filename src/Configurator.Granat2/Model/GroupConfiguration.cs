/*
 * Packed 9-byte record: an enable byte then two UInt32 timeouts at offsets 1 and 5, with no
 * alignment padding.
 */
namespace NorbeRex.Granat2.Model
{
    using System;
    using System.Runtime.InteropServices;
    
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GroupConfiguration
    {
        public Byte enable;
        public UInt32 ExitTimeout;
        public UInt32 EntryTimeout;
    }
}
