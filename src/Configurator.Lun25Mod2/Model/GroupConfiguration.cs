/*
 * One arm group record laid out in field order with no padding. Each mask has a fixed width of 16,
 * 32 or 64 bits.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun25Mod2.Model
{
    /// <summary>
    /// Arm group
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GroupConfiguration
    {
        /// <summary>
        /// Two 32-bit words give 64 zone bits; a shorter array makes marshaling throw.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U4)]
        public uint[] ZonesMask;   //маска_шлейфов_группы
        public ushort ExtendersMask;
        public ushort KeyboardsMask;
        public uint LindsMask;
        public ushort MasterGroupMask;
        public ushort SirenMask;
        public uint ExitTimeout;   //Задержка_выхода
        public uint EntryTimeout;   //Задержка_входа
        public byte GroupDepended;
        public byte Griff;
        public byte GroupType;   //GroupType
        public byte enable;   //группа_используется
    }
}
