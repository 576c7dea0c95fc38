/*
 * Packed header of three UInt32 values, 12 bytes, followed inline by the group password block.
 */
using NorbeRex.Granat2.Model;
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Granat2.Model
{
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct AdditionalGranat2Configuration
    {
        public UInt32 crcKey;
        public UInt32 sizeKey;
        public UInt32 version;

        public GroupPasswords GroupPass;
    }
}
