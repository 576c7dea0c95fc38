using System.Runtime.InteropServices;
using NorbeRex.Lun11.Model;
using NorbeRex.SharedResources;

namespace Configurator.Tests.Lun11
{
    /// <summary>
    /// The packing calls Lun11DeviceViewModel makes in Configurations() and ProcessingLoadFromConfiguration()
    /// (the device view model itself builds a WPF DataTemplate in its constructor, which Mono cannot load).
    /// </summary>
    internal static class Lun11Image
    {
        public const int MainAddress = 134338560;       // 0x0801D800, Configurations()[0]
        public const int AdditionalAddress = 134344704; // 0x0801F000, Configurations()[1]
        public const int FlashEnd = 0x08020000;         // end of the 128-KiB flash

        /// <summary>
        /// Main image with the pad byte that ends each GroupConfiguration (Pack = 2) cleared:
        /// the marshaler leaves it as whatever the buffer held.
        /// </summary>
        public static byte[] Main(Lun11ConfigurationProxy proxy)
        {
            var image = proxy.Configuration.StructToByteArray();
            int groups = (int)Marshal.OffsetOf(typeof(Lun11Configuration), "Groups");
            int size = Marshal.SizeOf(typeof(GroupConfiguration));
            int padStart = (int)Marshal.OffsetOf(typeof(GroupConfiguration), "GroupType") + 1;
            for (int g = 0; g < proxy.Configuration.Groups.Length; g++)
                for (int i = padStart; i < size; i++)
                    image[groups + g * size + i] = 0;
            return image;
        }

        public static byte[] Additional(Lun11ConfigurationProxy proxy)
        {
            return proxy.AdditionalConfiguration.StructToByteArray();
        }

        public static Lun11ConfigurationProxy Load(byte[] main, byte[] additional)
        {
            var proxy = new Lun11ConfigurationProxy();
            object config = proxy.Configuration;
            main.ByteArrayToStruct(ref config);
            proxy.Configuration = (Lun11Configuration)config;
            object configAdditional = proxy.AdditionalConfiguration;
            additional.ByteArrayToStruct(ref configAdditional);
            proxy.AdditionalConfiguration = (AdditionalLun11Configuration)configAdditional;
            proxy.Clone();
            return proxy;
        }
    }
}
