/*
 * Presents one Lun11 device configuration in a WPF configurator: it wraps a
 * Lun11ConfigurationProxy, exposes its parts through the base class's overridable properties, and
 * supplies a DataTemplate that renders it with Lun11MainView. The second constructor takes a
 * proxy, fills absent arrays with fixed-size defaults and copies version data from a connected
 * device. Configurations() serializes the main and additional structures into two DTOs, and the
 * load methods read DTOs back by position: index 0 is the main structure and index 1 the
 * additional one, or the group passwords for keys. Every category view model in the lazily built
 * tree shares this one proxy, and each load or category change ends by calling Update on every
 * node of that tree.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Configurator.CommonViewModel;
using Languages;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.Model.Consts;
using NorbeRex.Lun11.View;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;
namespace NorbeRex.Lun11.ViewModel
{
    public class Lun11DeviceViewModel : ConfigurationViewModel
    {
        /// <summary>
        /// The proxy handed to every category view model. Only the second constructor replaces it,
        /// and that happens before the tree is built; loads change its contents, not the object, so
        /// the view models keep seeing current data.
        /// </summary>
        private readonly Lun11ConfigurationProxy _confProxy = new Lun11ConfigurationProxy();
        private readonly DataTemplate m_template;
        private readonly DataTemplateKey m_dtk;
        /// <summary>
        /// DefaultFileName's setter discards its value, so this constant is the only name that
        /// property can report.
        /// </summary>
        private const string Lun11DefaultFileName = "Lun11Default.xlf";

        public override string DefaultFileName
        {
            get { return Lun11DefaultFileName; }
            protected set { }
        }


        /// <summary>
        /// The getter reads the proxy, which the second constructor fills from a connected device.
        /// The setter writes only to the base class, so setting it does not change what this getter
        /// returns.
        /// </summary>
        public override string Version
        {
            get
            {
                return _confProxy.Version;
            }
            set
            {
                base.Version = value;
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
                base.BootVersion = value;
            }
        }


        public override DeviceType Id
        {
            get { return DeviceType.Lun11; }
            protected set
            {
                base.Id = value;
            }
        }

        /// <summary>
        /// Returns the proxy object itself, while ConfigurationProxy returns the inner
        /// configuration the proxy holds.
        /// </summary>
        public override object Configuration
        {
            get { return _confProxy; }
            protected set { }
        }


        public override object ConfigurationProxy
        {
            get { return _confProxy.Configuration; }
            protected set { } 
        }

        public override object ConfigurationAdditional
        {
            get { return _confProxy.AdditionalConfiguration; }
            protected set { }
        }


        public override object ConfigurationGroupPasswords
        {
            get { return _confProxy.Lun11GroupPasswords; }
            protected set { }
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

        /// <summary>
        /// Builds a DataTemplate keyed by this view model type with Lun11MainView as its visual
        /// tree, so WPF renders any instance of this class with that view. The DefaultFileName
        /// assignment has no effect because that setter is empty.
        /// </summary>
        public Lun11DeviceViewModel() : base(Language.Lun11)
        {
            DefaultFileName = Lun11DefaultFileName;
            var tmpl = new DataTemplate();
            tmpl.DataType = typeof(Lun11DeviceViewModel);
            var factory = new FrameworkElementFactory(typeof(Lun11MainView));
            tmpl.VisualTree = factory;
            m_template = tmpl;
            m_dtk = new DataTemplateKey(typeof(Lun11DeviceViewModel));


            CategoryChangeCommand = new RelayCommand(UpdateCategory);
        }

        /// <summary>
        /// The chained constructor runs first, so the template and command exist even when
        /// configuration is null and the default empty proxy is kept.
        /// </summary>
        public Lun11DeviceViewModel(Lun11ConfigurationProxy configuration, IConnectedDevice _connectedDevice) : this()
        {
            if (configuration == null) return;
            //заполняем конфигурацию lun11
            _confProxy = configuration;
            //procssing panel configuration
            if (_confProxy.Configuration.Outs == null)
                _confProxy.Configuration.Outs = new OutConfiguration[Lun11Consts.MaxOuts];
            if (_confProxy.Configuration.GprsUpdates == null)
                _confProxy.Configuration.GprsUpdates = new GprsUpdate[2];
            // Unlike the fields below, zone debounce values are overwritten on every zone, not
            // only filled in when absent. The return-to-normal value is fixed at 350.
            for (int i = 0; i < _confProxy.Configuration.Zones.Length; i++)
            {
                _confProxy.Configuration.Zones[i].Line.DebounceValue = Lun11Consts.Debounce;
                _confProxy.Configuration.Zones[i].Line.ReturnToNormaDebounce = 350u;
            }
            // Null or zero-length arrays are replaced with zeroed arrays of fixed length, so the
            // category view models can index them without null checks.
            if (_confProxy.Configuration.WirelessZones == null || _confProxy.Configuration.WirelessZones.Length == 0)
            {
                _confProxy.Configuration.WirelessZones = new WirelesZones[Lun11Consts.MaxWirelessZones];
            }
            if (_confProxy.Configuration.EnableWirelesZones == null ||
                _confProxy.Configuration.EnableWirelesZones.Count() == 0)
            {
                _confProxy.Configuration.EnableWirelesZones = new ushort[3];
            }

            if (_confProxy.Configuration.ChannelTout == null ||
                _confProxy.Configuration.ChannelTout.Count() == 0)
            {
                _confProxy.Configuration.ChannelTout = new uint[5];
            }

            if (_confProxy.Configuration.ChannelPrior == null ||
                _confProxy.Configuration.ChannelPrior.Count() == 0)
            {
                _confProxy.Configuration.ChannelPrior = new byte[5];
            }

            // Each network address is a 4-byte array, one byte per IPv4 octet. Only null arrays
            // are replaced, so loaded addresses are kept.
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

            #region Get Version

            // Version data is copied only when Status holds true. A null or false status leaves
            // the proxy's version fields as they were loaded.
            if (_connectedDevice.Status.HasValue && _connectedDevice.Status.Value)
            {
                _confProxy.DeviceId = (int)_connectedDevice.ID;
                _confProxy.Version = _connectedDevice.Version;
                _confProxy.BootVersion = _connectedDevice.BootVersion;
            }

            #endregion
        }

        /// <summary>
        /// Polls Monitor.ReadKey until it returns something other than uint.MaxValue, trying at
        /// most 20 times. The method blocks for up to about two seconds and returns uint.MaxValue
        /// if no key arrives. It is passed to GroupsViewModel as its key reader.
        /// </summary>
        protected uint DoReadKey()
        {
            var key = uint.MaxValue;
            var i = 0;
            // The sleep follows every read, including the successful one. For example, a key
            // returned on the third try ends the loop after three reads and 300 ms of sleep.
            while (key == uint.MaxValue && i < 20)
            {
                key = Monitor.ReadKey();
                i++;
                Thread.Sleep(100);
            }
            return key;

        }
        /// <summary>
        /// The order matters: ProcessingLoadFromConfiguration treats index 0 as the main structure
        /// and index 1 as the additional one, and each DTO carries its own base address.
        /// </summary>
        public override IEnumerable<IConfigurationDto> Configurations()
        {
            return new List<ConfigurationDto>
            {
                new ConfigurationDto(_confProxy.Configuration.StructToByteArray(), Lun11Consts.MainBaseAddress, TypeConfigEnum.Lun11),
                new ConfigurationDto(_confProxy.AdditionalConfiguration.StructToByteArray(), Lun11Consts.AdditionalBaseAddress,  TypeConfigEnum.Lun11Additional)
            };
        }

        public override void LoadFromConfigurationDto(IEnumerable<IConfigurationDto> configurations)
        {
            ProcessingLoadFromConfiguration(configurations);
            _confProxy.Clone();
            UpdateCategory(_currentCategory);
        }

        private void ProcessingLoadFromConfiguration(IEnumerable<IConfigurationDto> configurations)
        {
            var dtos = configurations.ToList();
            // At least two DTOs are required, and any beyond the second are ignored. Exactly two
            // passes this check.
            if (dtos.Count < 2)
                throw new ArgumentException("Length of configurations must be greater than 2");
            object config = _confProxy.Configuration;
            // ByteArrayToStruct writes its result through the ref object. The value is therefore
            // read back from config, cast, and stored in the proxy.
            dtos[0].Buffer.ByteArrayToStruct(ref config);
            _confProxy.Configuration = (Lun11Configuration)config;
            object configAdditional = _confProxy.AdditionalConfiguration;
            dtos[1].Buffer.ByteArrayToStruct(ref configAdditional);
            _confProxy.AdditionalConfiguration = (AdditionalLun11Configuration)configAdditional;
        }
        /// <summary>
        /// Updating configuration from file or update configuration 
        /// </summary>
        /// <param name="configurations"></param>
        public override void LoadFromConfigurationDto(IEnumerable<IConfigurationDto> configurations, LocalOperation operation)
        {
            // For UpdateConfig, Clone runs before the DTOs are parsed, followed by one category
            // refresh. For any other operation, the full single-argument load runs first, and then
            // Clone, parsing and refresh are repeated on the same DTOs.
            if (operation != LocalOperation.UpdateConfig)
                LoadFromConfigurationDto(configurations);

            _confProxy.Clone();

            ProcessingLoadFromConfiguration(configurations);

            UpdateCategory(_currentCategory);
        }

        public override void LoadFromKeysConfigurationDto(IEnumerable<IConfigurationDto> configurations)
        {
            // Only index 1 is read, as the group passwords. Index 0 is skipped, but the list still
            // needs at least two items or the indexer throws ArgumentOutOfRangeException.
            var dtos = configurations.ToList();
            object config = _confProxy.Lun11GroupPasswords;
            dtos[1].Buffer.ByteArrayToStruct(ref config);
            _confProxy.Lun11GroupPasswords = (GroupPasswords)config;
            UpdateCategory(_currentCategory);
        }

        private ReadOnlyCollection<HierarchicalCommandViewModel> _categories;

        /// <summary>
        /// Collection of main category viewmodels
        /// </summary>
		public ReadOnlyCollection<HierarchicalCommandViewModel> Categories
        {
            get
            {
                // The tree is built on first access only. Its nodes are subscribed to Updated at
                // every depth, and the first category becomes current.
                if (_categories == null)
                {
                    _categories = new ReadOnlyCollection<HierarchicalCommandViewModel>(CreateCategories());
                    SubscribeToUpdate(_categories);

                    _currentCategory = _categories[0];
                }
                return _categories;
            }
        }

        private void SubscribeToUpdate(IEnumerable<HierarchicalCommandViewModel> categories)
        {
            if (categories == null) return;
            foreach (var member in categories)
            {
                // Recursion follows ChildCategories down to the leaves, and a null child list ends
                // that branch.
                member.Updated += CategoryUpdated;
                SubscribeToUpdate(member.ChildCategories);
            }
        }

        private void CategoryUpdated(object sender, EventArgs e)
        {
            // An Updated event from any node refreshes the whole tree, not only the node that
            // raised it.
            UpdateHierarchicalCategories(_categories);
        }

        /// <summary>
        /// Methods crates hierarchical list of category view models
        /// </summary>
        /// <returns></returns>
        protected virtual List<HierarchicalCommandViewModel> CreateCategories()
        {
            // Top-level entries each get the shared proxy. Under CCP, each SIM entry has GPRS, CSD
            // and voice children whose index, 0 or 1, selects the SIM slot, and LanCom is built
            // with index 1.
            var list = new List<HierarchicalCommandViewModel>
            {
                new HierarchicalCommandViewModel(Language.Groups, new GroupsViewModel(_confProxy, DoReadKey)),
                new HierarchicalCommandViewModel(Language.Zones, new ZonesViewModel(_confProxy)),
                new HierarchicalCommandViewModel(Language.Radiozones, new WirelesZonesViewModel(_confProxy)),
                new HierarchicalCommandViewModel(Language.Keyboards, new KeyboardsViewModel(_confProxy)),
                new HierarchicalCommandViewModel(Language.LindTM, new LindsViewModel(_confProxy)),
                new HierarchicalCommandViewModel(Language.CCP, new PCNViewModel(_confProxy), new List<HierarchicalCommandViewModel>{
                    new HierarchicalCommandViewModel(Language.SIMCard1,new SimViewModel(_confProxy, 0), new List<HierarchicalCommandViewModel>
                    {
                        new HierarchicalCommandViewModel(Language.GPRSChannel, new GprsViewModel(_confProxy, 0, Operators)),
                        new HierarchicalCommandViewModel(Language.CSDChannel, new CSDViewModel(_confProxy, 0, Operators)),
                        new HierarchicalCommandViewModel(Language.VoiceChannel, new VoiceViewModel(_confProxy, 0, Operators)),
                    }),
                    new HierarchicalCommandViewModel(Language.SIMCard2,new SimViewModel(_confProxy, 1), new List<HierarchicalCommandViewModel>
                    {
                        new HierarchicalCommandViewModel(Language.GPRSChannel, new GprsViewModel(_confProxy, 1, Operators)),
                        new HierarchicalCommandViewModel(Language.CSDChannel, new CSDViewModel(_confProxy, 1, Operators)),
                        new HierarchicalCommandViewModel(Language.VoiceChannel, new VoiceViewModel(_confProxy,1, Operators)),
                    }),
                       new HierarchicalCommandViewModel("LanCom", new LanComViewModel(_confProxy, 1, Operators))
                }),
                new HierarchicalCommandViewModel(Language.Sirens, new SirensViewModel(_confProxy)),
                new HierarchicalCommandViewModel(Language.FireSubsistem, new FireViewModel(_confProxy)),
                new HierarchicalCommandViewModel(Language.Outputs, new OutsViewModel(_confProxy)),
                new HierarchicalCommandViewModel(Language.RemoteUpdate, new FtpSettingsViewModel(_confProxy)),
                new HierarchicalCommandViewModel(Language.Additionally, new AdditionalViewModel(_confProxy)),           
            };
            // The first category, Groups, starts selected, which matches the Categories getter
            // making index 0 current.
            list[0].IsSelected = true;
            return list;
        }

        public ICommand CategoryChangeCommand { get; set; }

        public override void UpdateCategory(object param)
        {
            // Anything other than a HierarchicalCommandViewModel, including null, is ignored.
            // Otherwise the current category changes, its view model is updated if it is a
            // DecoratorViewModelBase, and then the whole tree is refreshed.
            var model = param as HierarchicalCommandViewModel;
            if (model == null) return;
            _currentCategory = model;
            var dvm = model.CategoryViewModel as DecoratorViewModelBase;
            dvm?.Update();
            UpdateHierarchicalCategories(Categories);
        }

        private void UpdateHierarchicalCategories(IEnumerable<HierarchicalCommandViewModel> list)
        {
            if (list == null) return;

            // Depth-first: each non-null node is updated before its children. Null entries are
            // skipped, and a null child list ends the recursion.
            foreach (var item in list.Where(model => model != null))
            {
                item.Update();
                UpdateHierarchicalCategories(item.ChildCategories);
            }
        }

        /// <summary>
        /// Always returns the fixed string "text".
        /// </summary>
        public string Text => "text";
    }
}
