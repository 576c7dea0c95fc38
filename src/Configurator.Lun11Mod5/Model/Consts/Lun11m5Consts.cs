/*
 * Device-wide limits, per-unit counts, two base addresses and analog level thresholds shared as
 * compile-time constants. Only Udp is a property, so its text is read from the language resources
 * on each access.
 */
using Languages;

namespace NorbeRex.Lun11Mod5.Model.Consts
{
    public static class Lun11m5Consts
    {
        public const int MaxPanelLength = 6;
        public const int MaxLinds = 24;
        public const string TcpProtocol = "TCP";
        public const string UdpProtocol = "UDP";
        public const string Tcp = "Internet";
        /// <summary>
        /// Returns a localized display label rather than a fixed string, so it cannot be const; the
        /// matching protocol string is UdpProtocol.
        /// </summary>
        public static string Udp
        {
            get { return Language.VPN; }
        }

        public const byte MaxGroups = 16;

        public const byte ZonesPerExtender = 10;
        public const byte ZonesPerLun = 8;
        public const byte MaxExtenders = 12;

        public const byte MaxWirelessZones = 48;
        public const byte MaxWirelessSirens = 16;
        public const byte MaxWirelessOutputs = 16;

        /// <summary>
        /// Matches the per-unit counts: 12 MaxExtenders × 10 ZonesPerExtender + 8 ZonesPerLun =
        /// 128.
        /// </summary>
        public const int MaxZones = 128;
        /// <summary>
        /// Likewise 4 OutsPerLun + 12 × 2 OutsPerExtender = 28.
        /// </summary>
        public const byte MaxOuts = 28;
        public const byte OutsPerLun = 4;
        public const byte SirenPerLun = 1;
        public const byte OutsPerExtender = 2;

        public const byte IndexWLS = 145;
        public const byte SirensPerExtender = 1;

        public const byte IButtonKeysPerGroup = 16;
        public const byte UserPasswordsPerGroup = 32;
        public const ushort Debounce = 350;
        public const byte UserPhoneNumbersCountPerGroup = 7;

        /// <summary>
        /// The two base addresses lie 0x3000 (12288) bytes apart.
        /// </summary>
        public const int MainBaseAddress = 0x805B000;
        public const int AdditionalBaseAddress = 0x805E000;

        public const int MinFireLevel = 1410;
        public const int MinGuardLevel = 0;
        public const int MiddleLevel = 2400;
        public const int HighLevel = 2665;

        public const int Eol2NcMinLevel = 1870;
        public const int Eol2NcMiddleLevel = 2475;
        public const int Eol2NcHighLevel = 2725;

        public const int NoNcMiddleLevel = 1870;
        public const int NoNcHighLevel = 65535;

        public const int SecondsInMinute = 60;

        public const uint EmptyKeyValue = uint.MaxValue;

        public const int MaxKeyboards = 16;
    }
}
