/*
 * Wi-Fi access point block: the enable and UART bytes come first, then the access point name and
 * the password as 32-character text buffers, packed in this order.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod3.Model
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct WifiConfiguration
    {
        public byte Enable;

        public byte Uart;

        //Имя_Wi-Fi_точки_доступа (rs485_datatype="generic_input" rs485_arrayToString rs485_access="wr" rs485_tostring="%s" rs485_wifipassadd="1")
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string APN;

        //Пароль_для_подключения_к_Wi-Fi    (rs485_datatype="generic_pass_field" rs485_pass_tostring rs485_tostring="%s" rs485_wifipassadd="1" rs485_arrayToString   )
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string Password;
        
    }
}
