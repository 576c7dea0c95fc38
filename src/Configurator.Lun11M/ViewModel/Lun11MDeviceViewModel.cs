/*
 * Acts as the top-level WPF view model for one device configuration. It owns a single
 * configuration proxy that it passes to every category view model in its navigation tree. Building
 * it from a proxy fills null or empty arrays in the loaded configuration with fixed-size defaults
 * and, depending on connection status, copies device identity onto the proxy. Binary exchange uses
 * two buffers in a fixed order, main then additional, both for saving and for loading; a separate
 * key load reads group passwords from the second buffer. After each load or category switch the
 * whole tree is refreshed depth-first, and any node raising Updated triggers the same refresh.
 */
namespace NorbeRex.Lun11M.ViewModel
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using global::Configurator.CommonViewModel;

    using SharedResources;
    using SharedResources.Interfaces;
    using Lun11.Model;
    using Lun11.ViewModel;
    using Model;
    using Model.ConstantsLun11M;

    public class Lun11MDeviceViewModel : ConfigurationViewModel
    {
        /// <summary>
        /// Built once in the parameterless constructor and exposed through Template; it maps this
        /// view model type to the main view so WPF can render it.
        /// </summary>
        private readonly DataTemplate m_template;
        private readonly DataTemplateKey m_dtk;

        private const string Lun11MDefaultFileName = "Lun11MDefault.xlf";
        public override string DefaultFileName => Lun11MDefaultFileName;

        /// <summary>
        /// Reads come from the proxy while assignments go to the base property, so a value set here
        /// is not what the getter returns afterwards; the proxy's Version and BootVersion are set
        /// in the constructor instead.
        /// </summary>
        public override string Version { get => _confProxy.Version; set => base.Version = value; }
        public override int BootVersion { get => _confProxy.BootVersion; set => base.BootVersion = value; }
        /// <summary>
        /// Always reports the Lun11M device type, whatever the setter receives.
        /// </summary>
        public override SharedResources.Enums.DeviceType Id { get => SharedResources.Enums.DeviceType.Lun11M; protected set => base.Id = value; }

        /// <summary>
        /// The initializer gives every instance a usable default proxy; the proxy-taking
        /// constructor replaces it unless handed null, and the category view models hold whichever
        /// instance is in place when the tree is built.
        /// </summary>
        private readonly Lun11MConfigurationProxy _confProxy = new Lun11MConfigurationProxy();
        /// <summary>
        /// These setters discard their value, so the four properties always expose the proxy's
        /// current members; Configuration returns the proxy itself while ConfigurationProxy returns
        /// its inner configuration.
        /// </summary>
        public override object Configuration { get => _confProxy; protected set { } }
        public override object ConfigurationProxy { get => _confProxy.Configuration; protected set { } }
        public override object ConfigurationAdditional { get => _confProxy.AdditionalConfiguration; protected set { } }
        public override object ConfigurationGroupPasswords { get => _confProxy.Lun11GroupPasswords; protected set { } }
        /// <summary>
        /// Определяем UI контрола
        /// </summary>
        public override object Template { get => m_template; protected set { } }
        /// <summary>
        /// Дата темплейт
        /// </summary>
        public override object DataTemplateKey { get => m_dtk; protected set { } }

        /// <summary>
        /// Passes the localized device name to the base, then builds the DataTemplate in code: its
        /// visual tree is a factory for the main view and its key is based on this type. Also wires
        /// the category command to UpdateCategory, so selecting a tree node goes through the same
        /// refresh path as loads.
        /// </summary>
        public Lun11MDeviceViewModel() : base (Languages.Language.Lun11M)
        {
            DataTemplate temp = new DataTemplate();
            temp.DataType = typeof(Lun11MDeviceViewModel);

            FrameworkElementFactory fact = new FrameworkElementFactory(typeof(View.Lun11MMainView));
            temp.VisualTree = fact;
            m_template = temp;

            m_dtk = new DataTemplateKey(typeof(Lun11MDeviceViewModel));
            CategoryChangeCommand = new RelayCommand(UpdateCategory);
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the template and command exist even
        /// when configuration is null.
        /// </summary>
        public Lun11MDeviceViewModel(Lun11MConfigurationProxy configuration, IConnectedDevice _connectedDevice) : this()
        {
            // With a null configuration the default proxy stays in place and _connectedDevice is
            // never read.
            if (configuration == null) return;

            _confProxy = configuration;
            if (_confProxy.Configuration.Outs == null)
            {
                _confProxy.Configuration.Outs = new OutConfiguration[28];//lun11mini 8 + lun11m 16 + 4мрв-8 = 28             
            }

            // Each repair in this constructor replaces only a null array, or for some fields also
            // an empty one, so data already present is kept.
            if (_confProxy.Configuration.GprsUpdates == null) _confProxy.Configuration.GprsUpdates = new GprsUpdate[2];

            // Корректировка задержки перед выполнением команды на дребезг для переделки зон
            for (int i = 0; i < _confProxy.Configuration.Zones.Length; i++)
            {
                _confProxy.Configuration.Zones[i].Line.DebounceValue = Lun11MConstants.Debounce;
                _confProxy.Configuration.Zones[i].Line.ReturnToNormaDebounce = 350;
            }

            if (_confProxy.Configuration.WirelessZones == null || _confProxy.Configuration.WirelessZones.Length == 0)
            {
                // An empty array counts as missing too, so a zero-length WirelessZones is replaced
                // by MaxWirelessZones default entries.
                _confProxy.Configuration.WirelessZones = new WirelesZones[Lun11MConstants.MaxWirelessZones];
            }

            if (_confProxy.Configuration.EnableWirelesZones == null || _confProxy.Configuration.EnableWirelesZones.Count() == 0)
            {
                _confProxy.Configuration.EnableWirelesZones = new ushort[3];
            }

            if (_confProxy.Configuration.ChannelTout == null || _confProxy.Configuration.ChannelTout.Count() == 0)
            {
                _confProxy.Configuration.ChannelTout = new uint[5];
            }

            if (_confProxy.Configuration.ChannelPrior == null || _confProxy.Configuration.ChannelPrior.Count() == 0)
            {
                _confProxy.Configuration.ChannelPrior = new byte[5];
            }

            // Each of these network fields gets four bytes when null; Lancom itself is
            // dereferenced without a check.
            if (_confProxy.Configuration.Lancom.IPAddres == null)
                _confProxy.Configuration.Lancom.IPAddres = new byte[4];
            if (_confProxy.Configuration.Lancom.GW == null)
                _confProxy.Configuration.Lancom.GW = new byte[4];
            if (_confProxy.Configuration.Lancom.SubNetMask == null)
                _confProxy.Configuration.Lancom.SubNetMask = new byte[4];
            if (_confProxy.Configuration.Lancom.PCN1_IP == null)
                _confProxy.Configuration.Lancom.PCN1_IP = new byte[4];
            if (_confProxy.Configuration.Lancom.PCN2_IP == null)
                _confProxy.Configuration.Lancom.PCN2_IP = new byte[4];
            if (_confProxy.Configuration.Lancom.PrimDNS == null)
                _confProxy.Configuration.Lancom.PrimDNS = new byte[4];
            if (_confProxy.Configuration.Lancom.SecDNS == null)
                _confProxy.Configuration.Lancom.SecDNS = new byte[4];
            if (_confProxy.Configuration.ArmReadyBypassZoneMask == null)
                _confProxy.Configuration.ArmReadyBypassZoneMask = new uint[8];

            if (((Lun11MConfiguration)_confProxy.Configuration).ritmID == null)
                ((Lun11MConfiguration)_confProxy.Configuration).ritmID = new byte[4];
            if (((Lun11MConfiguration)_confProxy.Configuration).ritmPass == null)
                ((Lun11MConfiguration)_confProxy.Configuration).ritmPass = new byte[16];

            // Status is a nullable bool: null or true copies ID, Version and BootVersion from the
            // connected device onto the proxy, and only false leaves the proxy's stored values
            // unchanged.
            if (_connectedDevice.Status == null || _connectedDevice.Status.Value == true || _connectedDevice.Status == null) //Если подключено удалено, инфу по устройству не трогать, потому что иначе перетрется версия устройства и оно не проиничиализируется как надо
            {
                _confProxy.DeviceId = (int)_connectedDevice.ID;
                _confProxy.Version = _connectedDevice.Version;
                _confProxy.BootVersion = _connectedDevice.BootVersion;
            }

            // The loop runs only when DozorConf was null: entries of the new four-element array
            // start at the element type's default, and each then gets a 4-byte zone_num; an
            // existing DozorConf is left as it is.
            if (((Lun11MConfiguration)_confProxy.Configuration).DozorConf == null)
            {
                ((Lun11MConfiguration)_confProxy.Configuration).DozorConf = new Lun11MDozorConfig[4];
                for (int j = 0; j < 4; j++)
                {
                    if (((Lun11MConfiguration)_confProxy.Configuration).DozorConf[j].cameraEventSettings.zone_num == null)
                    {
                        ((Lun11MConfiguration)_confProxy.Configuration).DozorConf[j].cameraEventSettings.zone_num = new byte[4];
                    }
                }
            }
            if (((Lun11MConfiguration)_confProxy.Configuration).Tk17Configuration.PcnConfig.uDialNumb == null)
            {
                ((Lun11MConfiguration)_confProxy.Configuration).Tk17Configuration.PcnConfig.uDialNumb = new DialNumber[2];
            }

            //Тут добавляется настойка из под порогов которые можно поменять все остальное говорили что не нужно в меню
            if (((Lun11MConfiguration)_confProxy.Configuration).ExtendedFireLineLevels_EOL2NC == null)
            {
                ((Lun11MConfiguration)_confProxy.Configuration).ExtendedFireLineLevels_EOL2NC = Enumerable.ToArray(new ushort[] { 1590, 2461, 2588, 2800 });
            }
            if (((Lun11MConfiguration)_confProxy.Configuration).ExtendedFireLineLevels_EOL2NO == null)
            {
                ((Lun11MConfiguration)_confProxy.Configuration).ExtendedFireLineLevels_EOL2NO = Enumerable.ToArray(new ushort[] { 851, 1895, 2294, 2673 });
            }
            if (((Lun11MConfiguration)_confProxy.Configuration).SendTestWhenSessionStarted == null)
            {
                ((Lun11MConfiguration)_confProxy.Configuration).SendTestWhenSessionStarted = new byte[2];
            }
            if (((Lun11MConfiguration)_confProxy.Configuration).CrowVideoConfiguration == null)
            {
                ((Lun11MConfiguration)_confProxy.Configuration).CrowVideoConfiguration = new Lun11MCrowVideoModel[16];
            }
            if (((Lun11MConfiguration)_confProxy.Configuration).Mrv8Configurations == null)
            {
                ((Lun11MConfiguration)_confProxy.Configuration).Mrv8Configurations = new OutConfiguration[8];
            }
            //Если неуказанны, то ставим все устройства в 255
            if (((Lun11MConfiguration)_confProxy.Configuration).QuickZoneDisable == null)
            {
                ((Lun11MConfiguration)_confProxy.Configuration).QuickZoneDisable = new byte[16];
                for (int i = 0; i < 16; i++)
                {
                    ((Lun11MConfiguration)_confProxy.Configuration).QuickZoneDisable[i] = ((byte)255);
                }
            }                      
        }

        

        #region IPartBinaryConfiguration

        /// <inheritdoc/>
        public override IEnumerable<IConfigurationDto> Configurations()
        {            

            // Order matters: index 0 is the main configuration and index 1 the additional one,
            // which is exactly how ProcessingLoadFromConfiguration reads them back; each buffer is
            // tagged with its base address and config type.
            return new List<ConfigurationDto>
            {
                new ConfigurationDto(_confProxy.Configuration.StructToByteArray(),
                    Lun11MConstants.MainBaseAddress,
                    SharedResources.Enums.TypeConfigEnum.User),
                new ConfigurationDto(_confProxy.AdditionalConfiguration.StructToByteArray(),
                    Lun11MConstants.AdditionalBaseAddress,
                    SharedResources.Enums.TypeConfigEnum.Additional)
            };
        }

        /// <inheritdoc/>
        public override void LoadFromConfigurationDto(IEnumerable<IConfigurationDto> configurations)
        {
            // Parses both buffers into the proxy, calls Clone on the proxy, then refreshes the
            // current category so its view model and the tree reflect the new data; if
            // _currentCategory is null, UpdateCategory returns early.
            ProcessingLoadFromConfiguration(configurations);
            _confProxy.Clone();

            UpdateCategory(_currentCategory);
        }
        /// <summary>
        /// Needs at least two DTOs and reads only the first two; for example, with three DTOs index
        /// 0 fills Configuration, index 1 fills AdditionalConfiguration and index 2 is ignored.
        /// </summary>
        private void ProcessingLoadFromConfiguration(IEnumerable<IConfigurationDto> configurations)
        {
            List<IConfigurationDto> fromDeviceConfigurations = configurations.ToList();
            if (fromDeviceConfigurations.Count < 2)
                throw new System.ArgumentException("Length of configurations must be greater than 2");

            object tempConf = _confProxy.Configuration;
            // ByteArrayToStruct works on an object passed by ref, so the result is cast back and
            // assigned to the proxy property.
            fromDeviceConfigurations[0].Buffer.ByteArrayToStruct(ref tempConf);
            _confProxy.Configuration = (Lun11MConfiguration)tempConf;

            object tempAddConf = _confProxy.AdditionalConfiguration;
            fromDeviceConfigurations[1].Buffer.ByteArrayToStruct(ref tempAddConf);
            _confProxy.AdditionalConfiguration = (AdditionalLun11Configuration)tempAddConf;
        }


        /// <inheritdoc/>
        public override void LoadFromConfigurationDto(IEnumerable<IConfigurationDto> configurations, SharedResources.Enums.LocalOperation operation)
        {
            // For any operation other than ExportToFile, the full load above runs first (parse,
            // Clone, refresh); then Clone runs in every case, the buffers are parsed again and the
            // tree is refreshed. For ExportToFile the sequence is therefore Clone, parse, refresh.
            if (operation != SharedResources.Enums.LocalOperation.ExportToFile)
                LoadFromConfigurationDto(configurations);

            _confProxy.Clone();

            ProcessingLoadFromConfiguration(configurations);

            UpdateCategory(_currentCategory);
        }

        /// <inheritdoc/>
        public override void LoadFromKeysConfigurationDto(IEnumerable<IConfigurationDto> configurations)
        {
            // Only the second DTO is read, as group passwords; with fewer than two entries the
            // list indexer throws ArgumentOutOfRangeException.
            List<IConfigurationDto> configurationDtos = configurations.ToList();

            object temp = _confProxy.Lun11GroupPasswords;
            configurationDtos[1].Buffer.ByteArrayToStruct(ref temp);
            _confProxy.Lun11GroupPasswords = (GroupPasswords)temp;

            // Reading Categories here builds the tree if it does not exist yet, then every node is
            // refreshed.
            UpdateHierarchicalCategories(Categories);
        }
        #endregion // IPartBinaryConfiguration
        /// <summary>
        /// Set in the constructor to a RelayCommand over UpdateCategory; its parameter is expected
        /// to be a tree node.
        /// </summary>
        public ICommand CategoryChangeCommand { get; set; }
        private ReadOnlyCollection<HierarchicalCommandViewModel> _categories;
        /// <summary>
        /// Категории
        /// </summary>
        public ReadOnlyCollection<HierarchicalCommandViewModel> Categories
        {
            // Builds the tree on first read, subscribes every node at every depth to Updated and
            // makes the first top-level node current; later reads return the same collection.
            get
            {
                if (_categories == null)
                {
                    var categories = new ReadOnlyCollection<HierarchicalCommandViewModel>(CreateCategories());
                    SubscribeToUpdate(categories);
                    _categories = categories;
                    _currentCategory = _categories[0];
                }
                return _categories;
            }
        }
        /// <summary>
        /// Recurses through ChildCategories; a null child list ends that branch.
        /// </summary>
        private void SubscribeToUpdate(IEnumerable<HierarchicalCommandViewModel> categories)
        {
            if (categories == null)
                return;
            foreach (var category in categories)
            {
                category.Updated += CategoryUpdated;
                SubscribeToUpdate(category.ChildCategories);
            }
        }
        /// <summary>
        /// Uses _categories rather than Categories, because nodes are only subscribed once the tree
        /// exists.
        /// </summary>
        private void CategoryUpdated(object sender, System.EventArgs e)
        {
            UpdateHierarchicalCategories(_categories);
        }
        /// <summary>
        /// Polls Monitor.ReadKey until it returns something other than uint.MaxValue, at most 20
        /// tries with a 100 ms sleep after each. It can block the caller for about two seconds and
        /// returns uint.MaxValue if no key arrives. It is handed to the groups view model as a
        /// callback.
        /// </summary>
        private uint DoReadKey()
        {
            uint key = uint.MaxValue;

            int count = 0;
            while (key == uint.MaxValue && count < 20)
            {
                key = Monitor.ReadKey();
                count++;
                System.Threading.Thread.Sleep(100);
            }
            return key;
        }
        private List<HierarchicalCommandViewModel> CreateCategories()
        {
            // Every category view model receives the same _confProxy. SIM card 1 and its channel
            // nodes pass index 0, SIM card 2 and its channels pass index 1, Lan/WiFi and Autodial
            // pass 1, and the four camera nodes pass 0 to 3.
            var categories = new List<HierarchicalCommandViewModel>
            {
                new HierarchicalCommandViewModel(Languages.Language.Groups,new Lun11MGroupsViewModel(_confProxy,DoReadKey)),            
                new HierarchicalCommandViewModel(Languages.Language.Extenders, new Lun11MExtendersViewModel(_confProxy)),
                new HierarchicalCommandViewModel(Languages.Language.Zones, new Lun11MZonesViewModel(_confProxy)),
                new HierarchicalCommandViewModel(Languages.Language.Radiozones, new Lun11MWirelesZonesViewModel(_confProxy)),
                new HierarchicalCommandViewModel(Languages.Language.Keyboards, new Lun11MKeyboardsViewModel(_confProxy)),
                new HierarchicalCommandViewModel(Languages.Language.BusTAN, new Lun11MLindsViewModel(_confProxy)),
                new HierarchicalCommandViewModel(Languages.Language.CCP, new Lun11MPCNViewModel(_confProxy),
                    new List<HierarchicalCommandViewModel>
                    {
                        new HierarchicalCommandViewModel(Languages.Language.SIMCard1, new Lun11MSimViewModel(_confProxy, 0),
                            new List<HierarchicalCommandViewModel>
                            {
                                new HierarchicalCommandViewModel(Languages.Language.GPRSChannel, new Lun11MGprsViewModel(_confProxy, 0, Operators)),
                                new HierarchicalCommandViewModel(Languages.Language.CSDChannel, new Lun11MCSDViewModel(_confProxy, 0, Operators)),
                                new HierarchicalCommandViewModel(Languages.Language.VoiceChannel, new Lun11MVoiceViewModel(_confProxy, 0, Operators)),

                            }, true),
                        new HierarchicalCommandViewModel(Languages.Language.SIMCard2,  new Lun11MSimViewModel(_confProxy, 1),
                            new List<HierarchicalCommandViewModel>
                            {
                                new HierarchicalCommandViewModel(Languages.Language.GPRSChannel, new Lun11MGprsViewModel(_confProxy, 1, Operators)),
                                new HierarchicalCommandViewModel(Languages.Language.CSDChannel, new Lun11MCSDViewModel(_confProxy, 1, Operators)),
                                new HierarchicalCommandViewModel(Languages.Language.VoiceChannel, new Lun11MVoiceViewModel(_confProxy, 1, Operators)),
                            }, true),
                        new HierarchicalCommandViewModel("Lan/WiFi", new Lun11MLanComViewModel(_confProxy, 1, Operators)),
                        new HierarchicalCommandViewModel(Languages.Language.Autodial, new Lun11MTK17ViewModel(_confProxy,1, Operators))
                    }, true),
                new HierarchicalCommandViewModel(Languages.Language.Dozor, new Lun11MDozorViewModel(_confProxy),
                    new List<HierarchicalCommandViewModel>
                    {
                            new HierarchicalCommandViewModel(Languages.Language.Camera + " 1", new Lun11MDozorCameraViewModel(_confProxy,0)),
                            new HierarchicalCommandViewModel(Languages.Language.Camera + " 2", new Lun11MDozorCameraViewModel(_confProxy,1)),
                            new HierarchicalCommandViewModel(Languages.Language.Camera + " 3", new Lun11MDozorCameraViewModel(_confProxy,2)),
                            new HierarchicalCommandViewModel(Languages.Language.Camera + " 4", new Lun11MDozorCameraViewModel(_confProxy,3))
                    }, false),
                new HierarchicalCommandViewModel(Languages.Language.Sirens, new Lun11MSirensViewModel(_confProxy)),
                new HierarchicalCommandViewModel(Languages.Language.FireSubsistem, new Lun11MFireViewModel(_confProxy)),
                new HierarchicalCommandViewModel(Languages.Language.Outputs, new Lun11MOutsViewModel(_confProxy)),
                new HierarchicalCommandViewModel("МРВ-8", new Lun11MMRV8ViewModel(_confProxy)),
                new HierarchicalCommandViewModel(Languages.Language.RemoteUpdate, new Lun11MFtpSettingsViewModel(_confProxy)),
                new HierarchicalCommandViewModel(Languages.Language.Additionally, new Lun11MAdditionalViewModel(_confProxy))
            };

            // Marks the first node, Groups, as selected, matching the current category that the
            // Categories getter sets.
            categories[0].IsSelected = true;

            return categories;
        }
        public override void UpdateCategory(object param)
        {
            // Anything that is not a tree node, including null, is ignored and leaves the current
            // category unchanged.
            var category = param as HierarchicalCommandViewModel;
            if (category is null)
                return;

            _currentCategory = category;

            // Only decorator-based view models get their own Update call before the whole tree is
            // refreshed.
            if (category.CategoryViewModel is DecoratorViewModelBase categoryViewModel )
                categoryViewModel.Update();

            UpdateHierarchicalCategories(Categories);
        }
        /// <summary>
        /// Walks the tree depth-first, each parent before its children, and skips null entries; a
        /// null list or null ChildCategories ends that branch.
        /// </summary>
        private void UpdateHierarchicalCategories(IEnumerable<HierarchicalCommandViewModel> list)
        {
            if (list == null)
                return;
            foreach (var category in list.Where(model => model != null))
            {
                category.Update();
                UpdateHierarchicalCategories(category.ChildCategories);
            }
        }
    }
}
