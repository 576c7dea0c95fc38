/*
 * Packed 56-byte user record: a 28-byte identifier, UInt32 masks and codes at offsets 28 to 40,
 * and smaller fields after them.
 */
using NorbeRex.Granat2.Model;
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Granat2.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public struct User
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 28)]
        public byte[] id;
        /// <summary>
        /// Group masks have different widths: 32 bits here and for keyfob_groups_mask, 16 bits for
        /// key_groups_mask and group_mask.
        /// </summary>
        public uint available_groups_mask;
        public uint pass;
        public uint duress_pass;
        public uint key;
        public ushort key_groups_mask;
        public byte keyfob_index;      // от 3-х до 255 (нумерация начинается с 3)
        public byte keyfob_index_reserved; //Пусто, чтобы выровнять брелок по ширине на 4 байта
        /// <summary>
        /// Sits at offset 48, after id (28 bytes), four UInt32s, a UInt16 and two bytes.
        /// </summary>
        public uint keyfob_groups_mask;
        public ushort group_mask;
        public byte key_enabled_bits;
        public byte reserved;
    }
}
