using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod5.Model
{
    /// <summary>
    /// Структура параметров_APN   
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack =1)]
    public struct ApnSettings
    {
        /// //имя_точки_доступа
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string Name;
        
        /// //имя_пользователя_точки_доступа  (rs485_datatype="generic_user_name_33",rs485_access="rw",rs485_arrayToString)
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string UserName;
        
        /// //пароль_для_входа_в_точку_доступа (rs485_datatype="generic_password_33",rs485_access="wr", rs485_arrayToString)
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string Password;
        
    }
}
