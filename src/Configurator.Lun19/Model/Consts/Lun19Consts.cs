/*
 * Holds fixed limits and labels for the device model: counts of groups, zones, outputs and
 * wireless devices, base addresses, transport names and an empty-key marker.
 */
using Languages;

namespace Configurator.Lun19.Model.Consts
{
    internal static class Lun19Consts
    {
        public const int MaxGroups = 2;
        public const int MaxZones = 32;
        public const int MaxOuts = 2;
        public const byte MaxWirelesZonesCount = 32;
        public const byte MaxWirelessSirens = 16;
        public const byte MaxWirelessOutputs = 16;
        public const int MainBaseAddress = 0;
        public const int AdditionalBaseAddress = 0;
        public const string Tcp = "Internet";
        /// <summary>
        /// Unlike Tcp, this is a property read from Language.VPN on each access.
        /// </summary>
        public static string Udp => Language.VPN;
        public const uint EmptyKeyValue = uint.MaxValue;
    }
}
