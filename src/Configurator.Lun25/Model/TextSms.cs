/*
 * Holds one output name as a fixed 32-byte ANSI field; ByValTStr keeps at most 31 characters plus
 * the terminating null.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun25.Model
{
    /// <summary>
    /// Output name
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct TextSms
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string txt;   //текст_выхода
    }
}
