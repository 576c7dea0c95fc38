/*
 * Presents a device configuration to the UI as a tree of category view models that all edit the
 * same Granat2ConfigurationProxy. The three-argument constructor takes a proxy, replaces null or
 * wrongly sized arrays in it with defaults, and copies identity data from a connected device.
 * Loading parses two raw buffers into the proxy's main and additional structures, then refreshes
 * the selected category and, recursively, the whole category tree. Child view models share the
 * proxy and one VariablesGglobal instance, and receive DoReadKey and DoReadIMEI as delegates for
 * device reads. Categories are built lazily on the first read of Categories.
 */
namespace NorbeRex.Granat2.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Input;

    using global::Configurator.CommonViewModel;
    using SharedResources;
    using SharedResources.Enums;
    using SharedResources.Interfaces;

    using NorbeRex.Granat2.Model;


    /// <summary>
    /// Binds a configuration to category view models; every configuration property reads from or
    /// writes to _confProxy instead of keeping its own copy.
    /// </summary>
    public class Granat2DeviceViewModel : ConfigurationViewModel
    {
        /// <summary>
        /// Returned by DefaultFileName regardless of any value passed to its setter.
        /// </summary>
        private const string _defFileName = "GTPanelDefault.xlf";
        /// <summary>
        /// True when the process runs on a Windows platform ID; only then does the constructor try
        /// to create the WPF template objects.
        /// </summary>
        private bool pltId;
        /// <summary>
        /// Set from the constructor argument and handed to KeysPasswordsViewModel; the constructor
        /// throws while it is still null.
        /// </summary>
        public IRequestService _requestService = null;
        /// <summary>
        /// Assigned only by the three-argument constructor, so it stays null when the
        /// single-argument constructor is used directly, and the device version check in
        /// ProcessingLoadFromConfiguration is then skipped.
        /// </summary>
        private readonly IConnectedDevice _cnctDevice;
        /// <summary>
        /// Built once by the Categories getter and reused afterwards; CategoryUpdated reads this
        /// field rather than the property, so a refresh it triggers never creates categories.
        /// </summary>
        private ReadOnlyCollection<HierarchicalCommandViewModel> _categories;

        /// <summary>
        /// Always yields the constant; the setter discards the value.
        /// </summary>
        public override string DefaultFileName 
        { 
            get { return _defFileName; } 
            protected set {} 
        }

        /// <summary>
        /// Pass-through to the proxy, which the three-argument constructor fills from a connected
        /// device.
        /// </summary>
        public override String Version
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

        /// <summary>
        /// Pass-through to the proxy, set together with Version when a connected device reports
        /// status.
        /// </summary>
        public override Int32 BootVersion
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
        /// The getter ignores whatever the setter stored in the base class and always reports
        /// Granat2.
        /// </summary>
        public override DeviceType Id
        {
            get
            {
                return DeviceType.Granat2;
            }
        
            protected set {
                base.Id = value;
            }
        }
        /// <summary>
        /// Returns the proxy object itself; the raw configuration structure is exposed through
        /// ConfigurationProxy instead.
        /// </summary>
        public override object Configuration
        {
            get
            {
                return _confProxy;
            }
            
            protected set {}
        }

        /// <summary>
        /// The main configuration held by the proxy, the same structure serialized as the first DTO
        /// in Configurations.
        /// </summary>
        public override object ConfigurationProxy
        {
            get { return _confProxy.Configuration; }
            protected set { }
        }

        /// <summary>
        /// The additional configuration, serialized as the second DTO in Configurations.
        /// </summary>
        public override object ConfigurationAdditional
        {
            get { return _confProxy.AdditionalConfiguration; }
            protected set { }
        }

        /// <summary>
        /// Filled by LoadFromKeysConfigurationDto from the second buffer it is given.
        /// </summary>
        public override object ConfigurationGroupPasswords
        {
            get { return _confProxy.Granat2GroupPasswords; }
            protected set { }
        }
        /// <summary>
        /// Readonly, but the three-argument constructor swaps the proxy created by the chained
        /// constructor for the one it receives.
        /// </summary>
        private readonly Granat2ConfigurationProxy _confProxy;
        /// <summary>
        /// Shared with the schedule, users, radio device and CCP view models; this class writes dt,
        /// update and FromWhomUpdate into it.
        /// </summary>
        private VariablesGglobal _varG;
        
        /// <summary>
        /// Stays null unless the constructor finds and creates System.Windows.DataTemplate from
        /// PresentationFramework.dll.
        /// </summary>
        private object m_template = null;
        public override object Template
        {
            get { return m_template; }
            protected set { }
        }

        /// <summary>
        /// Stays null unless the constructor can create a System.Windows.DataTemplateKey for this
        /// type.
        /// </summary>
        private object m_dtk = null;
        public override object DataTemplateKey
        {
            get { return m_dtk; }
            protected set { }
        }


        /// <summary>
        /// Creates an empty proxy and shared variables, requires a request service, and on Windows
        /// tries to build the WPF data template objects through reflection.
        /// </summary>
        public Granat2DeviceViewModel(IRequestService requestService) : base("GT Panel")
        {
            _confProxy = new Granat2ConfigurationProxy();
            _varG = new VariablesGglobal();

            // A null argument leaves the field at its initial null, so the next check throws;
            // there is no fallback service.
            if (requestService != null) _requestService = requestService;
            if (_requestService == null)
                throw new Exception("SERVICE IS NULL");

            DefaultFileName = _defFileName;
            _varG.dt = DeviceType.Granat2;

            // Win32NT, Win32S, Win32Windows and WinCE count as Windows; every other platform ID,
            // including the default branch, leaves Template and DataTemplateKey null.
            switch(Environment.OSVersion.Platform)
            {
                case PlatformID.Win32NT:
                case PlatformID.Win32S:
                case PlatformID.Win32Windows:
                case PlatformID.WinCE:
                    pltId = true;
                    break;
                case PlatformID.MacOSX:
                case PlatformID.Unix:
                case PlatformID.Xbox:
                default:
                    pltId = false;
                    break;
            }

            // The try block is the body of this if, so on non-Windows platforms no assembly load
            // is attempted at all.
            if (pltId)
            try
            {
                // Looks for the assembly file next to the executing assembly; a missing file
                // throws and lands in the catch below.
                string asmpath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "PresentationFramework.dll");
                Assembly asm = Assembly.LoadFrom(asmpath);
                Type[] types = asm.GetExportedTypes();
                foreach (Type t in types)
                {
                    if (t.IsClass)
                    {
                        // DataTemplate is created with no arguments, while DataTemplateKey below
                        // needs a data type, here this view model's type, as its constructor
                        // argument.
                        if (t.FullName == "System.Windows.DataTemplate")
                            m_template = Activator.CreateInstance(t);
                        if (t.FullName == "System.Windows.DataTemplateKey")
                            m_dtk = Activator.CreateInstance(t, typeof(Granat2DeviceViewModel));
                        // Stops scanning once both objects exist; if only one type is found the
                        // loop ends with the other still null.
                        if (m_template != null && m_dtk != null)
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception fe)
            {
                // Failures are only printed to debug output, so construction continues with null
                // Template and DataTemplateKey.
                System.Diagnostics.Debug.Print(fe.Message);
            }

            // UpdateCategory receives the command parameter, which must be a
            // HierarchicalCommandViewModel to have any effect.
            CategoryChangeCommand = new RelayCommand(UpdateCategory);
        }

        /// <summary>
        /// Chains to the single-argument constructor first, so the service check and template
        /// lookup run before the given proxy is patched; a null configuration keeps the empty proxy
        /// created there.
        /// </summary>
        public Granat2DeviceViewModel(Granat2ConfigurationProxy configuration, IConnectedDevice connectedDevice, IRequestService requestService)
            : this(requestService)
        {
            // connectedDevice is dereferenced below only when configuration is not null.
            _cnctDevice = connectedDevice;

            // Everything in this block repairs the incoming structure in place: null arrays get
            // zero-filled arrays of fixed lengths, and some arrays of the wrong length are
            // replaced, which discards their contents.
            if (configuration != null)
            {
                _confProxy = configuration;

                if (_confProxy.Configuration.res_sim == null)
                    _confProxy.Configuration.res_sim = new Byte[128];

                if (_confProxy.Configuration.res_group == null)
                    _confProxy.Configuration.res_group = new Byte[128];

                if (_confProxy.Configuration.Wifi.IPAddres == null)
                    _confProxy.Configuration.Wifi.IPAddres = new Byte[4];

                if (_confProxy.Configuration.Wifi.GW == null)
                    _confProxy.Configuration.Wifi.GW = new Byte[4];

                if (_confProxy.Configuration.Wifi.SubNetMask == null)
                    _confProxy.Configuration.Wifi.SubNetMask = new Byte[4];

                if (_confProxy.Configuration.Wifi.reserv == null)
                    _confProxy.Configuration.Wifi.reserv = new Byte[128];

                // A null Status is treated as disconnected, so device identity is copied only when
                // the device reports true.
                if (connectedDevice.Status ?? false)
                {
                    _confProxy.DeviceId = (int)connectedDevice.ID;
                    _confProxy.Version = connectedDevice.Version;
                    _confProxy.BootVersion = connectedDevice.BootVersion;
                }

                // Each new entry gets seven-element timeDisarm and timeArm arrays; an existing
                // non-null schedule array is kept as is, whatever its length.
                if (_confProxy.Configuration.GroupSchedule == null)
                {
                    _confProxy.Configuration.GroupSchedule = new[]
                        {                            
                            new GroupScheduleTime
                            {
                                timeDisarm = new UInt16[7],
                                timeArm = new UInt16[7],
                            },
                            new GroupScheduleTime
                            {
                                timeDisarm = new UInt16[7],
                                timeArm = new UInt16[7],
                            },
                            new GroupScheduleTime
                            {
                                timeDisarm = new UInt16[7],
                                timeArm = new UInt16[7],
                            },
                            new GroupScheduleTime
                            {
                                timeDisarm = new UInt16[7],
                                timeArm = new UInt16[7],
                            },
                            new GroupScheduleTime
                            {
                                timeDisarm = new UInt16[7],
                                timeArm = new UInt16[7],
                            },
                            new GroupScheduleTime
                            {
                                timeDisarm = new UInt16[7],
                                timeArm = new UInt16[7],
                            },
                            new GroupScheduleTime
                            {
                                timeDisarm = new UInt16[7],
                                timeArm = new UInt16[7],
                            },
                            new GroupScheduleTime
                            {
                                timeDisarm = new UInt16[7],
                                timeArm = new UInt16[7],
                            },
                            new GroupScheduleTime
                            {
                                timeDisarm = new UInt16[7],
                                timeArm = new UInt16[7],
                            },
                            new GroupScheduleTime
                            {
                                timeDisarm = new UInt16[7],
                                timeArm = new UInt16[7],
                            },
                            new GroupScheduleTime
                            {
                                timeDisarm = new UInt16[7],
                                timeArm = new UInt16[7],
                            },
                            new GroupScheduleTime
                            {
                                timeDisarm = new UInt16[7],
                                timeArm = new UInt16[7],
                            },
                            new GroupScheduleTime
                            {
                                timeDisarm = new UInt16[7],
                                timeArm = new UInt16[7],
                            },
                            new GroupScheduleTime
                            {
                                timeDisarm = new UInt16[7],
                                timeArm = new UInt16[7],
                            },
                            new GroupScheduleTime
                            {
                                timeDisarm = new UInt16[7],
                                timeArm = new UInt16[7],
                            },
                            new GroupScheduleTime
                            {
                                timeDisarm = new UInt16[7],
                                timeArm = new UInt16[7],
                            },
                            new GroupScheduleTime
                            {
                                timeDisarm = new UInt16[7],
                                timeArm = new UInt16[7],
                            },
                            new GroupScheduleTime
                            {
                                timeDisarm = new UInt16[7],
                                timeArm = new UInt16[7],
                            },
                            new GroupScheduleTime
                            {
                                timeDisarm = new UInt16[7],
                                timeArm = new UInt16[7],
                            },
                            new GroupScheduleTime
                            {
                                timeDisarm = new UInt16[7],
                                timeArm = new UInt16[7],
                            },
                            new GroupScheduleTime
                            {
                                timeDisarm = new UInt16[7],
                                timeArm = new UInt16[7],
                            },
                            new GroupScheduleTime
                            {
                                timeDisarm = new UInt16[7],
                                timeArm = new UInt16[7],
                            },
                            new GroupScheduleTime
                            {
                                timeDisarm = new UInt16[7],
                                timeArm = new UInt16[7],
                            },
                            new GroupScheduleTime
                            {
                                timeDisarm = new UInt16[7],
                                timeArm = new UInt16[7],
                            },
                            new GroupScheduleTime
                            {
                                timeDisarm = new UInt16[7],
                                timeArm = new UInt16[7],
                            },
                            new GroupScheduleTime
                            {
                                timeDisarm = new UInt16[7],
                                timeArm = new UInt16[7],
                            },
                            new GroupScheduleTime
                            {
                                timeDisarm = new UInt16[7],
                                timeArm = new UInt16[7],
                            },
                            new GroupScheduleTime
                            {
                                timeDisarm = new UInt16[7],
                                timeArm = new UInt16[7],
                            },
                            new GroupScheduleTime
                            {
                                timeDisarm = new UInt16[7],
                                timeArm = new UInt16[7],
                            },
                            new GroupScheduleTime
                            {
                                timeDisarm = new UInt16[7],
                                timeArm = new UInt16[7],
                            },
                            new GroupScheduleTime
                            {
                                timeDisarm = new UInt16[7],
                                timeArm = new UInt16[7],
                            },
                            new GroupScheduleTime
                            {
                                timeDisarm = new UInt16[7],
                                timeArm = new UInt16[7],
                            },
                        };
                }

                // The loop below indexes 128 entries, matching the length allocated here.
                if (_confProxy.Configuration.Equipment == null)
                {                    
                    _confProxy.Configuration.Equipment = new EquipmentConfig[128];
                }

                for (int x = 0; x < 128; x++)
                {
                    // If either array is null the whole pm_schedule is replaced, so a present
                    // timeOn is lost when only timeOff is missing.
                    if (_confProxy.Configuration.Equipment[x].pm_schedule.timeOn == null || _confProxy.Configuration.Equipment[x].pm_schedule.timeOff == null)
                        _confProxy.Configuration.Equipment[x].pm_schedule = new EquipmentPmScheduleConf { timeOn = new UInt16[7], timeOff = new UInt16[7] };
                    if (_confProxy.Configuration.Equipment[x].reserv == null)
                        _confProxy.Configuration.Equipment[x].reserv = new Byte[8];

                    // A reserv array of any other length, for example 6 bytes, is replaced by 8
                    // zero bytes rather than resized.
                    if (_confProxy.Configuration.Equipment[x].reserv.Length != 8)
                    {
                        _confProxy.Configuration.Equipment[x].reserv = new Byte[8];
                    }
                }

                // New sockets get an empty IP string so the IP field is not null; the other socket
                // fields keep their defaults.
                if (_confProxy.Configuration.arc.Sockets == null)
                {
                    _confProxy.Configuration.arc.Sockets = new SocketConfiguration[6];
                    for (int i = 0; i < 6; i++)
                    {
                        _confProxy.Configuration.arc.Sockets[i].IP = "";
                    }
                }

                if (_confProxy.Configuration.arc.SIA_key == null)
                    _confProxy.Configuration.arc.SIA_key = new Byte[16];

                if (_confProxy.Configuration.arc.reserv == null)
                    _confProxy.Configuration.arc.reserv = new Byte[128];

                // Like the equipment reserve, Common.reserv is forced to exactly 121 bytes,
                // dropping old contents when the length differs.
                if (_confProxy.Configuration.Common.reserv == null)
                    _confProxy.Configuration.Common.reserv = new Byte[121];
                else if (_confProxy.Configuration.Common.reserv.Length != 121)
                    _confProxy.Configuration.Common.reserv = new Byte[121];

                if (_confProxy.Configuration.FireConfig.reserv == null)
                    _confProxy.Configuration.FireConfig.reserv = new byte[64];
                
                // A panel ID of any length other than 16 becomes sixteen characters whose first
                // four are '0' and the rest '\0'.
                if (_confProxy.Configuration.arc.PanelId.Length != 16)
                {
                    _confProxy.Configuration.arc.PanelId = new char[16];
                    _confProxy.Configuration.arc.PanelId[0] = '0';
                    _confProxy.Configuration.arc.PanelId[1] = '0';
                    _confProxy.Configuration.arc.PanelId[2] = '0';
                    _confProxy.Configuration.arc.PanelId[3] = '0';
                }

                // Extras are created only when the whole array is missing; an existing array is
                // not checked for its button arrays.
                if (_confProxy.Configuration.EquipmentExtra == null)
                {
                    _confProxy.Configuration.EquipmentExtra = new EquipmentExtraConfig[128];
                    // The bound comes from Equipment, which has 128 entries when the code above
                    // allocated it, matching EquipmentExtra.
                    for (Int32 ix = 0; ix < _confProxy.Configuration.Equipment.Length; ix++)
                    {
                        _confProxy.Configuration.EquipmentExtra[ix].KeyfobButons = new KeyfobButon[4];
                    }

                    // All four buttons of every entry get out_num 0xFF instead of the zero
                    // default.
                    for (Int32 io = 0; io < 128; io++)
                    {
                        _confProxy.Configuration.EquipmentExtra[io].KeyfobButons[0].out_num = 0xFF;
                        _confProxy.Configuration.EquipmentExtra[io].KeyfobButons[1].out_num = 0xFF;
                        _confProxy.Configuration.EquipmentExtra[io].KeyfobButons[2].out_num = 0xFF;
                        _confProxy.Configuration.EquipmentExtra[io].KeyfobButons[3].out_num = 0xFF;
                    }
                }

                byte[] buf = CommonExtensions.StructToByteArray(_confProxy.Configuration);
                byte[] buf_add = CommonExtensions.StructToByteArray(_confProxy.AdditionalConfiguration);
                // Res00 is set to 0xFF after the repairs; ProcessingLoadFromConfiguration checks
                // the same field against 0xFF.
                _confProxy.Configuration.Res00 = 0xFF;
            }
        }

        /// <summary>
        /// Polls Monitor.ReadKey up to 20 times, treating UInt32.MaxValue as no key yet, and sleeps
        /// 100 ms after each attempt, including the successful one; the calling thread blocks for
        /// up to about two seconds, and UInt32.MaxValue is returned if nothing was read.
        /// </summary>
        protected UInt32 DoReadKey()
        {
            var key = UInt32.MaxValue;
            Int32 counter = 0;
            while (key == UInt32.MaxValue && counter < 20)
            {
                key = Monitor.ReadKey();
                counter++;
                Thread.Sleep(100);
            }

            return key;
        }
        /// <summary>
        /// Passed to PCNViewModel as a delegate; it asks Monitor for the IMEI of a Granat2 device.
        /// </summary>
        private String DoReadIMEI()
        {
            String imei = Monitor.ReadIMEI(DeviceType.Granat2);
            return imei;
        }
        
        /// <summary>
        /// The order is significant: ProcessingLoadFromConfiguration reads index 0 as the main
        /// configuration and index 1 as the additional one.
        /// </summary>
        public override IEnumerable<IConfigurationDto> Configurations()
        {
            var conf = new List<ConfigurationDto>
                           {
                               new ConfigurationDto(_confProxy.Configuration.StructToByteArray(), 0, TypeConfigEnum.Config),
                               new ConfigurationDto(_confProxy.AdditionalConfiguration.StructToByteArray(), 65536, TypeConfigEnum.Params)
                           };
            return conf;
        }

        /// <summary>
        /// Parses the buffers, calls Clone on the proxy, then refreshes the current category; if
        /// _currentCategory does not hold a HierarchicalCommandViewModel, UpdateCategory returns
        /// without refreshing.
        /// </summary>
        public override void LoadFromConfigurationDto(IEnumerable<IConfigurationDto> configurations)
        {
            ProcessingLoadFromConfiguration(configurations);
            _confProxy.Clone();
            UpdateCategory(_currentCategory);
        }

        /// <summary>
        /// Writes both structures into the proxy only when there are at least two DTOs, the
        /// connected device passes the version gate and both buffers are non-null; any early return
        /// leaves the proxy unchanged.
        /// </summary>
        private void ProcessingLoadFromConfiguration(IEnumerable<IConfigurationDto> configurations)
        {
            var list = configurations.ToList();
            // A list with exactly two entries passes; fewer throws.
            if (list.Count < 2)
                throw new ArgumentException("Length of configurations must be greater than 2");

            // Only a connected Granat2 with Status true is version checked; otherwise loading
            // proceeds without the check.
            if (_cnctDevice != null && _cnctDevice.ID == DeviceType.Granat2 && (_cnctDevice.Status ?? false))
            {
                string currentversion = _cnctDevice.Version;
                // Device version strings parsing below 10, for example "9", make the load return
                // silently; "12" or a null version continue.
                if (currentversion != null && Int32.Parse(currentversion) < 10)
                    return;
            }    

            // Both buffers are checked before either is parsed, so a null second buffer also
            // prevents the main structure from loading.
            if (list[0].Buffer == null)
                return;

            if (list[1].Buffer == null)
                return;

            // The current structure is boxed, filled by ByteArrayToStruct through the ref
            // parameter, and cast back before being stored in the proxy.
            object mem = _confProxy.Configuration;
            (list[0].Buffer).ByteArrayToStruct(ref mem);
            _confProxy.Configuration = (Granat2Configuration)mem;

            Granat2Configuration conf = _confProxy.Configuration;
            if (conf.Res00 != 0xFF)
                conf.Res00 = 0xFF;

            // The second buffer fills the additional configuration in the same way.
            object memAdd = _confProxy.AdditionalConfiguration;
            (list[1].Buffer).ByteArrayToStruct(ref memAdd);
            _confProxy.AdditionalConfiguration = (AdditionalGranat2Configuration)memAdd;

            // The shared object is passed to several category view models, so this value is
            // visible to them after a load.
            _varG.update = 7;
        }

        /// <summary>
        /// For every operation other than OC_LOAD_FILE the full single-argument load runs first, so
        /// parsing and Clone each happen twice; for a file load, Clone runs before the buffers are
        /// parsed.
        /// </summary>
        public override void LoadFromConfigurationDto(IEnumerable<IConfigurationDto> configurations, LocalOperation operation)
        {
            if (operation != LocalOperation.OC_LOAD_FILE)
                LoadFromConfigurationDto(configurations);

            // Runs for every operation, after the optional full load above.
            _confProxy.Clone();

            ProcessingLoadFromConfiguration(configurations);
            UpdateCategory(_currentCategory);
        }

        /// <summary>
        /// Reads only the second DTO into the group passwords; a list with fewer than two entries
        /// makes the indexer throw ArgumentOutOfRangeException, and the version gate used for
        /// normal loads is not applied.
        /// </summary>
        public override void LoadFromKeysConfigurationDto(IEnumerable<IConfigurationDto> configurations)
        {
            var list = configurations.ToList();
            // The group passwords are boxed, filled from the buffer through the ref parameter, and
            // cast back below.
            object mem = _confProxy.Granat2GroupPasswords;
            (list[1].Buffer).ByteArrayToStruct(ref mem);
            // The parsed object is cast to AdditionalGranat2Configuration, so
            // Granat2GroupPasswords holds that type.
            _confProxy.Granat2GroupPasswords = (AdditionalGranat2Configuration)mem;
            UpdateCategory(_currentCategory);
        }
        
        /// <summary>
        /// Категории ViewModel.
        /// </summary>
        public ReadOnlyCollection<HierarchicalCommandViewModel> Categories
        {
            // Creation, subscription and the choice of the first category happen together on the
            // first read only; UpdateCategory also goes through this getter, so it can trigger
            // creation.
            get
            {
                if (_categories == null)
                {
                    _categories = CreateCategories().AsReadOnly();
                    SubscribeToUpdate(_categories);
                    // CreateCategories must return at least one category, or this index throws.
                    _currentCategory = _categories[0];
                }

                return _categories;
            }
        }

        /// <summary>
        /// Подпискаться на обновление категорий.
        /// </summary>
        private void SubscribeToUpdate(IEnumerable<HierarchicalCommandViewModel> categories)
        {
            // Recursion stops at categories whose ChildCategories is null.
            if (categories == null) return;

            foreach (var category in categories)
            {
                // Every level of the tree is subscribed, so an update in any nested category
                // refreshes the whole tree through CategoryUpdated.
                category.Updated += CategoryUpdated;

                SubscribeToUpdate(category.ChildCategories);
            }
        }

        /// <summary>
        /// Событие изменения категории.
        /// </summary>
        private void CategoryUpdated(object sender, EventArgs e)
        {
            // Creates nothing; it calls Update on every existing category, top level and children
            // alike.
            UpdateHierarchicalCategories(_categories);
        }

        /// <summary>
        /// Создание категорий.
        /// </summary>
        /// <returns>Категории.</returns>
        protected virtual List<HierarchicalCommandViewModel> CreateCategories()
        {
            // All category view models edit the same proxy, and the key and IMEI readers are
            // passed as delegates so the pages can start device reads through this class. The
            // first entry becomes the current category in the Categories getter, so reordering
            // changes which page opens first.
            var list = new List<HierarchicalCommandViewModel>
                {
                    new HierarchicalCommandViewModel(Languages.Language.Groups, 
                        new GroupsViewModel(_confProxy, DoReadKey)),
                    new HierarchicalCommandViewModel(Languages.Language.Schedule, 
                        new StageGroupsViewModel(_varG, _confProxy)),
                    new HierarchicalCommandViewModel(Languages.Language.Users, 
                        new KeysPasswordsViewModel(_varG, _confProxy, _requestService, DoReadKey)),
                    new HierarchicalCommandViewModel(Languages.Language.RadioSystem, new WirelessSystemViewModel(_confProxy),
                        new List<HierarchicalCommandViewModel>
                        {
                            new HierarchicalCommandViewModel(Languages.Language.RadioDevices, new EquipmentsViewModel(_varG, _confProxy))
                        }, true),
                    new HierarchicalCommandViewModel(Languages.Language.CCP, new PCNViewModel(_varG, _confProxy, DoReadIMEI),
                        new List<HierarchicalCommandViewModel>
                        {
                            new HierarchicalCommandViewModel(Languages.Language.SIMCard1, new SimViewModel(_confProxy, 0)),
                            new HierarchicalCommandViewModel(Languages.Language.SIMCard2, new SimViewModel(_confProxy, 1)),
                            new HierarchicalCommandViewModel("WiFi", new WifiViewModel(_confProxy))
                        }, true),
                    new HierarchicalCommandViewModel(Languages.Language.Additionally, new AdditionalViewModel(_confProxy))
                };
            // Marks the first category selected, matching the _currentCategory that Categories
            // sets to the same entry.
            list[0].IsSelected = true;
            return list;
        }

        /// <summary>
        /// Вызывается при изменении категории.
        /// </summary>
        public ICommand CategoryChangeCommand { get; set; }

        /// <summary>
        /// Обновление категории.
        /// </summary>
        public override void UpdateCategory(object param)
        {
            // Parameters of any other type, and null, are ignored without changing the current
            // category.
            var category = param as HierarchicalCommandViewModel;
            if (category == null) return;

            _currentCategory = category;
            // Only decorator-based category view models get their own Update call before the
            // tree-wide refresh.
            var decoratorViewModelBase = category.CategoryViewModel as DecoratorViewModelBase;
            if (decoratorViewModelBase != null) 
                decoratorViewModelBase.Update();

            // Uses the property rather than the field, so the first call creates the categories if
            // needed, and the getter then resets _currentCategory to the first category.
            UpdateHierarchicalCategories(Categories);
        }

        /// <summary>
        /// Обновление всех категорий.
        /// </summary>
        private void UpdateHierarchicalCategories(IEnumerable<HierarchicalCommandViewModel> list)
        {
            // Null lists, such as leaves without children, end the recursion.
            if (list == null) return;

            // Depth first: a parent is updated before its children, for example RadioSystem, then
            // RadioDevices, then CCP and its SIM and WiFi children.
            foreach (var model in list.Where(model => model != null))
            {
                // Written again before every single model update, so each Update call sees this
                // value even if an earlier call changed it.
                _varG.FromWhomUpdate = 333;
                model.Update();
                UpdateHierarchicalCategories(model.ChildCategories);
            }
        }

        /// <summary>
        /// Always returns the fixed string "text".
        /// </summary>
        public String Text { get { return @"text"; } }
    }
}
