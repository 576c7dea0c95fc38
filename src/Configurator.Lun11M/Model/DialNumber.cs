/*
 * Holds one dial number in a packed struct; ByValTStr stores it inline in 16 chars, terminator
 * included.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11M.Model
{
    /// <summary>
    /// Номер дозвона на ПЦН
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DialNumber
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string NumberForDial;
    }
}
