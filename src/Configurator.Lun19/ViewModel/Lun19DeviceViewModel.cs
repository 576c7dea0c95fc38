/*
 * Presents one Lun19 device configuration to the configurator UI. A single Lun19ConfigurationProxy
 * holds the main, additional and user (key) structures, and every category view model built in
 * CreateCategories gets that same proxy, so edits on any page act on shared data. The constructor
 * that takes a proxy first fills null arrays with fixed-size defaults. Configurations serializes
 * the main and additional structures into two DTOs, and the load methods read DTOs back into the
 * proxy, normalize radio sensor settings and refresh the current category. A category refresh
 * walks the whole category tree recursively and calls Update on each node.
 */
namespace NorbeRex.Lun19.ViewModel
{
    using global::Configurator.CommonViewModel;
    using NorbeRex.Lun11.ViewModel;
    using NorbeRex.Lun19.Model;
    using Configurator.Lun19.Model;
    using global::Configurator.Lun19.Model;
    using global::Configurator.Lun19.Model.Consts;
    using NorbeRex.Lun11.Model;
    using SharedResources;
    using SharedResources.Enums;
    using SharedResources.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using Languages = Languages.Language;
    using GroupConfiguration = global::Configurator.Lun19.Model.GroupConfiguration;
    using SimConfiguration = global::Configurator.Lun19.Model.SimConfiguration;
    using SocketConfiguration = global::Configurator.Lun19.Model.SocketConfiguration;
    using ZoneConfiguration = global::Configurator.Lun19.Model.ZoneConfiguration;

    public class Lun19DeviceViewModel : ConfigurationViewModel
    {
        /// <summary>
        /// Proxy shared by every category view model. The parameterized constructor may replace
        /// this default instance, which is allowed for a readonly field only inside a constructor.
        /// </summary>
        private readonly global::Configurator.Lun19.Model.Lun19ConfigurationProxy _confProxy = new global::Configurator.Lun19.Model.Lun19ConfigurationProxy();

        private const string Lun19DefaultFileName = "Lun19Default.xlf";

        /// <summary>
        /// Built lazily by the Categories getter and stays null until first read, so any path that
        /// reads Categories, including UpdateCategory, can trigger its creation.
        /// </summary>
        private ReadOnlyCollection<HierarchicalCommandViewModel> _categories;

        public override string DefaultFileName => Lun19DefaultFileName;

        /// <summary>
        /// Reads come from the proxy, whose Version the device constructor may set from the
        /// connected device. Writes are passed to the base property and do not change what this
        /// getter returns.
        /// </summary>
        public override string Version
        {
            get { return _confProxy.Version; }
            set { base.Version = value; }
        }

        public override int BootVersion
        {
            get { return _confProxy.BootVersion; }
            set { base.BootVersion = value; }
        }

        /// <summary>
        /// Always reports Lun19; the setter only forwards to the base class.
        /// </summary>
        public override DeviceType Id
        {
            get { return DeviceType.Lun19; }
            protected set { base.Id = value; }
        }

        /// <summary>
        /// Returns the whole proxy object, while ConfigurationProxy below returns only its main
        /// structure. Assigned values are ignored.
        /// </summary>
        public override object Configuration
        {
            get { return _confProxy; }
            protected set { return; }
        }

        /// <summary>
        /// Returns the proxy's main configuration structure, the same object that Configurations
        /// serializes as MainConfig.
        /// </summary>
        public override object ConfigurationProxy
        {
            get { return _confProxy.Configuration; }
            protected set { return; }
        }

        public override object ConfigurationAdditional
        {
            get { return _confProxy.AdditionalConfiguration; }
            protected set { return; }
        }

        public override object ConfigurationGroupPasswords
        {
            get { return _confProxy.Lun19UserConfig; }
            protected set { return; }
        }


        /// <summary>
        /// Created once in the default constructor. It maps this view model type to Lun19MainView,
        /// so WPF renders this view model with that view.
        /// </summary>
        private readonly DataTemplate m_template;
        public override object Template
        {
            get { return m_template; }
            protected set { return; }
        }
        private readonly DataTemplateKey m_dtk;
        public override object DataTemplateKey
        {
            get { return m_dtk; }
            protected set { return; }
        }

