#region Usings

using Languages;

#endregion

namespace NorbeRex.Lun11.Model.Consts
{
    public static class Lun11Consts
    {
        /// <summary> Максимальная длина охранного номера </summary>
        public const int MaxPanelLength = 6;

        /// <summary> Максимальное кол-во имен линд </summary>
        public const int MaxLinds = 24;

        public const string TcpProtocol = "TCP";

        public const string UdpProtocol = "UDP";

        /// <summary> Тип соединения VPN (от UDP) </summary>
        public static string Udp
        {
            get { return Language.VPN; }
        }

        public const string Tcp = "Internet";
        /// <summary> Максимальное кол-во групп </summary>
        public const byte MaxGroups = 16;

        /// <summary> Кол-во зон на модуль расширения </summary>
        public const byte ZonesPerExtender = 10;

        /// <summary> Кол-во зон </summary>
        public const byte ZonesPerLun = 8;

        /// <summary> Максимальное кол-во расширителей </summary>
        public const byte MaxExtenders = 12;

        /// <summary> Максимальное кол-во бесп. зон </summary>
        public const byte MaxWirelessZones = 48;

        /// <summary> Максимальное кол-во зон </summary>
        public const int MaxZones = 128;

        /// <summary> Макс кол-во выходов </summary>
        public const byte MaxOuts = 28;

        /// <summary> Кол-во выходов на LUN </summary>
        public const byte OutsPerLun = 4;

        /// <summary> Кол-во сирен на LUN </summary>
        public const byte SirenPerLun = 1;

        /// <summary> Кол-во выходов в модуль расширения </summary>
        public const byte OutsPerExtender = 2;

        /// <summary> Кол-во сирен в модуль расширения </summary>
        public const byte SirensPerExtender = 1;

        /// <summary> Количество ключей в группе </summary>
        public const byte IButtonKeysPerGroup = 16;

        /// <summary> Количество пользовательских паролей в группе </summary>
        public const byte UserPasswordsPerGroup = 32;

        /// <summary> Дребезг </summary>
        public const ushort Debounce = 350;

        /// <summary> Количество номеров пользователей охраняемых групп </summary>
        public const byte UserPhoneNumbersCountPerGroup = 7;

        /// <summary> Базовый адрес конфигурации ББ </summary>
        public const int MainBaseAddress = 0x801D800;

        public const int AdditionalBaseAddress = 0x801F000;

        public const int MinFireLevel = 100 * 141 / 10; // 1.410
        public const int MinGuardLevel = 0;
        public const int MiddleLevel = 1000 * 24 / 10; // 2.400
        public const int HighLevel = 1000 * 2665 / 1000; // 2.665
        public const int Eol2NcMinLevel = 1000 * 187 / 100; // 1.870
        public const int Eol2NcMiddleLevel = 1000 * 2475 / 1000; // 2.475
        public const int Eol2NcHighLevel = 1000 * 2725 / 1000; // 2.725

        public const int NoNcMiddleLevel = 1000 * 187 / 100; // 1.870
        public const int NoNcHighLevel = 65535;

        public const int SecondsInMinute = 60;

        /// <summary>
        /// Неиспользованная клавиша ключа Touch Memory
        /// </summary>
        public const uint EmptyKeyValue = 0xFFFFFFFF;

        /// <summary>
        /// Кол-во клавиатур.
        /// </summary>
        public const int MaxKeyboards = 16;
    }
}
