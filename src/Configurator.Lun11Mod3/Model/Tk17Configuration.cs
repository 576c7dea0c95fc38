/*
 * Defines the auto-dial block: a nested dial-out parameter struct, then an enable byte, a 16-bit
 * first-test delay and a 32-bit test interval. Pack = 1 on both structs inlines the nested one at
 * the start with no padding, so field order fixes the byte layout.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod3.Model
{
    /// <summary>
    /// Автодозвон ТК-17
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Tk17Configuration
    {
        public Tk17PcnConfiguration PcnConfig;
        public byte enabled;
        public ushort firstTestDelay;
        public uint test_tout;
    }

    /// <summary>
    /// Параметры дозвона на ПЦН
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Tk17PcnConfiguration
    {
        public byte CallSettings;   //CallSettings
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