        public ICommand CategoryChangeCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Every instance, including those built through the parameterized constructor, passes
        /// through here. This sets the template, its key and the command that routes category
        /// selection to UpdateCategory.
        /// </summary>
        public Lun19DeviceViewModel()
            : base(Languages.Lun19)
        {
            m_template = new DataTemplate { DataType = typeof(Lun19DeviceViewModel), VisualTree = new FrameworkElementFactory(typeof(Lun19.View.Lun19MainView)) };
            m_dtk = new DataTemplateKey(typeof(Lun19DeviceViewModel));
            CategoryChangeCommand = new RelayCommand(UpdateCategory);
        }

        /// <summary>
        /// Shared with the schedule and users pages, and its update flag is set to 1 after each
        /// configuration load.
        /// </summary>
        private VariablesGglobal _varG = new VariablesGglobal();
        /// <summary>
        /// Chains to the default constructor first so the template and command exist even when
        /// configuration is null. It then fills every null array in the proxy so each slot exists
        /// before the category pages are created.
        /// </summary>
        public Lun19DeviceViewModel(global::Configurator.Lun19.Model.Lun19ConfigurationProxy configuration, IConnectedDevice _connectedDevice)
            : this()
        {
            // Returns before assigning, so the default proxy from the field initializer stays in
            // use.
            if (configuration is null) return;
            _confProxy = configuration;
            // ! костыль на первичную инициализацию конфигурации в конфигураторе
            //Для нового устройства
            if (_confProxy.Configuration.Groups is null)
            {
                // Groups and zones are sized from Lun19Consts, so all slots up to the maximum
                // exist in a new configuration.
                _confProxy.Configuration.Groups = new GroupConfiguration[Lun19Consts.MaxGroups];
            }
            if (_confProxy.Configuration.Zones is null)
            {
                _confProxy.Configuration.Zones = new ZoneConfiguration[Lun19Consts.MaxZones];
            }
            if (_confProxy.Configuration.ArcConfiguration.PanelId is null)
            {
                _confProxy.Configuration.ArcConfiguration.PanelId = new byte[4];
            }
            if (_confProxy.Configuration.ArcConfiguration.ritmPass is null)
            {
                _confProxy.Configuration.ArcConfiguration.ritmPass = new byte[16];
            }
            if (_confProxy.Configuration.ArcConfiguration.GPRS_TestTout is null)
            {
                _confProxy.Configuration.ArcConfiguration.GPRS_TestTout = new uint[2];
            }
            if (_confProxy.Configuration.ArcConfiguration.VoiceCSD_TestTout is null)
            {
                _confProxy.Configuration.ArcConfiguration.VoiceCSD_TestTout = new uint[2];
            }
            if (_confProxy.Configuration.ArcConfiguration.ChannelPriority is null)
            {
                _confProxy.Configuration.ArcConfiguration.ChannelPriority = new byte[4];

            }

            // Each of the two new GSM socket entries gets its own two-entry domain name array.
            if (_confProxy.Configuration.GsmSockets is null)
            {
                _confProxy.Configuration.GsmSockets = new SocketsIPConfig[2];
                for (int i = 0; i < 2; i++)
                {
                    _confProxy.Configuration.GsmSockets[i].PCNDomainName = new DomainNameConfig[2];
                }
            }
            // LAN sockets are tested through their domain list. When it is null, the whole
            // LanSockets value is replaced by a new one whose only set field is a two-entry domain
            // list.
            if (_confProxy.Configuration.LanSockets.PCNDomainName is null)
            {
                _confProxy.Configuration.LanSockets = new SocketsIPConfig() { PCNDomainName = new DomainNameConfig[2] };
            }
            if (_confProxy.Configuration.Sims is null)
            {
                _confProxy.Configuration.Sims = new SimConfiguration[2];
            }
            // Indexes SIMs 0 and 1, so Sims must have at least two entries, which holds when the
            // array was created just above.
            for (var num = 0; num < 2; ++num)
            {
                if (_confProxy.Configuration.Sims[num].GprsConfiguration.SocketConfiguration is null)
                {
                    _confProxy.Configuration.Sims[num].GprsConfiguration.SocketConfiguration = new SocketConfiguration[2];
                }
                if (_confProxy.Configuration.Sims[num].VoiceCsdConfiguration.QueryDialNumbers is null)
                {
                    _confProxy.Configuration.Sims[num].VoiceCsdConfiguration.QueryDialNumbers = new DialNumber[2];
                }
                if (_confProxy.Configuration.Sims[num].VoiceCsdConfiguration.uDialNumb is null)
                {
                    _confProxy.Configuration.Sims[num].VoiceCsdConfiguration.uDialNumb = new DialNumber[2];
                }
            }
            if (_confProxy.Configuration.SMSConfiguration.Phone_numbers is null)
            {
                _confProxy.Configuration.SMSConfiguration.Phone_numbers = new DialNumber[8];

            }
            if (_confProxy.Configuration.SMSConfiguration.FilterSet is null)
            {
                _confProxy.Configuration.SMSConfiguration.FilterSet = new uint[8];
            }

            if (_confProxy.Configuration.LanWifi.SocketConfiguration is null)
            {
                _confProxy.Configuration.LanWifi.SocketConfiguration = new SocketConfiguration[2];
            }

            if (_confProxy.Configuration.CheckBalansCmd is null) _confProxy.Configuration.CheckBalansCmd = new DialNumber[2];

            if (_confProxy.Configuration.Outs is null)
            {
                _confProxy.Configuration.Outs = new OutsConfiguration[Lun19Consts.MaxOuts];
            }

            if (_confProxy.Configuration.RemoteConfigurations is null)
            {
                _confProxy.Configuration.RemoteConfigurations = new RemoteConfiguration[2];
            }
            if (_confProxy.Configuration.NewRemoteConfigurations is null)
            {
                _confProxy.Configuration.NewRemoteConfigurations = new NewRemoteConfiguration[3];
            }

            // Walks indexes 0 to 2, matching the three-entry array created above.
            for (var q = 0; q < 3; ++q)
                if (_confProxy.Configuration.NewRemoteConfigurations[q].CMDNumber is null) _confProxy.Configuration.NewRemoteConfigurations[q].CMDNumber = new DialNumber[2];


            if (_confProxy.Configuration.RemoteDisarmingEnable is null)
            {
                _confProxy.Configuration.RemoteDisarmingEnable = new byte[2];
            }
            if (_confProxy.Configuration.ReturnGPRSTest is null)
            {
                _confProxy.Configuration.ReturnGPRSTest = new byte[2];
            }
            // User slots are in the additional configuration, not in the main structure.
            if (_confProxy.AdditionalConfiguration.Users is null)
            {
                _confProxy.AdditionalConfiguration.Users = new UserConfig[128];
            }

            // Identity is copied when Status is unknown (null) or true. Only an explicit false
            // leaves DeviceId and Version as they were.
            if (!_connectedDevice.Status.HasValue || _connectedDevice.Status.Value)
            {
                _confProxy.DeviceId = (int)_connectedDevice.ID;
                _confProxy.Version = _connectedDevice.Version;
            }

            // Sized from the wireless output maximum in Lun19Consts, like the other fixed tables.
            if (_confProxy.Configuration.WrlsOuts is null) _confProxy.Configuration.WrlsOuts = new NorbeRex.Lun19.Model.WirelessOutConfig[Lun19Consts.MaxWirelessOutputs];
        }     


