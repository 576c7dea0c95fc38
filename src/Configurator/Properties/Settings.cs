/*
 * Exposes the configurator's per-user settings as typed properties over ApplicationSettingsBase.
 * Each getter and setter goes through the base indexer with the property's own name. When no
 * stored value exists, the DefaultSettingValue text is converted to the property type. Callers use
 * the single Default instance.
 */
using System.Configuration;
using System.Diagnostics;

namespace Configurator.Properties
{
    /// <summary>
    /// User settings of the configurator (stored in user.config, defaults in App.config).
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that access from several threads is serialized;
        /// Default always returns this one object.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default => defaultInstance;

        /// <summary>Computer of the control centre for remote configuration.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("127.0.0.1")]
        public string RemoteConfigurationComputer
        {
            // nameof ties the stored key to the property name, so renaming a property leaves
            // earlier saved values unread and its default is used instead.
            get => (string)this[nameof(RemoteConfigurationComputer)];
            // A setter changes only the in-memory value; it reaches user.config only when Save is
            // called on the instance.
            set => this[nameof(RemoteConfigurationComputer)] = value;
        }

        /// <summary>MD5 of the remote-configuration password with its salt; empty: no password set, remote access refused.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string RemoteConfigurationPassword
        {
            get => (string)this[nameof(RemoteConfigurationPassword)];
            set => this[nameof(RemoteConfigurationPassword)] = value;
        }

        /// <summary>
        /// Interface language code, RU by default.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("RU")]
        public string InterfaceLanguage
        {
            get => (string)this[nameof(InterfaceLanguage)];
            set => this[nameof(InterfaceLanguage)] = value;
        }

        /// <summary>
        /// Serial port name, COM1 by default.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("COM1")]
        public string SetComPort
        {
            get => (string)this[nameof(SetComPort)];
            set => this[nameof(SetComPort)] = value;
        }

        /// <summary>Host of the cloud (RabbitMQ) server.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("127.0.0.1")]
        public string CloudServerAddressName
        {
            get => (string)this[nameof(CloudServerAddressName)];
            set => this[nameof(CloudServerAddressName)] = value;
        }

        /// <summary>
        /// The default text "5050" is converted to int by the settings provider.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("5050")]
        public int ControlCenterPort
        {
            get => (int)this[nameof(ControlCenterPort)];
            set => this[nameof(ControlCenterPort)] = value;
        }

        /// <summary>
        /// The window size defaults to 1024 by 768.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("1024")]
        public int WindowWidth
        {
            get => (int)this[nameof(WindowWidth)];
            set => this[nameof(WindowWidth)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("768")]
        public int WindowHeight
        {
            get => (int)this[nameof(WindowHeight)];
            set => this[nameof(WindowHeight)] = value;
        }

        /// <summary>Check for configurator updates at start.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool CheckVersionConfig
        {
            get => (bool)this[nameof(CheckVersionConfig)];
            set => this[nameof(CheckVersionConfig)] = value;
        }

        /// <summary>Check the firmware files in DevicesLfu at start and the device firmware after connect
        /// (off by default: this build ships no firmware files).</summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool CheckVersionDevice
        {
            get => (bool)this[nameof(CheckVersionDevice)];
            set => this[nameof(CheckVersionDevice)] = value;
        }

        /// <summary>
        /// Off by default, as are the other bool flags below.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool WebPcnModeEnable
        {
            get => (bool)this[nameof(WebPcnModeEnable)];
            set => this[nameof(WebPcnModeEnable)] = value;
        }

        /// <summary>Expert mode (extended parameters).</summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ModeExperChanged
        {
            get => (bool)this[nameof(ModeExperChanged)];
            set => this[nameof(ModeExperChanged)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool CheckCloudServer
        {
            get => (bool)this[nameof(CheckCloudServer)];
            set => this[nameof(CheckCloudServer)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool CheckQuickStart
        {
            get => (bool)this[nameof(CheckQuickStart)];
            set => this[nameof(CheckQuickStart)] = value;
        }
    }
}
