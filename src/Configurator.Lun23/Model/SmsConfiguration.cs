/*
 * Packed SMS settings in this order: five dial numbers and their enable-bit byte, five 32-bit
 * filter words, two balance-check command strings, the test timeout, the lower balance limit, and
 * two more bit bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun23.Model
{
    [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SmsConfiguration
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public DialNumber[] Phone_numbers;

        public byte PhoneEnableBits;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5, ArraySubType = UnmanagedType.U4)]
        public uint[] FilterSet;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public DialNumber[] CheckBalansCmd;

        public uint SmsTestTout;

        public uint lowerLimitBalance;

        public byte CallToOwnerBits;

        public byte CallOnlyOnAlarmBits;
    }
}