        /// <summary>
        /// Order matters: the main structure comes first and the additional one second, which is
        /// the order ProcessingLoadFromConfiguration reads by position. Both use offset 0.
        /// </summary>
        public override IEnumerable<IConfigurationDto> Configurations()
        {
            return new List<ConfigurationDto>
            {
                new ConfigurationDto(_confProxy.Configuration.StructToByteArray(), 0, TypeConfigEnum.MainConfig),

                new ConfigurationDto(_confProxy.AdditionalConfiguration.StructToByteArray(), 0, TypeConfigEnum.AddictConfig)
            };
        }

        /// <summary>
        /// Deserializes, then calls the proxy's Clone, then refreshes the current category so its
        /// page shows the loaded data.
        /// </summary>
        public override void LoadFromConfigurationDto(IEnumerable<IConfigurationDto> configurations)
        {
            ProcessingLoadFromConfiguration(configurations);
            _confProxy.Clone();
            UpdateCategory(_currentCategory);
        }

        /// <summary>
        /// Needs at least two DTOs. The first holds the main configuration and the second the
        /// additional configuration. Fewer than two throws ArgumentException before anything is
        /// changed.
        /// </summary>
        private void ProcessingLoadFromConfiguration(IEnumerable<IConfigurationDto> configurations)
        {
            // Reuses the sequence when it is already a list, so it is not enumerated twice.
            var configurationDtos = configurations as IList<IConfigurationDto> ?? configurations.ToList();
            if (configurationDtos.Count() < 2)
                throw new ArgumentException($"Length of {nameof(configurations)} must be greater than {2}");

            // The current value is passed as an object by ref so ByteArrayToStruct can fill it. It
            // is then cast back and stored in the proxy.
            object newLun19Configuration = _confProxy.Configuration;
            // Загрузка группы конфигурации
            configurationDtos.First().Buffer.ByteArrayToStruct(ref newLun19Configuration);

            _confProxy.Configuration = (Lun19Configuration)newLun19Configuration;

            var config = _confProxy.Configuration;
            var bufConf = configurationDtos.First().Buffer;
            // If the raw main buffer holds 0xFF at all four of these fixed offsets (32 bytes
            // apart), the IP of both LAN domain entries is set to null, and so is the IP of both
            // domain entries in every GSM socket.
            if (bufConf[3669] == 0xFF && bufConf[3701] == 0xFF && bufConf[3733] == 0xFF && bufConf[3765] == 0xFF)
            {
                config.LanSockets.PCNDomainName[0].IP = null;
                config.LanSockets.PCNDomainName[1].IP = null;
                for (var i = 0; i < config.GsmSockets.Length; i++)
                {
                    config.GsmSockets[i].PCNDomainName[0].IP = null;
                    config.GsmSockets[i].PCNDomainName[1].IP = null;
                }
            }
            // For every wireless sensor, bit 8192 (0x2000) is forced on, then settings are masked
            // to the bits allowed for its type. Example: type 2 with settings 0x0007 becomes
            // 0x2007 & 0x2006 = 0x2006. Any type outside 0 to 3 is reset to type 0 with settings
            // 8192|16.
            for (var i = 0; i < config.crowWrlsSensors.Length; i++)
            {
                config.crowWrlsSensors[i].settings |= 8192;
                switch (config.crowWrlsSensors[i].type)
                {
                    case 0:
                    {
                        config.crowWrlsSensors[i].settings &= 8192u | 0x0020u | 0x0010u | 0x0008u | 0x0004u | 0x0002u | 0x0001u;
                        // The low three bits range from 0 to 7. Values 5 to 7 replace the whole
                        // field with 8192|16; for example, 0x0006 becomes 0x2010.
                        if ((config.crowWrlsSensors[i].settings & 0x0007) > 0x000004u)
                            config.crowWrlsSensors[i].settings = 8192u | 16u;
                        break;
                    }
                    case 1:
                    {
                        config.crowWrlsSensors[i].settings &= 8192u | 0x0004u | 0x0002u | 0x0001u;
                        break;
                    }
                    case 2:
                    {
                        config.crowWrlsSensors[i].settings &= 8192u | 0x0004u | 0x0002u;
                        break;
                    }
                    case 3:
                    {
                        config.crowWrlsSensors[i].settings &= 8192u | 0x100u | 0x0080u | 0x0040u | 0x0020u | 0x0004u | 0x0002u | 0x0001u;
                        break;
                    }
                    default:
                    {
                        config.crowWrlsSensors[i].type = 0;
                        config.crowWrlsSensors[i].settings = 8192u | 16u;
                        break;
                    }
                }
            }
            // The second DTO is deserialized into the additional configuration the same way as the
            // main one.
            object additionalConfig = _confProxy.AdditionalConfiguration;
            // Загрузка дополнительной конфигурации
            configurationDtos[1].Buffer.ByteArrayToStruct(ref additionalConfig);

            _confProxy.AdditionalConfiguration = (Lun19AdditionalConfiguration)additionalConfig;
            // Signals the shared variables object that new data was loaded.
            _varG.update = 1;
        }

