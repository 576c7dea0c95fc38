/*
 * Byte-packed record of station dial-out settings: a settings byte, two phone numbers, then seven
 * single-byte timing and retry values, each limited to 0..255.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11M.Model
{
    /// <summary>
    /// Параметры дозвона ТК-17 на ПЦН
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Lun11MTk17PcnConfig
    {
        /// <summary> <see cref="Model.CallSettings"/> </summary>
        public byte CallSettings;
        /// <summary>
        /// Laid out inline as exactly two fixed-size DialNumber slots.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public DialNumber[] uDialNumb;
        public byte uWaitPreDial;
        public byte uPauseTout;
        public byte uWaitHandshake;
        public byte uWaitKissOff;
        public byte uDialAttempt;
        public byte uLossConnectTout;
        public byte uKissOffAttempt;
    }
}
