/*
 * Same 71-byte packed layout as the CSD record: four 16-byte ANSI text fields, a 32-bit test
 * interval, then the acknowledgement timeout, attempt count and work-settings bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod5.Model
{
    /// <summary>
    /// Конфигурация голосового канала связи
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VoiceConfiguration
    {
        //(rs485_datatype="pcn_sender_id" )
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string FirstPCNOrlan;

        //(rs485_datatype="pcn_sender_id" )
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string SecondPCNOrlan;

        //(rs485_datatype="generic_guardPhone_16" rs485_arrayToString)
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string FirstQueryOrlan;

        //(rs485_datatype="generic_guardPhone_16" rs485_arrayToString)
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string SecondQueryOrlan;
        
        /// <summary>
        /// Starts at offset 64, right after the four strings; Pack = 1 leaves no padding before it.
        /// </summary>
        public uint  TestTimeout;          //Время_между_тестовыми_сообщениями_Orlan
        public byte  AckTimeout;           //Таймаут_квитирования_Orlan
        /// <summary>
        /// The annotated range is 1–15, wider than the 1–5 on the CSD record; the byte itself
        /// accepts 0–255.
        /// </summary>
        public byte  AttemptCount;         //Количество_попыток    (rs485_datatype="uint8" rs485_access="rw"  rs485_value_min="1" rs485_value_max="15")
        public byte  WorkSettings;         //Настройки_работы_Orlan        
    }
}