        /// <summary>
        /// Unless the operation is BrokenParameter, the full load runs first, which already clones
        /// and refreshes. In every case the proxy's Clone then runs, the DTOs are processed again
        /// and the current category is refreshed. With BrokenParameter, Clone runs before the DTOs
        /// are processed.
        /// </summary>
        public override void LoadFromConfigurationDto(IEnumerable<IConfigurationDto> configurations, LocalOperation operation)
        {
            if (operation != LocalOperation.BrokenParameter)
            {
                LoadFromConfigurationDto(configurations);
            }
            _confProxy.Clone();
            ProcessingLoadFromConfiguration(configurations);
            UpdateCategory(_currentCategory);
        }

        /// <summary>
        /// Only the second DTO (index 1) is used, deserialized into the user/key structure. There
        /// is no count check, so a sequence with fewer than two entries fails with an index
        /// exception.
        /// </summary>
        public override void LoadFromKeysConfigurationDto(IEnumerable<IConfigurationDto> configurations)
        {
            var configurationDtos = configurations as IList<IConfigurationDto> ?? configurations.ToList();

            object uCfg = _confProxy.Lun19UserConfig;

            // Загрузка конфигурации ключа
            configurationDtos[1].Buffer.ByteArrayToStruct(ref uCfg);

            _confProxy.Lun19UserConfig = (UserConfig)uCfg;
            UpdateCategory(_currentCategory);
        }

