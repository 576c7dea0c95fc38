/*
 * Four one-byte fire subsystem settings packed back to back, so the block takes exactly four
 * bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun25.Model
{
    /// <summary>
    /// Fire subsystem settings
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FireConfiguration
    {
        public byte ResetTimeout;   //время_сброса_пожарных_извещателей
        public byte WaitTimeout;
        public byte WaitForSecondAlarmTimeout;
        public byte FireSettings;   //FireSettings
    }
}
