/*
 * Presents one device's firmware information and exposes its memory image as a configuration. The
 * constructor builds a table of labeled boot parameters, Configurations packs the device buffer
 * into a single DTO at the base address, and LoadFromConfigurationDto writes a DTO's buffer back
 * into the same device object. The version and type properties read straight from the device, so
 * they reflect its current state rather than a copy taken at construction.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;
using Configurator.CommonViewModel;

namespace Configurator.ViewModel
{
    public class FirmwareViewModel : ConfigurationViewModel
    {
        private readonly IDeviceBody _dev;
        private readonly int _baseAddress;
        private readonly Dictionary<string, object> _bootParams;

        public FirmwareViewModel(IDeviceBody dev, int baseAddress)
            : base(string.Empty)
        {
            _dev = dev;
            _baseAddress = baseAddress;

            // M16 and MSP devices take their table from InformalDataDictionary. Every other type
            // gets a fixed set of ten entries from BootParameters.
            if (_dev.AppDeviceId != DeviceType.METERTYPE_M16 && _dev.AppDeviceId !=DeviceType.METERTYPE_MSP)
            {
                // The keys are localized labels, some with a suffix such as " (DevID)". The
                // collection initializer calls Add, so two labels that translate to the same text
                // would throw ArgumentException.
                _bootParams = new Dictionary<string, object>
                {
                { Languages.Language.ProcType, dev.BootParameters.Processor},
                { Languages.Language.DeviceType+" (DevID)", dev.BootParameters.DeviceId},
                { Languages.Language.BootId+" (BootID)", dev.BootParameters.BootId},
                { Languages.Language.BootVersionLong+" (BootVer)", dev.BootParameters.BootVersion},
                { Languages.Language.FileVersion+" SecF.a", dev.BootParameters.VerSecF},
                { Languages.Language.PCBId, dev.BootParameters.Name},
                { Languages.Language.RevPCB, dev.BootParameters.Revision},
                { Languages.Language.MountingOption+" (mod)", dev.BootParameters.Modification},
                { Languages.Language.EncryptionKeyId, dev.BootParameters.KeyId},
                { Languages.Language.CompatibilitySetting, dev.BootParameters.ParAppBoot}
                };
            }
            else
            {
                _bootParams = new Dictionary<string, object>();
                foreach (KeyValuePair<string,string> kv in _dev.InformalDataDictionary)
                {
                    _bootParams.Add(kv.Key, kv.Value);
                }
            }
        }

        public override IEnumerable<IConfigurationDto> Configurations()
        {
            // The whole device buffer goes out as one OPERATIVE entry addressed at _baseAddress.
            return new List<IConfigurationDto>
                        {
                            new ConfigurationDto(_dev.ToBuffer(), _baseAddress, TypeConfigEnum.OPERATIVE)
                        };
        }

        public override object Configuration
        {
            get { return _dev;  }
            protected set { throw new System.NotImplementedException(); }
        }

        public override object ConfigurationProxy { get; protected set; }

        public override object ConfigurationAdditional
        {
            get { return null; }
            protected set { }
        }

        public override object ConfigurationGroupPasswords
        {
            get { return null; }
            protected set { }
        }

        public override void UpdateCategory(object param)
        {
            throw new System.NotImplementedException();
        }
        
        public override void LoadFromConfigurationDto(IEnumerable<IConfigurationDto> configurations)
        {
            var list = configurations.ToList();
            // Only the first DTO is applied. An empty sequence throws ArgumentException, and extra
            // entries are ignored.
            if (list.Count < 1)
                throw new System.ArgumentException("Length of configurations must be more than 0");

            _dev.FromBuffer(list[0].Buffer);
        }

        /// <summary>
        /// The operation argument is ignored, so this overload behaves exactly like the one above.
        /// </summary>
        public override void LoadFromConfigurationDto(IEnumerable<IConfigurationDto> configurations, LocalOperation operation)
        {
            LoadFromConfigurationDto(configurations);
        }

        public override void LoadFromKeysConfigurationDto(IEnumerable<IConfigurationDto> configurations)
        {
            throw new System.NotImplementedException();
        }

        public Dictionary<string, object> BootParameters {  get { return _bootParams; } }

        public DeviceType AppDeviceId { get { return _dev.AppDeviceId; } }

        public string AppVersion { get { return _dev.AppVersion; } }

        public override string Version
        {
            get { return _dev.AppVersion; }
        }

        public override int BootVersion
        {
            get { return _dev.BootParameters.BootVersion; }
        }

        public override DeviceType Id
        {
            // The numeric DeviceId from the boot parameters is cast directly. A value with no
            // matching DeviceType member still yields that number as the enum value.
            get { return (DeviceType)_dev.BootParameters.DeviceId; }
        }
    }
}
