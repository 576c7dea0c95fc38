namespace NorbeRex.LunTK.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media.Animation;

    using global::Configurator.CommonViewModel;
    using Languages;
    using Microsoft.Win32;

    using SharedResources;
    using SharedResources.Enums;
    using SharedResources.Interfaces;

    using Model;
    using NorbeRex.Lun27C.ViewModel;

    public class LunTKDeviceViewModel : ConfigurationViewModel
    {        
        private readonly LunTKConfigurationProxy _confProxy = new LunTKConfigurationProxy();

        private object _mtemplate;
        private object _mDdtk;
#if DEBUG
        const string LunTKDefaultFileName = "LunTKDefault.xlf";
#else
        const string LunTKDefaultFileName = "LunTKDefault.xlf";
#endif

        bool pltId;

        public override string DefaultFileName
        {
            get
            {
                return LunTKDefaultFileName;
            }
        }

        public LunTKDeviceViewModel()
            : base(Language.LunTK)
        {
            DefaultFileName = LunTKDefaultFileName;

            switch (System.Environment.OSVersion.Platform)
            {
                case PlatformID.Win32NT: pltId = true; break;
                case PlatformID.Win32S: pltId = true; break;
                case PlatformID.Win32Windows: pltId = true; break;
                case PlatformID.WinCE: pltId = true; break;
                default: pltId = false; break;
            }

            if (pltId)
            {
                try
                {
                    var lfn = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\PresentationFramework.dll";

                    var asm = Assembly.LoadFrom(lfn);
                    var types = asm.GetExportedTypes();

                    foreach (var item in types)
                    {
                        if (item.IsClass)
                        {
                            if (item.FullName == "System.Windows.DataTemplate") _mtemplate = Activator.CreateInstance(item);
                            if (item.FullName == "System.Windows.DataTemplateKey") _mDdtk = Activator.CreateInstance(item, typeof(LunTKDeviceViewModel));

                            if (_mtemplate != null && _mDdtk != null)
                            {
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Debug.Print(ex.Message);
                }
            }

            CategoryChangeCommand = new RelayCommand(UpdateCategory);
        }

        public LunTKDeviceViewModel(LunTKConfigurationProxy configuration, IConnectedDevice connectedDevice)
            : this()
        {
            if (null == configuration) return;

            _confProxy = configuration;
            #region Checking configuration

            if (null == _confProxy.Configuration.GprsUpdates)
                _confProxy.Configuration.GprsUpdates = new GprsUpdate[2];

            if (null == _confProxy.Configuration.ChannelTout || _confProxy.Configuration.ChannelTout.Count() == 0)
            {
                _confProxy.Configuration.ChannelTout = new uint[3];
            }

            if (null == _confProxy.Configuration.ChannelPrior || _confProxy.Configuration.ChannelPrior.Count() == 0)
            {
                _confProxy.Configuration.ChannelPrior = new byte[3];
            }

            if (null == _confProxy.Configuration.SmsConfig.Phone_numbers)
                _confProxy.Configuration.SmsConfig.Phone_numbers = new DialNumber[5];


            if (null == _confProxy.Configuration.SmsConfig.FilterSet)
                _confProxy.Configuration.SmsConfig.FilterSet = new uint[5];

            if (null == _confProxy.Configuration.SmsConfig.CheckBalansCmd)
                _confProxy.Configuration.SmsConfig.CheckBalansCmd = new DialNumber[2];


            #endregion

            if (!connectedDevice.Status.HasValue || connectedDevice.Status.Value)
            {
                _confProxy.DeviceId = (int)connectedDevice.ID;
                _confProxy.Version = connectedDevice.Version;
                _confProxy.BootVersion = connectedDevice.BootVersion;
            }

            if (null == _confProxy.Configuration.SendTestWhenSessionStarted)
            {
                _confProxy.Configuration.SendTestWhenSessionStarted = new byte[2];
            }

            _confProxy.Configuration.Res00 = 0;

        }

        #region ConfigurationViewModel overrides

        public override string Version
        {
            get { return _confProxy.Version; }
            set { _confProxy.Version = value; }
        }

        public override int BootVersion
        {
            get { return _confProxy.BootVersion; }
            set { _confProxy.BootVersion = value; }
        }

        public override DeviceType Id
        {
            get { return DeviceType.LunTK; }
            protected set { base.Id = value; }
        }

        public override object Configuration
        {
            get { return _confProxy; }
            protected set { /* Do nothing*/ }
        }

        public override object ConfigurationProxy
        {
            get { return _confProxy.Configuration; }
            protected set { /* Do nothing*/ }
        }

        public override object ConfigurationAdditional
        {
            get { return _confProxy.Configuration; }
            protected set { /* Do nothing*/ }
        }

        public override object ConfigurationGroupPasswords
        {
            get { return _confProxy.Configuration; }
            protected set { /* Do nothing*/ }
        }

        public override object Template
        {
            get { return _mtemplate; }
            protected set { /* Do nothing*/ }
        }

        public override object DataTemplateKey
        {
            get { return _mDdtk; }
            protected set { /* Do nothing*/ }
        }

        public override IEnumerable<IConfigurationDto> Configurations()
        {
            var result = new List<ConfigurationDto>
                             {
                                 new ConfigurationDto(
                                     _confProxy.Configuration.StructToByteArray(),
                                     0x08004000,
                                     TypeConfigEnum.Configuration)};

            return result;
        }

        public override void LoadFromConfigurationDto(IEnumerable<IConfigurationDto> configurations)
        {
            ProcessingLoadFromConfiguration(configurations);
            _confProxy.Clone();

            UpdateCategory(_currentCategory);
        }

        void ProcessingLoadFromConfiguration(IEnumerable<IConfigurationDto> configurations)
        {
            var configs = configurations.ToList();

            object lunTkConfiguration = _confProxy.Configuration;

            configs[0].Buffer.ByteArrayToStruct(ref lunTkConfiguration);

            var texts = _confProxy.Configuration.SmsMessage;

            #region Restoring empty outgoing message texts

            _confProxy.Configuration = (LunTKConfiguration)lunTkConfiguration;
            var main = _confProxy.Configuration;
            for (var i = 0; i < 22; i++)
            {
                var chars = Encoding.BigEndianUnicode.GetChars(main.SmsMessage[i].txt);
                if (chars[0] == 0 && chars[1] == 0)
                {
                    Array.Copy(texts[i].txt, 0,
                               main.SmsMessage[i].txt, 0, 40);
                }
            }

            if (main.InternalCid < 100 || main.InternalCid > 999) main.InternalCid = 133;
            if (main.ExternalCid < 100 || main.ExternalCid > 999) main.ExternalCid = 133;
            if (main.Res00 != 0) main.Res00 = 0;

            #endregion
        }

        public override void LoadFromConfigurationDto(IEnumerable<IConfigurationDto> configurations, LocalOperation operation)
        {
            if (operation != LocalOperation.ReadData)
                LoadFromConfigurationDto(configurations);
            _confProxy.Clone();
            ProcessingLoadFromConfiguration(configurations);
            UpdateCategory(_currentCategory);
        }

        public override void LoadFromKeysConfigurationDto(IEnumerable<IConfigurationDto> configurations)
        {
            UpdateHierarchicalCategories(Categories);
        }

        #endregion

        #region Categories

        ReadOnlyCollection<HierarchicalCommandViewModel> _categories;

        /// <summary>
        /// Gets a read-only list of categories
        /// </summary>
        public ReadOnlyCollection<HierarchicalCommandViewModel> Categories
        {
            get
            {
                if (_categories == null)
                {
                    _categories =
                        new ReadOnlyCollection<HierarchicalCommandViewModel>(
                            CreateCategories());
                    SubscribeToUpdate(_categories);
                    _currentCategory = _categories[0];
                }
                return _categories;
            }
        }

        void SubscribeToUpdate(IEnumerable<HierarchicalCommandViewModel> categories)
        {
            if (categories == null) return;
            foreach (var category in categories)
            {
                category.Updated += CategoryUpdated;
                SubscribeToUpdate(category.ChildCategories);
            }
        }

        void CategoryUpdated(object sender, EventArgs e)
        {
            UpdateHierarchicalCategories(_categories);
        }

        /// <summary>
        /// Reading function Device key
        /// </summary>
        /// <returns></returns>
        uint DoReadKey()
        {
            var key = uint.MaxValue;

            return key;
        }

        /// <summary>
        /// Read IMEI
        /// </summary>
        /// <returns></returns>
        string DoReadIMEI()
        {
            var strIMEI = Monitor.ReadIMEI(DeviceType.LunTK);
            return strIMEI;
        }



        /// <summary>
        /// Create categories hierarchical conjunction, using VOs
        /// </summary>
        /// <returns></returns>
        List<HierarchicalCommandViewModel> CreateCategories()
        {
            var categories = new List<HierarchicalCommandViewModel>
                            {
                                #region Setting PCN

                                    new HierarchicalCommandViewModel(
                                        Language.CCP,
                                        new PcnViewModel(_confProxy, DoReadIMEI),
                                        new List<HierarchicalCommandViewModel>
                                        {
                                            #region Setting SIM1

                                            new HierarchicalCommandViewModel(
                                                Language.SIMCard1,
                                                new SimViewModel(_confProxy, 0),
                                                new List<HierarchicalCommandViewModel>
                                                {
                                                    new HierarchicalCommandViewModel(
                                                        Language.GPRSChannel,
                                                        new GprsViewModel(_confProxy, 0, Operators)),

                                                    new HierarchicalCommandViewModel(
                                                        Language.VoiceChannel,
                                                        new VoiceViewModel(_confProxy, 0, Operators))
                                                },
                                                true),

                                            #endregion SIM1

                                            #region Setting SIM2

                                            new HierarchicalCommandViewModel(
                                                Language.SIMCard2,
                                                new SimViewModel(_confProxy, 1),
                                                new List<HierarchicalCommandViewModel>
                                                {
                                                    new HierarchicalCommandViewModel(
                                                        Language.GPRSChannel,
                                                        new GprsViewModel(_confProxy, 1, Operators)),

                                                    new HierarchicalCommandViewModel(
                                                        Language.VoiceChannel,
                                                        new VoiceViewModel(_confProxy, 1, Operators))

                                                },
                                                true),

                                            #endregion SIM2

                                            #region Setting SMS/Calls

                                            new HierarchicalCommandViewModel(
                                                "SMS/" + Language.Calls,
                                                new SmssViewModel(_confProxy))

                                            #endregion SMS/Calls
                                        },
                                        true),

                                #endregion PCN

                                #region Setting Udate GPRS
                                
                                    new HierarchicalCommandViewModel(
                                        Language.RemoteUpdate,
                                        new FtpSettingsViewModel(_confProxy)),

                                #endregion Udate GPRS

                                #region Setting Text SMS
                                    
                                    new HierarchicalCommandViewModel(
                                        Language.SmsText,
                                        new TextsSmsViewModel(_confProxy)),

                                #endregion Text SMS

                                #region Setting Additional
                                    
                                    new HierarchicalCommandViewModel(
                                        Language.Additionally,
                                        new AdditionalViewModel(_confProxy)),

                                #endregion Additional
                            };

            categories[0].IsSelected = true;

            return categories;
        }

        public override void UpdateCategory(object param)
        {
            var model = param as HierarchicalCommandViewModel;
            if (model == null) return;

            _currentCategory = model;

            var decorVm = model.CategoryViewModel as DecoratorViewModelBase;

            if (decorVm != null) decorVm.Update();

            UpdateHierarchicalCategories(Categories);
        }

        void UpdateHierarchicalCategories(IEnumerable<HierarchicalCommandViewModel> list)
        {
            if (list == null) return;
            foreach (var category in list.Where(model => model != null))
            {
                category.Update();
                UpdateHierarchicalCategories(category.ChildCategories);
            }
        }

        #endregion Categories

        #region Interactivity

        public ICommand CategoryChangeCommand { get; set; }

        #endregion Interactivity


    }
}
