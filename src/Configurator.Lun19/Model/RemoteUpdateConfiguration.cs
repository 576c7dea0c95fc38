/*
 * Byte-packed remote update server settings: a fixed 32-character inline string, then a 16-bit
 * port.
 */
using System;
using System.Runtime.InteropServices;

namespace Configurator.Lun19.Model
{
    /// <summary>
    /// Сервер удаленного обновления
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct RemoteUpdateConfiguration
    {
        /// <summary>
        /// Marshalled as an inline buffer, not a pointer.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string Server;
        public ushort port;
    }
}
