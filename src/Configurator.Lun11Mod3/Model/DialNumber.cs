/*
 * One phone number stored as a fixed 16-byte Ansi text field.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod3.Model
{
    /// <summary>
    /// Номер телефона (BYTE [16])
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct DialNumber
    {
        /// <summary>
        /// Holds up to 15 characters; marshalling reserves the last byte for the terminator.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string NumberForDial;
    }
}
