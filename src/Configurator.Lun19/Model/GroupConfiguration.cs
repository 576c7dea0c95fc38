/*
 * Packs per-group settings as three single bytes with no padding, so each value ranges from 0 to
 * 255.
 */
using System;
using System.Runtime.InteropServices;

namespace Configurator.Lun19.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct GroupConfiguration
    {
        public byte QuickAlarm;

        public byte EntryTimeout;

        public byte ExitTimeout;
    }
}
