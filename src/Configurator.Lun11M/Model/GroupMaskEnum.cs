/*
 * Flags for the 16 groups, one bit each: GroupsMask1 is bit 0 and GroupsMask16 is bit 15, so
 * values combine into a ushort mask, such as 0x0005 for groups 1 and 3.
 */
using System;

namespace NorbeRex.Lun11M.Model
{
    /// <summary> Маски групп (CameraEventSettings.group_mask) </summary>
    [Flags]
    public enum GroupMaskEnum : ushort
    {
        GroupsMask1 = 1 << 0,
        GroupsMask2 = 1 << 1,
        GroupsMask3 = 1 << 2,
        GroupsMask4 = 1 << 3,
        GroupsMask5 = 1 << 4,
        GroupsMask6 = 1 << 5,
        GroupsMask7 = 1 << 6,
        GroupsMask8 = 1 << 7,
        GroupsMask9 = 1 << 8,
        GroupsMask10 = 1 << 9,
        GroupsMask11 = 1 << 10,
        GroupsMask12 = 1 << 11,
        GroupsMask13 = 1 << 12,
        GroupsMask14 = 1 << 13,
        GroupsMask15 = 1 << 14,
        GroupsMask16 = 1 << 15
    }
}
