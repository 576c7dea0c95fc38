/*
 * Edits the settings of one security-panel device type and moves them to and from the device as
 * raw byte buffers. A configuration proxy holds the main settings, an additional block, a second
 * user-password block and a group-password block; the view model and every category view model it
 * builds share this one proxy. The constructor that takes a proxy fills missing arrays with fixed
 * sizes, then `Configurations` turns the structs into addressed buffers, and the load methods read
 * buffers back into the structs, correct out-of-range values and refresh the category tree.
 * `Categories` builds that tree on first access, and each refresh walks it recursively.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Input;
using Configurator.CommonViewModel;
using NorbeRex.Lun11Mod5.Model;
using NorbeRex.Lun11Mod5.Model.Consts;
using NorbeRex.Lun11Mod5.Model.Validation;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;

namespace NorbeRex.Lun11Mod5.ViewModel
{
    /// <summary>
    /// Exposes the proxy's structs through the base class's object-typed properties, and builds the
    /// navigation tree of category view models that edit them.
    /// </summary>
    public class Lun11m5DeviceViewModel : ConfigurationViewModel
    {
       
        /// <summary>
        /// Stays null unless the parameterless constructor finds `System.Windows.DataTemplate` by
        /// reflection; `Template` returns it as is.
        /// </summary>
        private object m_template = null;
        /// <summary>
        /// Stays null unless reflection creates a `System.Windows.DataTemplateKey` for this view
        /// model's type; returned by `DataTemplateKey`.
        /// </summary>
        private object m_dtk = null;

        #region Config file name

        /// <summary>
        /// Returned as-is by `DefaultFileName`.
        /// </summary>
        private const string Lun11m5DefaultFileName = "Lun11M5Default.xlf";
        /// <summary>
        /// Set once in the parameterless constructor; true only when the platform ID is 0 to 3, and
        /// only then is the reflection lookup tried.
        /// </summary>
        private bool pltId;

        public override string DefaultFileName
        {
            get
            {
                return Lun11m5DefaultFileName;
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// Null until `Categories` is first read. `DoChangedReciverType` checks for null before
        /// using it.
        /// </summary>
        ReadOnlyCollection<HierarchicalCommandViewModel> _categories;

        /// <summary>
        /// Kept only in the proxy, so a replaced proxy also replaces the version this property
        /// reports.
        /// </summary>
        public override string Version
        {
            get {return _confProxy.Version;}
            set
            {
                _confProxy.Version = value;
            }
        }

        public override int BootVersion
        {
            get { return _confProxy.BootVersion; }
            set
            {
                _confProxy.BootVersion = value;
            }
        }

        /// <summary>
        /// The getter always returns `Lun11M5`, so a value stored through the setter into the base
        /// is not seen here.
        /// </summary>
        public override DeviceType Id { get { return DeviceType.Lun11M5; } protected set { base.Id = value; } }
        /// <summary>
        /// Returns the whole proxy object, while `ConfigurationProxy` returns the proxy's main
        /// configuration struct; assignments through these empty setters are dropped.
        /// </summary>
        public override object Configuration { get { return _confProxy; } protected set {} }

        public override object ConfigurationProxy { get { return _confProxy.Configuration; } protected set {} }
        public override object ConfigurationAdditional { get { return _confProxy.AdditionalConfiguration; } protected set {} }

        /// <summary>
        /// The third block, which `Configurations` writes right after the additional block and
        /// which is read from the third buffer on load.
        /// </summary>
        public object ConfigurationAdditional2
        {
            get { return _confProxy.UserPassTowConfig; }
            protected set { }
        }

        /// <summary>
        /// Filled only by `LoadFromKeysConfigurationDto` and not included in the buffers
        /// `Configurations` returns.
        /// </summary>
        public override object ConfigurationGroupPasswords { get { return _confProxy.Lun11m5GroupPasswords; } protected set {} }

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
        /// Bound in the parameterless constructor to `UpdateCategory`, which ignores any parameter
        /// that is not a `HierarchicalCommandViewModel`.
        /// </summary>
        public ICommand CategoryChangeCommand { get; set; }

        #endregion

        /// <summary>
        /// A default proxy from this initializer is used unless the proxy-taking constructor
        /// receives a non-null one and replaces it.
        /// </summary>
        readonly Model.Lun11m5ConfigurationProxy _confProxy = new Lun11m5ConfigurationProxy();

        #region Constructors

        /// <summary>
        /// Looks up the WPF data template types by reflection from a file path rather than by a
        /// compile-time reference, then wires the category command.
        /// </summary>
        public Lun11m5DeviceViewModel()
            : base(Languages.Language.Lun11M5)
        {
            // In `PlatformID` the values 0 to 3 are Win32S, Win32Windows, Win32NT and WinCE; Unix,
            // Xbox and MacOSX fall outside the range.
            int p = (int)Environment.OSVersion.Platform;
            if ((p >= 0) && (p <= 3))
            {
                pltId = true;
            }
            else
            {
                pltId = false;
            }
            if (pltId == true)
            {
                try
                {
                    // The assembly is loaded from the directory of the running assembly with a
                    // backslash separator. If the file is absent, `LoadFrom` throws, the catch
                    // below logs it, and both fields stay null.
                    string path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\PresentationFramework.dll";
                    Assembly pF = Assembly.LoadFrom(path);
                    // Scans the exported types until both objects exist. The `break` runs only
                    // after both are non-null, so a missing type means the whole list is scanned.
                    Type[] exportetTypes = pF.GetExportedTypes();
                    foreach (Type type in exportetTypes)
                    {
                        // if type is a class 
                        if (type.IsClass)
                        {
                            // check type name  
                            if (type.FullName == "System.Windows.DataTemplate")
                                m_template = Activator.CreateInstance(type);
                            // The key is given this view model's type as its constructor argument,
                            // so it identifies templates for `Lun11m5DeviceViewModel`.
                            if (type.FullName == "System.Windows.DataTemplateKey")
                                m_dtk = Activator.CreateInstance(type, typeof(Lun11m5DeviceViewModel));
                            if (m_template != null && m_dtk != null)
                            {
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures are only written to debug output, so construction goes on with null
                    // template fields.
                    System.Diagnostics.Debug.Print(ex.Message);
                }
            }

            // Wired on every platform, whether or not the reflection step succeeded.
            CategoryChangeCommand =
        new RelayCommand(UpdateCategory);
        }

        /// <summary>
        /// The same instance is passed to the schedule and keys view models in `CreateCategories`,
        /// and each load sets its `update` field.
        /// </summary>
        VariablesGglobal _varG =new VariablesGglobal();

        /// <summary>
        /// Runs the parameterless constructor first. With a null configuration it returns at once
        /// and keeps the default proxy without reading `connectedDevice`; otherwise
        /// `connectedDevice` must be non-null. The null arrays are then replaced with sized ones so
        /// the view models and serialization always find arrays of the expected length.
        /// </summary>
        public Lun11m5DeviceViewModel(Lun11m5ConfigurationProxy configuration, IConnectedDevice connectedDevice)
            : this()
        {
            if (configuration == null) return;
            _confProxy = configuration;

            // A loaded `Outs` array is kept at whatever length it has; only a null one gets 28
            // entries.
            if (_confProxy.Configuration.Outs == null)
                _confProxy.Configuration.Outs = new OutConfiguration[28];

            if (_confProxy.Configuration.GprsUpdates == null) _confProxy.Configuration.GprsUpdates = new GprsUpdate[2];

            // Sets both debounce values to 350 for every zone, overriding loaded values. `Zones`
            // must already be non-null here, because this loop is not guarded.
            for(int i=0;i<_confProxy.Configuration.Zones.Length;i++)
            {
                _confProxy.Configuration.Zones[i].Line.DebounceValue = 350;
                _confProxy.Configuration.Zones[i].Line.ReturnToNormaDebounce = 350;
            }

            // This array and the next few are also replaced when empty, not only when null, and
            // take their sizes from the validation classes' `Rows`.
            if (_confProxy.Configuration.WirelessZones == null || _confProxy.Configuration.WirelessZones.Length == 0)
            {
                _confProxy.Configuration.WirelessZones = new WirelesZones[WirelesZonesValidation.Rows];
            }

            if (_confProxy.Configuration.EnableWirelesZones == null || _confProxy.Configuration.EnableWirelesZones.Count() == 0)
            {
                _confProxy.Configuration.EnableWirelesZones = new ushort[EnableWirelesZonesValidation.Rows];
            }

            if (_confProxy.Configuration.ChannelTout == null || _confProxy.Configuration.ChannelTout.Count() == 0)
            {
                _confProxy.Configuration.ChannelTout = new uint[Lun11m5Configuration.IpChannelCountConst];
            }

            if (_confProxy.Configuration.ChannelPrior == null || _confProxy.Configuration.ChannelPrior.Count() == 0)
            {
                _confProxy.Configuration.ChannelPrior = new byte[Lun11m5Configuration.IpChannelCountConst];
            }

            // Each network address field gets four bytes, one per dotted-quad octet of an IPv4
            // address.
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
                _confProxy.Configuration.ArmReadyBypassZoneMask = new uint[Lun11m5Configuration.MaxZonesCnt];
            if (_confProxy.Configuration.ritmID == null)
                _confProxy.Configuration.ritmID = new byte[4];
            if (_confProxy.Configuration.ritmPass == null)
                _confProxy.Configuration.ritmPass = new byte[16];

            // `Status` is a nullable flag. The device identity and versions are copied when it is
            // null or true, and left unchanged when it is false.
            if (connectedDevice.Status == null || connectedDevice.Status.Value)
            {
                _confProxy.DeviceId = (int)connectedDevice.ID;
                _confProxy.Version = connectedDevice.Version;
                _confProxy.BootVersion = connectedDevice.BootVersion;
            }

            #region инициализация дозора

            // The inner `zone_num` arrays are created only together with a new `DozorConfig`
            // array; an existing array is left as loaded.
            if (_confProxy.Configuration.DozorConfig == null)
            {
                _confProxy.Configuration.DozorConfig = new DozorConfiguration[Lun11m5Configuration.MaxDozorCount];
                for (int i = 0; i < Lun11m5Configuration.MaxDozorCount; i++)
                {
                    if (_confProxy.Configuration.DozorConfig[i].cameraEventSettings.zone_num == null)
                    {
                        _confProxy.Configuration.DozorConfig[i].cameraEventSettings.zone_num =
                            new byte[Lun11m5Configuration.MaxDozorZonesCount];
                    }
                }
            }

            #endregion инициализация дозора

            #region инициализация ТК17

            if (_confProxy.Configuration.Tk17Config.PcnConfig.uDialNumb == null)
            {
                _confProxy.Configuration.Tk17Config.PcnConfig.uDialNumb =
                    new DialNumber[Lun11m5ConfigurationProxy.PcnPhoneCountConst];
            }

            #endregion инициализация ТК17

            #region инициализация расширенных рубежей ПС

            // Fills default threshold tables of four values each, only when absent; loaded tables
            // are kept.
            if (_confProxy.Configuration.ExtendedFireLineLevels_EOL2NC == null)
            {
                _confProxy.Configuration.ExtendedFireLineLevels_EOL2NC = new ushort[] { 1590, 2461, 2588, 2800 };
            }

            if (_confProxy.Configuration.ExtendedFireLineLevels_EOL2NO == null)
            {
                _confProxy.Configuration.ExtendedFireLineLevels_EOL2NO = new ushort[] { 851, 1895, 2294, 2673 };
            }

            if (_confProxy.Configuration.SendTestWhenSessionStarted == null)
            {
                _confProxy.Configuration.SendTestWhenSessionStarted =
                   new byte[Lun11m5Configuration.PkButtonTestLineNumbersCountConst];
            }

            #endregion

            #region инициализация видео паамяти - каналов видеонаблюдения

            if (_confProxy.Configuration.CrowVideoConfig == null)
            {
                _confProxy.Configuration.CrowVideoConfig =
                    new CrowVideoConfiguration[Lun11m5Configuration.CrowVideoChannelsCountConst];
            }

            #endregion

            #region МРВ8

            if (_confProxy.Configuration.Mrv8Configurations == null)
            {
                _confProxy.Configuration.Mrv8Configurations =
                    new OutConfiguration[Lun11m5Configuration.Mrv8ConfigCountConst];
            }

            #endregion

            #region убираем быстрое управление

            // A new array is filled with `DvDisableEnableConst` instead of the zeros `new` would
            // leave.
            if (_confProxy.Configuration.QuickZoneDisable == null)
            {
                _confProxy.Configuration.QuickZoneDisable = new byte[Lun11m5Configuration.SpecialFunsSettingsCountConst];
                for (int i = 0; i < Lun11m5Configuration.SpecialFunsSettingsCountConst; i++)
                {
                    _confProxy.Configuration.QuickZoneDisable[i] = Lun11m5Configuration.DvDisableEnableConst;
                }
            }

            #endregion убираем быстрое управление

            #region зажигалка

            if (_confProxy.Configuration.GrifZoneSettings == null)
            {
                _confProxy.Configuration.GrifZoneSettings =
                    new GrifZonesSettings[Lun11m5Configuration.GrifZonesCountConst];
            }

            #endregion

            #region Инициализация SMS, ZoneSms, Sockets LAN/GSM

            // Each socket's `PcnDomainName` array is created only when the whole `GsmSockets`
            // array is new.
            if (_confProxy.Configuration.GsmSockets == null)
            {
                _confProxy.Configuration.GsmSockets = new SocketsIpConfiguration[Lun11m5Configuration.GsmSocketsCountConst];
                for (int i = 0; i < Lun11m5Configuration.GsmSocketsCountConst; i++)
                {
                    _confProxy.Configuration.GsmSockets[i].PcnDomainName = new DomainNameConfig[Lun11m5Configuration.SocketsPcnCountConst];
                }
            }

            if (_confProxy.Configuration.LanSockets.PcnDomainName == null)
                _confProxy.Configuration.LanSockets.PcnDomainName = new DomainNameConfig[Lun11m5Configuration.SocketsPcnCountConst];

            if (_confProxy.Configuration.SmsConfig.Phone_numbers == null)
                _confProxy.Configuration.SmsConfig.Phone_numbers =
                    new DialNumber[Lun11m5Configuration.PhoneNumberCountConst];
            if (_confProxy.Configuration.SmsConfig.FilterSet == null)
                _confProxy.Configuration.SmsConfig.FilterSet = new uint[Lun11m5Configuration.PhoneNumberCountConst];

            if (_confProxy.Configuration.SmsConfig.CheckBalansCmd == null)
                _confProxy.Configuration.SmsConfig.CheckBalansCmd = new DialNumber[BalanceConfiguration.BalanceCmdCountConst];

            if (_confProxy.Configuration.ZoneSms == null)
                _confProxy.Configuration.ZoneSms = new TextSms[Lun11m5Configuration.ZoneSmsCountConst];

            #endregion

            // Sized for the physical outputs plus the soft outputs together.
            if (_confProxy.Configuration.PmOnDelayTout == null)
                _confProxy.Configuration.PmOnDelayTout = new ushort[Lun11m5Configuration.OutsCountConst + Lun11m5Configuration.OutsSoftCountConst];
            if (_confProxy.Configuration.PmOnTout == null)
                _confProxy.Configuration.PmOnTout = new ushort[Lun11m5Configuration.OutsCountConst + Lun11m5Configuration.OutsSoftCountConst];
            // `ProcessingLoadFromConfiguration` loops over `autoArmDelay.Length` and uses the same
            // index into `autoArmAlarmTout`, so these two arrays must keep equal lengths.
            if (_confProxy.Configuration.autoArmDelay == null)
                _confProxy.Configuration.autoArmDelay = new ushort[16];
            if (_confProxy.Configuration.autoArmAlarmTout == null)
                _confProxy.Configuration.autoArmAlarmTout = new ushort[16];
            if (_confProxy.Configuration.OutsText == null)
                _confProxy.Configuration.OutsText = new TextSms[Lun11m5Configuration.NamesConfCountConst];
            if (_confProxy.Configuration.doorBellDisabled == null)
                _confProxy.Configuration.doorBellDisabled = new uint[6];
            // Sixteen entries, each with 7 arm and 7 disarm times. The load correction loop
            // indexes exactly 16 by 7, so these sizes must not shrink.
            if (_confProxy.Configuration.GroupSchedule == null)
                _confProxy.Configuration.GroupSchedule = new[]
                {
                    new GroupScheduleTime()
                    {
                        timeDisarm = new ushort[7], timeArm = new ushort[7]
                    },
                    new GroupScheduleTime()
                    {
                        timeDisarm = new ushort[7], timeArm = new ushort[7]
                    },
                    new GroupScheduleTime()
                    {
                        timeDisarm = new ushort[7], timeArm = new ushort[7]
                    },
                    new GroupScheduleTime()
                    {
                        timeDisarm = new ushort[7], timeArm = new ushort[7]
                    },
                    new GroupScheduleTime()
                    {
                        timeDisarm = new ushort[7], timeArm = new ushort[7]
                    },
                    new GroupScheduleTime()
                    {
                        timeDisarm = new ushort[7], timeArm = new ushort[7]
                    },
                    new GroupScheduleTime()
                    {
                        timeDisarm = new ushort[7], timeArm = new ushort[7]
                    },
                    new GroupScheduleTime()
                    {
                        timeDisarm = new ushort[7], timeArm = new ushort[7]
                    },
                    new GroupScheduleTime()
                    {
                        timeDisarm = new ushort[7], timeArm = new ushort[7]
                    },
                    new GroupScheduleTime()
                    {
                        timeDisarm = new ushort[7], timeArm = new ushort[7]
                    },
                    new GroupScheduleTime()
                    {
                        timeDisarm = new ushort[7], timeArm = new ushort[7]
                    },
                    new GroupScheduleTime()
                    {
                        timeDisarm = new ushort[7], timeArm = new ushort[7]
                    },
                    new GroupScheduleTime()
                    {
                        timeDisarm = new ushort[7], timeArm = new ushort[7]
                    },
                    new GroupScheduleTime()
                    {
                        timeDisarm = new ushort[7], timeArm = new ushort[7]
                    },
                    new GroupScheduleTime()
                    {
                        timeDisarm = new ushort[7], timeArm = new ushort[7]
                    },
                    new GroupScheduleTime()
                    {
                        timeDisarm = new ushort[7], timeArm = new ushort[7]
                    }
                };
            if (_confProxy.Configuration.WirelessZoneRetranslatorId == null)
                _confProxy.Configuration.WirelessZoneRetranslatorId = new byte[48];
            if (_confProxy.Configuration.WirelessSirenRetranslatorId == null)
                _confProxy.Configuration.WirelessSirenRetranslatorId = new byte[16];

            if (_confProxy.Configuration.crowWrlsSensors == null)
                _confProxy.Configuration.crowWrlsSensors = new Model.Enums.CrowWirelessSensors[48];

            // Sixteen wireless outputs with empty text. The load code counts exactly 16 entries of
            // this array.
            if (_confProxy.Configuration.WrlsOuts == null)
            {
                _confProxy.Configuration.WrlsOuts = new WirelessOutConfig[16];
                for (int i = 0; i < 16; i++)
                    _confProxy.Configuration.WrlsOuts[i].txt = String.Empty;
            }

            if (_confProxy.Configuration.LunAirSensorTamperEnable == null || _confProxy.Configuration.LunAirSensorTamperEnable.Count() == 0)
            {
                _confProxy.Configuration.LunAirSensorTamperEnable =  new ushort[LunAirConfigurationValidation.Rows];
            }

            if (_confProxy.Configuration.WirelessSirenLedGroup == null)
            {
                _confProxy.Configuration.WirelessSirenLedGroup = new byte[16];
            }

            byte[] configurationDeviceBufferStart = _confProxy.Configuration.StructToByteArray();
            byte[] configurationUserBufferStart = _confProxy.AdditionalConfiguration.StructToByteArray();
            // Applied to every passed configuration after the defaults. Load processing also
            // forces `Res01` and `Res02` back to 0xFF.
            _confProxy.Configuration.SntpDisable = 0;
            _confProxy.Configuration.TimeSyncEnable = 0;
            _confProxy.Configuration.Res01 = 255;
            _confProxy.Configuration.Res02 = 255;
        }

        #endregion

        #region IConfigurationMethods
        /// <summary>
        /// Order is the contract with `ProcessingLoadFromConfiguration`: index 0 is the main
        /// struct, index 1 the additional struct, and index 2 the user-password block. The third
        /// block is placed right after the additional one; for example, if the additional struct
        /// serializes to 512 bytes, the third starts at `AdditionalBaseAddress + 512`. Group
        /// passwords are not included.
        /// </summary>
        public override IEnumerable<IConfigurationDto> Configurations()
        {
            // Serializes the additional struct only to learn its length, which becomes the offset
            // of the third block.
            int startUserAddr = _confProxy.AdditionalConfiguration.StructToByteArray().Length;

            var configs = new List<ConfigurationDto>

            {
                new ConfigurationDto(
                    _confProxy.Configuration.StructToByteArray(),
                    Lun11m5Consts.MainBaseAddress,
                    TypeConfigEnum.DeviceTypeConfig),
                new ConfigurationDto(
                    _confProxy.AdditionalConfiguration.StructToByteArray(),
                    Lun11m5Consts.AdditionalBaseAddress,
                    TypeConfigEnum.UserTypeConfig),
                new ConfigurationDto(
                    _confProxy.UserPassTowConfig.StructToByteArray(),
                    Lun11m5Consts.AdditionalBaseAddress + startUserAddr,
                    TypeConfigEnum.UserTypeConfig)
            };
            return configs;
        }

        /// <summary>
        /// Reads the buffers into the proxy, then refreshes the current category. Before
        /// `Categories` is first read, `_currentCategory` is null and the refresh returns at once.
        /// </summary>
        public override void LoadFromConfigurationDto(IEnumerable<IConfigurationDto> configurations)
        {
            ProcessingLoadFromConfiguration(configurations);
            _confProxy.Clone();
            UpdateCategory((_currentCategory));
        }
#endregion
        //Вынос метода обработки конфигурации для общей перегрузки метода
        private void ProcessingLoadFromConfiguration(IEnumerable<IConfigurationDto> configurations)
        {
            // Materialized so the buffers can be reached by position.
            List<IConfigurationDto> conf = configurations.ToList();

            // Two buffers are enough to pass; a missing third buffer is handled by the try block
            // below.
            if (conf.Count < 2)
                throw new ArgumentException("Length of configurations must be greater than 2");

            // The struct is boxed into an `object` so `ByteArrayToStruct` can replace it by
            // reference; the cast then unboxes it back.
            object configurationStruct = _confProxy.Configuration;
            conf[0].Buffer.ByteArrayToStruct(ref configurationStruct);
            // Saved before the overwrite so the earlier wireless outputs can be restored if the
            // loaded ones fail the check further down.
            var previousWrlsOuts = _confProxy.Configuration.WrlsOuts;
            _confProxy.Configuration = (Lun11m5Configuration)configurationStruct;

            var device = _confProxy.Configuration;

            #region исправление ошибок настроек

            // For example, a timeout of 1500 becomes 1200 with a delay of 1199. A delay of 300
            // with a timeout of 300 gives a timeout of 301. The delay therefore always ends below
            // the timeout, and the `+ 1` cannot overflow because the delay was not larger than a
            // value of at most 1200.
            for (int i = 0; i < device.autoArmDelay.Length; i++)
            {
                if (device.autoArmAlarmTout[i] > 1200)
                { device.autoArmAlarmTout[i] = 1200; device.autoArmDelay[i] = 1199; }
                else if (device.autoArmDelay[i] >= device.autoArmAlarmTout[i])
                    device.autoArmAlarmTout[i] = (ushort)(device.autoArmDelay[i] + 1);
            }

            // Any count above 200 is replaced by 20, not clamped to 200.
            if (device.alarms_amount > 200)
                device.alarms_amount = 20;

            // A stored arm time above 1439 becomes 1080 and a disarm time above 1439 becomes 510;
            // values within range are kept.
            for (int i = 0; i < 16; i++)
            {
                for (int j = 0; j < 7; j++)
                {
                    if (device.GroupSchedule[i].timeArm[j] > 1439)
                        device.GroupSchedule[i].timeArm[j] = 1080;
                    if (device.GroupSchedule[i].timeDisarm[j] > 1439)
                        device.GroupSchedule[i].timeDisarm[j] = 510;
                }
            }

            // Clears the server array when its first element equals 0x044F. An all-ones port is
            // replaced with 123, the standard NTP port.
            if (device.SntpServer[0] == 0x044F)
                device.SntpServer = null;
            if (device.SntpPort == 0xFFFF)
                device.SntpPort = 123;
            if (device.crowWirelessSensorsExtSettingsEnable == 0xFF)
                device.crowWirelessSensorsExtSettingsEnable = 0;
            // A sensor whose type byte is 0xFF gets type 0 and settings 0x2010.
            for (int i = 0; i < device.crowWrlsSensors.Length; i++)
            {
                if (device.crowWrlsSensors[i].type == 0xFF)
                {
                    device.crowWrlsSensors[i].type = 0;
                    device.crowWrlsSensors[i].settings = 0x2010;
                }
            }

            // Counts outputs whose delay and on-time are both 0xFFFF. With 13 or more of the 16,
            // the loaded array is discarded, the pre-load array is restored and all 16 mask bits
            // are set; with 12 or fewer, the loaded values stay.
            int num = 0;
            for (int i = 0; i < 16; i++)
            {
                if (device.WrlsOuts[i].OnDelayTout == 0xFFFF && device.WrlsOuts[i].OnTout == 0xFFFF)
                {
                    num++;
                }
            }
            if (num > 12)
            {
                device.WrlsOuts = previousWrlsOuts;
                device.WirelessOutDisabledMask = 0xFFFF;
            }

            // The two reserved bytes are forced to 0xFF on every load, matching the proxy-taking
            // constructor.
            if (device.Res01 != 0xFF)
                device.Res01 = 0xFF;
            if (device.Res02 != 0xFF)
                device.Res02 = 0xFF;

            #endregion

            object configurationAdditional = _confProxy.AdditionalConfiguration;
            conf[1].Buffer.ByteArrayToStruct(ref configurationAdditional);
            _confProxy.AdditionalConfiguration = (AdditionalLun11m5Configuration)configurationAdditional;
            // If only two buffers are given, indexing `conf[2]` throws. The message goes to debug
            // output and the earlier `UserPassTowConfig` stays in place.
            try
            {
                object configurationAdditional2 = _confProxy.UserPassTowConfig;
                conf[2].Buffer.ByteArrayToStruct(ref configurationAdditional2);
                _confProxy.UserPassTowConfig = (UserPass2Config)configurationAdditional2;
            }
            catch (Exception ex)
            {
                Debug.Print(ex.Message);
            }

            // Set on every load, after all the structs are replaced.
            _varG.update = 1;
        }

        /// <summary>
        /// For any operation other than `ReadBootVersion`, the full load runs first and the same
        /// buffers are then processed a second time. For `ReadBootVersion`, they are processed
        /// once. Both paths still need at least two buffers.
        /// </summary>
        public override void LoadFromConfigurationDto(IEnumerable<IConfigurationDto> configurations,
            LocalOperation operation)
        {
            if (operation != LocalOperation.ReadBootVersion)
                LoadFromConfigurationDto(configurations);

            _confProxy.Clone();
            ProcessingLoadFromConfiguration(configurations);

            UpdateCategory((_currentCategory));
        }

        /// <summary>
        /// Only the second buffer is used, as the group-password struct; the first is not read.
        /// Fewer than two entries make `conf[1]` throw. Reading `Categories` afterwards builds the
        /// tree if it does not exist yet.
        /// </summary>
        public override void LoadFromKeysConfigurationDto(IEnumerable<IConfigurationDto> configurations)
        {
            List<IConfigurationDto> conf = configurations.ToList();
            object configurationStruct1 = _confProxy.Lun11m5GroupPasswords;
            conf[1].Buffer.ByteArrayToStruct(ref configurationStruct1);
            _confProxy.Lun11m5GroupPasswords = (GroupPasswords)configurationStruct1;
            UpdateHierarchicalCategories(Categories);
        }

        /// <summary>
        /// On first read it builds the tree, hooks `Updated` at every depth, and makes the first
        /// top-level category current; later reads return the same collection.
        /// </summary>
        public ReadOnlyCollection<HierarchicalCommandViewModel> Categories
        {
            get
            {
                if (_categories == null)
                {
                    _categories =
                        new ReadOnlyCollection<HierarchicalCommandViewModel>(CreateCategories());
                    SubscribeToUpdate(_categories);
                    _currentCategory = _categories[0];
                }
                return _categories;
            }
        }

        /// <summary>
        /// Recurses into `ChildCategories`, and a null child list ends that branch.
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
        /// Any node's `Updated` event refreshes the whole tree from the root, not only the sender.
        /// </summary>
        private void CategoryUpdated(object sender, EventArgs e)
        {
            UpdateHierarchicalCategories(_categories);
        }

        #region Обработчики запросов

        /// <summary>
        /// Обработчик запроса ключа
        /// </summary>
        /// <returns>Считанный ключ</returns>
        private uint DoReadKey()
        {
            // Polls up to 20 times, sleeping 100 ms after each try, including a successful one, so
            // the caller blocks for at most about 2 seconds. It stops at the first value other
            // than `uint.MaxValue`, which is also returned when nothing was read.
            uint key = uint.MaxValue;
            int i = 0;
            while ((key == uint.MaxValue) && (i < 20))
            {
                key = Monitor.ReadKey();
                i++;
                System.Threading.Thread.Sleep(100);
            }
            return key;
        }

        /// <summary>
        /// Запрос обнаружения IMEI
        /// </summary>
        /// <returns>
        /// Возвращает IMEI если считан
        /// </returns>
        private string DoReadIMEI()
        {
            // Passed to `PcnViewModel` as a callback; returns whatever `ReadIMEI` gives for this
            // device type.
            string ret = Monitor.ReadIMEI(DeviceType.Lun11M5);
            return ret;
        }

        /// <summary>
        /// Обработчик, который отлавливает сигналы изменения приемника
        /// Радиосистема
        /// </summary>
        /// <returns>
        /// если надо обратиться к устройству вернет комнаду
        /// иначе вернет как есть
        /// </returns>
        private string DoChangedReciverType()
        {
            // Always returns the empty string; its effect is enabling the three children of
            // category 5. For example, receiver type 7 enables radio zones and sirens but not
            // outputs, type 12 enables all three, and type 0 enables only sirens and outputs if
            // the type is 7 or 11, 12, 14 or 15, which 0 is not, so all three are disabled. It
            // does nothing before the tree exists, and it relies on the child order set in
            // `CreateCategories`.
            string cmd = String.Empty;
            if (_categories != null)
            {
                var device = _confProxy.Configuration;
                bool rusr_b = ((device.WirelessZonesRecieverType == 15)
                    || (device.WirelessZonesRecieverType == 11)
                    || (device.WirelessZonesRecieverType == 12)
                    || (device.WirelessZonesRecieverType == 14));
                bool lun03_8_b = (device.WirelessZonesRecieverType == 7);
                bool noDevice = (device.WirelessZonesRecieverType == 0);

                _categories[5].ChildCategories[0].IsEnabled = !noDevice;
                _categories[5].ChildCategories[1].IsEnabled = (rusr_b || lun03_8_b);
                _categories[5].ChildCategories[2].IsEnabled = rusr_b;
            }
            return cmd;
        }

        #endregion Обработчики запросов

        /// <summary>
        /// Every child view model receives the same `_confProxy`, so all edits land in one
        /// configuration. The list order fixes the indexes used below and in
        /// `DoChangedReciverType`, so inserting or moving an entry means updating those indexes
        /// too.
        /// </summary>
        private List<HierarchicalCommandViewModel> CreateCategories()
        {
            var categories = new List<HierarchicalCommandViewModel>(){
                new HierarchicalCommandViewModel(Languages.Language.Groups, new GroupsViewModel(_confProxy, DoReadKey)),
                new HierarchicalCommandViewModel(Languages.Language.Schedule, new StageGroupsViewModel(_varG, _confProxy)),
                new HierarchicalCommandViewModel(Languages.Language.KeysPasswords, new KeysPasswordsViewModel(_varG, _confProxy, DoReadKey)),
                new HierarchicalCommandViewModel(Languages.Language.Extenders, new ExtendersViewModel(_confProxy)),
                new HierarchicalCommandViewModel(Languages.Language.Zones, new ZonesViewModel(_confProxy)),
                new HierarchicalCommandViewModel(Languages.Language.RadioSystem, new WirelessSystemViewModel(_confProxy, DoChangedReciverType),
                new List<HierarchicalCommandViewModel>(){
                    new HierarchicalCommandViewModel(Languages.Language.Radiozones, new WirelesZonesViewModel(_confProxy)),
                    new HierarchicalCommandViewModel(Languages.Language.RadioSirens, new WirelesSirensViewModel(_confProxy)),
                    new HierarchicalCommandViewModel(Languages.Language.RadioOutputs, new WirelessOutputsViewModel(_confProxy)),
                }, true),
                new HierarchicalCommandViewModel(Languages.Language.Keyboards, new KeyboardsViewModel(_confProxy)),
                new HierarchicalCommandViewModel(Languages.Language.BusTAN, new LindsViewModel(_confProxy)),
                new HierarchicalCommandViewModel(Languages.Language.CCP, new PcnViewModel(_confProxy, DoReadIMEI),
                    new List<HierarchicalCommandViewModel>(){
                        new HierarchicalCommandViewModel(Languages.Language.SIMCard1, new SimViewModel(_confProxy, 0),
                        new List<HierarchicalCommandViewModel>(){
                            new HierarchicalCommandViewModel(Languages.Language.GPRSChannel, new GprsViewModel(_confProxy, 0, Operators)),
                            new HierarchicalCommandViewModel(Languages.Language.VoiceChannel, new VoiceViewModel(_confProxy, 0, Operators)),
                        },true),
                        new HierarchicalCommandViewModel(Languages.Language.SIMCard2, new SimViewModel(_confProxy, 1),
                        new List<HierarchicalCommandViewModel>(){
                            new HierarchicalCommandViewModel(Languages.Language.GPRSChannel, new GprsViewModel(_confProxy, 1, Operators)),
                            new HierarchicalCommandViewModel(Languages.Language.VoiceChannel, new VoiceViewModel(_confProxy, 1, Operators)),
                        }, true),
                        new HierarchicalCommandViewModel("Lan/WiFi", new LanComViewModel(_confProxy, 1, Operators)),
                        new HierarchicalCommandViewModel(Languages.Language.Autodial, new Tk17ViewModel(_confProxy, 1, Operators)),
                        new HierarchicalCommandViewModel("SMS/" + Languages.Language.Calls, new SmssViewModel(_confProxy)),
                    }, true),
                new HierarchicalCommandViewModel(Languages.Language.Dozor, new DozorViewModel(_confProxy),
                    new List<HierarchicalCommandViewModel>()
                    {
                        new HierarchicalCommandViewModel(Languages.Language.Camera + " 1", new DozorCameraViewModel(_confProxy, 0)),
                        new HierarchicalCommandViewModel(Languages.Language.Camera + " 2", new DozorCameraViewModel(_confProxy, 1)),
                        new HierarchicalCommandViewModel(Languages.Language.Camera + " 3", new DozorCameraViewModel(_confProxy, 2)),
                        new HierarchicalCommandViewModel(Languages.Language.Camera + " 4", new DozorCameraViewModel(_confProxy, 3))
                    },false),
                new HierarchicalCommandViewModel(Languages.Language.Sirens, new SirensViewModel(_confProxy)),
                new HierarchicalCommandViewModel(Languages.Language.FireSubsistem, new FireViewModel(_confProxy)),
                new HierarchicalCommandViewModel(Languages.Language.Outputs, new OutsViewModel(_confProxy)),
                new HierarchicalCommandViewModel("МРВ-8", new Mrv8ViewModel(_confProxy)),
                new HierarchicalCommandViewModel(Languages.Language.RemoteUpdate, new FtpSettingsViewModel(_confProxy)),
                new HierarchicalCommandViewModel(Languages.Language.Additionally,
                    new AdditionalViewModel(_confProxy))
            };
            // Enables all 16 top-level entries and every listed child, in the positions where the
            // list above places them.
            categories[0].IsSelected = true;

            categories[0].IsEnabled = true;
            categories[1].IsEnabled = true;
            categories[2].IsEnabled = true;
            categories[3].IsEnabled = true;
            categories[4].IsEnabled = true;
            categories[5].IsEnabled = true;
            categories[5].ChildCategories[0].IsEnabled = true;
            categories[5].ChildCategories[1].IsEnabled = true;
            categories[5].ChildCategories[2].IsEnabled = true;
            categories[6].IsEnabled = true;
            categories[7].IsEnabled = true;
            categories[8].IsEnabled = true;
            categories[8].ChildCategories[0].IsEnabled = true;
            categories[8].ChildCategories[0].ChildCategories[0].IsEnabled = true;
            categories[8].ChildCategories[0].ChildCategories[1].IsEnabled = true;
            categories[8].ChildCategories[1].IsEnabled = true;
            categories[8].ChildCategories[1].ChildCategories[0].IsEnabled = true;
            categories[8].ChildCategories[1].ChildCategories[1].IsEnabled = true;
            categories[8].ChildCategories[2].IsEnabled = true;
            categories[8].ChildCategories[3].IsEnabled = true;
            categories[8].ChildCategories[4].IsEnabled = true;
            categories[9].IsEnabled = true;
            categories[9].ChildCategories[0].IsEnabled = true;
            categories[9].ChildCategories[1].IsEnabled = true;
            categories[9].ChildCategories[2].IsEnabled = true;
            categories[9].ChildCategories[3].IsEnabled = true;
            categories[10].IsEnabled = true;
            categories[11].IsEnabled = true;
            categories[12].IsEnabled = true;
            categories[13].IsEnabled = true;
            categories[14].IsEnabled = true;
            categories[15].IsEnabled = true;

            return categories;
        }

        /// <summary>
        /// A parameter of the wrong type, or null, is ignored, leaving the current category as it
        /// was. If the category's view model is a `DecoratorViewModelBase`, it is updated first,
        /// and then the whole tree is refreshed.
        /// </summary>
        public override void UpdateCategory(object param)
        {
            HierarchicalCommandViewModel hierarchicalCommand = param as HierarchicalCommandViewModel;
            if (hierarchicalCommand == null) return;
            _currentCategory = hierarchicalCommand;
            DecoratorViewModelBase decorator = hierarchicalCommand.CategoryViewModel as DecoratorViewModelBase;
            if (decorator != null) decorator.Update();
            UpdateHierarchicalCategories(Categories);
        }

        /// <summary>
        /// Depth-first: each node is updated before its children, and null entries are skipped.
        /// </summary>
        private void UpdateHierarchicalCategories(IEnumerable<HierarchicalCommandViewModel> list)
        {
            if (list == null) return;
            foreach (HierarchicalCommandViewModel model in list.Where(model => model != null))
            {
                model.Update();
                UpdateHierarchicalCategories(model.ChildCategories);
            }
        }
    }
}
