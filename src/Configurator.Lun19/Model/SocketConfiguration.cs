/*
 * Packed server endpoint: a fixed 16-character inline address directly followed by a 16-bit port,
 * with no padding between them.
 */
using System;
using System.Runtime.InteropServices;

namespace Configurator.Lun19.Model
{
    /// <summary>
    /// Адрес и порт сервера
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct SocketConfiguration
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string IP;
        public ushort Port;
    }
}
