/*
 * Fixed-size settings-server connection record: a settings byte, then IP, port and protocol as
 * null-terminated ANSI text.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod5.Model
{
    /// <summary>
    /// 27 bytes in total; Port holds five digits, matching %05d, and Protocol holds three letters
    /// such as TCP or UDP.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SocketConfiguration
    {
        public byte SocketSettings;

        //IP_адрес_сервера_настроек (rs485_datatype="generic_ip" )
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string IP;

        //Порт_сервера_настроек (rs485_datatype="generic_socket_port_6_str" rs485_tostring="%05d")
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
        public string Port;

        //Протокол_настроек (rs485_datatype="generic_protocol" rs485_strkeys="WORD_PROTOCOL_TCP=WORD_PROTOCOL_UDP" rs485_access="wr" rs485_nocharpointer)
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string Protocol;
        
    }
}
