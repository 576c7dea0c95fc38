/*
 * Shared compile-time limits for the GT link model: per-group and per-device counts, protocol
 * labels, memory base addresses and sets of numeric level thresholds. Every member is a const that
 * is inlined into callers at compile time, except Udp, which is a property.
 */
namespace NorbeRex.GtLink.Model.Consts
{
    internal static class GtLinkConsts
    {
        public const int ProductId = 0x5753;
        public const int MaxPanelLength = 16;
        public const int MaxLinds = 3;

        public const string TcpProtocol = "TCP";
        public const string UdpProtocol = "UDP";

        /// <summary>
        /// This is a property rather than a const because its text is read from
        /// Languages.Language.VPN on each access, whereas Tcp is fixed at compile time.
        /// </summary>
        public static string Udp
        {
            get { return Languages.Language.VPN; }
        }

        public const string Tcp = "Internet";

        public const byte MaxGroups = 32;

        public const byte ZonesPerExtender = 0;
        public const byte ZonesPerLun = 5;

        public const byte MaxExtenders = 0;

        public const byte MaxWirelessSirens = 16;
        public const byte MaxWirelessOutputs = 16;
        public const byte MaxWirelessZones = 30;

        public const int MaxZones = 18;
        /// <summary>
        /// A const may use one declared later in the class: with MaxExtenders at 0 this gives 2 + 0
        /// * 2 = 2, and each extender would add OutsPerExtender. The result must fit in a byte or
        /// the build fails.
        /// </summary>
        public const byte MaxOuts = 2 + MaxExtenders*OutsPerExtender;
        public const byte OutsPerLun = 4;
        public const byte OutsPerExtender = 2;

        public const byte IndexWLS = 23;

        public const byte IButtonKeysPerGroup = 16;
        public const byte UserPasswordsPerGroup = 32;
        public const ushort Debounce = 350;

        public const byte UserPhoneNumbersCountPerGroup = 7;

        public const int MainBaseAddress = 0x8011000;
        public const int AdditionalBaseAddress = 0x00010000;

        public const int MinFireLevel = 1834;
        public const int MinGuardLevel = 0;
        public const int MiddleLevel = 3122;
        public const int HighLevel = 3467;

        public const int Eol2NcMinLevel = 2433;
        public const int Eol2NcMiddleLevel = 3219;
        public const int Eol2NcHighLevel = 3545;

        public const int NoNcMiddleLevel = 2433;
        /// <summary>
        /// 65535 equals ushort.MaxValue.
        /// </summary>
        public const int NoNcHighLevel = 65535;

        public const int Eol2Nc0 = 2069;
        public const int Eol2Nc1 = 3201;
        public const int Eol2Nc2 = 3366;
        public const int Eol2Nc3 = 3643;

        public const int Eol2No0 = 1107;
        public const int Eol2No1 = 2464;
        public const int Eol2No2 = 2984;
        public const int Eol2No3 = 3477;

        public const int SecondsInMinute = 60;

        /// <summary>
        /// All 32 bits are set, which is uint.MaxValue.
        /// </summary>
        public const uint EmptyKeyValue = 0xFFFFFFFF;
        public const int MaxKeyboards = 0;
    }
}
