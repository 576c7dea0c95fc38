/*
 * Four packed bytes: a FireSettings flag byte followed by three one-byte timeouts, each limited to
 * 0-255.
 */
using System.Runtime.InteropServices;

namespace NorbeRex.Lun23.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FireConfiguration
    {
        public byte FireSettings;
        public byte ResetTimeout;
        public byte WaitTimeout;
        public byte WaitForSecondAlarmTimeout;
    }
}
