using NorbeRex.Lun23.Model;
using NorbeRex.SharedResources;

namespace Configurator.Tests.Lun23
{
    /// <summary>
    /// The packing calls Lun23DeviceViewModel makes in Configurations() and ProcessingLoadFromConfiguration()
    /// (the device view model builds a WPF DataTemplate in its constructor and holds DataTemplate fields,
    /// so Mono cannot load it).
    /// </summary>
    internal static class Lun23Image
    {
        public const int MainAddress = 0x00;        // Configurations()[0]
        public const int AdditionalAddress = 0x800; // Configurations()[1]
        public const int AdditionalEnd = 0x1000;    // the additional block's own 2-KiB region

        public static byte[] Main(Lun23ConfigurationProxy proxy)
        {
            return proxy.Configuration.StructToByteArray();
        }

        public static byte[] Additional(Lun23ConfigurationProxy proxy)
        {
            return proxy.AdditionalConfiguration.StructToByteArray();
        }

        public static Lun23ConfigurationProxy Load(byte[] main, byte[] additional)
        {
            var proxy = new Lun23ConfigurationProxy();
            object conf = proxy.Configuration;
            main.ByteArrayToStruct(ref conf);
            proxy.Configuration = (Lun23Configuration)conf;
            object t = proxy.AdditionalConfiguration;
            additional.ByteArrayToStruct(ref t);
            proxy.AdditionalConfiguration = (AdditionalLun23Configuration)t;
            proxy.Clone();
            return proxy;
        }
    }
}
