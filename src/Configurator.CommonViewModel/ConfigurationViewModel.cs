using System.Collections.Generic;
using System.Linq;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;

namespace Configurator.CommonViewModel
{
    /// <summary>
    /// Workspace of one device configuration (or firmware): the device view models
    /// derive from it and give their configuration proxy, blocks and category pages.
    /// </summary>
    public class ConfigurationViewModel : WorkspaceViewModel
    {
        private DeviceType _id;
        private string _version;
        private int _bootVersion;
        private string _defaultFileName;
        private object _configuration;
        private object _configurationProxy;
        private object _configurationAdditional;
        private object _configurationGroupPasswords;
        private object _template;
        private object _dataTemplateKey;
        private IMonitor _monitor;

        /// <summary>
        /// Selected category page (a HierarchicalCommandViewModel of the device).
        /// </summary>
        protected object _currentCategory;

        public ConfigurationViewModel()
        {
        }

        public ConfigurationViewModel(string displayName) : base(displayName)
        {
        }

        public virtual DeviceType Id
        {
            get { return _id; }
            protected set
            {
                _id = value;
                OnPropertyChanged("Id");
            }
        }

        public virtual string Version
        {
            get { return _version; }
            set
            {
                _version = value;
                OnPropertyChanged("Version");
            }
        }

        public virtual int BootVersion
        {
            get { return _bootVersion; }
            set
            {
                _bootVersion = value;
                OnPropertyChanged("BootVersion");
            }
        }

        /// <summary>
        /// File in Defaults\ with the factory configuration of the device.
        /// </summary>
        public virtual string DefaultFileName
        {
            get { return _defaultFileName; }
            protected set { _defaultFileName = value; }
        }

        /// <summary>
        /// Configuration proxy object (what an .xlf file holds).
        /// </summary>
        public virtual object Configuration
        {
            get { return _configuration; }
            protected set { _configuration = value; }
        }

        /// <summary>
        /// Packed configuration structure written to the device.
        /// </summary>
        public virtual object ConfigurationProxy
        {
            get { return _configurationProxy; }
            protected set { _configurationProxy = value; }
        }

        public virtual object ConfigurationAdditional
        {
            get { return _configurationAdditional; }
            protected set { _configurationAdditional = value; }
        }

        public virtual object ConfigurationGroupPasswords
        {
            get { return _configurationGroupPasswords; }
            protected set { _configurationGroupPasswords = value; }
        }

        /// <summary>
        /// DataTemplate showing the device view model.
        /// </summary>
        public virtual object Template
        {
            get { return _template; }
            protected set { _template = value; }
        }

        public virtual object DataTemplateKey
        {
            get { return _dataTemplateKey; }
            protected set { _dataTemplateKey = value; }
        }

        /// <summary>
        /// Connection (USB HID, RS-232, serial port) the configuration is read and written through.
        /// </summary>
        public IMonitor Monitor
        {
            get { return _monitor; }
            set
            {
                _monitor = value;
                OnPropertyChanged("Monitor");
            }
        }

        /// <summary>
        /// Configuration blocks (buffer, address, type) to write to the device.
        /// </summary>
        public virtual IEnumerable<IConfigurationDto> Configurations()
        {
            return Enumerable.Empty<IConfigurationDto>();
        }

        public virtual void LoadFromConfigurationDto(IEnumerable<IConfigurationDto> configurations)
        {
        }

        public virtual void LoadFromConfigurationDto(IEnumerable<IConfigurationDto> configurations, LocalOperation operation)
        {
            LoadFromConfigurationDto(configurations);
        }

        public virtual void LoadFromKeysConfigurationDto(IEnumerable<IConfigurationDto> configurations)
        {
        }

        public virtual void UpdateCategory(object param)
        {
            _currentCategory = param;
        }
    }
}
