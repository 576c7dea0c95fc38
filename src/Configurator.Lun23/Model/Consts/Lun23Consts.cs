/*
 * Holds fixed limits, protocol names, addresses and level thresholds as compile-time constants,
 * plus one display name that is read from the language resources each time it is used.
 */
using System;
using NorbeRex.Lun23.Languages;

namespace NorbeRex.Lun23.Model.Consts
{
    internal static class Lun23Consts
    {
        public const int MaxPanelLength = 6;
        public const int MaxLinds = 2;
        public const String TcpProtocol = "TCP";
        public const String UdpProtocol = "UDP";
        /// <summary>
        /// The display name for TCP is a fixed literal, unlike the UDP display name below.
        /// </summary>
        public const String Tcp = "Internet";
        /// <summary>
        /// This is a property rather than a const because its value is read from Language.VPN on
        /// every access, so it can change with the current language.
        /// </summary>
        public static String Udp
        {
            get { return Language.VPN; }
        }

        public const byte MaxGroups = 2;
        public const byte ZonesPerExtender = 0;
        public const byte ZonesPerLun = 5;
        public const byte MaxExtenders = 0;
        public const byte MaxWirelessZones = 0;
        public const int MaxZones = 18;
        public const byte MaxOuts = 2;
        public const byte OutsPerLun = 4;
        public const byte OutsPerExtender = 2;
        public const byte IButtonKeysPerGroup = 16;
        public const byte UserPasswordsPerGroup = 32;
        public const ushort Debounce = 350;
        public const byte UserPhoneNumbersCountPerGroup = 7;
        public const int MainBaseAddress = 0x0000;
        /// <summary>
        /// Sits 0x0800, that is 2048, above MainBaseAddress.
        /// </summary>
        public const int AdditionalBaseAddress = 0x0800;
        public const int MinFireLevel = 1392;
        public const int MinGuardLevel = 0;
        public const int MiddleLevel = 2369;
        public const int HighLevel = 2631;
        public const int Eol2NcMinLevel = 1846;
        public const int Eol2NcMiddleLevel = 2443;
        public const int Eol2NcHighLevel = 2690;
        public const int NoNcMiddleLevel = 1846;
        public const int NoNcHighLevel = 64694;
        public const int SecondsInMinute = 60;
        /// <summary>
        /// All 32 bits are set, the same value as uint.MaxValue.
        /// </summary>
        public const uint EmptyKeyValue = 0xFFFFFFFF;
        public const int MaxKeyboards = 0;
    }
}
