using System;
using System.Runtime.InteropServices;

namespace NorbeRex.LunTK.Model
{
    /// <summary>
    /// Структура point name настроек точки доступа
    /// предназначена для хранения логина и пароля аутентификации в GSM сети,
    /// если в ней требуется обязательная аутентификация одного модема
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct ApnSettings
    {
        /// <summary>
        /// Имя точки доступа к Интернету с использованием технологии CSD или GPRS
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] 
        public string Name;
        /// <summary>
        /// Имя пользователя для аутентификации в GSM сети, если она требуется
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)] 
        public string UserName;
        /// <summary>
        /// Пароль для аутентификации в GSM сети, если она требуется
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)] 
        public string Password;
    }
}
