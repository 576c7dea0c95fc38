/*
 * Edits one numbered remote-configuration entry of a Lun19 configuration for data binding. It
 * reads and writes that entry through the working proxy and compares each value with the same
 * entry in the original proxy. Every property indexes NewRemoteConfigurations with Number - 1,
 * which equals the zero-based index passed to the constructor. Each editable value has a getter
 * and setter on the working copy, an Origin getter on the original, and an IsChanged flag that the
 * setter notifies so the view can mark edited fields. Null strings read back as empty, so the
 * comparisons never call Equals on null.
 */
using System.Collections.Generic;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.ViewModel;
using NorbeRex.Lun19.Resources;

namespace NorbeRex.Lun19.ViewModel
{
    using Model = global::Configurator.Lun19.Model;
    public class RemoteConfigViewModel : DecoratorViewModelBase
    {
        /// <summary>
        /// Zero-based index of the entry, stored as given and exposed as Number, which is one
        /// higher.
        /// </summary>
        private int _number;

        /// <summary>
        /// The working proxy is cast with as, so a model of another type yields null and the member
        /// access that follows throws.
        /// </summary>
        private Model.Lun19ConfigurationProxy ConfigProxy
        {
            get
            {
                return _model as Model.Lun19ConfigurationProxy;
            }
        }

        /// <summary>
        /// Source of the unedited configuration, read only by the Origin getters.
        /// </summary>
        private Model.Lun19ConfigurationProxy ConfigProxyOrig
        {
            get
            {
                return _model.GetOriginalLunConfigurationProxy() as Model.Lun19ConfigurationProxy;
            }
        }

        /// <summary>
        /// Maps the one-based Number to a display name for the channel and is filled once by the
        /// static constructor.
        /// </summary>
        private static Dictionary<int, string> ChannelNumbersDictionary;
        static RemoteConfigViewModel()
        {
            ChannelNumbersDictionary = new Dictionary<int, string>() { { 1, Lun19Strings.SIM1 }, { 2, Lun19Strings.SIM2 }, { 3, Lun19Strings.LAN_WiFi } };
        }

        public RemoteConfigViewModel(BaseLun11ConfigurationProxy model, int number)
            : base(model)
        {
            _number = number;

            // The phone-number properties index CMDNumber[0] and [1], so an entry without an array
            // gets a two-element one here before any getter runs.
            if (ConfigProxy.Configuration.NewRemoteConfigurations[Number - 1].CMDNumber == null)
                ConfigProxy.Configuration.NewRemoteConfigurations[Number - 1].CMDNumber = new Model.DialNumber[2];
        }

        public string ChannelNumber
        {
            get
            {
                string channelNumber = null;
                // TryGetValue leaves null for numbers outside 1 to 3; for example, index 3 gives
                // Number 4 and no name.
                ChannelNumbersDictionary.TryGetValue(Number, out channelNumber);

                return channelNumber;
            }
        }

        public int Number
        {
            get
            {
                // Turns the zero-based index into a one-based one, so index 0 gives 1, and every
                // accessor subtracts 1 again to index the array.
                return _number + 1;
            }
        }

        #region Enabled property

        public bool Enabled
        {
            get
            {
                // Enabled is bit 0 of WorkMode and the other bits are ignored, so WorkMode 0x06
                // reads false and 0x07 reads true.
                return 0x1 == (ConfigProxy.Configuration.NewRemoteConfigurations[Number - 1].WorkMode & 0x1);
            }
            set
            {
                // Setting ORs in bit 0, so 0x06 becomes 0x07, and clearing ANDs with 0xFE, so 0x07
                // becomes 0x06, leaving the other low bits unchanged.
                if (value)
                    ConfigProxy.Configuration.NewRemoteConfigurations[Number - 1].WorkMode |= 0x1;
                else
                    ConfigProxy.Configuration.NewRemoteConfigurations[Number - 1].WorkMode &= 0xFE;

                // Only the change flag is notified, not Enabled itself.
                OnPropertyChanged("IsChangedEnabled");
            }
        }

        public bool IsChangedEnabled
        {
            get
            {
                // True when bit 0 differs between the working and original entries.
                return !Enabled.Equals(OriginEnabled);
            }
        }

