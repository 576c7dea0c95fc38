/*
 * Fire-detection settings laid out byte for byte with no padding: five one-byte fields, then a
 * 64-byte reserved array, 69 bytes in all.
 */
namespace NorbeRex.Granat2.Model
{
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FireConfiguration
    {
        public Byte DetectFire2;
        public Byte DoubleAlarm;
        public Byte ResetTimeout;
        public Byte WaitTimeout;
        public Byte WaitForSecondAlarmTimeout;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64, ArraySubType = UnmanagedType.U1)]
        public Byte[] reserv;
    }
}
