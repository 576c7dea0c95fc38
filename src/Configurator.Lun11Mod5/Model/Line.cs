/*
 * Settings block for one line: a type byte, three 16-bit levels, a threshold, a debounce value and
 * a 32-bit return-to-normal debounce, packed with no padding.
 */
using System;
using System.Runtime.InteropServices;
using NorbeRex.Lun11Mod5.Model.Enums;

namespace NorbeRex.Lun11Mod5.Model
{
    /// <summary>
    /// Структура блока_настроек_шлейфа
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Line
    {
        public byte Type;//type_of_line_type LineType

        /// <summary>
        /// Exactly three elements are copied inline, so the struct totals 1 + 6 + 2 + 2 + 4 = 15
        /// bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3, ArraySubType = UnmanagedType.U2)]
        public ushort[] Level;//Zone_Level_of_line_0_Zone_Level_of_line_2

        public ushort Treshold;//Zone_Treshold_of_line_0_with_prefics_of_dolg_Zone_Treshold_of_line_254_with_prefics_of_dolg

        public ushort DebounceValue;//Zone_with_prefix_deb_Zone_with_prefix_deb_value_of_line_254_

        public uint ReturnToNormaDebounce;//Zone_with_underline_dolg_return_Zone_with_underline_dolg_return_value_of_line_254_
    }
}
