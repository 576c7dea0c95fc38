using System;

namespace Configurator.Properties
{
    /// <summary>
    /// Constants and embedded files of the configurator.
    /// </summary>
    public static class Resources
    {
        /// <summary>Size of one configuration block sent to/received from a remote panel.</summary>
        public static int ConfigDataBlockSize => 512;

        /// <summary>Length of the CRC32 that ends a written configuration.</summary>
        public static int CrcLength => 4;

        /// <summary>Size of the event journal of LUN-19.</summary>
        public static int JournalSize => 8192;

        /// <summary>Size of the event journal of the LUN-11M3 family.</summary>
        public static int Lun11M3JournalSize => 16384;

        /// <summary>Size of one keys (users) block.</summary>
        public static int KeysConfigurationSize => 4096;

        /// <summary>Size of one keys block of LUN-15 type devices.</summary>
        public static int Lun15KeysConfigurationSize => 2048;

        /// <summary>The updater program (UpdateConfig.exe) written next to the exe before an update; not shipped in this build.</summary>
        public static byte[] UpdateConfig => Array.Empty<byte>();
    }
}
