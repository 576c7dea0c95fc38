using System;
using System.Runtime.InteropServices;

namespace NorbeRex.LunTK.Model
{
    /// <summary>
    /// Структура point name настроек адреса сервера мониторинга
    /// предназначена для хранения данных адреса сервера мониторинга
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SocketConfiguration
    {
        /// <summary>
        /// Значение настроек сокета (разрешение отправок событий, тестов, обновления, синхронизации,
        /// шифрование трафика, использование домена, использование платы ретрансляции и т.д.) 
        /// </summary>
        public byte SocketSettings;
        /// <summary>
        /// IP адрес сервера мониторинга BARS-9 
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] 
        public string IP;
        /// <summary>
        /// Номер порта сервера мониторинга BARS-9 
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)] 
        public string Port;
        /// <summary>
        /// Протокол обмена с сервером мониторинга
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)] 
        public string Protocol;
    }
}
