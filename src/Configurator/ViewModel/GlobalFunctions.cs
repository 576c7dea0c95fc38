using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;

namespace Configurator.ViewModel
{
    public static class GlobalFunctions
    {
        /// <summary>
        /// Folder of the firmware files next to the program.
        /// </summary>
        public static string DirLfu =>
            Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "DevicesLfu");

        /// <summary>
        /// Looks in DevicesLfu for a firmware newer than the connected device's: first the boot loader
        /// ("&lt;Device&gt;boot_*.lfu" with a version above the device's boot version), then the application
        /// ("&lt;Device&gt;_*.lfu" with a version above the device's, built for the device's boot loader).
        /// Returns the firmware to write (one block at its base address), or null when the device is up to date.
        /// </summary>
        public static IList<IConfigurationDto> FunVersionCheck(IDeviceInfo deviceInfo)
        {
            return FunVersionCheck(deviceInfo, DirLfu);
        }

        public static IList<IConfigurationDto> FunVersionCheck(IDeviceInfo deviceInfo, string dirLfu)
        {
            if (deviceInfo == null || !Directory.Exists(dirLfu))
                return null;

            var name = DeviceFileName(deviceInfo);
            var cleanBoot = name.Contains("CleanBoot");
            name = name.Replace("CleanBoot", "");

            var boot = NewestLfu(dirLfu, name + "boot_");
            if (boot.Key != null && boot.Value > deviceInfo.BootParameters.BootVersion)
                return Load(boot.Key, null);

            var app = NewestLfu(dirLfu, name + "_");
            ushort.TryParse(deviceInfo.AppVersion, out var appVersion);
            if (cleanBoot)
                appVersion = 0;
            if (app.Key != null && app.Value > appVersion)
                return Load(app.Key, deviceInfo.BootParameters.ParAppBoot);
            return null;
        }

        /// <summary>
        /// Name of the device in the firmware file names (GTPanel, Falcon, Lun11M...).
        /// </summary>
        private static string DeviceFileName(IDeviceInfo deviceInfo)
        {
            if (deviceInfo.RealAppId > 0)
                return deviceInfo.RealAppId.ToString().Replace('_', '-');
            switch (deviceInfo.AppDeviceId)
            {
                case DeviceType.Granat2: return "GTPanel";
                case DeviceType.Granat2CleanBoot: return "GTPanelCleanBoot";
                default: return deviceInfo.AppDeviceId.ToString();
            }
        }

        private static KeyValuePair<string, int> NewestLfu(string dir, string prefix)
        {
            string file = null;
            var max = -1;
            foreach (var path in Directory.GetFiles(dir, prefix + "*.lfu"))
            {
                try
                {
                    var doc = new XmlDocument();
                    doc.Load(path);
                    var version = int.Parse(doc.DocumentElement.GetAttribute("AppVersion"));
                    if (version > max)
                    {
                        max = version;
                        file = path;
                    }
                }
                catch (Exception)
                {
                    // a broken file is not offered
                }
            }
            return new KeyValuePair<string, int>(file, max);
        }

        private static IList<IConfigurationDto> Load(string file, int? parAppBoot)
        {
            var firmware = new FirmwareProxy();
            if (!firmware.LoadFromFile(file))
                return null;
            if (parAppBoot.HasValue && firmware.BootParameters.ParAppBoot != parAppBoot.Value)
                return null;
            return new List<IConfigurationDto>
            {
                new ConfigurationDto(firmware.ToBuffer(), firmware.BaseAddress, TypeConfigEnum.FirmWare)
            };
        }
    }
}
