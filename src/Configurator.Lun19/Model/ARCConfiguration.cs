using System;
using System.Runtime.InteropServices;

namespace Configurator.Lun19.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct ARCConfiguration
    {
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 4)]
        public byte[] PanelId;

        public byte WorkMode;

        public byte PCN_Type;
        
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 16)]
        public byte[] ritmPass;           //пароль ритм

        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U4, SizeConst = 2)]
        public uint[] GPRS_TestTout;     //время тестов канала GPRS

        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U4, SizeConst = 2)]
        public uint[] VoiceCSD_TestTout;    //время тестов канала Voice/CSD (Внимание! хранится в минутах)

        public uint LAN_Wifi_TestTout; //время тестов канала LAN/WIFI

        public uint SMS_TestTout; //время тестов канала SMS

        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 4)]
        public byte[] ChannelPriority;
    }
}
