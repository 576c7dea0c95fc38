/*
 * Exposes one Lun29C device configuration to the configurator UI. It wraps a configuration proxy,
 * fills the proxy's missing arrays and forced fields, serializes it into two address-tagged byte
 * buffers and parses such buffers back. The first read of Categories builds a tree of category
 * view models, all sharing the same proxy, and each node's Updated event triggers a depth-first
 * refresh of the whole tree. The control-panel category receives DoChangedCentral as a callback,
 * which enables or disables other categories from the jumper and dial-mode settings. A small base
 * class at the end supplies pack-URI images to per-category view models.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Input;
using Configurator.CommonViewModel;
using Languages;
using NorbeRex.Lun29C.Model;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;
using System.Diagnostics;

namespace NorbeRex.Lun29C.ViewModel
{
    public class Lun29CDeviceViewModel : ConfigurationViewModel
    {

        /// <summary>
        /// Every category view model is built around this proxy; the second constructor replaces it
        /// with the caller's proxy before any category exists.
        /// </summary>
        readonly Lun29CConfigurationProxy _confProxy = new Lun29CConfigurationProxy();
        /// <summary>
        /// Created by reflection in the constructor; stays null on non-Windows platforms or when
        /// PresentationFramework.dll cannot be loaded.
        /// </summary>
        object m_template;
        object m_dtk;

        #region ctor

        const string Lun29CDefaultFileName = "Lun29CDefault.xlf";

        /// <summary>
        /// The setter ignores its value, so the constructor's assignment leaves the constant in
        /// place.
        /// </summary>
        public override string DefaultFileName
        {
            get
            {
                return Lun29CDefaultFileName;
            }
            protected set
            {
            }
        }

        /// <summary>
        /// Reads and writes go straight to the proxy, which the second constructor fills from a
        /// connected device.
        /// </summary>
        public override string Version
        {
            get
            {
                return _confProxy.Version;
            }
            set
            {
                _confProxy.Version = value;
            }
        }

        public override int BootVersion
        {
            get
            {
                return _confProxy.BootVersion;
            }
            set
            {
                _confProxy.BootVersion = value;
            }
        }


        /// <summary>
        /// The getter always returns Lun29C, so a value stored into base.Id through the setter is
        /// never read back here.
        /// </summary>
        public override DeviceType Id
        {
            get
            {
                return DeviceType.Lun29C;
            }
            protected set
            {
                base.Id = value;
            }
        }

        /// <summary>
        /// Returns the whole proxy, while ConfigurationProxy below returns the proxy's inner
        /// Configuration; both setters discard assignments.
        /// </summary>
        public override object Configuration
        {
            get
            {
                return _confProxy;
            }
            protected set
            {
            }
        }

        public override object ConfigurationProxy
        {
            get
            {
                return _confProxy.Configuration;
            }
            protected set
            {
            }
        }

        /// <summary>
        /// This block is serialized second by Configurations and parsed from the second buffer on
        /// load.
        /// </summary>
        public override object ConfigurationAdditional
        {
            get
            {
                return _confProxy.AdditionalConfiguration;
            }
            protected set
            {
            }
        }

        /// <summary>
        /// Filled from the same second buffer as the additional configuration when group passwords
        /// are loaded.
        /// </summary>
        public override object ConfigurationGroupPasswords
        {
            get
            {
                return _confProxy.Lun29CGroupPasswords;
            }
            protected set
            {
            }
        }

        public override object Template
        {
            get { return m_template; }
            protected set { }
        }

        public override object DataTemplateKey
        {
            get { return m_dtk; }
            protected set { }
        }

        public Lun29CDeviceViewModel() : base(Language.Lun29C)
        {
            DefaultFileName = Lun29CDefaultFileName;
            // True only for the Win32 and WinCE platform IDs; the reflection step below runs only
            // then.
            pltId = (Environment.OSVersion.Platform == PlatformID.Win32S) || (Environment.OSVersion.Platform == PlatformID.Win32Windows) || (Environment.OSVersion.Platform == PlatformID.Win32NT) || (Environment.OSVersion.Platform == PlatformID.WinCE);
            if (pltId)
            {
                try
                {
                    // The DLL is looked up in the executing assembly's directory; if loading
                    // fails, the catch below leaves both fields null.
                    string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\" + "PresentationFramework.dll";
                    Assembly a = Assembly.LoadFrom(path);

                    Type[] mytypes = a.GetExportedTypes();
                    foreach (var t in mytypes)
                    {
                        if (t.IsClass)
                        {
                            if (t.FullName == "System.Windows.DataTemplate") m_template = Activator.CreateInstance(t);
                            // The key is created with this view model's type as its constructor
                            // argument.
                            if (t.FullName == "System.Windows.DataTemplateKey") m_dtk = Activator.CreateInstance(t, new object[] { typeof(Lun29CDeviceViewModel) });
                            // Stops scanning once both instances exist.
                            if ((m_template != null) && (m_dtk != null)) break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure is only written to debug output, and construction continues.
                    Debug.Print(ex.Message);
                }
            }

            // The command routes its parameter to UpdateCategory.
            CategoryChangeCommand = new RelayCommand(UpdateCategory);

        }

        private bool pltId;
        #endregion ctor

        /// <summary>
        /// Runs the parameterless constructor first. A null configuration keeps the default proxy
        /// and skips all the normalization below.
        /// </summary>
        public Lun29CDeviceViewModel(Lun29CConfigurationProxy configuration, IConnectedDevice _connectedDevice)
            : this()
        {

            if (configuration == null) return;

            _confProxy = configuration;

            // Each missing array is created with a fixed length, for example two outputs, three
            // zones and 64 user descriptions. Existing arrays are left untouched even if their
            // length differs.
            if (_confProxy.Configuration.Outs == null)
            {
                _confProxy.Configuration.Outs = new OutConfiguration[2];
            }
            if (_confProxy.Configuration.GprsUpdates == null) _confProxy.Configuration.GprsUpdates = new GprsUpdate[2];
            if (_confProxy.Configuration.Zones == null) _confProxy.Configuration.Zones = new ZoneConfiguration[3];
            // Every zone's debounce and return-to-normal debounce are set to 350, overwriting
            // loaded values.
            for (int i = 0; i < _confProxy.Configuration.Zones.Length; i++)
            {
                _confProxy.Configuration.Zones[i].Line.DebounceValue = 350;
                _confProxy.Configuration.Zones[i].Line.ReturnToNormaDebounce = 350;
            }

            // Unlike the other checks, this one replaces an empty array as well as a null one.
            if (_confProxy.Configuration.ChannelPrior == null || _confProxy.Configuration.ChannelPrior.Count() == 0)
            {
                _confProxy.Configuration.ChannelPrior = new byte[3];
            }
            if (_confProxy.Configuration.SmsConfig.Phone_numbers == null) _confProxy.Configuration.SmsConfig.Phone_numbers = new DialNumber[5];
            if (_confProxy.Configuration.SmsConfig.FilterSet == null) _confProxy.Configuration.SmsConfig.FilterSet = new uint[5];
            if (_confProxy.Configuration.SmsConfig.CheckBalansCmd == null) _confProxy.Configuration.SmsConfig.CheckBalansCmd = new DialNumber[2];
            if (_confProxy.Configuration.SmsMessageOuts == null) _confProxy.Configuration.SmsMessageOuts = new TextSmsMessage[2];
            if (_confProxy.Configuration.DescriptionPanelZone == null) _confProxy.Configuration.DescriptionPanelZone = new TextSmsMessage[64];
            if (_confProxy.Configuration.DescriptionMyZone == null) _confProxy.Configuration.DescriptionMyZone = new TextSmsMessage[3];
            if (_confProxy.Configuration.DescriptionPanelGroup == null) _confProxy.Configuration.DescriptionPanelGroup = new TextSmsMessage[8];
            if (_confProxy.Configuration.DescriptionMyGroup == null) _confProxy.Configuration.DescriptionMyGroup = new byte[40];
            if (_confProxy.Configuration.panelName == null) _confProxy.Configuration.panelName = new byte[40];

            // Identity and versions come from the device only when its Status is true; otherwise
            // the proxy keeps its own values.
            if (_connectedDevice.Status == true)
            {
                _confProxy.DeviceId = (int)_connectedDevice.ID;
                _confProxy.Version = _connectedDevice.Version;
                _confProxy.BootVersion = _connectedDevice.BootVersion;
            }


            if (_confProxy.Configuration.SmsMessage == null) _confProxy.Configuration.SmsMessage = new TextSmsMessage[52];
            if (_confProxy.Configuration.DescriptionUser == null) _confProxy.Configuration.DescriptionUser = new TextDescriptionUser[64];
            if (_confProxy.Configuration.mainNumZone == null) _confProxy.Configuration.mainNumZone = new byte[3];
            if (_confProxy.Configuration.PmOnDelayTout == null) _confProxy.Configuration.PmOnDelayTout = new ushort[2];
            if (_confProxy.Configuration.PmOnTout == null) _confProxy.Configuration.PmOnTout = new ushort[2];
            if (_confProxy.Configuration.SIA_acct == null) _confProxy.Configuration.SIA_acct = new char[16];
            if (_confProxy.Configuration.SIA_key == null) _confProxy.Configuration.SIA_key = new byte[16];


            var buffer = _confProxy.Configuration.StructToByteArray();

            // These five fields are forced on every construction whatever the incoming data holds.
            // The Res bytes get the same 255 that ProcessingLoadFromConfiguration enforces on
            // load.
            _confProxy.Configuration.SntpDisable = 0;
            _confProxy.Configuration.TimeSyncEnable = 0;
            _confProxy.Configuration.DialProtocol = 1;
            _confProxy.Configuration.Res00 = 255;
            _confProxy.Configuration.Res01 = 255;
        }

        /// <summary>
        /// Polls Monitor.ReadKey until it returns something other than UInt32.MaxValue. It tries at
        /// most 20 times with a 100 ms sleep after each read, so about two seconds. If every read
        /// returns the sentinel, UInt32.MaxValue is returned.
        /// </summary>
        protected uint DoReadKey()
        {
            uint key = UInt32.MaxValue;

            int count = 0;
            while ((key == UInt32.MaxValue) && (count < 20))
            {
                key = Monitor.ReadKey();
                count += 1;
                Thread.Sleep(100);
            }

            Debug.Print("Monitor.ReadKey: 0x" + key.ToString("X8"));

            return key;
        }

        string DoReadIMEI()
        {
            string imei = Monitor.ReadIMEI(DeviceType.Lun29C);

            return imei;
        }

        /// <summary>
        /// Passed to CentralViewModel as a callback; always returns an empty string and does
        /// nothing until Categories has built the tree. The indexes follow CreateCategories: 1 is
        /// Users, 4 Outputs, 6 SMS texts, and child 3 of category 3 is SMS/Calls. Net effect: with
        /// SJumpers 32 and DialMode 1, all four are disabled. With SJumpers 32 and DialMode 2, the
        /// inner branch re-enables three of them and b2 enables Users. With any other SJumpers, all
        /// four are enabled.
        /// </summary>
        private string DoChangedCentral()
        {
            string result = string.Empty;         
            if (_categories != null)
            {
                bool b1 = _confProxy.Configuration.SJumpers != 32;
                bool b2 = _confProxy.Configuration.SJumpers != 32 || _confProxy.Configuration.DialMode != 1;
                _categories[1].IsEnabled = b2;
                _categories[4].IsEnabled = b1;
                _categories[6].IsEnabled = b1;
                _categories[3].ChildCategories[3].IsEnabled = b1;
                if (!b1)
                {
                    if (_confProxy.Configuration.DialMode == 1)
                    {
                        _categories[3].ChildCategories[3].IsEnabled = false;
                        _categories[4].IsEnabled = false;
                        _categories[6].IsEnabled = false;
                    }
                    else
                    {
                        _categories[3].ChildCategories[3].IsEnabled = true;
                        _categories[4].IsEnabled = true;
                        _categories[6].IsEnabled = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Order matters: ProcessingLoadFromConfiguration reads index 0 into Configuration and
        /// index 1 into AdditionalConfiguration, and LoadFromKeysConfigurationDto reads index 1
        /// into group passwords.
        /// </summary>
        public override IEnumerable<IConfigurationDto> Configurations()
        {
            var dtos = new List<ConfigurationDto>
            {
                new ConfigurationDto(_confProxy.Configuration.StructToByteArray(), 0x08071000, TypeConfigEnum.Configuration),
                new ConfigurationDto(_confProxy.AdditionalConfiguration.StructToByteArray(), 0x08079000, TypeConfigEnum.ConfigurationGroupPasswords)
            };

            return dtos;
        }

        /// <summary>
        /// Parses the buffers, calls Clone on the proxy, then refreshes the current category.
        /// _currentCategory is null until Categories is first read, and in that case UpdateCategory
        /// returns at once.
        /// </summary>
        public override void LoadFromConfigurationDto(IEnumerable<IConfigurationDto> configurations)
        {
            ProcessingLoadFromConfiguration(configurations);

            _confProxy.Clone();

            UpdateCategory(_currentCategory);
        }

        /// <summary>
        /// Needs at least two buffers; with fewer, it throws ArgumentException before changing
        /// anything.
        /// </summary>
        private void ProcessingLoadFromConfiguration(IEnumerable<IConfigurationDto> configurations)
        {
            var dtos = configurations.ToList();
            if (dtos.Count < 2) throw new ArgumentException("Length of configurations must be greater than 2");

            // The configuration is boxed so that ByteArrayToStruct can fill it through ref; the
            // result is then cast back.
            object tmpconfig = _confProxy.Configuration;
            dtos[0].Buffer.ByteArrayToStruct(ref tmpconfig);
            _confProxy.Configuration = (Lun29CConfiguration)tmpconfig;
            Lun29CConfiguration cf2 = _confProxy.Configuration;
            cf2.DialProtocol = 1;
            // When the first byte is 0xFF, defaults are written: mainNumPM becomes 8, 9 and
            // mainNumZone becomes 0xfd, 0xfe, 0xff. Only the listed indexes are written.
            if (cf2.mainNumPM[0] == 0xFF)
            {
                cf2.mainNumPM[0] = 8;
                cf2.mainNumPM[1] = 9;
            }
            if (cf2.mainNumZone[0] == 0xFF)
            {
                cf2.mainNumZone[0] = 0xfd;
                cf2.mainNumZone[1] = 0xfe;
                cf2.mainNumZone[2] = 0xff;
            }

            // Timeouts above 600 are reset to 0; for example 601 becomes 0 while 600 is kept.
            for (int i = 0; i < cf2.PmOnDelayTout.Length; i++)
            {
                if (cf2.PmOnDelayTout[i] > 600) cf2.PmOnDelayTout[i] = 0;
            }

            for (int i = 0; i < cf2.PmOnTout.Length; i++)
            {
                if (cf2.PmOnTout[i] > 600) cf2.PmOnTout[i] = 0;
            }

            if (cf2.Res00 != 0xFF) cf2.Res00 = 0xFF;
            if (cf2.Res01 != 0xFF) cf2.Res01 = 0xFF;

            object tmpadd = _confProxy.AdditionalConfiguration;
            dtos[1].Buffer.ByteArrayToStruct(ref tmpadd);
            _confProxy.AdditionalConfiguration = (AdditionalLun29CConfiguration)tmpadd;

            // Uses the list field, which exists only after CreateCategories has run.
            if (categories != null) categories[0].IsSelected = true;
        }

        /// <summary>
        /// For any operation other than LoadGroupPasswords, the full load runs (parse, Clone,
        /// refresh), then Clone is called again and the buffers are parsed a second time. For
        /// LoadGroupPasswords, only Clone and the group-password parse run. Either way, the current
        /// category is refreshed at the end.
        /// </summary>
        public override void LoadFromConfigurationDto(IEnumerable<IConfigurationDto> configurations, LocalOperation operation)
        {
            if (operation != LocalOperation.LoadGroupPasswords) LoadFromConfigurationDto(configurations);

            _confProxy.Clone();

            if (operation != LocalOperation.LoadGroupPasswords) ProcessingLoadFromConfiguration(configurations);
            else LoadFromKeysConfigurationDto(configurations);

            UpdateCategory(_currentCategory);
        }

        /// <summary>
        /// There is no count check here: the list needs at least two entries, or indexing dtos[1]
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public override void LoadFromKeysConfigurationDto(IEnumerable<IConfigurationDto> configurations)
        {
            var dtos = configurations.ToList();

            object tmpconfig = _confProxy.Lun29CGroupPasswords;
            dtos[1].Buffer.ByteArrayToStruct(ref tmpconfig);
            _confProxy.Lun29CGroupPasswords = (AdditionalLun29CConfiguration)tmpconfig;

            UpdateCategory(_currentCategory);
        }

        #region Categories

        /// <summary>
        /// _categories wraps the same list that CreateCategories stores in categories, so changes
        /// to nodes through either field are shared.
        /// </summary>
        ReadOnlyCollection<HierarchicalCommandViewModel> _categories;
        List<HierarchicalCommandViewModel> categories;

        public ReadOnlyCollection<HierarchicalCommandViewModel> Categories
        {
            get
            {
                // Built once. Building also subscribes every node at any depth to CategoryUpdated
                // and makes the first top-level category current.
                if (_categories == null)
                {
                    _categories = new ReadOnlyCollection<HierarchicalCommandViewModel>(CreateCategories());
                    SubscribeToUpdate(_categories);
                    _currentCategory = _categories[0];
                }

                return _categories;
            }
        }

        /// <summary>
        /// Recurses into ChildCategories; a null child list ends that branch.
        /// </summary>
        void SubscribeToUpdate(IEnumerable<HierarchicalCommandViewModel> categories)
        {
            if (categories == null) return;

            foreach (var category in categories)
            {
                category.Updated += CategoryUpdated;
                SubscribeToUpdate(category.ChildCategories);
            }
        }

        /// <summary>
        /// Any node's Updated event refreshes the entire tree, not just the sender.
        /// </summary>
        void CategoryUpdated(object sender, EventArgs e)
        {
            UpdateHierarchicalCategories(_categories);
        }

        /// <summary>
        /// The top-level order fixes the indexes used by DoChangedCentral: 0 ControlPanel, 1 Users,
        /// 2 Zones, 3 CCP (children: SIM 1, SIM 2, Lan/WiFi, SMS/Calls), 4 Outputs, 5 RemoteUpdate,
        /// 6 SmsText, 7 Additionally.
        /// </summary>
        protected virtual List<HierarchicalCommandViewModel> CreateCategories()
        {
            categories = new List<HierarchicalCommandViewModel>
            {
                new HierarchicalCommandViewModel(Language.ControlPanel, new CentralViewModel(_confProxy,new Func<string>(DoChangedCentral))),
                new HierarchicalCommandViewModel(Language.Users, new PasswordsViewModel(_confProxy)),
                new HierarchicalCommandViewModel(Language.Zones, new ZonesViewModel (_confProxy)),
                new HierarchicalCommandViewModel(Language.CCP, new PcnViewModel(_confProxy,DoReadIMEI),new List<HierarchicalCommandViewModel>{new HierarchicalCommandViewModel(Language.SIMCard1, new SimViewModel(_confProxy,0),new List<HierarchicalCommandViewModel>
                {
                    new HierarchicalCommandViewModel(Language.GPRSChannel, new GprsViewModel(_confProxy,0,Operators)),
                },true), new HierarchicalCommandViewModel(Language.SIMCard2, new SimViewModel(_confProxy,1),new List<HierarchicalCommandViewModel>
                {
                    new HierarchicalCommandViewModel(Language.GPRSChannel, new GprsViewModel(_confProxy,1,Operators)),
                },true),
                 new HierarchicalCommandViewModel("Lan/WiFi", new WifiViewModel(_confProxy,1,Operators))
                 ,new HierarchicalCommandViewModel("SMS/"+Language.Calls , new SmssViewModel (_confProxy))
                },true),
                new HierarchicalCommandViewModel(Language.Outputs, new OutsViewModel (_confProxy)),
                new HierarchicalCommandViewModel(Language.RemoteUpdate, new FtpSettingsViewModel (_confProxy)),
                new HierarchicalCommandViewModel(Language.SmsText, new TextsSmsViewModel(_confProxy)),
                new HierarchicalCommandViewModel(Language.Additionally, new AdditionalViewModel(_confProxy))
            };

            // The first category starts selected, and every node down to the third level starts
            // enabled until DoChangedCentral disables some.
            categories[0].IsSelected = true;
            for (int i = 0; i < categories.Count; i++)
            {
                categories[i].IsEnabled = true;
                if (categories[i].ChildCategories != null)
                {
                    for (int j = 0; j < categories[i].ChildCategories.Count; j++)
                    {
                        categories[i].ChildCategories[j].IsEnabled = true;
                        if (categories[i].ChildCategories[j].ChildCategories != null)
                        {
                            for (int k = 0; k < categories[i].ChildCategories[j].ChildCategories.Count; k++)
                            {
                                categories[i].ChildCategories[j].ChildCategories[k].IsEnabled = true;

                            }
                        }
                    }
                }
            }

            return categories;
        }

        public ICommand CategoryChangeCommand { get; set; }

        /// <summary>
        /// Parameters that are not a HierarchicalCommandViewModel are ignored. Reading Categories
        /// here builds the tree if it does not exist yet.
        /// </summary>
        public override void UpdateCategory(object param)
        {
            var model = param as HierarchicalCommandViewModel;
            if (model == null) return;

            _currentCategory = model;

            DecoratorViewModelBase decorVm = model.CategoryViewModel as DecoratorViewModelBase;
            if (decorVm != null) decorVm.Update();

            UpdateHierarchicalCategories(Categories);
        }

        /// <summary>
        /// Depth-first: each node's Update runs before its children's, and null entries are
        /// skipped.
        /// </summary>
        private void UpdateHierarchicalCategories(IEnumerable<HierarchicalCommandViewModel> list)
        {
            if (list == null) return;

            var actualModels = list.Where(model => model != null);

            foreach (var category in actualModels)
            {
                category.Update();
                UpdateHierarchicalCategories(category.ChildCategories);
            }
        }

        #endregion
    }

    /// <summary>
    /// Base for per-category view models; it passes the proxy on to DecoratorViewModelBase.
    /// </summary>
    public class Lun29CViewModelBase : DecoratorViewModelBase
    {
        protected const string CommonImagePath = "pack://application:,,,/Configurator.Lun11;component/images/";
        protected string ImagePath { get; set; }

        /// <summary>
        /// A new BitmapImage is created on each read from the common pack URI plus ImagePath. An
        /// empty or null ImagePath gives null.
        /// </summary>
        public override object Image
        {
            get
            {
                if (string.IsNullOrEmpty(ImagePath)) return null;
                var image = new System.Windows.Media.Imaging.BitmapImage(new Uri(CommonImagePath + ImagePath));
                return image;
            }
        }

        protected Lun29CViewModelBase() : base() { }

        protected Lun29CViewModelBase(BaseLun29CConfigurationProxy model) : base(model) { }
    }
}