        /// <summary>
        /// On first read, this builds the category tree, subscribes to every node's Updated event
        /// and makes the first top-level node current.
        /// </summary>
        public ReadOnlyCollection<HierarchicalCommandViewModel> Categories
        {
            get
            {
                if (_categories is null)
                {
                    _categories = new ReadOnlyCollection<HierarchicalCommandViewModel>(CreateCategories());
                    SubscribeToUpdate(_categories);
                    _currentCategory = _categories[0];
                }
                return _categories;
            }
        }

        /// <summary>
        /// Recurses into child categories, and a null child list ends that branch.
        /// </summary>
        private void SubscribeToUpdate(IEnumerable<HierarchicalCommandViewModel> categories)
        {
            if (categories is null)
                return;
            foreach (var category in categories)
            {
                category.Updated += CategoryUpdated;
                SubscribeToUpdate(category.ChildCategories);
            }
        }

        /// <summary>
        /// An update on any single node refreshes the whole tree from the root.
        /// </summary>
        private void CategoryUpdated(object sender, EventArgs e)
        {
            UpdateHierarchicalCategories(_categories);
        }

        /// <summary>
        /// Passed to the CCP page as a delegate, so the IMEI is read only when that page invokes
        /// it.
        /// </summary>
        private string DoReadIMEI()
        {
            return Monitor.ReadIMEI(DeviceType.Lun19);
        }

