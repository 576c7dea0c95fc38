/*
 * Packed per-group credentials: a fixed count of 32-bit iButton keys, then a fixed count of 64-bit
 * phone numbers, with both counts taken from Lun23Consts.
 */
using System.Runtime.InteropServices;
using NorbeRex.Lun23.Model.Consts;

namespace NorbeRex.Lun23.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GroupPasswords
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Lun23Consts.IButtonKeysPerGroup, ArraySubType = UnmanagedType.U4)]
        public uint[] IButtonKeys;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Lun23Consts.UserPhoneNumbersCountPerGroup, ArraySubType = UnmanagedType.U8)]
        public ulong[] GroupPhoneNumbers;
    }
}