        public bool OriginEnabled
        {
            get
            {
                return 0x1 == (ConfigProxyOrig.Configuration.NewRemoteConfigurations[Number - 1].WorkMode & 0x1);
            }
        }

        #endregion

        #region PhoneNumber property

        public string PhoneNumber
        {
            get
            {
                return GetPhoneNumber(Lun19Strings.FirstPhoneNumber);
            }

            set
            {
                ConfigProxy.Configuration.NewRemoteConfigurations[Number - 1].CMDNumber[0].NumberForDial = value;

                OnPropertyChanged("IsChangedPhoneNumber");
            }
        }

        /// <summary>
        /// Reads NumberForDial from the CMDNumber slot given by number and returns empty for null,
        /// so the callers can compare with Equals.
        /// </summary>
        private string GetPhoneNumber(int number)
        {
            string phoneNumber = ConfigProxy.Configuration.NewRemoteConfigurations[Number - 1].CMDNumber[number].NumberForDial;
            return phoneNumber ?? string.Empty;
        }

        public bool IsChangedPhoneNumber
        {
            get
            {
                // Both sides are non-null, so a null value and an empty string count as unchanged.
                return !PhoneNumber.Equals(OriginPhoneNumber);
            }
        }

        public string OriginPhoneNumber
        {
            get
            {
                string phoneNumber = ConfigProxyOrig.Configuration.NewRemoteConfigurations[Number - 1].CMDNumber[0].NumberForDial;
                return phoneNumber ?? string.Empty;
            }
        }
        #endregion

        #region SecondPhoneNumber property

        public string SecondPhoneNumber
        {
            get
            {
                return GetPhoneNumber(Lun19Strings.SecondPhoneNumber);
            }

            set
            {
                ConfigProxy.Configuration.NewRemoteConfigurations[Number - 1].CMDNumber[1].NumberForDial = value;

                OnPropertyChanged("IsChangedSecondPhoneNumber");
            }
        }

        public bool IsChangedSecondPhoneNumber
        {
            get
            {
                return !SecondPhoneNumber.Equals(OriginSecondPhoneNumber);
            }
        }

        public string OriginSecondPhoneNumber
        {
            get
            {
                string phoneNumber = ConfigProxyOrig.Configuration.NewRemoteConfigurations[Number - 1].CMDNumber[1].NumberForDial;
                return phoneNumber ?? string.Empty;
            }
        }
        #endregion

        #region ConfiguratorIP property

        public string ConfiguratorIP
        {
            get
            {
                string configuratorIP = ConfigProxy.Configuration.NewRemoteConfigurations[Number - 1].IP;
                return configuratorIP ?? string.Empty;
            }

            set
            {
                ConfigProxy.Configuration.NewRemoteConfigurations[Number - 1].IP = value;

                OnPropertyChanged("IsChangedConfiguratorIP");
            }
        }
        public bool IsChangedConfiguratorIP
        {
            get
            {
                return !ConfiguratorIP.Equals(OriginConfiguratorIP);
            }
        }
        public string OriginConfiguratorIP
        {
            get
            {
                string configuratorIP = ConfigProxyOrig.Configuration.NewRemoteConfigurations[Number - 1].IP;
                return configuratorIP ?? string.Empty;
            }
        }
        #endregion

        #region ConfiguratorPort property

        /// <summary>
        /// Exposed as int for binding, while the entry stores a ushort.
        /// </summary>
        public int ConfiguratorPort
        {
            get
            {
                return ConfigProxy.Configuration.NewRemoteConfigurations[Number - 1].Port;
            }

            set
            {
                // In the default unchecked context the cast keeps only the low 16 bits, so 65536
                // stores 0 and 65537 stores 1.
                ConfigProxy.Configuration.NewRemoteConfigurations[Number - 1].Port = (ushort)value;

                OnPropertyChanged("IsChangedConfiguratorPort");
            }
        }
        public bool IsChangedConfiguratorPort
        {
            get
            {
                // The ushort original widens to int, so the comparison is numeric.
                return !ConfiguratorPort.Equals(OriginConfiguratorPort);
            }
        }
        public ushort OriginConfiguratorPort
        {
            get
            {
                return ConfigProxyOrig.Configuration.NewRemoteConfigurations[Number - 1].Port;
            }
        }
        #endregion
    }
}
