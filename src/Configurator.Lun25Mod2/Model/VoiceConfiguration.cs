/*
 * Packs the voice channel settings: four 16-byte ANSI strings followed by a 32-bit timeout and
 * three single bytes, 71 bytes in all with Pack = 1.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun25Mod2.Model
{
    /// <summary>
    /// Voice (DTMF) channel of a SIM card
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VoiceConfiguration
    {
        /// <summary>
        /// ByValTStr with SizeConst 16 reserves 16 characters including the terminating null, so at
        /// most 15 characters of each number survive marshalling.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string FirstPCNOrlan;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string SecondPCNOrlan;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string FirstQueryOrlan;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string SecondQueryOrlan;
        public uint TestTimeout;   //Время_между_тестовыми_сообщениями_Orlan
        public byte AckTimeout;   //Таймаут_квитирования_Orlan
        public byte AttemptCount;   //Количество_попыток
        public byte WorkSettings;   //Настройки_работы_Orlan
    }
}
