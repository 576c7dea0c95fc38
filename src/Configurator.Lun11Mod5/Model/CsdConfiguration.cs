/*
 * Fixed-layout record for an Orlan channel: four 16-byte text fields, then a 32-bit test interval
 * and three one-byte settings, laid out so it can be marshaled byte for byte.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod5.Model
{
    /// <summary>
    /// Pack = 1 with the default ANSI strings gives 4 × 16 + 4 + 1 + 1 + 1 = 71 bytes; each
    /// ByValTStr keeps at most 15 characters plus the terminating null.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CsdConfiguration
    {
        //rs485_datatype="char[16]"
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string FirstPCNOrlan;

        //rs485_datatype="char[16]"
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string SecondPCNOrlan;
        //char FirstQueryOrlan[16];   //Код_запроса_установки_канала_Orlan   (rs485_datatype="generic_guardPhone",rs485_access="wr",rs485_arrayToString)
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string FirstQueryOrlan;

        //char SecondQueryOrlan[16];  //Код_запроса_установки_канала_Orlan   (rs485_datatype="generic_guardPhone",rs485_access="wr",rs485_arrayToString)
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string SecondQueryOrlan;

        //uint  TestTimeout;          //Время_между_тестовыми_сообщениями_Orlan
        public uint TestTimeout;
        
        //BYTE  AckTimeout;           //Таймаут_квитирования_Orlan
        public byte AckTimeout;
        
        //BYTE  AttemptCount;         //Количество_попыток_Orlan   (rs485_datatype="uint8" rs485_access="rw"  rs485_value_min="1" rs485_value_max="5")
        public byte AttemptCount;
        
        //BYTE  WorkSettings;         //Настройки_работы_Orlan
        public byte WorkSettings;
        
    }
}