        /// <summary>
        /// Builds the tree of pages, all sharing _confProxy. The SIM pages and their GPRS and
        /// voice/CSD channels get SIM index 0 or 1, the LAN/WiFi page is given 1, and the schedule
        /// and users pages also share _varG.
        /// </summary>
        private List<HierarchicalCommandViewModel> CreateCategories()
        {
            var cmd = new List<HierarchicalCommandViewModel>
            {
                new HierarchicalCommandViewModel(Languages.Groups, new GroupsViewModel(_confProxy)),
                new HierarchicalCommandViewModel(Languages.Schedule, new StageGroupsViewModel(_varG, _confProxy)),
                new HierarchicalCommandViewModel(Languages.Zones, new ZonesViewModel(_confProxy)),
                new HierarchicalCommandViewModel(
                    header: Languages.RadioSystem,
                    mainDataContext:new WirelessSystemViewModel(_confProxy),
                    childCategories: new List<HierarchicalCommandViewModel>
                    {
                       new HierarchicalCommandViewModel(header: Languages.Radiozones,
                            mainDataContext: new RadioViewModel(_confProxy)),
                       new HierarchicalCommandViewModel(header: Languages.RadioSirens,
                            mainDataContext: new WirelesSirensViewModel(_confProxy)),
                       new HierarchicalCommandViewModel(header: Languages.RadioOutputs,
                            mainDataContext: new WirelessOutputsViewModel(_confProxy))
                    },
                     isShow:true),
                new HierarchicalCommandViewModel(
                    header:Languages.CCP,
                    mainDataContext: new PCNViewModel(_confProxy, DoReadIMEI),
                    childCategories: new List<HierarchicalCommandViewModel>
                    {
                        new HierarchicalCommandViewModel(
                            header: Languages.SIMCard1,
                            mainDataContext:new SimViewModel(_confProxy),
                            childCategories: new List<HierarchicalCommandViewModel>
                            {
                                new HierarchicalCommandViewModel(
                                    header: Languages.GPRSChannel,
                                    mainDataContext: new GprsViewModel(_confProxy, 0, Operators)
                                    ),
                                new HierarchicalCommandViewModel(Languages.VoiceCSDChannel,
                                    mainDataContext: new CSDVoiceViewModel(_confProxy, 0, Operators)
                                    )
                            },
                            isShow: true),

                        new HierarchicalCommandViewModel(
                            header: Languages.SIMCard2,
                            mainDataContext: new SimViewModel(_confProxy, 1),
                            childCategories: new List<HierarchicalCommandViewModel>
                            {
                                new HierarchicalCommandViewModel(header: Languages.GPRSChannel,
                                    mainDataContext: new GprsViewModel(_confProxy, 1, Operators)),
                                new HierarchicalCommandViewModel(header: Languages.VoiceCSDChannel,
                                    mainDataContext: new CSDVoiceViewModel(_confProxy, 1, Operators))
                            },
                            isShow: true),
                        new HierarchicalCommandViewModel(header: "Lan/WiFi",
                            mainDataContext: new LanWIFIViewModel(_confProxy,1,Operators)),
                        new HierarchicalCommandViewModel(header: $"SMS/{Languages.Calls}",
                            mainDataContext: new SMSConfigsViewModel(_confProxy))
                    },
                    isShow:true),
                new HierarchicalCommandViewModel(Languages.Outputs, new OutsViewModel(_confProxy)),
                new HierarchicalCommandViewModel(Languages.Users, new UsersConfigViewModel(_varG, _confProxy)),
                new HierarchicalCommandViewModel(Languages.RemoteUpdate, new RemoteUpdateViewModel(_confProxy)),
                new HierarchicalCommandViewModel(Languages.RemoteConf19, new RemoteConfigsViewModel(_confProxy)),
                new HierarchicalCommandViewModel(Languages.Additionally, new CommonConfigViewModel(_confProxy))
            };
            // Marks the first page as selected, the same node the Categories getter makes current.
            cmd[0].IsSelected = true;
            return cmd;
        }

        /// <summary>
        /// Ignores any parameter that is not a HierarchicalCommandViewModel. It records the node as
        /// current, calls Update on its page when that page is a DecoratorViewModelBase, and then
        /// refreshes the whole tree.
        /// </summary>
        public override void UpdateCategory(object param)
        {
            var command = param as HierarchicalCommandViewModel;
            if (command is null) return;
            _currentCategory = command;
            if (command.CategoryViewModel is DecoratorViewModelBase d)
                d.Update();
            // If the tree is not yet built, this read of Categories builds it and resets the
            // current category to the first node.
            UpdateHierarchicalCategories(Categories);
        }

        /// <summary>
        /// Depth-first walk that calls Update on each node before its children and skips null
        /// entries.
        /// </summary>
        private void UpdateHierarchicalCategories(IEnumerable<HierarchicalCommandViewModel> list)
        {
            if (list is null) return;
            foreach (var category in list.Where(model => model != null))
            {
                category.Update();
                UpdateHierarchicalCategories(category.ChildCategories);
            }
        }
    }
}
