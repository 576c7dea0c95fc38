/*
 * A fixed 16-character name text for SMS messages, inlined as a character buffer when the struct
 * is marshalled.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod3.Model
{
    /// <summary>
    /// Текст (имя зоны/выхода) для SMS
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct TextSms
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string txt;
    }
}
