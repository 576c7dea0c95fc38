using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11.Model
{
    /// <summary>
    /// Структура для работы с настройками контроллера в интернет
    /// </summary>
       [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ApnSettings
    {
        /// <summary>
        /// Имя точки доступа
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string Name;
        /// <summary>
        /// Логин к точке доступа
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string UserName;
        /// <summary>
        /// Пароль к точке доступа
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string Password;
    }
}
