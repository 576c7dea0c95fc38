/*
 * Holds the access point name, user name and password of a GPRS channel, each in a fixed inline
 * buffer.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun25Mod2.Model
{
    /// <summary>
    /// APN settings of a GPRS channel
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ApnSettings
    {
        /// <summary>
        /// ByValTStr keeps at most SizeConst - 1 characters, 31 here, because the last place holds
        /// the terminating null.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string Name;   //точка_доступа
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string UserName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string Password;
    }
}
