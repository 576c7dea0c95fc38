/*
 * Holds one server domain name or IP address as a fixed inline character field for binary
 * marshalling.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod3.Model
{
    /// <summary>
    /// Доменное имя или IP-адрес сервера
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct Lun11M3DomainNameConfig
    {
        /// <summary>
        /// With the Ansi charset each char marshals as one byte, so the field spans 32 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public char[] IP;
    }
}
