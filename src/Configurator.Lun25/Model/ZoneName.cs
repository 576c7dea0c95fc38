using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun25.Model
{
    /// <summary>
    /// Zone name sent in SMS
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct ZoneName
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string Text;   //текст_зоны_для_SMS
    }
}
