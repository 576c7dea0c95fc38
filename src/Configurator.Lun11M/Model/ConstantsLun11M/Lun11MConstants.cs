namespace NorbeRex.Lun11M.Model.ConstantsLun11M
{
    public static class Lun11MConstants
    {
        public const int MaxPanelLength = 6;
        public const int MaxLinds = 24;


        public const string TcpProtocol = "TCP";
        public const string UdpProtocol = "UDP";

        /// <summary>
        /// Maximum number of groups
        /// </summary>
        public const byte MaxGroups = 16;
        /// <summary>
        /// Number of shleif per extender
        /// </summary>
        public const byte ZonesPerExtender = 10;
        /// <summary>
        /// Number of shleifs per module
        /// </summary>
        public const byte ZonesPerLun = 8;
        /// <summary>
        /// Maximum number of extenders
        /// </summary>
        public const byte MaxExtenders = 12;
        /// <summary>
        /// Maximum number of wireless zones
        /// </summary>
        public const byte MaxWirelessZones = 48;
        /// <summary>
        /// Maximum number of shleifs
        /// </summary>
        public const int MaxZones = ZonesPerExtender * MaxExtenders + ZonesPerLun;
        /// <summary>
        /// Maximum number of outputs
        /// </summary>
        public const byte MaxOuts = OutsPerExtender * MaxExtenders + OutsPerLun;
        /// <summary>
        /// Number of outputs per module
        /// </summary>
        public const byte OutsPerLun = 4;
        /// <summary>
        /// Number of outputs per extender
        /// </summary>
        public const byte OutsPerExtender = 2;
        /// <summary>
        /// Number of Touch Memory keys per group
        /// </summary>
        public const byte IButtonKeysPerGroup = 16;
        /// <summary>
        /// Number of passwords per group
        /// </summary>
        public const byte UserPasswordsPerGroup = 32;
        /// <summary>
        /// Shleifs debounce ms
        /// </summary>
        public const ushort Debounce = 350;
        /// <summary>
        /// Number of telephone numbers per group
        /// </summary>
        public const byte UserPhoneNumbersCountPerGroup = 7;

        public const int MainBaseAddress = 0x0803C000;
        public const int AdditionalBaseAddress = 0x0803F000;
        /// <summary>
        /// Minimum level for fire shleif
        /// </summary>
        public const int MinFireLevel = 1410;
        /// <summary>
        /// Minimum level for security shleif
        /// </summary>
        public const int MinGuardLevel = 0;
        
        public const int MiddleLevel = 2400;
        public const int HighLevel = 2665;

        public const int Eol2NcMinLevel = 1870;
        public const int Eol2NcMiddleLevel = 2475;
        public const int Eol2NcHighLevel = 2725;

        public const int NoNcMiddleLevel = 1870;
        public const int NoNcHighLevel = 0xFFFF;

        // Seconds per minute
        public const int SecondsInMinute = 60;

        // Default value for empty
        public const uint EmptyKeyValue = 0xFFFFFFFF;

        public const int MaxKeyboards = 16;

        /// <summary>
        /// Number of groups, Touch Memory keys per group and telephone numbers per group of LUN-11M
        /// </summary>
        public const int Lun11MGroupCount = MaxGroups;
        public const int Lun11MMaxKeyCount = IButtonKeysPerGroup;
        public const int Lun11MMaxPhoneCount = UserPhoneNumbersCountPerGroup;


        public static string Udp => Languages.Language.VPN;
    }
}
