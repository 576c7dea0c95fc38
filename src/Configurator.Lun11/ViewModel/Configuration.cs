using NorbeRex.Lun11.Model.Consts;

namespace NorbeRex.Lun11.ViewModel
{
    /// <summary>
    /// Константы страниц зон LUN-11
    /// </summary>
    internal static class Configuration
    {
        /// <summary> Номер первой радиозоны (128 проводных + 16 зон клавиатур) </summary>
        public const int _firstWirelessZoneNumber = 145;
        /// <summary> Максимальное количество расширителей </summary>
        public const int _maxExtendersCount = Lun11Consts.MaxExtenders;
        /// <summary> Наибольшее значение поля группы (с 0) до исправления </summary>
        public const byte _maxGroupNumber = Lun11Consts.MaxGroups;
        /// <summary> Количество групп </summary>
        public const int _maxGroupsCount = Lun11Consts.MaxGroups;
        /// <summary> Количество радиозон </summary>
        public const int _maxNumberOfWirelessZones = Lun11Consts.MaxWirelessZones;
    }
}
