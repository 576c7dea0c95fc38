/*
 * Packed 34-byte endpoint: a 32-byte ANSI text field followed by a UInt16 port.
 */
namespace NorbeRex.Granat2.Model
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Конфигурация сетевого сокета
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct SocketConfiguration
    {
        /// <summary>
        /// Text beyond 31 characters is cut off, leaving room for the null terminator.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string IP;

        public UInt16 Port;
    };
}
