/*
 * Mirrors a block of SMS and calling settings byte for byte, for conversion by the interop
 * marshaller. Sequential layout with Pack = 1 places each field directly after the previous one
 * with no padding. A single-byte field is therefore followed at once by the uint data after it,
 * and field order together with each SizeConst fixes every offset.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod5.Model
{
    /// <summary>
    /// Each ByValArray is marshalled inline at its declared length. The Phone_numbers, FilterSet
    /// and CheckBalansCmd arrays must therefore hold 5, 5 and 2 elements when converted, and
    /// FilterSet elements go out as 4-byte unsigned values.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]    
    public struct SmsConfiguration
    {
        //BYTE Phone_numbers[5][16];//
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public DialNumber[] Phone_numbers;

        //BYTE PhoneEnableBits;// (rs485_datatype="generic_bitfield" rs485_strkeys="Enable_disable_calling_on_1_number=Enable_disable_calling_on_2_number=Enable_disable_calling_on_3_number=Enable_disable_calling_on_4_number=Enable_disable_calling_on_5_number=Enable_disable_calling_on_6_number=Enable_disable_calling_on_7_number=Enable_disable_calling_on_8_number" rs485_btstart="0" rs485_btlen="8")
        public byte PhoneEnableBits;

        //ulong PhoneFilterOn1_2_3_4_5NumberSet; // itu_set (rs485_datatype="generic_bitfield" rs485_strkeys="Lun_Monitor_Set_1=Lun_Monitor_Set_2=Lun_Monitor_Set_3=Lun_Monitor_Set_4=Lun_Monitor_Set_5" rs485_btstart="0" rs485_btlen="8")
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5, ArraySubType = UnmanagedType.U4)]
        public uint[] FilterSet;

        //BYTE CheckBalansCmd[2][16];
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public DialNumber[] CheckBalansCmd;

        //long SmsTestTout; //интервал_отправки_SMS_сообщений ()) (rs485_value_max="65535" rs485_tostring="%.u{min="})
        public uint SmsTestTout;

        //ulong lowerLimitBalance;//минимальный_баланс_на_SIM-карте (rs485_value_max="65535" rs485_tostring="%.3f{cur=}")
        public uint lowerLimitBalance;

        //BYTE CallToOwnerBits;// (rs485_datatype="generic_bitfield" rs485_strkeys="Call_enable_user_1=Call_enable_user_2=Call_enable_user_3=Call_enable_user_4=Call_enable_user_5=Call_enable_user_6=Call_enable_user_7" rs485_btstart="0" rs485_btlen="8")
        public byte CallToOwnerBits;

        //BYTE CallOnlyOnAlarmBits;// (rs485_datatype="generic_bitfield" rs485_strkeys="Call_only_on_alarm_user_1=Call_only_on_alarm_user_2=Call_only_on_alarm_user_3=Call_only_on_alarm_user_4=Call_only_on_alarm_user_5=Call_only_on_alarm_user_6=Call_only_on_alarm_user_7" rs485_btstart="0" rs485_btlen="8")
        public byte CallOnlyOnAlarmBits;
    }
}
