/*
 * Packed four-byte record: two bytes followed by a 16-bit field, with no padding between them.
 */
namespace NorbeRex.Granat2.Model
{
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EquipmentDescrConfig
    {
        public Byte equipment_io;
        public Byte wireless_sensor_type;
        public UInt16 ext;
    }
}
