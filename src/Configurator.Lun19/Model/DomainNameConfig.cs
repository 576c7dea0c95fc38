using System;
using System.Runtime.InteropServices;

namespace Configurator.Lun19.Model
{
    /// <summary>
    /// Доменное имя или IP-адрес сервера
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct DomainNameConfig
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public char[] IP;
    }
}
