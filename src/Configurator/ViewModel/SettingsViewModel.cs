/*
 * Copies the persisted Settings into editable properties for the settings dialog and writes them
 * back on save. LoadFromSettings must run before SaveToSettings because it records the stored
 * password hash and expert-mode flag that saving relies on. Without it, an empty password field
 * would save a null hash, and an expert mode that is switched on would raise EventParamsExtend as
 * if it had just changed. Saving checks the port before writing anything, replaces the password
 * hash only when a new password was typed, and raises the expert-mode event after the data has
 * been persisted.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows.Input;
using Configurator.CommonViewModel;
using Configurator.Core.Extensions;
using Configurator.Properties;

namespace Configurator.ViewModel
{
    /// <summary>
    /// Settings dialog: remote configuration (control centre computer, port, password), cloud server,
    /// COM port, interface language, version checks, expert mode, quick start.
    /// </summary>
    public class SettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// Salt added to the remote-configuration password before hashing (as MainWindowViewModel.CheckPassword does).
        /// </summary>
        public const string PasswordSalt = "<password-salt>";

        /// <summary>
        /// The parameterless constructor uses Settings.Default; the other constructor accepts any
        /// instance.
        /// </summary>
        private readonly Settings _settings;
        /// <summary>
        /// This is the hash read at load or computed at the last save. It is the only form of the
        /// password that gets written back.
        /// </summary>
        private string _storedPasswordHash;
        /// <summary>
        /// Holds the expert-mode flag as of the last load or save and is used to detect a switch.
        /// </summary>
        private bool _storedModeExpert;

        public SettingsViewModel() : this(Settings.Default)
        {
        }

        public SettingsViewModel(Settings settings) : base(global::Languages.Language.Settings)
        {
            _settings = settings;
        }

        /// <summary>
        /// Raised by "check for a new version now".
        /// </summary>
        public event EventHandler EventCheckVersion;

        /// <summary>
        /// Raised on save when the expert mode was switched.
        /// </summary>
        public event EventHandler EventParamsExtend;

        public string RemoteConfigurationComputer { get; set; }
        public int ControlCenterPort { get; set; }

        /// <summary>
        /// New remote-configuration password; empty keeps the stored one.
        /// </summary>
        public string RemoteConfigurationPassword { get; set; }

        public string CloudServerAddressName { get; set; }
        public string SetComPort { get; set; }
        public string InterfaceLanguage { get; set; }
        public bool CheckVersionConfig { get; set; }
        public bool CheckVersionDevice { get; set; }
        public bool WebPcnModeEnable { get; set; }
        public bool ModeExperChanged { get; set; }
        public bool CheckCloudServer { get; set; }
        public bool CheckQuickStart { get; set; }

        /// <summary>
        /// A fixed list of codes; each read returns a new array.
        /// </summary>
        public IEnumerable<string> Languages => new[] { "RU", "EN", "ES", "FR", "TR", "PL", "LV", "UA" };

        public IEnumerable<string> ComPorts
        {
            get
            {
                try
                {
                    // Any exception while listing ports yields an empty list, so the bound list
                    // shows no ports instead of failing.
                    return SerialPort.GetPortNames();
                }
                catch (Exception)
                {
                    return new string[0];
                }
            }
        }

        /// <summary>
        /// A new command is created on each read; it does nothing when no handler is subscribed.
        /// </summary>
        public ICommand CheckVersionCommand => new RelayCommand(p => EventCheckVersion?.Invoke(this, EventArgs.Empty));

        public void LoadFromSettings()
        {
            RemoteConfigurationComputer = _settings.RemoteConfigurationComputer;
            ControlCenterPort = _settings.ControlCenterPort;
            // The password box starts empty while the stored hash is kept aside, so leaving the
            // box untouched keeps the old password.
            RemoteConfigurationPassword = string.Empty;
            _storedPasswordHash = _settings.RemoteConfigurationPassword;
            CloudServerAddressName = _settings.CloudServerAddressName;
            SetComPort = _settings.SetComPort;
            InterfaceLanguage = _settings.InterfaceLanguage;
            CheckVersionConfig = _settings.CheckVersionConfig;
            CheckVersionDevice = _settings.CheckVersionDevice;
            WebPcnModeEnable = _settings.WebPcnModeEnable;
            ModeExperChanged = _settings.ModeExperChanged;
            _storedModeExpert = ModeExperChanged;
            CheckCloudServer = _settings.CheckCloudServer;
            CheckQuickStart = _settings.CheckQuickStart;
            // These auto-properties raise no notifications of their own, so UpdateBinding is
            // called once after all of them are assigned.
            UpdateBinding(this);
        }

        public void SaveToSettings()
        {
            // Runs before any assignment, so a bad port leaves the settings untouched. For
            // example, 0 and 70000 both throw, while 1 and 65535 pass.
            if (ControlCenterPort <= 0 || ControlCenterPort > 65535)
                throw new ArgumentOutOfRangeException(nameof(ControlCenterPort));

            _settings.RemoteConfigurationComputer = RemoteConfigurationComputer;
            _settings.ControlCenterPort = ControlCenterPort;
            if (!string.IsNullOrEmpty(RemoteConfigurationPassword))
                _storedPasswordHash = (RemoteConfigurationPassword + PasswordSalt).ToMD5Hash();
            // When no new password was typed, the previous hash is written back unchanged.
            _settings.RemoteConfigurationPassword = _storedPasswordHash;
            _settings.CloudServerAddressName = CloudServerAddressName;
            _settings.SetComPort = SetComPort;
            _settings.InterfaceLanguage = InterfaceLanguage;
            _settings.CheckVersionConfig = CheckVersionConfig;
            _settings.CheckVersionDevice = CheckVersionDevice;
            _settings.WebPcnModeEnable = WebPcnModeEnable;
            _settings.ModeExperChanged = ModeExperChanged;
            _settings.CheckCloudServer = CheckCloudServer;
            _settings.CheckQuickStart = CheckQuickStart;
            // A single Save is made after all fields are assigned.
            _settings.Save();

            if (_storedModeExpert != ModeExperChanged)
            {
                _storedModeExpert = ModeExperChanged;
                EventParamsExtend?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
