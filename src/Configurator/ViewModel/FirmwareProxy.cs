using System.Collections.Generic;
using LfuLibrary;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;

namespace Configurator.ViewModel
{
    /// <summary>
    /// Firmware file (.lfu XML or compressed .bin) opened in the configurator, as a device body that
    /// FirmwareViewModel shows and the USB/RS-232 writers write; the file work is LfuLibrary.LfuFirmware's.
    /// </summary>
    public class FirmwareProxy : IDeviceBody
    {
        private readonly LfuFirmware _firmware;

        public FirmwareProxy() : this(new LfuFirmware())
        {
        }

        public FirmwareProxy(LfuFirmware firmware)
        {
            _firmware = firmware;
        }

        /// <summary>
        /// File the firmware was loaded from (empty for a firmware not loaded from a file).
        /// </summary>
        public string FileName { get; private set; } = string.Empty;

        public bool LoadFromFile(string fileName)
        {
            var result = _firmware.LoadFromFile(fileName);
            if (result)
                FileName = fileName;
            return result;
        }

        public void SaveToFile(string fileName)
        {
            _firmware.SaveToFile(fileName);
        }

        public DeviceType AppDeviceId => _firmware.AppDeviceId;

        public string AppVersion => _firmware.AppVersion;

        public int AppConfigurator => _firmware.AppConfigurator;

        public DeviceHeader BootParameters => _firmware.DeviceHeader;

        /// <summary>
        /// A firmware file carries the application id it is built for.
        /// </summary>
        public DeviceType RealAppId => _firmware.AppDeviceId;

        /// <summary>
        /// Boot loader the firmware is built for.
        /// </summary>
        public DeviceType RealBootId => (DeviceType)_firmware.DeviceHeader.BootId;

        public int BaseAddress => _firmware.BaseAddress;

        public Dictionary<string, string> InformalDataDictionary =>
            _firmware.InformalDataDictionary ?? new Dictionary<string, string>();

        public byte[] ToBuffer()
        {
            return _firmware.Firmware;
        }

        public void FromBuffer(byte[] buffer)
        {
            _firmware.LoadFromBuffer(buffer);
        }
    }
}
