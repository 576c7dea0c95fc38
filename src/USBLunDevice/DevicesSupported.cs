/*
 * Maps every DeviceType value to the name of its default configuration file. Types listed in the
 * private table get their file, and each other enum value gets an empty string. A lookup in
 * Configs with any defined DeviceType value therefore finds an entry, and callers only need to
 * test for an empty name. CleanBoot variants share the file of their base model, so both device
 * states open the same default.
 */
using System;
using System.Collections.Generic;
using NorbeRex.SharedResources.Enums;

namespace usbdevice
{
    /// <summary>
    /// Приборы, которые поддерживает конфигуратор: файл конфигурации по умолчанию для каждого типа прибора
    /// (как их называет MainWindowViewModel.Initialization); пустая строка - для прибора нет конфигурации.
    /// </summary>
    public static class DevicesSupported
    {
        /// <summary>
        /// Static field initializers run in textual order, so this table must stay above Configs.
        /// If it were moved below, CreateConfigs would run while the table is still null, and type
        /// initialization would fail.
        /// </summary>
        private static readonly Dictionary<DeviceType, string> DefaultConfigs = new Dictionary<DeviceType, string>
        {
            { DeviceType.Lun11, "Lun11Default.xlf" },
            { DeviceType.Lun11CleanBoot, "Lun11Default.xlf" },
            { DeviceType.Lun11M, "Lun11MDefault.xlf" },
            { DeviceType.Lun11MCleanBoot, "Lun11MDefault.xlf" },
            { DeviceType.Lun11M3, "Lun11M3Default.xlf" },
            { DeviceType.Lun11M3CleanBoot, "Lun11M3Default.xlf" },
            { DeviceType.Lun11M5, "Lun11M5Default.xlf" },
            { DeviceType.Lun11M5CleanBoot, "Lun11M5Default.xlf" },
            { DeviceType.Lun11M9, "Lun11M9Default.xlf" },
            { DeviceType.Lun11M9CleanBoot, "Lun11M9Default.xlf" },
            { DeviceType.Lun11M10_5G, "Lun11M10-5GDefault.xlf" },
            { DeviceType.Lun11M10_5GCleanBoot, "Lun11M10-5GDefault.xlf" },
            { DeviceType.Lun19, "Lun19Default.xlf" },
            { DeviceType.Lun23, "Lun23Default.xlf" },
            { DeviceType.Lun23CleanBoot, "Lun23Default.xlf" },
            { DeviceType.Lun25, "Lun25Default.xlf" },
            { DeviceType.Lun25CleanBoot, "Lun25Default.xlf" },
            { DeviceType.Lun25M2, "Lun25M2Default.xlf" },
            { DeviceType.Lun25M2CleanBoot, "Lun25M2Default.xlf" },
            { DeviceType.Lun27C, "Lun27CDefault.xlf" },
            { DeviceType.Lun27CCleanBoot, "Lun27CDefault.xlf" },
            { DeviceType.Lun29C, "Lun29CDefault.xlf" },
            { DeviceType.Lun29CCleanBoot, "Lun29CDefault.xlf" },
            { DeviceType.Lun29Cm2, "Lun29Cm2Default.xlf" },
            { DeviceType.Lun29Cm2CleanBoot, "Lun29Cm2Default.xlf" },
            { DeviceType.LunTK, "LunTKDefault.xlf" },
            { DeviceType.LunTKCleanBoot, "LunTKDefault.xlf" },
            { DeviceType.LunTKm2, "LunTKm2Default.xlf" },
            { DeviceType.LunTKm2CleanBoot, "LunTKm2Default.xlf" },
            { DeviceType.Granat2, "GTPanelDefault.xlf" },
            { DeviceType.Granat2CleanBoot, "GTPanelDefault.xlf" },
            { DeviceType.GTLink, "GTLinkDefault.xlf" },
            { DeviceType.GTLinkCleanBoot, "GTLinkDefault.xlf" },
            { DeviceType.Falcon, "FalconDefault.xlf" },
            { DeviceType.FalconCleanBoot, "FalconDefault.xlf" },
        };

        /// <summary>
        /// Конфигурация по умолчанию для каждого типа прибора
        /// </summary>
        public static readonly Dictionary<DeviceType, string> Configs = CreateConfigs();

        /// <summary>
        /// Built once when the class is first used. The result covers the whole enum, not just the
        /// listed types.
        /// </summary>
        private static Dictionary<DeviceType, string> CreateConfigs()
        {
            var configs = new Dictionary<DeviceType, string>();
            // Enum.GetValues returns every declared value. The indexer assignment replaces an
            // entry instead of throwing like Add if one value appears twice.
            foreach (DeviceType type in Enum.GetValues(typeof(DeviceType)))
            {
                string file;
                // For example, Lun11M3CleanBoot gets "Lun11M3Default.xlf", while a type missing
                // from DefaultConfigs gets string.Empty.
                configs[type] = DefaultConfigs.TryGetValue(type, out file) ? file : string.Empty;
            }
            return configs;
        }
    }
}
