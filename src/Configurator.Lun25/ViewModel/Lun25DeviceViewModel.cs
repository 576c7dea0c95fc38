/*
 * Edits the settings of a Lun25 device through one Lun25ConfigurationProxy that every category
 * page shares, so a change made on any page changes the same configuration. The constructor that
 * takes a proxy fills missing arrays with defaults and copies the connected device's identity.
 * Loading from DTOs reads the main buffer and the additional buffer into structs and replaces
 * erased 0xFF fields with usable values. Configurations() turns both structs back into buffers.
 * The category tree is built on the first read of Categories, and UpdateCategory refreshes the
 * selected page and then every node in the tree.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Input;
using Configurator.CommonViewModel;
using NorbeRex.Lun25.Model;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Extensions;
using NorbeRex.SharedResources.Interfaces;
using NorbeRex.Lun25.Model.Enums;

namespace NorbeRex.Lun25.ViewModel
{
    /// <summary>
    /// Every category view model built in CreateCategories gets the same _confProxy instance, so
    /// pages read and write one shared configuration.
    /// </summary>
    public class Lun25DeviceViewModel : ConfigurationViewModel
    {
        /// <summary>
        /// Both objects are made through reflection in the constructor and stay null off Windows or
        /// when loading PresentationFramework.dll fails. Template and DataTemplateKey return them.
        /// </summary>
        private object m_template;
        private object m_dtk;
        /// <summary>
        /// The proxy constructor replaces this default instance when it gets a non-null
        /// configuration.
        /// </summary>
        private readonly Lun25ConfigurationProxy _confProxy = new Lun25ConfigurationProxy();
        /// <summary>
        /// Shared with GroupsViewModel, StageGroupsViewModel and LindsViewModel.
        /// ProcessingLoadFromConfiguration sets its update field to 1 after each load.
        /// </summary>
        private VariablesGglobal _varG = new VariablesGglobal();
        private const string Lun25DefaultFileName = "Lun25Default.xlf";
 
        /// <summary>
        /// True only when the OS platform is Win32NT, and only then is the WPF assembly loaded.
        /// </summary>
        private bool pltId;

        public Lun25DeviceViewModel()
            : base(Languages.Language.Lun25)
        {
            // DefaultFileName has an empty setter, so this assignment keeps nothing, and the
            // getter returns the constant anyway.
            DefaultFileName = Lun25DefaultFileName;

            switch (System.Environment.OSVersion.Platform)
            {
                case PlatformID.Win32NT:
                 pltId = true;
                     break;
                     default:
                     pltId = false;
                     break;
            }

            if (pltId)
            {
                try
                {
                    // The path is built with a backslash next to the running assembly, which fits
                    // the Windows-only branch. The WPF types are reached through reflection, not
                    // through a compile-time reference.
                    string PresentationFrameworkPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\PresentationFramework.dll";
                    Assembly a = Assembly.LoadFrom(PresentationFrameworkPath);
                    Type[] types = a.GetExportedTypes();
                    // The scan stops as soon as both objects exist. DataTemplateKey is built with
                    // this view model's type, so the key matches Lun25DeviceViewModel instances.
                    foreach (Type _type in types)
                    {
                        if (_type.IsClass)
                        {
                            if (_type.FullName == "System.Windows.DataTemplate") m_template = Activator.CreateInstance(_type);
                            if (_type.FullName == "System.Windows.DataTemplateKey") m_dtk = Activator.CreateInstance(_type, new Object[] { typeof(Lun25DeviceViewModel) });
                            if (m_template != null && m_dtk != null) break;
                        }
                    }
                }
                catch (Exception e)
                {
                     // The failure is only written to debug output. Construction goes on, and the
                     // template fields stay null or half set.
                     Debug.Print(e.Message);
                }  
            }

            // The command passes its parameter to UpdateCategory, which ignores any parameter that
            // is not a HierarchicalCommandViewModel.
            CategoryChangeCommand = new RelayCommand(UpdateCategory);
        }

        /// <summary>
        /// Runs the parameterless constructor first. With a null configuration it returns and keeps
        /// the default proxy. Otherwise it adopts the given proxy and fills each null or empty
        /// array with a default of fixed size.
        /// </summary>
        public Lun25DeviceViewModel(Lun25ConfigurationProxy configuration, IConnectedDevice connectedDevice) : this()
        {
            if (configuration == null) return;

            _confProxy = configuration;
            if (_confProxy.Configuration.Outs == null)
            {
                _confProxy.Configuration.Outs = new OutConfiguration[Lun25Configuration.OutsCountConst];
            }
            if (_confProxy.Configuration.GprsUpdates == null) _confProxy.Configuration.GprsUpdates = new GprsUpdate[2];

            // Every wired zone gets debounce and return-to-normal values of 350, overwriting what
            // the configuration held.
            for (int i = 0; i < _confProxy.Configuration.Zones.Length; i++)
            {
                _confProxy.Configuration.Zones[i].Line.DebounceValue = 350;
                _confProxy.Configuration.Zones[i].Line.ReturnToNormaDebounce = 350;
            }

            // An empty array is treated the same as null, so a zero-length wireless zone list is
            // also replaced with the full-size array.
            if (_confProxy.Configuration.WirelessZones == null || _confProxy.Configuration.WirelessZones.Length == 0 )
            {
                _confProxy.Configuration.WirelessZones = new WirelesZone[Lun25Configuration.WirelessZonesCountConst];
            }

            if (_confProxy.Configuration.EnableWirelesZones == null || _confProxy.Configuration.EnableWirelesZones.Count() == 0)
            {
                _confProxy.Configuration.EnableWirelesZones = new UInt16[3];
            }

            if (_confProxy.Configuration.ChannelPrior == null || _confProxy.Configuration.ChannelPrior.Count() == 0)
            {
                _confProxy.Configuration.ChannelPrior = new byte[5]; 
            }

            if (_confProxy.Configuration.SmsConfig.Phone_numbers == null) _confProxy.Configuration.SmsConfig.Phone_numbers = new DialNumber[5];
            if (_confProxy.Configuration.SmsConfig.FilterSet == null) _confProxy.Configuration.SmsConfig.FilterSet = new uint[5];
            if (_confProxy.Configuration.SmsConfig.CheckBalansCmd == null) _confProxy.Configuration.SmsConfig.CheckBalansCmd = new DialNumber[2];

            if (_confProxy.Configuration.ZoneSms == null) _confProxy.Configuration.ZoneSms = new ZoneName[Lun25Configuration.ZoneSmsCountConst];
            if (_confProxy.Configuration.KeyboardZoneSms == null) _confProxy.Configuration.KeyboardZoneSms = new ZoneName[Lun25Configuration.KeyboardZonesCountConst];

            // Two GSM sockets are created, and each one gets two domain name entries.
            if (_confProxy.Configuration.GsmSockets == null)
            {
                _confProxy.Configuration.GsmSockets = new SocketsIPConfig[2];
                for (int i = 0; i < 2; i++)
                {
                    _confProxy.Configuration.GsmSockets[i].PCNDomainName = new DomainNameConfig[2];
                }
            }
            if (_confProxy.Configuration.ExtendedFireLineLevels_EOL2NC == null)
            {
                // Four default levels for each extended fire line mode, in rising order. They are
                // set only when the arrays are missing.
                _confProxy.Configuration.ExtendedFireLineLevels_EOL2NC = new ushort[] { 1570, 2429, 2554, 2764} ;
            }

            if (_confProxy.Configuration.ExtendedFireLineLevels_EOL2NO == null)
            {
                _confProxy.Configuration.ExtendedFireLineLevels_EOL2NO = new ushort[] { 840, 1870, 2264, 2638 };
            }           
           
            if (_confProxy.Configuration.Wifi.IPAddres == null) _confProxy.Configuration.Wifi.IPAddres = new byte[4];
            if (_confProxy.Configuration.Wifi.GW == null) _confProxy.Configuration.Wifi.GW = new byte[4];
            if (_confProxy.Configuration.Wifi.SubNetMask == null) _confProxy.Configuration.Wifi.SubNetMask = new byte[4];
            if (_confProxy.Configuration.Wifi.PCNDomainName == null) _confProxy.Configuration.Wifi.PCNDomainName = new Lun25DomainNameConfig[2];

            // Status is a nullable flag. ID, version and boot version are copied only when it
            // holds true, so a null or false status keeps the proxy's values.
            if (connectedDevice.Status != null && connectedDevice.Status.Value)
            {
                _confProxy.DeviceId = (int)connectedDevice.ID;
                _confProxy.Version = connectedDevice.Version;
                _confProxy.BootVersion = connectedDevice.BootVersion;
            }

            if (_confProxy.Configuration.doorBellDisabled == null) _confProxy.Configuration.doorBellDisabled = new uint[2];

            if (_confProxy.Configuration.OutsText == null) _confProxy.Configuration.OutsText = new TextSms[Lun25Configuration.OutsCountConst];
            
            if (_confProxy.Configuration.WirelessSirens.wid == null) _confProxy.Configuration.WirelessSirens.wid = new uint[16];

            // A sized array with an initializer compiles only when the size is a constant equal to
            // the number of elements, so GroupsCountConst is 2 here. Each group gets seven arm
            // entries and seven disarm entries.
            if (_confProxy.Configuration.GroupSchedule == null) _confProxy.Configuration.GroupSchedule = new GroupScheduleTime[Lun25Configuration.GroupsCountConst] { 
                new GroupScheduleTime(){timeDisarm = new UInt16[7], timeArm = new UInt16[7]},
                new GroupScheduleTime(){timeDisarm = new UInt16[7], timeArm = new UInt16[7]}
            };

            if (_confProxy.Configuration.KeyboardZones == null || _confProxy.Configuration.KeyboardZones.Length == 0)
            {
                _confProxy.Configuration.KeyboardZones = new ZoneConfiguration[Lun25Configuration.KeyboardZonesCountConst];
            }

            // Every keyboard zone is forced to threshold 0 and to debounce values of 350, whether
            // the array was just created or already held data.
            if (_confProxy.Configuration.KeyboardZones != null)
            {
                for (int i = 0; i < _confProxy.Configuration.KeyboardZones.Length; i++)
                {
                    _confProxy.Configuration.KeyboardZones[i].Line.Treshold = 0;
                    _confProxy.Configuration.KeyboardZones[i].Line.DebounceValue = 350;
                    _confProxy.Configuration.KeyboardZones[i].Line.ReturnToNormaDebounce = 350;
                }
            }

            if (_confProxy.Configuration.WirelessZoneRetranslatorId == null)
                _confProxy.Configuration.WirelessZoneRetranslatorId = new byte[Lun25Configuration.WirelessZonesCountConst];
            if (_confProxy.Configuration.WirelessSirenRetranslatorId == null)
                _confProxy.Configuration.WirelessSirenRetranslatorId = new byte[Lun25Configuration.WirelessSirensCountConst];
            if (_confProxy.Configuration.WirelessSirenLedGroup == null)
                _confProxy.Configuration.WirelessSirenLedGroup = new byte[Lun25Configuration.WirelessSirensCountConst];

            _confProxy.Configuration.StructToByteArray();

            // These values are set on every construction with a proxy, overriding what the loaded
            // configuration held for SNTP, time sync and Res00.
            _confProxy.Configuration.SntpDisable = 0;
            _confProxy.Configuration.TimeSyncEnable = 0;

            _confProxy.Configuration.Res00 = 255;

        }


        #region Monitor request
        /// <summary>
        /// Polls Monitor.ReadKey until the result is not UInt32.MaxValue, up to 20 tries with 100
        /// ms sleeps. The calling thread blocks for at most about 2 s, and one sleep also follows a
        /// successful read. It returns UInt32.MaxValue when no key came. GroupsViewModel receives
        /// this method.
        /// </summary>
        protected UInt32 DoReadKey()
        {
            UInt32 val = UInt32.MaxValue;

            int trys = 0;
            while (val == uint.MaxValue && trys < 20)
            {
                val = Monitor.ReadKey();
                trys++;
                Thread.Sleep(100);
            }

            return val;
        }

        /// <summary>
        /// Polls Monitor.ReadIMEI with the same limit of 20 tries 100 ms apart, until the result is
        /// neither null nor empty. It returns the last value read. PCNViewModel receives this
        /// method.
        /// </summary>
        private String DoReadIMEI()
        {
            string val = string.Empty;

            int trys = 0;
            while (string.IsNullOrEmpty(val) && trys < 20)
            {
                val = Monitor.ReadIMEI();
                trys++;
                Thread.Sleep(100);
            }

            return val;
        }
        #endregion




        #region Implementation of ConfigurationViewModel

        /// <summary>
        /// The structs are serialized again on each call. The main configuration goes at offset 0
        /// as KKM, and the additional one at offset 8192 as Additional.
        /// </summary>
        public override IEnumerable<IConfigurationDto> Configurations()
        {
            return new List<ConfigurationDto>
            {
                new ConfigurationDto(_confProxy.Configuration.StructToByteArray(), 0, TypeConfigEnum.KKM),
                new ConfigurationDto(_confProxy.AdditionalConfiguration.StructToByteArray(), 8192, TypeConfigEnum.Additional),
            };
        }

        /// <summary>
        /// Parses and sanitizes both buffers, calls the proxy's Clone, then refreshes the current
        /// page so it shows the new values.
        /// </summary>
        public override void LoadFromConfigurationDto(IEnumerable<IConfigurationDto> configurations)
        {
            
            ProcessingLoadFromConfiguration(configurations);
            _confProxy.Clone();
            UpdateCategory(_currentCategory);
        }

        /// <summary>
        /// Needs at least two DTOs: index 0 holds the main configuration and index 1 the additional
        /// one. Fewer than two throws ArgumentException, and entries past index 1 are ignored.
        /// </summary>
        private void ProcessingLoadFromConfiguration(IEnumerable<IConfigurationDto> configurations)
        {
            List<IConfigurationDto> list = configurations.ToList();
            if (list.Count < 2) throw new ArgumentException("Length of configurations must be greater than 2");
            // The struct is passed as an object by ref so that ByteArrayToStruct can replace the
            // boxed value, which is then cast back.
            object v = _confProxy.Configuration;
            list[0].Buffer.ByteArrayToStruct(ref v);
            // The wireless outputs are saved before they are overwritten, so they can be restored
            // below when the buffer holds mostly erased output slots.
            var wrlsOutsTemp = _confProxy.Configuration.WrlsOuts;
            _confProxy.Configuration = (Lun25Configuration)v;
            Lun25Configuration c = _confProxy.Configuration;
            // The loop variable is used both as the group index and as the index into Zones and
            // KeyboardZones, so only entries 0 and 1 of those arrays are checked here.
            for(int group = 0; group < 2; group++)
            {
                for (int i = 0; i < 7; i++)
                {
                    // 1439 is 24*60-1, so values above it are out of range as minutes of a day. An
                    // arm time of 2000, for example, becomes 1080 (18:00), and a bad disarm time
                    // becomes 510 (08:30).
                    if (c.GroupSchedule[group].timeArm[i] > 1439) c.GroupSchedule[group].timeArm[i] = 18 * 60;
                    if (c.GroupSchedule[group].timeDisarm[i] > 1439) c.GroupSchedule[group].timeDisarm[i] = 8 * 60 + 30;
                }
                // 0xFF is treated as an unset byte: group fields fall back to 0, and keyboard zone
                // type falls back to 13.
                if (c.Zones[group].Group == 0xFF) c.Zones[group].Group = 0;
                if (c.KeyboardZones[group].Group == 0xFF) c.KeyboardZones[group].Group = 0;

                if (c.KeyboardZones[group].ZoneType == 0xFF) c.KeyboardZones[group].ZoneType = 13;

                // A keyboard line with an unset type gets type 0, levels 0, 1846 and 64694,
                // threshold 0, and debounce values of 350.
                if (c.KeyboardZones[group].Line.Type == 0xFF)
                {
                    c.KeyboardZones[group].Line.Type = 0;
                    c.KeyboardZones[group].Line.Level[0] = 0;
                    c.KeyboardZones[group].Line.Level[1] = 1846;
                    c.KeyboardZones[group].Line.Level[2] = 64694;
                    c.KeyboardZones[group].Line.Treshold = 0;
                    c.KeyboardZones[group].Line.DebounceValue = 350;
                    c.KeyboardZones[group].Line.ReturnToNormaDebounce = 350;
                }
            }
            
            // Any output text whose first byte under Encoding.Default is 0xFF is cleared. The
            // IsNullOrEmpty check comes first so that reading val[0] never meets an empty array.
            for (int i = 0; i < c.OutsText.Length; i++)
            {
                string retVal = c.OutsText[i].txt;
                if (!string.IsNullOrEmpty(retVal))
                {
                    byte[] val = Encoding.Default.GetBytes(retVal);
                    if (val[0] == 0xff) retVal = string.Empty;
                    c.OutsText[i].txt = retVal;
                }
            }

            // When the first char equals 0x44F, the whole SNTP server array is replaced with NUL
            // chars of the same length. panelName below follows the same rule.
            if (c.SntpServer[0] == 0x44F)
                c.SntpServer = Enumerable.Repeat('\0', c.SntpServer.Length).ToArray();

            // An unset port falls back to 123, the standard NTP port.
            if (c.SntpPort == 0xFFFF) c.SntpPort = 123;

            if (c.GroupEmbeddedLind == 0xFF) c.GroupEmbeddedLind = 0;

            if (c.TamperDisable == 0xFF) c.TamperDisable = 0;

            if (c.crowWirelessSensorsExtSettingsEnable == 0xFF) c.crowWirelessSensorsExtSettingsEnable = 0;

            if (c.SmsExtendedHeaderEnable == 0xFF) c.SmsExtendedHeaderEnable = 0;

            if (c.panelName[0] == 0x44F)
                c.panelName = Enumerable.Repeat('\0', c.panelName.Length).ToArray();

            // Unlike the other 0xFF flags above, this one falls back to 1, not 0.
            if (c.DisableSurGardTime == 0xFF) c.DisableSurGardTime = 1;

            // Counts the slots among the 16 wireless outputs whose type is 0xff. With 14 such
            // slots, for example, the count passes 12, so the outputs in place before the load are
            // restored and all 16 bits of the disabled mask are set.
            int countOnefended = 0;
            for (int i = 0; i < 16; i++)
            {
                if (c.WrlsOuts[i].type == 0xff) countOnefended++;
            }
            if (countOnefended > 12)
            {
                c.WrlsOuts = wrlsOutsTemp;
                c.WirelessOutDisabledMask = 0xFFFF;
            }

            // Whatever the loaded value, Res00 always ends up 255.
            if (c.Res00 != 0xFF) c.Res00 = 255;

            object d = _confProxy.AdditionalConfiguration;
            list[1].Buffer.ByteArrayToStruct(ref d);
            _confProxy.AdditionalConfiguration = (AdditionalLun25Configuration)d;
            // Marks the shared state so that the group, schedule and bus pages built with _varG
            // can tell that a load took place.
            _varG.update = 1;
        }

        /// <summary>
        /// For LoadFromFile, the first full load is skipped. For any other operation, the sequence
        /// is: process, Clone, refresh, then Clone, process again and refresh again. Either way,
        /// the buffers are parsed after a Clone call.
        /// </summary>
        public override void LoadFromConfigurationDto(IEnumerable<IConfigurationDto> configurations, LocalOperation operation)
        {
            if(operation !=LocalOperation.LoadFromFile) LoadFromConfigurationDto(configurations);
            _confProxy.Clone();
            ProcessingLoadFromConfiguration(configurations);
            UpdateCategory(_currentCategory);
        }

        /// <summary>
        /// Only list[1] is read, into the group passwords as an AdditionalLun25Configuration, and
        /// list[0] is ignored. A list with fewer than two entries makes the List indexer throw.
        /// </summary>
        public override void LoadFromKeysConfigurationDto(IEnumerable<IConfigurationDto> configurations)
        {
            List<IConfigurationDto> list = configurations.ToList();
            object v = _confProxy.Lun25GroupPasswords;
            list[1].Buffer.ByteArrayToStruct(ref v);
            _confProxy.Lun25GroupPasswords = (AdditionalLun25Configuration)v;
            UpdateCategory(_currentCategory);
        }

        /// <summary>
        /// Boot version is read from and written to the shared proxy, so it matches what the proxy
        /// constructor copied from the device.
        /// </summary>
        public override int BootVersion
        {
            get
            {
                return _confProxy.BootVersion;  
            }
            set { _confProxy.BootVersion = value; }
        }

        /// <summary>
        /// The getter always returns the constant, and the protected setter throws the value away.
        /// </summary>
        public override string DefaultFileName
        {
            get
            {
                return Lun25DefaultFileName;
            }
            protected set
            {
            }
        }

        /// <summary>
        /// The getter always returns Lun25. The setter passes the value to the base, which this
        /// getter never reads.
        /// </summary>
        public override DeviceType Id
        {
            get
            {
                return DeviceType.Lun25;
            }
            protected set
            {
                base.Id = value;
            }
        }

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

        /// <summary>
        /// Returns the proxy object itself, while ConfigurationProxy below returns the proxy's main
        /// configuration struct. The setters here and below keep nothing.
        /// </summary>
        public override object Configuration
        {
            get
            {
                return _confProxy;
            }
            protected set
            {
                ;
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
                ;
            }
        }

        public override object ConfigurationAdditional
        {
            get
            {
                return _confProxy.AdditionalConfiguration;
            }
            protected set
            {
                ;
            }
        }

        public override object ConfigurationGroupPasswords
        {
            get
            {
                return _confProxy.Lun25GroupPasswords;
            }
            protected set
            {
                ;
            }
        }

        /// <summary>
        /// Null unless the constructor found DataTemplate through reflection.
        /// </summary>
        public override object Template
        {
            get
            {
                return m_template;
            }
            protected set
            {
                ;
            }
        }
        public override object DataTemplateKey
        {
            get
            {
                return m_dtk;
            }
            protected set
            {
                ;
            }
        }

        /// <summary>
        /// Stays null until Categories is first read. DoChangedReciverType does nothing while it is
        /// null.
        /// </summary>
        private ReadOnlyCollection<HierarchicalCommandViewModel> _categories;
        /// <summary>
        /// The first read builds the tree, subscribes to Updated on every node at every depth, and
        /// makes the first category the current one. UpdateCategory reads this property, so calling
        /// it also builds the tree.
        /// </summary>
        public ReadOnlyCollection<HierarchicalCommandViewModel> Categories
        {
            get
            {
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
        /// Walks ChildCategories recursively and stops at a null child list, so nested SIM pages
        /// are subscribed as well.
        /// </summary>
        private void SubscribeToUpdate(IEnumerable<HierarchicalCommandViewModel> categories)
        {
            if (categories == null) return;
            foreach (HierarchicalCommandViewModel hierarchicalCommandViewModel in categories)
            {
                hierarchicalCommandViewModel.Updated += CategoryUpdated;
                SubscribeToUpdate(hierarchicalCommandViewModel.ChildCategories);
            }
        }

        /// <summary>
        /// An update on any node refreshes the whole tree, not just the sender.
        /// </summary>
        void CategoryUpdated(object sender, EventArgs e)
        {
            UpdateHierarchicalCategories(_categories);
        }


        /// <summary>
        /// WirelessSystemViewModel calls this when the receiver type changes. Index 3 is the radio
        /// system node: zones are enabled unless the receiver is Unused, sirens for Crow or the
        /// four network receiver types, and outputs only for those four types. It always returns an
        /// empty string.
        /// </summary>
        private string DoChangedReciverType()
        {
            string val = string.Empty;
            if (_categories != null)
            {
                var c = _confProxy.Configuration;
                bool visibleNetProperties =  (c.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeLunAir || c.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRK
                                                || c.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRKNew || c.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypePIRRLunR) ? true : false;
                bool visibleComBaudRate = (c.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeCrow) ? true : false;         
                bool noVisibel = (c.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeUnused) ? true : false;

                _categories[3].ChildCategories[0].IsEnabled = !noVisibel;
                _categories[3].ChildCategories[1].IsEnabled = visibleComBaudRate | visibleNetProperties;
                _categories[3].ChildCategories[2].IsEnabled = visibleNetProperties;   

            }
            return val;
        }


        /// <summary>
        /// Other code reaches nodes by index, so the order matters. It is 0 groups, 1 schedule, 2
        /// zones, 3 radio system with zones, sirens and outputs, 4 bus, 5 CCP with two SIMs,
        /// Lan/WiFi and SMS, 6 fire, 7 outputs, 8 remote update, 9 additional. Reordering requires
        /// matching changes in DoChangedReciverType and below.
        /// </summary>
        protected virtual List<HierarchicalCommandViewModel> CreateCategories()
        {
            List<HierarchicalCommandViewModel> categories = new List<HierarchicalCommandViewModel>
                                                                {
                                                                    new HierarchicalCommandViewModel(
                                                                        Languages.Language.Groups,
                                                                        new GroupsViewModel(_varG, _confProxy, DoReadKey)),

                                                                    new HierarchicalCommandViewModel(
                                                                       Languages.Language.Schedule,
                                                                       new StageGroupsViewModel(_varG, _confProxy)),

                                                                    new HierarchicalCommandViewModel(
                                                                        Languages.Language.Zones,
                                                                        new ZonesViewModel(_confProxy)),
                                                                   
                                                                    new HierarchicalCommandViewModel(
                                                                        Languages.Language.RadioSystem,
                                                                        new WirelessSystemViewModel(_confProxy, DoChangedReciverType),
                                                                        new List<HierarchicalCommandViewModel>
                                                                        {
                                                                            new HierarchicalCommandViewModel(
                                                                                Languages.Language.Radiozones,
                                                                                new WirelesZonesViewModel(_confProxy)),

                                                                            new HierarchicalCommandViewModel(
                                                                                Languages.Language.RadioSirens,
                                                                                new WirelesSirensViewModel(_confProxy)),

                                                                            new HierarchicalCommandViewModel(
                                                                                Languages.Language.RadioOutputs,
                                                                                new WirelessOutputsViewModel(_confProxy)),
                                                                        },
                                                                        true),
                                                                    new HierarchicalCommandViewModel(
                                                                        Languages.Language.BusTAN,
                                                                        new LindsViewModel(_varG, _confProxy)),
                                                                    
                                                                    new HierarchicalCommandViewModel(
                                                                        Languages.Language.CCP,
                                                                        new PCNViewModel(_confProxy, DoReadIMEI),
                                                                        new List<HierarchicalCommandViewModel>
                                                                        {
                                                                            new HierarchicalCommandViewModel(
                                                                                Languages.Language.SIMCard1,
                                                                                new SimViewModel(_confProxy, 0),
                                                                                new List<HierarchicalCommandViewModel>
                                                                                    {
                                                                                        new HierarchicalCommandViewModel(
                                                                                            Languages.Language.GPRSChannel,
                                                                                            new GprsViewModel(_confProxy, 0, Operators)),
                                                                                        new HierarchicalCommandViewModel(
                                                                                            Languages.Language.VoiceChannel,
                                                                                            new VoiceViewModel(_confProxy, 0, Operators)),
                                                                                    },
                                                                                    true),

                                                                            new HierarchicalCommandViewModel(
                                                                                Languages.Language.SIMCard2,
                                                                                new SimViewModel(_confProxy, 1),
                                                                                new List<HierarchicalCommandViewModel>
                                                                                    {
                                                                                        new HierarchicalCommandViewModel(
                                                                                            Languages.Language.GPRSChannel,
                                                                                            new GprsViewModel(_confProxy, 1, Operators)),
                                                                                        new HierarchicalCommandViewModel(
                                                                                            Languages.Language.VoiceChannel,
                                                                                            new VoiceViewModel(_confProxy, 1, Operators)),
                                                                                    },
                                                                                    true),

                                                                            new HierarchicalCommandViewModel(
                                                                                "Lan/WiFi",
                                                                                new WifiViewModel(_confProxy, 1, Operators)),
                                                                            new HierarchicalCommandViewModel(
                                                                                "SMS/" + Languages.Language.Calls,
                                                                                new SmssViewModel(_confProxy)),
    
                                                                        },
                                                                        true),

                                                                    new HierarchicalCommandViewModel(
                                                                        Languages.Language.FireSubsistem,
                                                                        new FireViewModel(_confProxy)),
                                                                    new HierarchicalCommandViewModel(
                                                                        Languages.Language.Outputs,
                                                                        new OutsViewModel(_confProxy)),
                                                                    new HierarchicalCommandViewModel(
                                                                        Languages.Language.RemoteUpdate,
                                                                        new FtpSettingsViewModel(_confProxy)),

                                                                    new HierarchicalCommandViewModel(
                                                                        Languages.Language.Additionally,
                                                                        new AdditionalViewModel(_confProxy)),  
                                                                };
            // The first category starts selected, and every node at every depth starts enabled.
            // DoChangedReciverType changes the three radio children later.
            categories[0].IsSelected = true;
            categories[0].IsEnabled = true;
            categories[1].IsEnabled = true;
            categories[2].IsEnabled = true;
            categories[3].IsEnabled = true;
            categories[3].ChildCategories[0].IsEnabled = true;
            categories[3].ChildCategories[1].IsEnabled = true;
            categories[3].ChildCategories[2].IsEnabled = true;
            categories[4].IsEnabled = true;
            categories[5].IsEnabled = true;
            categories[5].ChildCategories[0].IsEnabled = true;
            categories[5].ChildCategories[0].ChildCategories[0].IsEnabled = true;
            categories[5].ChildCategories[0].ChildCategories[1].IsEnabled = true;
            categories[5].ChildCategories[1].IsEnabled = true;
            categories[5].ChildCategories[1].ChildCategories[0].IsEnabled = true;
            categories[5].ChildCategories[1].ChildCategories[1].IsEnabled = true;
            categories[5].ChildCategories[2].IsEnabled = true;
            categories[5].ChildCategories[3].IsEnabled = true;
            categories[6].IsEnabled = true;
            categories[7].IsEnabled = true;
            categories[8].IsEnabled = true;
            categories[9].IsEnabled = true;

            return categories;
        }

        public ICommand CategoryChangeCommand { get; set; }

        /// <summary>
        /// A null param or one of another type is ignored. Otherwise the page becomes current, its
        /// view model is updated when it is a DecoratorViewModelBase, and then every node in the
        /// tree is refreshed.
        /// </summary>
        public override void UpdateCategory(object param)
        {
            HierarchicalCommandViewModel category = param as HierarchicalCommandViewModel;
            if (category != null)
            {
                _currentCategory = category;
                DecoratorViewModelBase decoratorViewModelBase = category.CategoryViewModel as DecoratorViewModelBase;
                if (decoratorViewModelBase != null) decoratorViewModelBase.Update();
                UpdateHierarchicalCategories(Categories);
            }
        }


        /// <summary>
        /// Depth-first, each parent updated before its children. Null entries are skipped, and a
        /// null child list ends that branch.
        /// </summary>
        private void UpdateHierarchicalCategories(IEnumerable<HierarchicalCommandViewModel> list)
        {
            if (list == null) return;
            var notNullList = list.Where(model => model != null);

            foreach (HierarchicalCommandViewModel hierarchicalCommandViewModel in notNullList)
            {
                hierarchicalCommandViewModel.Update();
                UpdateHierarchicalCategories(hierarchicalCommandViewModel.ChildCategories);
            }
        }

        /// <summary>
        /// Always returns the same constant string.
        /// </summary>
        public string Text { get { return "text"; } }

        #endregion
    }
}
