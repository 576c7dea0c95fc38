/*
 * Edits one device type's configuration through a proxy that holds a main configuration structure
 * and an additional settings structure, converting both to and from byte buffers. The constructor
 * that takes a configuration fills every missing or empty array with a zero-filled one of the
 * expected size and forces a few fixed defaults. Loading from buffers deserializes both structures
 * and replaces all-ones or out-of-range values with defaults, then refreshes the pages. A lazily
 * built tree of category view models provides those pages; they all share the proxy, and several
 * also share a globals object. Choosing a category refreshes that page and then the whole tree,
 * and on Windows the constructor also builds a WPF data template and key by reflection.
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
using System.Windows;
using System.Windows.Input;
using Configurator.CommonViewModel;
using NorbeRex.Lun25Mod2.Model;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;
using Languages;
using NorbeRex.Lun25Mod2.Model.Enums;

namespace NorbeRex.Lun25Mod2.ViewModel
{

    public class Lun25m2DeviceViewModel : ConfigurationViewModel
    {
        /// <summary>
        /// Returned by DefaultFileName whatever is assigned to it, because that property's setter
        /// discards values.
        /// </summary>
        private const string DefFileName = "Lun25M2Default.xlf";
        /// <summary>
        /// Built here so the parameterless constructor always has a proxy; the second constructor
        /// replaces it only when given a non-null configuration. Every category page receives this
        /// same instance.
        /// </summary>
        readonly Lun25m2ConfigurationProxy _confProxy = new Lun25m2ConfigurationProxy();
        /// <summary>
        /// Shared with the schedule, keys, zones and bus pages; loading sets update to 1, and the
        /// tree refresh sets FromWhomUpdate before each category Update, so those pages can see
        /// these flags.
        /// </summary>
        VariablesGglobal _varG = new VariablesGglobal();
        /// <summary>
        /// Runs before the other constructor's body, so Template, DataTemplateKey and
        /// CategoryChangeCommand are set even when that constructor returns early.
        /// </summary>
        public Lun25m2DeviceViewModel()
            :base(Language.Lun25M2)
        {
            DefaultFileName = DefFileName;
            // Only the four Windows platform ids enable the reflection step; on any other platform
            // Template and DataTemplateKey stay null.
            if(Environment.OSVersion.Platform == PlatformID.Win32NT
                || Environment.OSVersion.Platform == PlatformID.Win32Windows
                || Environment.OSVersion.Platform == PlatformID.Win32S
                || Environment.OSVersion.Platform == PlatformID.WinCE)
                pltId = true;
            else
                pltId = false;

            if (pltId)
            {
                try
                {
                    // Loads the presentation assembly from the directory of the executing
                    // assembly, joined with a backslash, rather than through a normal reference.
                    var path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) +
                               "\\PresentationFramework.dll";
                    var ass = Assembly.LoadFrom(path);
                    var types = ass.GetExportedTypes();
                    // Scans the exported classes for the template type, created with no arguments,
                    // and the template key type, created with this view model's type as its
                    // argument; the loop stops once both exist.
                    foreach (Type t in types)
                    {
                        if (!t.IsClass)
                            continue;
                        if (t.FullName == ("System.Windows.DataTemplate"))
                            m_template = (Activator.CreateInstance(t));
                        if (t.FullName == ("System.Windows.DataTemplateKey"))
                            m_dtk = (Activator.CreateInstance(t, new object[] { typeof(Lun25m2DeviceViewModel) }));
                        if ((m_template != null) && (m_dtk != null))
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while loading or instantiating is only written to debug output,
                    // and construction goes on with whichever of the two fields was set, possibly
                    // neither.
                    Debug.Print(ex.Message);
                }
            }
            // Sends the command parameter to UpdateCategory, which ignores any parameter that is
            // not a HierarchicalCommandViewModel.
            CategoryChangeCommand = new RelayCommand(UpdateCategory);
        }

        /// <summary>
        /// With a null configuration the default proxy is kept and nothing is initialized.
        /// connectedDevice is read without a null check, so it must not be null. Each array below
        /// is created only when absent, so values already loaded are kept, except where a default
        /// is written unconditionally.
        /// </summary>
        public Lun25m2DeviceViewModel(Lun25m2ConfigurationProxy configuration, IConnectedDevice connectedDevice)
            : this()
        {
            if (configuration == null) return;
            _confProxy = configuration;

            //--------------------
            //   ИНИЦИАЛИЗАЦИЯ
            //--------------------
            if (_confProxy.Configuration.Outs == null)
            {
                _confProxy.Configuration.Outs = new OutConfiguration[Lun25m2Configuration.OutsCountConst];
            }
            if (_confProxy.Configuration.GprsUpdates == null)
                _confProxy.Configuration.GprsUpdates = new GprsUpdate[2];

            // Every wired zone gets 350 for both debounce values, whatever the configuration held
            // before.
            for (int i = 0; i < _confProxy.Configuration.Zones.Length; i++)
            {
                _confProxy.Configuration.Zones[i].Line.DebounceValue = 350;
                _confProxy.Configuration.Zones[i].Line.ReturnToNormaDebounce = 350;
            }


            // An empty wireless zone array is treated like a null one and replaced with the
            // full-size array.
            if (_confProxy.Configuration.WirelessZones == null ||
                _confProxy.Configuration.WirelessZones.Length == 0)
            {
                _confProxy.Configuration.WirelessZones = new WirelesZone[Lun25m2Configuration.WirelessZonesCountConst];
            }

            if (_confProxy.Configuration.EnableWirelesZones == null ||
                _confProxy.Configuration.EnableWirelesZones.Count() == 0)
            {
                _confProxy.Configuration.EnableWirelesZones = new ushort[3];
            }

            if (_confProxy.Configuration.ChannelPrior == null ||
                _confProxy.Configuration.ChannelPrior.Count() == 0)
            {
                _confProxy.Configuration.ChannelPrior = new byte[5];
            }


            if (_confProxy.Configuration.SmsConfig.Phone_numbers == null)
                _confProxy.Configuration.SmsConfig.Phone_numbers = new DialNumber[5];
            if (_confProxy.Configuration.SmsConfig.FilterSet == null)
                _confProxy.Configuration.SmsConfig.FilterSet = new uint[5];
            if (_confProxy.Configuration.SmsConfig.CheckBalansCmd == null)
                _confProxy.Configuration.SmsConfig.CheckBalansCmd = new DialNumber[2];

            if (_confProxy.Configuration.DescriptionZone == null)
                _confProxy.Configuration.DescriptionZone = new TextDescriptionZone[Lun25m2Configuration.DescriptionZoneCountConst];

            // The two sockets get two-entry domain name arrays only when the socket array itself
            // is created here.
            if (_confProxy.Configuration.GsmSockets == null)
            {
                _confProxy.Configuration.GsmSockets = new SocketsIPConfig[2];

                for (var index = 0; index < 2; index++)
                {
                    _confProxy.Configuration.GsmSockets[index].PCNDomainName = new DomainNameConfig[2];
                }
            }

            if (_confProxy.Configuration.ExtendedFireLineLevels_EOL2NC == null)
            {
                // Default level tables are used only when the arrays are absent; existing tables
                // are left unchanged.
                _confProxy.Configuration.ExtendedFireLineLevels_EOL2NC = new ushort[] { 2069,
                3201,
                3366,
                3643 };
            }
            if (_confProxy.Configuration.ExtendedFireLineLevels_EOL2NO == null)
            {
                _confProxy.Configuration.ExtendedFireLineLevels_EOL2NO = new ushort[] { 1107,
                2464,
                2984,
                3477 };
            }

            if (_confProxy.Configuration.Wifi.IPAddres == null)
                _confProxy.Configuration.Wifi.IPAddres = new byte[4];
            if (_confProxy.Configuration.Wifi.GW == null)
                _confProxy.Configuration.Wifi.GW = new byte[4];
            if (_confProxy.Configuration.Wifi.SubNetMask == null)
                _confProxy.Configuration.Wifi.SubNetMask = new byte[4];
            if (_confProxy.Configuration.Wifi.PCNDomainName == null)
                _confProxy.Configuration.Wifi.PCNDomainName = new Lun25DomainNameConfig[2];

            // Identity and versions are copied only when Status is true; a null or false status
            // keeps the proxy's previous values.
            if (connectedDevice.Status.HasValue && connectedDevice.Status.Value)
            {
                _confProxy.DeviceId = (int)connectedDevice.ID;
                _confProxy.Version = connectedDevice.Version;
                _confProxy.BootVersion = connectedDevice.BootVersion;
            }
            if (_confProxy.Configuration.doorBellDisabled == null)
                _confProxy.Configuration.doorBellDisabled = new uint[2];

            if (_confProxy.Configuration.OutsText == null)
                _confProxy.Configuration.OutsText = new TextSms[Lun25m2Configuration.OutsCountConst];

            if (_confProxy.Configuration.WirelessSirens.wid == null)
                _confProxy.Configuration.WirelessSirens.wid = new uint[16];

            if (_confProxy.Configuration.GroupSchedule == null)
            {
                _confProxy.Configuration.GroupSchedule = new GroupScheduleTime[]
                    {
                        new GroupScheduleTime()
                        {
                            timeDisarm = new ushort[7],
                            timeArm = new ushort[7]
                        },
                        new GroupScheduleTime()
                        {
                            timeDisarm = new ushort[7],
                            timeArm = new ushort[7]
                        }
                    };
            }

            if (_confProxy.Configuration.KeyboardZones == null || _confProxy.Configuration.KeyboardZones.Length == 0)
            {
                _confProxy.Configuration.KeyboardZones = new ZoneConfiguration[Lun25m2Configuration.KeyboardZonesCountConst];
            }

            if (_confProxy.Configuration.KeyboardZones != null)
            {

                // Keyboard zones get threshold 0 and the same 350 debounce as wired zones, again
                // overwriting loaded values.
                for (int i = 0; i < _confProxy.Configuration.KeyboardZones.Length; i++)
                {
                    _confProxy.Configuration.KeyboardZones[i].Line.Treshold = 0;
                    _confProxy.Configuration.KeyboardZones[i].Line.DebounceValue = 350;
                    _confProxy.Configuration.KeyboardZones[i].Line.ReturnToNormaDebounce = 350;
                }
            }

            if (_confProxy.Configuration.WirelessZoneRetranslatorId == null)
                _confProxy.Configuration.WirelessZoneRetranslatorId = new byte[Lun25m2Configuration.WirelessZonesCountConst];
            if (_confProxy.Configuration.WirelessSirenRetranslatorId == null)
            {
                _confProxy.Configuration.WirelessSirenRetranslatorId = new byte[Lun25m2Configuration.WirelessSirensCountConst];
            }


            if (_confProxy.Configuration.panelName == null)
                _confProxy.Configuration.panelName = new byte[40];

            if (_confProxy.Configuration.DescriptionZone == null)
                _confProxy.Configuration.DescriptionZone = new TextDescriptionZone[Lun25m2Configuration.DescriptionZoneCountConst];

            if (_confProxy.Configuration.DescriptionGroup == null)
                _confProxy.Configuration.DescriptionGroup = new TextDescriptionGroup[Lun25m2Configuration.GroupsCountConst];

            if (_confProxy.Configuration.SmsMessage == null)
                _confProxy.Configuration.SmsMessage = new TextSmsMessage[Lun25m2Configuration.SmsMessageCountConst];

            if (_confProxy.Configuration.DescriptionUser == null)
                _confProxy.Configuration.DescriptionUser = new TextDescriptionUser[256];

            if (_confProxy.Configuration.PmOnDelayTout == null)
                _confProxy.Configuration.PmOnDelayTout = new ushort[Lun25m2Configuration.OutsCountConst];
            if (_confProxy.Configuration.PmOnTout == null)
                _confProxy.Configuration.PmOnTout = new ushort[Lun25m2Configuration.OutsCountConst];

            if (_confProxy.Configuration.WrlsOuts == null)
            {
                _confProxy.Configuration.WrlsOuts = new WirelessOutConfig[Lun25m2Configuration.WirelessOutsCountConst];
                // Gives the first 16 wireless outputs a 40-byte text buffer each.
                for (int i = 0; i < 16; i++)
                    _confProxy.Configuration.WrlsOuts[i].txt = new byte[40];
            }

            if (_confProxy.Configuration.WirelessSirenLedGroup == null)
            {
                _confProxy.Configuration.WirelessSirenLedGroup = new byte[Lun25m2Configuration.WirelessSirensCountConst];
            }


            // Runs once every array above exists, so the structure is serialized with all of its
            // arrays in place.
            _confProxy.Configuration.StructToByteArray();
            //--------------------
            _confProxy.Configuration.SntpDisable = 0x00;
            // SNTP and time sync are always cleared, and Res00 and Res01 are set to 0xFF; the load
            // path forces Res00 and Res01 to the same value.
            _confProxy.Configuration.TimeSyncEnable = 0x00;
            //--------------------
            _confProxy.Configuration.Res00 = 0xFF;
            _confProxy.Configuration.Res01 = 0xFF;
        }
        /// <summary>
        /// Polls Monitor.ReadKey up to 20 times and sleeps 100 ms after each read, including a
        /// successful one, so a key is awaited for about 2 seconds plus read time. UInt32.MaxValue
        /// means no key, and it is returned if all 20 reads fail. The groups and keys pages receive
        /// this method as a delegate.
        /// </summary>
        protected UInt32 DoReadKey()
        {
            uint key = UInt32.MaxValue;
            int count = 0;
            while (key == UInt32.MaxValue && count < 20)
            {
                key = Monitor.ReadKey();
                count++;
                Thread.Sleep(100);
            }
            return key;
        }

        /// <summary>
        /// The connectivity page receives this method as a delegate, so it can read the IMEI for
        /// this device type.
        /// </summary>
        String DoReadIMEI()
        {
            string imei =  Monitor.ReadIMEI(DeviceType.Lun25M2);
            return imei;
        }



        /// <summary>
        /// The order is fixed: the main configuration is at index 0 and the additional one at index
        /// 1, which is the order ProcessingLoadFromConfiguration expects.
        /// </summary>
        public override IEnumerable<IConfigurationDto> Configurations()
        {
            return new List<ConfigurationDto>()
                {
                    new ConfigurationDto(_confProxy.Configuration.StructToByteArray(), 0x08070000, TypeConfigEnum.Device),
                    new ConfigurationDto(_confProxy.AdditionalConfiguration.StructToByteArray(), 0x0807E000, TypeConfigEnum.Setting)
                };
        }




        /// <summary>
        /// Deserializes and normalizes the buffers, calls Clone on the proxy, then refreshes the
        /// last selected category.
        /// </summary>
        public override void LoadFromConfigurationDto(IEnumerable<IConfigurationDto> configurations)
        {
            ProcessingLoadFromConfiguration(configurations);

            _confProxy.Clone();
            UpdateCategory(_currentCategory);
        }

        /// <summary>
        /// Needs at least two buffers, and fewer throws ArgumentException; index 0 fills the main
        /// configuration and index 1 the additional one, and any further items are ignored.
        /// </summary>
        void ProcessingLoadFromConfiguration(IEnumerable<IConfigurationDto> configurations)
        {
            var dtos = configurations.ToList();
            if (dtos.Count < 2) throw new ArgumentException("Length of configurations must be greater than 2");

            //------------------
            //      0
            //------------------
            var tmp = (object)_confProxy.Configuration;
            // The structure is boxed into tmp so the extension can replace it through ref; the
            // result is unboxed when it is assigned back.
            dtos[0].Buffer.ByteArrayToStruct(ref tmp);
            // These arrays are read before Configuration is reassigned, so blank SMS texts and a
            // blank wireless output block can be restored from them below.
            var backupSms = _confProxy.Configuration.SmsMessage;
            var backupWrlsOuts = _confProxy.Configuration.WrlsOuts;

            _confProxy.Configuration = (Lun25m2Configuration)tmp;

            var newConfig = _confProxy.Configuration;

            // Only the two group schedules and the first two wired and keyboard zones are
            // normalized. Times are minutes since midnight, so 0x059F = 1439 = 23:59 is the
            // largest valid value; arm times above it become 0x0438 = 1080 (18:00) and disarm
            // times become 0x01FE = 510 (8:30).
            for (int i = 0; i < 2; i++)
            {
                for (int j = 0; j < 7; j++)
                {
                    if (newConfig.GroupSchedule[i].timeArm[j] > 0x059F)
                        newConfig.GroupSchedule[i].timeArm[j] = 0x0438;//18:00
                    if (newConfig.GroupSchedule[i].timeDisarm[j] > 0x059F)
                        newConfig.GroupSchedule[i].timeDisarm[j] = 0x01fe;//8-30
                }
                if (newConfig.Zones[i].Group == 0xff)
                    newConfig.Zones[i].Group = 0;
                if (newConfig.KeyboardZones[i].Group == 0xff)
                    newConfig.KeyboardZones[i].Group = 0;
                if (newConfig.KeyboardZones[i].ZoneType == 0xff)
                    newConfig.KeyboardZones[i].ZoneType = 13;
                // A keyboard zone line of type 0xFF gets a complete default line: type 0, a
                // three-value level table, threshold 0 and 350 debounce.
                if (newConfig.KeyboardZones[i].Line.Type == 0xff)
                {

                    newConfig.KeyboardZones[i].Line.Type = 0;
                    newConfig.KeyboardZones[i].Line.Level[0] = 0x0000;
                    newConfig.KeyboardZones[i].Line.Level[1] = 0x0981;
                    newConfig.KeyboardZones[i].Line.Level[2] = 0xffff;
                    newConfig.KeyboardZones[i].Line.Treshold = 0;

                    newConfig.KeyboardZones[i].Line.DebounceValue = 350;
                    newConfig.KeyboardZones[i].Line.ReturnToNormaDebounce = 350;
                }

            }
            // When the first character equals this marker, the whole server string is replaced
            // with NUL characters of the same length.
            if (newConfig.SntpServer[0] == 0x44f)
                newConfig.SntpServer = Enumerable.Repeat((char)0x00, newConfig.SntpServer.Length).ToArray();

            // An all-ones port becomes 123, the standard NTP port.
            if (newConfig.SntpPort == 0xffff) newConfig.SntpPort = 123;

            if (newConfig.GroupEmbeddedLind == 0xff) newConfig.GroupEmbeddedLind = 0;
            if (newConfig.TamperDisable == 0xff) newConfig.TamperDisable = 0;
            // The extended sensor settings flag is forced to 1 on every load.
            newConfig.crowWirelessSensorsExtSettingsEnable = 1;
            for (int i = 0; i < newConfig.crowWrlsSensors.Length; i++)
            {
                // Sensors with type 0xFF get type 0 and a default settings word; all other sensors
                // are kept.
                if (newConfig.crowWrlsSensors[i].type == 0xff)
                {
                    newConfig.crowWrlsSensors[i].type = 0;
                    newConfig.crowWrlsSensors[i].settings = 0x2010;
                }
            }
            if (newConfig.SmsExtendedHeaderEnable == 0xff)
                newConfig.SmsExtendedHeaderEnable = 0;

            if (newConfig.DisableSurGardTime == 0xff)
                newConfig.DisableSurGardTime = 1;

            // Any count above 200 becomes 20; for example 255 becomes 20, while 200 is kept.
            if(newConfig.alarms_amount > 200)
                newConfig.alarms_amount = 20;

            // Output delay and on timeouts above 600 reset to 0; for example 0xFFFF becomes 0.
            for (int i = 0; i < newConfig.PmOnDelayTout.Length; i++)
            {
                if (newConfig.PmOnDelayTout[i] > 600)
                    newConfig.PmOnDelayTout[i] = 0;
            }
            for (int i = 0; i < newConfig.PmOnTout.Length; i++)
            {
                if (newConfig.PmOnTout[i] > 600)
                    newConfig.PmOnTout[i] = 0;
            }
            // Each loaded text is decoded as big-endian UTF-16; if its first two characters are
            // NUL, the first four bytes are zero, and 40 bytes are copied from the earlier text at
            // the same index.
            for (int i = 0; i < backupSms.Length; i++)
            {
                var ch = Encoding.BigEndianUnicode.GetChars(newConfig.SmsMessage[i].txt);
                if (ch[0] == 0x00 && ch[1] == 0x00)
                {
                    Array.Copy(backupSms[i].txt, 0, newConfig.SmsMessage[i].txt, 0, 40);
                }
            }
            // Counts the wireless outputs whose delay and on timeouts are both 0xFFFF.
            int disable_cnt = 0;
            for (int i = 0; i < 16; i++)
            {
                if (newConfig.WrlsOuts[i].OnDelayTout == 0xffff && newConfig.WrlsOuts[i].OnTout == 0xffff)
                {
                    disable_cnt++;
                }
            }
            // With more than 12 of the 16 outputs unset, for example 13, the earlier outputs are
            // restored and all 16 mask bits are set; at 12 or fewer the loaded outputs are kept.
            if (disable_cnt > 12)
            {
                newConfig.WrlsOuts = backupWrlsOuts;
                newConfig.WirelessOutDisabledMask = 0xffff;
            }
            if (newConfig.Res00 != 0xFF)
                newConfig.Res00 = 0xFF;
            if (newConfig.Res01 != 0xFF)
                newConfig.Res01 = 0xFF;
            

            //------------------
            //      1
            //------------------
            tmp = _confProxy.AdditionalConfiguration;
            // The additional settings go through the same boxing round trip as the main
            // configuration.
            dtos[1].Buffer.ByteArrayToStruct(ref tmp);
            _confProxy.AdditionalConfiguration = (AdditionalLun25m2Configuration)tmp;

            // For each of the 256 user entries, a group mask of 0xFFFF is cleared to 0.
            for (int i = 0; i < 256; i++)
            {
                if (_confProxy.AdditionalConfiguration.GroupPass.strUser[i].group_mask == 0xffff)
                    _confProxy.AdditionalConfiguration.GroupPass.strUser[i].group_mask = 0x0000;
            }
            // Raises the shared flag so pages that read _varG can tell that new data was loaded.
            _varG.update = 1;

        }


        /// <summary>
        /// With ReloadConfig, Clone runs on the current proxy and the buffers are processed once.
        /// Any other operation first runs the full LoadFromConfigurationDto, so processing, Clone
        /// and the category refresh each run twice.
        /// </summary>
        public override void LoadFromConfigurationDto(IEnumerable<IConfigurationDto> configurations, LocalOperation operation)
        {
            if (operation != LocalOperation.ReloadConfig)
                LoadFromConfigurationDto(configurations);

            _confProxy.Clone();

            ProcessingLoadFromConfiguration(configurations);

            UpdateCategory(_currentCategory);
        }


        /// <summary>
        /// Uses only the second buffer and deserializes it into the group passwords structure.
        /// There is no count check, so a list with fewer than two items throws
        /// ArgumentOutOfRangeException from the indexer.
        /// </summary>
        public override void LoadFromKeysConfigurationDto(IEnumerable<IConfigurationDto> configurations)
        {
            var dtos = configurations.ToList();
            //--------------
            var tmp = (object)_confProxy.Lun25GroupPasswords;
            dtos[1].Buffer.ByteArrayToStruct(ref tmp);
            _confProxy.Lun25GroupPasswords = (AdditionalLun25m2Configuration)tmp;

            UpdateCategory(_currentCategory);
        }

        #region Categories

        /// <summary>
        /// The first read builds the tree, subscribes to every node's Updated event and makes the
        /// first category current. UpdateCategory reads this property, so the tree is built there
        /// if it does not exist yet.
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
        /// Recurses through the child lists, and a null child list ends that branch.
        /// </summary>
        private void SubscribeToUpdate(IEnumerable<HierarchicalCommandViewModel> categories)
        {
            if (categories == null) return;
            foreach (var category in categories)
            {
                category.Updated += CategoryUpdated;
                SubscribeToUpdate(category.ChildCategories);
            }
        }

        /// <summary>
        /// An Updated event from any node refreshes the entire tree. The field is already set when
        /// the handlers are attached, so it is not null here.
        /// </summary>
        void CategoryUpdated(object sender, EventArgs e)
        {
            UpdateHierarchicalCategories(_categories);
        }

        /// <summary>
        /// Enables the radio system's child pages by receiver type: zones unless the type is
        /// Unused, sirens for the four listed types or WirelesRecieverTypeCrow, and outputs only
        /// for the four listed types. With Unused all three are disabled; with
        /// WirelesRecieverTypeCrow the zones and sirens pages are enabled and outputs is not. It
        /// does nothing before the tree exists and always returns an empty string.
        /// </summary>
        String DoChangedReciverType()
        {
            string s = string.Empty;

            if (_categories != null)
            {
                var newConfig = _confProxy.Configuration;

                var cs =
                    (newConfig.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeLunAir ||
                    newConfig.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRK ||
                    newConfig.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRKNew ||
                    newConfig.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypePIRRLunR);

                var r = newConfig.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeCrow;
                var n = newConfig.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeUnused;

                _categories[4].ChildCategories[0].IsEnabled = !n;
                _categories[4].ChildCategories[1].IsEnabled = cs | r;
                _categories[4].ChildCategories[2].IsEnabled = cs;

            }

            return s;
        }

        /// <summary>
        /// Builds 12 top-level entries in a fixed order, and the numeric indices in
        /// DoChangedReciverType and below depend on that order. The two SIM pages get index 0 and
        /// 1, and each has a GPRS page and a voice page.
        /// </summary>
        protected virtual List<HierarchicalCommandViewModel> CreateCategories()
        {
            categories = new List<HierarchicalCommandViewModel>
                    {
                        new HierarchicalCommandViewModel(Language.Groups,
                            new GroupsViewModel(_confProxy, DoReadKey) ),

                        new HierarchicalCommandViewModel(Language.Schedule,
                            new StageGroupsViewModel(_varG,_confProxy)),

                        new HierarchicalCommandViewModel(Language.KeysPasswords,
                            new KeysPasswordsViewModel(_varG,_confProxy,DoReadKey)),

                        new HierarchicalCommandViewModel(Language.Zones,
                            new ZonesViewModel(_varG,_confProxy)),

                        new HierarchicalCommandViewModel(Language.RadioSystem,
                            new WirelessSystemViewModel(_confProxy,DoChangedReciverType),
                            new List<HierarchicalCommandViewModel>
                                                {
                                                    new HierarchicalCommandViewModel(Language.Radiozones,
                                                        new WirelesZonesViewModel(_confProxy)),
                                                    new HierarchicalCommandViewModel(Language.RadioSirens,
                                                        new WirelesSirensViewModel(_confProxy)),
                                                    new HierarchicalCommandViewModel(Language.RadioOutputs,
                                                        new WirelessOutputsViewModel(_confProxy))
                                                }, true),
                        new HierarchicalCommandViewModel(Language.BusTAN,
                            new LindsViewModel(_varG,_confProxy)),

                        new HierarchicalCommandViewModel(Language.CCP,
                            new PCNViewModel(_confProxy,DoReadIMEI),
                            new List<HierarchicalCommandViewModel>
                                                {
                                        new HierarchicalCommandViewModel(Language.SIMCard1,
                                            new SimViewModel(_confProxy,0),
                                            new List<HierarchicalCommandViewModel>
                                                {
                                                    new HierarchicalCommandViewModel(Language.GPRSChannel,
                                                        new GprsViewModel(_confProxy, 0, Operators)),
                                                    new HierarchicalCommandViewModel(Language.VoiceChannel,
                                                        new VoiceViewModel(_confProxy, 0, Operators))
                                                }, true),
                                        new HierarchicalCommandViewModel(Language.SIMCard2,
                                            new SimViewModel(_confProxy,1),
                                            new List<HierarchicalCommandViewModel>
                                                {
                                                    new HierarchicalCommandViewModel(Language.GPRSChannel,
                                                        new GprsViewModel(_confProxy,1, Operators)),
                                                    new HierarchicalCommandViewModel(Language.VoiceChannel,
                                                        new VoiceViewModel(_confProxy, 1,Operators))
                                                }, true),
                                        new HierarchicalCommandViewModel("Lan/WiFi",
                                            new WifiViewModel(_confProxy, 1, Operators)),
                                        new HierarchicalCommandViewModel("SMS/" +Language.Calls,
                                            new SmssViewModel(_confProxy))
                            }, true),

                        new HierarchicalCommandViewModel(Language.FireSubsistem,
                            new FireViewModel(_confProxy)),

                        new HierarchicalCommandViewModel(Language.Outputs,
                            new OutsViewModel(_confProxy)),

                        new HierarchicalCommandViewModel(Language.RemoteUpdate,
                            new FtpSettingsViewModel(_confProxy)),

                        new HierarchicalCommandViewModel(Language.SmsText,
                            new TextsSmsViewModel(_confProxy)),

                        new HierarchicalCommandViewModel(Language.Additionally,
                            new AdditionalViewModel(_confProxy)),
                    };
            // Selects the first category and enables every node at first; only
            // DoChangedReciverType disables any of them later.
            categories[0].IsSelected = true;
            categories[0].IsEnabled = true;
            categories[1].IsEnabled = true;
            categories[2].IsEnabled = true;
            categories[3].IsEnabled = true;
            categories[4].IsEnabled = true;
            categories[4].ChildCategories[0].IsEnabled = true;
            categories[4].ChildCategories[1].IsEnabled = true;
            categories[4].ChildCategories[2].IsEnabled = true;
            categories[5].IsEnabled = true;
            categories[6].IsEnabled = true;
            categories[6].ChildCategories[0].IsEnabled = true;
            categories[6].ChildCategories[0].ChildCategories[0].IsEnabled = true;
            categories[6].ChildCategories[0].ChildCategories[1].IsEnabled = true;
            categories[6].ChildCategories[1].IsEnabled = true;
            categories[6].ChildCategories[1].ChildCategories[0].IsEnabled = true;
            categories[6].ChildCategories[1].ChildCategories[1].IsEnabled = true;
            categories[6].ChildCategories[2].IsEnabled = true;
            categories[6].ChildCategories[3].IsEnabled = true;
            categories[7].IsEnabled = true;
            categories[8].IsEnabled = true;
            categories[9].IsEnabled = true;
            categories[10].IsEnabled = true;
            categories[11].IsEnabled = true;
            return categories;
        }

        public ICommand CategoryChangeCommand { get; set; }

        /// <summary>
        /// The page is refreshed only when its view model is a DecoratorViewModelBase; the whole
        /// tree is refreshed after that in any case.
        /// </summary>
        public override void UpdateCategory(object param)
        {
            var category = param as HierarchicalCommandViewModel;
            if (category == null) return;
            _currentCategory = category;
            //-------------------
            var back = category.CategoryViewModel as DecoratorViewModelBase;
            if (back != null)
                back.Update();
            //-------------------

            UpdateHierarchicalCategories(Categories);
        }

        /// <summary>
        /// Walks the tree depth first and skips null entries, setting FromWhomUpdate to 333 before
        /// each category's Update.
        /// </summary>
        private void UpdateHierarchicalCategories(IEnumerable<HierarchicalCommandViewModel> list)
        {
            if (list == null) return;
            foreach (var category in list.Where(model => model != null))
            {
                _varG.FromWhomUpdate = 333;
                category.Update();
                UpdateHierarchicalCategories(category.ChildCategories);
            }
        }

        public string Text { get { return @"text"; } }
        #endregion
        private object m_template;
        private object m_dtk;
        /// <summary>
        /// The getter always returns the constant, and the setter discards values, including the
        /// constructor's assignment.
        /// </summary>
        public override string DefaultFileName
        {
            get { return DefFileName; }
            protected set { }
        }
        public override string Version { get { return _confProxy.Version; } set { _confProxy.Version = value; } }
        public override int BootVersion { get { return _confProxy.BootVersion; } set { _confProxy.BootVersion = value; } }
        /// <summary>
        /// The getter always returns this device type; the setter only stores the value in the
        /// base.
        /// </summary>
        public override DeviceType Id { get { return DeviceType.Lun25M2; } protected set { base.Id = value; } }
        /// <summary>
        /// Configuration returns the whole proxy, while ConfigurationProxy below returns the
        /// proxy's main structure; these setters discard their values.
        /// </summary>
        public override object Configuration { get { return _confProxy; } protected set { } }
        public override object ConfigurationProxy { get { return _confProxy.Configuration; } protected set { } }
        public override object ConfigurationAdditional { get { return _confProxy.AdditionalConfiguration; } protected set { } }
        public override object ConfigurationGroupPasswords { get { return _confProxy.Lun25GroupPasswords; } protected set { } }
        public override object Template { get { return m_template; } protected set { } }
        public override object DataTemplateKey { get { return m_dtk; } protected set { } }

        /// <summary>
        /// Set only in the parameterless constructor; true means a Windows platform id was found.
        /// </summary>
        private bool pltId;

        /// <summary>
        /// The read-only wrapper built once by Categories; it is null until that property is first
        /// read.
        /// </summary>
        ReadOnlyCollection<HierarchicalCommandViewModel> _categories;
        /// <summary>
        /// The list behind the wrapper; CreateCategories replaces it each time it runs.
        /// </summary>
        List<HierarchicalCommandViewModel> categories;

    }
}
