/*
 * Holds one number as a byte-packed sequential struct so that it marshals to a fixed-size native
 * layout.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.LunTK.Model
{
    /// <summary>
    /// Номер телефона (или USSD-команда)
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct DialNumber
    {
        /// <summary>
        /// Marshalled as a 16-byte ANSI field.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string NumberForDial;
    }
}
