/*
 * Holds a block of user settings with sequential, 1-byte-packed layout, so it can be marshaled as
 * one flat binary record.
 */
using System;
using System.Runtime.InteropServices;
using NorbeRex.Lun11.Model;

namespace Configurator.Lun19.Model
{
    /// <summary>
    /// Additional configuration values, completed during startup
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class Lun19AdditionalConfiguration
    {
        /// <summary>
        /// The marshaled layout always reserves exactly 128 UserConfig entries inline, whatever
        /// length the managed array has.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public UserConfig[] Users;
    }
}
