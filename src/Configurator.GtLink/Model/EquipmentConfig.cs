/*
 * Packed, sequential structs that fix the byte layout of one equipment record for marshalling.
 * Pack = 1 removes padding, so EquipmentConfig takes 4 + 1 + 4 + 1 + 4 + 1 + 1 + 16 = 32 bytes,
 * with EquipmentDescrConfig embedded first.
 */
using System.Runtime.InteropServices;
using NorbeRex.GtLink.Model.Consts;
using NorbeRex.GtLink.Model.Enums;

namespace NorbeRex.GtLink.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    
    public struct EquipmentConfig
    {
        public EquipmentDescrConfig EquipmentDescr;
        public byte tamperEnabled;
        public uint w_id;
        public byte retranslator_id;
        public uint sensor_settings;

        /// <summary>
        /// Номер выхода по-умолчанию
        /// </summary>
        public byte out1_number;

        /// <summary>
        /// Номер второго выхода
        /// </summary>
        public byte out2_number;

        /// <summary>
        /// ByValArray places the 16 bytes inline in the struct rather than as a pointer. In a
        /// default-constructed struct, reserv is null.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.U1)]
        public byte[] reserv;
    }

    /// <summary>
    /// Only this nested struct is marked serializable.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EquipmentDescrConfig
    {
        public byte equipment_io;
        public byte wireless_sensor_type;
        public ushort ext;
    }
}
