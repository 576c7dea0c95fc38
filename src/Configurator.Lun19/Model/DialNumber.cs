/*
 * Holds one number to dial, marshaled as an inline fixed 16-character string in a packed struct.
 */
using System;
using System.Runtime.InteropServices;

namespace Configurator.Lun19.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct DialNumber
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string NumberForDial;
    }
}
