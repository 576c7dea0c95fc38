/*
 * Keeps one Lun11M3 configuration proxy and presents it as a tree of category view models. The
 * parameterized constructor adopts a proxy and fills any missing arrays with fixed-length
 * defaults, so child views can index them without null checks. Configurations serializes the basic
 * and additional structures to byte buffers. The load methods parse those buffers back into the
 * structures and replace out-of-range values that were read from the device. The category tree is
 * built once, on the first read of Categories, and every child view model gets the same proxy. Any
 * node's Updated event, or a category change, refreshes the whole tree recursively.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Configurator.CommonViewModel;
using NorbeRex.Lun11Mod3.Model;
using NorbeRex.Lun11Mod3.Model.Enums;
using NorbeRex.Lun11Mod5.ViewModel;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;


namespace NorbeRex.Lun11Mod3.ViewModel
{
    /// <summary>
    /// ViewModel блока, отвечает за создание
    /// структур дочерних ViewModel
    /// </summary>
    public class Lun11M3DeviceViewModel : ConfigurationViewModel
    {
        /// <summary>
        /// Created in the default constructor by reflection, but only on a Windows platform and
        /// only when the DataTemplate type is found. Otherwise it stays null, and Template returns
        /// null.
        /// </summary>
        private object m_template;
        /// <summary>
        /// Key instance built with this view model's type as its constructor argument. It stays
        /// null under the same conditions as m_template.
        /// </summary>
        private object m_dtk;
        /// <summary>
        /// наименование файла с конфигурацией блока по-умолчанию
        /// </summary>
        private const string Lun11MDefaultFileName = "Lun11M3Default.xlf";
        /// <summary>
        /// текущая марка платформы
        /// </summary>
        private bool pltId = false;
        /// <summary>
        /// категории конфигурации использовать _categories
        /// </summary>
        private ReadOnlyCollection<HierarchicalCommandViewModel> _categories = null;
        /// <summary>
        /// Backing list filled by CreateCategories. _categories wraps this same list read-only, so
        /// both fields refer to the same node objects.
        /// </summary>
        private List<HierarchicalCommandViewModel> categories;
        /// <summary>
        /// Имя файла конфигурации по умолчанию
        /// </summary>
        public override string DefaultFileName { get { return Lun11MDefaultFileName; } }
        /// <summary>
        /// Версия устройства
        /// </summary>
        public override string Version
        {
            // Forwards to the proxy, so after the second constructor replaces _confProxy this
            // reads the adopted proxy's value.
            get { return _confProxy.Version; }
            set { _confProxy.Version = value; }
        }
        /// <summary>
        /// Версия загрузчика
        /// </summary>
        public override int BootVersion
        {
            // Forwards to the proxy in the same way as Version.
            get { return _confProxy.BootVersion; }
            set { _confProxy.BootVersion = value; }
        }
        /// <summary>
        /// The getter always returns DeviceType.Lun11M3, whatever the setter stores in the base.
        /// </summary>
        public override DeviceType Id { get { return DeviceType.Lun11M3; } protected set { base.Id = value; } }

        /// <summary>
        /// Returns the whole proxy, while ConfigurationProxy returns its inner basic structure. All
        /// of these setters discard the assigned value.
        /// </summary>
        public override object Configuration { get { return _confProxy;} protected set { } }

        public override object ConfigurationProxy { get { return _confProxy.Configuration; } protected set { } }

        public override object ConfigurationAdditional { get { return _confProxy.AdditionalConfiguration; } protected set { } }

        /// <summary>
        /// Exposes the group-password structure that LoadFromKeysConfigurationDto fills.
        /// </summary>
        public override object ConfigurationGroupPasswords { get { return _confProxy.Lun11GroupPasswords; } protected set { } }


        /// <summary>
        /// Both Template and DataTemplateKey are read-only in effect; the values come only from the
        /// reflection lookup in the constructor.
        /// </summary>
        public override object Template { get { return m_template; } protected set { } }

        public override object DataTemplateKey { get { return m_dtk; } protected set { } }

        /// <summary>
        /// Assigned in the default constructor to a RelayCommand over UpdateCategory. A parameter
        /// that is not a HierarchicalCommandViewModel is ignored there.
        /// </summary>
        public ICommand CategoryChangeCommand { get; set; }



        /// <summary>
        /// переменные рещиме G
        /// </summary>
        private VariablesGglobal _varG = new VariablesGglobal();

        /// <summary>
        /// Default proxy, which the parameterized constructor may replace after this() has run.
        /// Each child view model takes this reference when Categories is first read, so any
        /// replacement has to happen before that.
        /// </summary>
        private readonly Lun11M3ConfigurationProxy _confProxy = new Lun11M3ConfigurationProxy();

        /// <summary>
        /// Конструктор класса
        /// </summary>
        public Lun11M3DeviceViewModel() : base(Languages.Language.Lun11M3)
        {
            // The platform check decides whether WPF types are looked up at all. On non-Windows
            // platforms both template fields stay null.
            PlatformID platformID = Environment.OSVersion.Platform;
            switch (platformID)
            {
                case PlatformID.Win32S:
                case PlatformID.Win32Windows:
                case PlatformID.Win32NT:
                case PlatformID.WinCE:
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
                    // Loads the presentation library from the folder of the executing assembly,
                    // joining the path with a backslash, instead of referencing it at compile
                    // time.
                    string strPathFile = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\PresentationFramework.dll";
                    Assembly objDll = Assembly.LoadFrom(strPathFile);
                    var classes = objDll.GetExportedTypes();
                    // Scans the exported types and stops once both instances exist. If either type
                    // is absent, the loop runs to the end and that field remains null.
                    foreach (var cls in classes)
                    {
                        if (cls.IsClass)
                        {
                            if (cls.FullName == "System.Windows.DataTemplate") m_template = Activator.CreateInstance(cls);
                            // The DataTemplateKey constructor receives the data type, here this
                            // view model class.
                            if (cls.FullName == "System.Windows.DataTemplateKey") m_dtk = Activator.CreateInstance(cls, typeof(Lun11M3DeviceViewModel));
                            if (m_template != null && m_dtk != null) { break; }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, such as a missing file, a load error or a constructor
                    // exception, is only written to debug output. Construction then continues and
                    // the command below is still created.
                    System.Diagnostics.Debug.Print(ex.Message);
                }
            }
            CategoryChangeCommand = new RelayCommand(UpdateCategory);
        }


        /// <summary>
        /// Runs the default constructor first, then adopts the given proxy and normalizes its
        /// configuration. Most fields are replaced only when null; a few are also replaced when
        /// empty, and some values are reset unconditionally.
        /// </summary>
        public Lun11M3DeviceViewModel(Lun11M3ConfigurationProxy configuration, IConnectedDevice connectedDevice) : this()

        {

            // With a null configuration the default proxy is kept and connectedDevice is never
            // read.
            if(configuration == null) return;
            _confProxy = configuration;
            /// фильтруем поля с плохими значениями
            if (_confProxy.Configuration.Outs == null) _confProxy.Configuration.Outs = new OutConfiguration[28];

            if (_confProxy.Configuration.GprsUpdates == null)

                _confProxy.Configuration.GprsUpdates = new GprsUpdate[2];

            byte[] configData;
            byte[] configAdditionalData;
            // Every zone's debounce and return-to-normal values are overwritten with 350, whatever
            // was loaded. Zones has no null check here, so it must already be set.
            for (int i = 0; i < _confProxy.Configuration.Zones.Length; i++)
            {
                _confProxy.Configuration.Zones[i].Line.DebounceValue = 350;
                _confProxy.Configuration.Zones[i].Line.ReturnToNormaDebounce = 350;
            }
            // Wireless zones count as missing when null or of length zero; either case gives 48
            // default entries.
            if (_confProxy.Configuration.WirelessZones == null || _confProxy.Configuration.WirelessZones.Length == 0)
            {
                _confProxy.Configuration.WirelessZones = new WirelesZones[48];
            }
            /// Инициализация поля к отображению длина которого может небыть равна нулю
            if (_confProxy.Configuration.EnableWirelesZones == null || _confProxy.Configuration.EnableWirelesZones.Count() == 0)
            {
                _confProxy.Configuration.EnableWirelesZones = new ushort[3];
            }
            // Channel timeouts and priorities each default to five elements when null or empty.
            if (_confProxy.Configuration.ChannelTout == null || _confProxy.Configuration.ChannelTout.Count() == 0)
            {
                _confProxy.Configuration.ChannelTout = new uint[5];
            }
            if (_confProxy.Configuration.ChannelPrior == null || _confProxy.Configuration.ChannelPrior.Count() == 0)
            {
                _confProxy.Configuration.ChannelPrior = new byte[5];
            }
            // Each network address field defaults to four zero bytes; for example, a null IPAddres
            // becomes {0, 0, 0, 0}.
            if (_confProxy.Configuration.Lancom.IPAddres == null) _confProxy.Configuration.Lancom.IPAddres = new byte[4];
            if (_confProxy.Configuration.Lancom.GW == null) _confProxy.Configuration.Lancom.GW = new byte[4];
            if (_confProxy.Configuration.Lancom.SubNetMask == null) _confProxy.Configuration.Lancom.SubNetMask = new byte[4];
            if (_confProxy.Configuration.Lancom.PCN1_IP == null) _confProxy.Configuration.Lancom.PCN1_IP = new byte[4];
            if (_confProxy.Configuration.Lancom.PCN2_IP == null) _confProxy.Configuration.Lancom.PCN2_IP = new byte[4];
            if (_confProxy.Configuration.Lancom.PrimDNS == null) _confProxy.Configuration.Lancom.PrimDNS = new byte[4];
            if (_confProxy.Configuration.Lancom.SecDNS == null) _confProxy.Configuration.Lancom.SecDNS = new byte[4];
            if (_confProxy.Configuration.ArmReadyBypassZoneMask == null) _confProxy.Configuration.ArmReadyBypassZoneMask = new uint[8];
            if (_confProxy.Configuration.ritmID == null) _confProxy.Configuration.ritmID = new byte[4];
            if (_confProxy.Configuration.ritmPass == null) _confProxy.Configuration.ritmPass = new byte[16];
            // Device identity is copied only when Status is null or true. A false status keeps
            // DeviceId, Version and BootVersion from the adopted proxy.
            if (connectedDevice.Status == null || connectedDevice.Status == true)
            {
                _confProxy.DeviceId = (int)connectedDevice.ID;
                _confProxy.Version = connectedDevice.Version;
                _confProxy.BootVersion = connectedDevice.BootVersion;
            }
            // DozorConf is created only when null, and then the four entries get zone_num arrays.
            // If DozorConf already exists, its zone_num arrays are not checked.
            if (_confProxy.Configuration.DozorConf == null)
            {
                _confProxy.Configuration.DozorConf = new Lun11MDozorConfig[4];
                for (int i = 0; i < 4; i++)
                {
                    if (_confProxy.Configuration.DozorConf[i].cameraEventSettings.zone_num == null)
                    {
                        _confProxy.Configuration.DozorConf[i].cameraEventSettings.zone_num = new byte[4];
                    }
                }
            }
            if (_confProxy.Configuration.Tk17Configuration.PcnConfig.uDialNumb == null)
            {
                _confProxy.Configuration.Tk17Configuration.PcnConfig.uDialNumb = new DialNumber[2];
            }
            if (_confProxy.Configuration.ExtendedFireLineLevels_EOL2NC == null)
            {
                // Default four-level thresholds for the two extended fire-line modes, applied only
                // when the arrays are absent.
                _confProxy.Configuration.ExtendedFireLineLevels_EOL2NC = new ushort[4] { 1590, 2461, 2588, 2800 };
            }
            if (_confProxy.Configuration.ExtendedFireLineLevels_EOL2NO == null)
            {
                _confProxy.Configuration.ExtendedFireLineLevels_EOL2NO = new ushort[4] { 851, 1895, 2294, 2673 };
            }
            if (_confProxy.Configuration.SendTestWhenSessionStarted == null)
            {
                _confProxy.Configuration.SendTestWhenSessionStarted = new byte[2];
            }
            if (_confProxy.Configuration.CrowVideoConfiguration == null)
            {
                _confProxy.Configuration.CrowVideoConfiguration = new Lun11MCrowVideoModel[16];
            }
            if (_confProxy.Configuration.Mrv8Configurations == null)
            {
                _confProxy.Configuration.Mrv8Configurations = new OutConfiguration[8];
            }
            // Unlike most defaults, QuickZoneDisable is filled with 0xFF in all 16 bytes instead
            // of zeros.
            if (_confProxy.Configuration.QuickZoneDisable == null)
            {
                _confProxy.Configuration.QuickZoneDisable = new byte[16];
                for (int i = 0; i < 16; i++)
                {
                    _confProxy.Configuration.QuickZoneDisable[i] = 0xFF;
                }
            }
            if (_confProxy.Configuration.GrifZoneSettings == null)
            {
                // 96 * 2 gives 192 entries, the same length used for ZoneSms below.
                _confProxy.Configuration.GrifZoneSettings = new GrifZonesSettings[96 * 2];
            }
            if (_confProxy.Configuration.GsmSockets == null)
            {
                // Each of the two GSM sockets gets two domain-name entries. The raw-byte check in
                // ProcessingLoadFromConfiguration indexes entries 0 and 1 of these.
                _confProxy.Configuration.GsmSockets = new Lun11M3SocketsIPConfig[2];
                for (int i = 0; i < 2; i++)
                {
                    _confProxy.Configuration.GsmSockets[i].PCNDomainName = new Lun11M3DomainNameConfig[2];
                }
            }
            if (_confProxy.Configuration.LanSockets.PCNDomainName == null)
            {
                _confProxy.Configuration.LanSockets.PCNDomainName = new Lun11M3DomainNameConfig[2];
            }
            if (_confProxy.Configuration.SmsConfig.Phone_numbers == null) _confProxy.Configuration.SmsConfig.Phone_numbers = new DialNumber[5];
            if (_confProxy.Configuration.SmsConfig.FilterSet == null) _confProxy.Configuration.SmsConfig.FilterSet = new uint[5];
            if (_confProxy.Configuration.SmsConfig.CheckBalansCmd == null) _confProxy.Configuration.SmsConfig.CheckBalansCmd = new DialNumber[2];
            if (_confProxy.Configuration.ZoneSms == null) _confProxy.Configuration.ZoneSms = new TextSms[96 * 2];
            if (_confProxy.Configuration.PmOnDelayTout == null) _confProxy.Configuration.PmOnDelayTout = new ushort[36];
            if (_confProxy.Configuration.PmOnTout == null) _confProxy.Configuration.PmOnTout = new ushort[36];
            if (_confProxy.Configuration.OutsText == null) _confProxy.Configuration.OutsText = new TextSms[36];
            if (_confProxy.Configuration.doorBellDisabled == null) _confProxy.Configuration.doorBellDisabled = new uint[6];
            // Sixteen schedules, each with seven arm and seven disarm values.
            // ProcessingLoadFromConfiguration indexes exactly 16 × 7 of these, so shorter arrays
            // would fail there.
            if (_confProxy.Configuration.GroupSchedule == null)
            {
                _confProxy.Configuration.GroupSchedule = new GroupScheduleTime[] {
                    new GroupScheduleTime
                    {
                        timeDisarm = new ushort[7],
                        timeArm = new ushort[7]
                    },
                    new GroupScheduleTime
                    {
                        timeDisarm = new ushort[7],
                        timeArm = new ushort[7]
                    },
                    new GroupScheduleTime
                    {
                        timeDisarm = new ushort[7],
                        timeArm = new ushort[7]
                    },
                    new GroupScheduleTime
                    {
                        timeDisarm = new ushort[7],
                        timeArm = new ushort[7]
                    },
                    new GroupScheduleTime
                    {
                        timeDisarm = new ushort[7],
                        timeArm = new ushort[7]
                    },
                    new GroupScheduleTime
                    {
                        timeDisarm = new ushort[7],
                        timeArm = new ushort[7]
                    },
                    new GroupScheduleTime
                    {
                        timeDisarm = new ushort[7],
                        timeArm = new ushort[7]
                    },
                    new GroupScheduleTime
                    {
                        timeDisarm = new ushort[7],
                        timeArm = new ushort[7]
                    },
                    new GroupScheduleTime
                    {
                        timeDisarm = new ushort[7],
                        timeArm = new ushort[7]
                    },
                    new GroupScheduleTime
                    {
                        timeDisarm = new ushort[7],
                        timeArm = new ushort[7]
                    },
                    new GroupScheduleTime
                    {
                        timeDisarm = new ushort[7],
                        timeArm = new ushort[7]
                    },
                    new GroupScheduleTime
                    {
                        timeDisarm = new ushort[7],
                        timeArm = new ushort[7]
                    },
                    new GroupScheduleTime
                    {
                        timeDisarm = new ushort[7],
                        timeArm = new ushort[7]
                    },
                    new GroupScheduleTime
                    {
                        timeDisarm = new ushort[7],
                        timeArm = new ushort[7]
                    },
                    new GroupScheduleTime
                    {
                        timeDisarm = new ushort[7],
                        timeArm = new ushort[7]
                    },
                    new GroupScheduleTime
                    {
                        timeDisarm = new ushort[7],
                        timeArm = new ushort[7]
                    }
                };
            }
            if (_confProxy.Configuration.WirelessZoneRetranslatorId == null) _confProxy.Configuration.WirelessZoneRetranslatorId = new byte[48];
            if (_confProxy.Configuration.WirelessSirenRetranslatorId == null) _confProxy.Configuration.WirelessSirenRetranslatorId = new byte[16];
            if (_confProxy.Configuration.crowWrlsSensors == null) _confProxy.Configuration.crowWrlsSensors = new CrowWirelessSensors[48];
            if (_confProxy.Configuration.WrlsOuts == null)
            {
                // All 16 wireless outputs start with empty text instead of null.
                _confProxy.Configuration.WrlsOuts = new WirelessOutConfig[16];
                for (int i = 0; i < 16; i++)
                    _confProxy.Configuration.WrlsOuts[i].txt = String.Empty;
            }
            if (_confProxy.Configuration.LunAirSensorTamperEnable == null || _confProxy.Configuration.LunAirSensorTamperEnable.Count() == 0)
            {
                _confProxy.Configuration.LunAirSensorTamperEnable = new ushort[3];
            }
            if (_confProxy.Configuration.WirelessSirenLedGroup == null)
            {
                _confProxy.Configuration.WirelessSirenLedGroup = new byte[16];
            }
            configData = configuration.Configuration.StructToByteArray();
            configAdditionalData = configuration.AdditionalConfiguration.StructToByteArray();
            // Regardless of the loaded values, SntpDisable and TimeSyncEnable become 0 and the
            // four Res fields become 0xFF. Every load enforces the same Res rule.
            _confProxy.Configuration.SntpDisable = 0;
            _confProxy.Configuration.TimeSyncEnable = 0;

            _confProxy.Configuration.Res01 = 0xFF;
            _confProxy.Configuration.Res02 = 0xFF;
            _confProxy.Configuration.Res03 = 0xFF;
            _confProxy.Configuration.Res04 = 0xFF;
        }


        #region Переопределённые методы

        /// <summary>
        /// Метод получения списка конфигурации
        /// </summary>
        /// <returns>Возвращает список конфигурации</returns>
        public override IEnumerable<IConfigurationDto> Configurations()
        {
            // Serializes both structures in a fixed order: basic at index 0, additional at index
            // 1. Each carries its own numeric value. The load methods read the list back by these
            // same indices.
            var configurations = new List<ConfigurationDto>
            {
                new ConfigurationDto(_confProxy.Configuration.StructToByteArray(), 134594560, TypeConfigEnum.Basic),
                new ConfigurationDto(_confProxy.AdditionalConfiguration.StructToByteArray(), 134606848, TypeConfigEnum.Additional)
            };
            return configurations;
        }
        /// <summary>
        /// Метод загрузки конфигурации из словоря
        /// </summary>
        /// <param name="configurations">Список конфигурации</param>
        public override void LoadFromConfigurationDto(IEnumerable<IConfigurationDto> configurations)
        {
            // The order is: parse and filter the buffers, then call Clone on the proxy, then
            // refresh the current category. UpdateCategory does nothing if _currentCategory is
            // null.
            ProcessingLoadFromConfiguration(configurations);
            _confProxy.Clone();
            UpdateCategory(_currentCategory);
        }

        private void ProcessingLoadFromConfiguration(IEnumerable<IConfigurationDto> configurations)
        {
            // Materializes the sequence once. Fewer than two elements throws ArgumentException
            // before any state changes.
            var array = configurations.ToList();
            if (array.Count < 2) throw new ArgumentException("Length of configurations must be greater than 2");

            // The basic structure is boxed so that ByteArrayToStruct can overwrite it through ref;
            // the result is then cast back and stored.
            object buffer = _confProxy.Configuration;
            array[0].Buffer.ByteArrayToStruct(ref buffer);
            // Keeps the wireless outputs from before the overwrite, so they can be put back if the
            // loaded outputs look unprogrammed (see countOffOuts below).
            var tempArray = _confProxy.Configuration.WrlsOuts;
            _confProxy.Configuration = (Lun11M3Configuration) buffer;

            /// =======-- Фильтрация значений прочитаных с блока------===========
            /// зоны смс
            Lun11M3Configuration tempConf = _confProxy.Configuration;
            // A text whose first byte, under the system default encoding, is 0xFF is treated as
            // blank. Other non-empty texts are written back unchanged.
            for (int i = 0; i < tempConf.ZoneSms.Length; i++)
            {
                string str = tempConf.ZoneSms[i].txt;
                if (!String.IsNullOrEmpty(str))
                {
                    byte[] bufStr = System.Text.Encoding.Default.GetBytes(str);
                    if (bufStr[0] == 0xFF) str = String.Empty;
                    tempConf.ZoneSms[i].txt = str;
                }
            }
            /// Охранные группы в смс
            for (int i = 0; i < tempConf.SmsConfig.FilterSet.Length; i++)
            {
                // Any value above 0x7fffffff, that is with the top bit set, resets to 0; for
                // example, 0xFFFFFFFF becomes 0.
                if (tempConf.SmsConfig.FilterSet[i] > 0x7fffffff)
                    tempConf.SmsConfig.FilterSet[i] = 0;
            }
            /// Номер смс
            for (int i = 0; i < tempConf.SmsConfig.Phone_numbers.Length; i++)
            {
                // The number is always written back. A null stays null, and a value starting with
                // a 0xFF byte becomes empty.
                String str = tempConf.SmsConfig.Phone_numbers[i].NumberForDial;
                if (!String.IsNullOrEmpty(str))
                {
                    byte[] bufStr = System.Text.Encoding.Default.GetBytes(str);
                    if (bufStr[0] == 0xFF) str = String.Empty;
                }
                tempConf.SmsConfig.Phone_numbers[i].NumberForDial = str;
            }
            for (int i = 0; i < tempConf.SmsConfig.CheckBalansCmd.Length; i++)
            {
                String str = tempConf.SmsConfig.CheckBalansCmd[i].NumberForDial;
                if (!String.IsNullOrEmpty(str))
                {
                    byte[] bufStr = System.Text.Encoding.Default.GetBytes(str);
                    if (bufStr[0] == 0xFF) str = String.Empty;
                }
                tempConf.SmsConfig.CheckBalansCmd[i].NumberForDial = str;
            }
            // Bit fields that read as 0xFF or 255 are reset to 0.
            if (tempConf.SmsConfig.PhoneEnableBits == 0xFF)
                tempConf.SmsConfig.PhoneEnableBits = 0;
            // SmsTestTout is capped, not zeroed; for example, 90000 becomes 86340.
            // lowerLimitBalance uses the top-bit rule instead.
            if (tempConf.SmsConfig.SmsTestTout > 86340) tempConf.SmsConfig.SmsTestTout = 86340;
            if (tempConf.SmsConfig.lowerLimitBalance > 0x7fffffff) tempConf.SmsConfig.lowerLimitBalance = 0;
            if (tempConf.SmsConfig.CallToOwnerBits == 255) tempConf.SmsConfig.CallToOwnerBits = 0;
            if (tempConf.SmsConfig.CallOnlyOnAlarmBits == 255) tempConf.SmsConfig.CallOnlyOnAlarmBits = 0;
            // Checks three bytes at fixed offsets of the raw basic buffer, not of the parsed
            // structure. When all three are 0xFF, the IP of both domain-name entries of every GSM
            // socket is cleared. The buffer must be longer than 0x15A0 bytes.
            var data = array[0].Buffer;
            if (data[0x159E] == 0xFF && data[0x159F] == 0xFF && data[0x15A0] == 0xFF)
            {
                for (int i = 0; i < tempConf.GsmSockets.Length; i++)
                {
                    tempConf.GsmSockets[i].PCNDomainName[0].IP = null;
                    tempConf.GsmSockets[i].PCNDomainName[1].IP = null;
                }
            }
            // Timeouts above 600 reset to 0 rather than being capped at 600.
            for (int i = 0; i < tempConf.PmOnDelayTout.Length; i++)
            {
                if (tempConf.PmOnDelayTout[i] > 600) tempConf.PmOnDelayTout[i] = 0;
            }
            for (int i = 0; i < tempConf.PmOnTout.Length; i++)
            {
                if (tempConf.PmOnTout[i] > 600) tempConf.PmOnTout[i] = 0;
            }
            // These two use different replacements: a ZoneNextAlarmDelay above 250 becomes 0,
            // while an alarms_amount above 200 becomes 20.
            if (tempConf.ZoneNextAlarmDelay > 250) tempConf.ZoneNextAlarmDelay = 0;
            if (tempConf.alarms_amount > 200) tempConf.alarms_amount = 20;
            for (int i = 0; i < tempConf.OutsText.Length; i++)
            {
                String str = tempConf.OutsText[i].txt;
                if (!String.IsNullOrEmpty(str))
                {
                    byte[] bufStr = System.Text.Encoding.Default.GetBytes(str);
                    if (bufStr[0] == 0xFF) str = String.Empty;
                    tempConf.OutsText[i].txt = str;

                }
            }
            // Assumes at least 16 schedules of 7 days each. A time above 1439 is replaced, so a
            // stored 65535 becomes 1080 for arm and 510 for disarm.
            for (int i = 0; i < 16; i++)
            {
                for (int j = 0; j < 7; j++)
                {
                    if (tempConf.GroupSchedule[i].timeArm[j] > 1439) tempConf.GroupSchedule[i].timeArm[j] = 1080;
                    if (tempConf.GroupSchedule[i].timeDisarm[j] > 1439) tempConf.GroupSchedule[i].timeDisarm[j] = 510;
                }
            }
            // SntpServer is cleared when its first element equals 1103. A port of 65535 becomes
            // 123.
            if (tempConf.SntpServer[0] == 1103)
                tempConf.SntpServer = null;
            if (tempConf.SntpPort == 65535) tempConf.SntpPort = 123;

            if (tempConf.crowWirelessSensorsExtSettingsEnable == 255) tempConf.crowWirelessSensorsExtSettingsEnable = 0;


            // Counts wireless outputs whose on-delay and on-time are both ushort.MaxValue. With
            // more than 12 such outputs, the previous WrlsOuts array is restored and every bit of
            // WirelessOutDisabledMask is set. For example, 13 matching outputs trigger this and 12
            // do not.
            int countOffOuts = 0;
            for (int i = 0; i < 16; i++)
            {
                if (tempConf.WrlsOuts[i].OnDelayTout == ushort.MaxValue &&
                    tempConf.WrlsOuts[i].OnTout == ushort.MaxValue)
                {
                    countOffOuts++;
                }
            }
            if (countOffOuts > 12)
            {
                tempConf.WrlsOuts = tempArray;
                tempConf.WirelessOutDisabledMask = ushort.MaxValue;
            }
            // The Res fields are forced to 0xFF after every load, matching the constructor.
            if (tempConf.Res01 != 0xFF) tempConf.Res01 = 0xFF;
            if (tempConf.Res02 != 0xFF) tempConf.Res02 = 0xFF;
            if (tempConf.Res03 != 0xFF) tempConf.Res03 = 0xFF;
            if (tempConf.Res04 != 0xFF) tempConf.Res04 = 0xFF;


            // The additional structure is parsed from the second buffer in the same way, with no
            // value filtering.
            object tempObject = _confProxy.AdditionalConfiguration;
            array[1].Buffer.ByteArrayToStruct(ref tempObject);
            _confProxy.AdditionalConfiguration = (AdditionalLun11M3Configuration)tempObject;

            // Sets the update flag on the shared variables object that the groups and schedule
            // view models also hold.
            _varG.update = 1;
        }

        /// <summary>
        /// Метод загрузки конфигурации из словоря с разделением на полную и частичную
        /// </summary>
        /// <param name="configurations">Список конфигурации</param>
        /// <param name="operation">дополнительная информация</param>
        public override void LoadFromConfigurationDto(IEnumerable<IConfigurationDto> configurations, LocalOperation operation)
        {
            // For any operation except AmendmentZone, the full load runs first (parse, Clone,
            // refresh). In every case Clone and parsing then run again, followed by a refresh.
            // Non-amendment loads therefore parse both buffers twice, and AmendmentZone gets one
            // Clone, one parse and one refresh.
            if (operation != LocalOperation.AmendmentZone)LoadFromConfigurationDto(configurations);
            _confProxy.Clone();
            ProcessingLoadFromConfiguration(configurations);
            UpdateCategory(_currentCategory);
        }

        public override void LoadFromKeysConfigurationDto(IEnumerable<IConfigurationDto> configurations)
        {
            // Only the second element is used. There is no count check, so a list shorter than two
            // throws from the List indexer. After storing the passwords, it refreshes the whole
            // tree, building it first if Categories has not been read yet.
            var array = configurations.ToList();
            object buffer = _confProxy.Lun11GroupPasswords;
            array[1].Buffer.ByteArrayToStruct(ref buffer);
            _confProxy.Lun11GroupPasswords = (GroupPasswords)buffer;
            UpdateHierarchicalCategories(Categories);
        }
        #endregion
        /// <summary>
        /// Коллекция категорий конфигурации
        /// </summary>
        public ReadOnlyCollection<HierarchicalCommandViewModel> Categories
        {
            get
            {
                // Lazy creation: the first read builds the tree, subscribes to every node, makes
                // the first node current and applies the receiver-type enabling. Later reads
                // return the same collection.
                if (_categories == null)
                {
                    _categories = new ReadOnlyCollection<HierarchicalCommandViewModel>(CreateCategories());
                    SubscribeToUpdate(_categories);
                    /// Инициализируем стартовую позицию
                    _currentCategory = _categories[0];
                    DoChangedReciverType();
                }
                return _categories;
            }
        }
        /// <summary>
        /// Подписка на обновление данных в дочернем порядке
        /// </summary>
        /// <param name="categories">Родительская категория</param>
        private void SubscribeToUpdate(IEnumerable<HierarchicalCommandViewModel> categories)
        {
            // Recurses depth-first through ChildCategories; a null child list ends that branch.
            if (categories == null) return;
            foreach (var category in categories)
            {
                category.Updated += CategoryUpdated;
                SubscribeToUpdate(category.ChildCategories);
            }
        }

        /// <summary>
        /// An update from any single node refreshes the entire tree, not only the sender's branch.
        /// </summary>
        private void CategoryUpdated(object sender, EventArgs e)
        {
            UpdateHierarchicalCategories(_categories);
        }

        /// <summary>
        /// Polls Monitor.ReadKey up to 20 times with a 100 ms sleep after each call, and stops at
        /// the first value other than uint.MaxValue. It blocks the calling thread for up to about
        /// two seconds and returns uint.MaxValue when no key arrives. GroupsViewModel receives it
        /// as a delegate.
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

        /// <summary>
        /// Reads the IMEI for this device type through Monitor; NewPcnViewModel receives it as a
        /// delegate.
        /// </summary>
        string DoReadIMEI()
        {
            string ret = Monitor.ReadIMEI(DeviceType.Lun11M3);
            return ret;
        }

        /// <summary>
        /// Enables the radio-system children (index 4: zones, sirens, outputs) by receiver type. 0
        /// disables zones; 11, 12, 14 and 15 enable all three; 7 enables zones and sirens only; any
        /// other nonzero value enables zones only. It does nothing before the tree exists and
        /// always returns an empty string. WirelessSystemViewModel gets it as a callback.
        /// </summary>
        string DoChangedReciverType()
        {
            string ret = String.Empty;
            if(_categories != null)
            { 
                Lun11M3Configuration tempLun11M3Configuration = _confProxy.Configuration;
                bool isRetRadioSyst = (tempLun11M3Configuration.WirelessZonesRecieverType == 15 ||
                                                         tempLun11M3Configuration.WirelessZonesRecieverType == 11 ||
                                                         tempLun11M3Configuration.WirelessZonesRecieverType == 12) ||
                                                        tempLun11M3Configuration.WirelessZonesRecieverType == 14;

                bool isBrodRadioSyst = tempLun11M3Configuration.WirelessZonesRecieverType == 7;

                bool isNoUseRadioSyst = tempLun11M3Configuration.WirelessZonesRecieverType == 0;

                _categories[4].ChildCategories[0].IsEnabled = !isNoUseRadioSyst;
                _categories[4].ChildCategories[1].IsEnabled = isRetRadioSyst | isBrodRadioSyst;
                _categories[4].ChildCategories[2].IsEnabled = isRetRadioSyst;
            }
            return ret;
        }

        /// <summary>
        /// Builds 15 top-level categories in a fixed order, each view model sharing _confProxy. The
        /// indices used below and in DoChangedReciverType depend on this order: 4 is the radio
        /// system, 7 the CCP branch with two SIM nodes that each have GPRS and voice children, and
        /// 8 Dozor with four cameras.
        /// </summary>
        private List<HierarchicalCommandViewModel> CreateCategories()
        {
            categories = new List<HierarchicalCommandViewModel>
            {
                new HierarchicalCommandViewModel(
                    Languages.Language.Groups,
                    new GroupsViewModel(_varG, _confProxy, DoReadKey)),

                    new HierarchicalCommandViewModel(
                    Languages.Language.Schedule,
                    new StageGroupsViewModel(_varG, _confProxy)),

                 new HierarchicalCommandViewModel(
                    Languages.Language.Extenders,
                    new ExtendersViewModel(_confProxy)),

                 new HierarchicalCommandViewModel(
                   Languages.Language.Zones,
                   new ZonesViewModel(_confProxy)),

                new HierarchicalCommandViewModel(
                    Languages.Language.RadioSystem,
                    new WirelessSystemViewModel(_confProxy,DoChangedReciverType),
                    new List<HierarchicalCommandViewModel>
                    {
                        new HierarchicalCommandViewModel(Languages.Language.Radiozones,
                        new WirelesZonesViewModel(_confProxy)),
                        new HierarchicalCommandViewModel(Languages.Language.RadioSirens,
                        new WirelesSirensViewModel(_confProxy)),
                        new HierarchicalCommandViewModel(Languages.Language.RadioOutputs,
                        new WirelessOutputsViewModel(_confProxy))
                    },true),

                new HierarchicalCommandViewModel(
                    Languages.Language.Keyboards,
                    new KeyboardsViewModel(_confProxy)),
                                    
               new HierarchicalCommandViewModel(
                   Languages.Language.BusTAN, new LindsViewModel(_confProxy)),

                new HierarchicalCommandViewModel(
                    Languages.Language.CCP,
                    new NewPcnViewModel(_confProxy, DoReadIMEI),
                    new List<HierarchicalCommandViewModel>
                    {
                        new HierarchicalCommandViewModel(Languages.Language.SIMCard1,
                            new SimViewModel(_confProxy, 0),
                            new List<HierarchicalCommandViewModel>
                            {
                                new HierarchicalCommandViewModel(Languages.Language.GPRSChannel,
                                    new GprsViewModel(_confProxy, 0, Operators)),
                                new HierarchicalCommandViewModel(Languages.Language.VoiceChannel,
                                    new VoiceViewModel(_confProxy, 0, Operators))
                            },true),
                        new HierarchicalCommandViewModel(Languages.Language.SIMCard2,
                            new SimViewModel(_confProxy, 1),
                            new List<HierarchicalCommandViewModel>
                            {
                                new HierarchicalCommandViewModel(Languages.Language.GPRSChannel,
                                    new GprsViewModel(_confProxy, 1, Operators)),
                                new HierarchicalCommandViewModel(Languages.Language.VoiceChannel,
                                    new VoiceViewModel(_confProxy, 1, Operators))

                            },true),
                        new HierarchicalCommandViewModel("Lan/WiFi",
                            new LanComViewModel(_confProxy, 1, Operators)),

                        new HierarchicalCommandViewModel(Languages.Language.Autodial,
                            new TK17ViewModel(_confProxy, 1, Operators)),

                        new HierarchicalCommandViewModel("SMS/" + Languages.Language.Calls, new SmssViewModel(_confProxy))

                    },true),
                    new HierarchicalCommandViewModel
                    (Languages.Language.Dozor,
                    new DozorViewModel(_confProxy),
                        new List<HierarchicalCommandViewModel>
                        {
                             new HierarchicalCommandViewModel(Languages.Language.Camera + " 1", new DozorCameraViewModel(_confProxy, 0)),
                             new HierarchicalCommandViewModel(Languages.Language.Camera + " 2", new DozorCameraViewModel(_confProxy, 1)),
                             new HierarchicalCommandViewModel(Languages.Language.Camera + " 3", new DozorCameraViewModel(_confProxy, 2)),
                             new HierarchicalCommandViewModel(Languages.Language.Camera + " 4", new DozorCameraViewModel(_confProxy, 3))
                        }),
                     new HierarchicalCommandViewModel(Languages.Language.Sirens, new SirensViewModel(_confProxy)),
                     new HierarchicalCommandViewModel(Languages.Language.FireSubsistem,new FireViewModel(_confProxy)),
                       new HierarchicalCommandViewModel(Languages.Language.Outputs, new OutsViewModel(_confProxy)),
                     new HierarchicalCommandViewModel(
                         "МРВ-8", new MRV8ViewModel(_confProxy)),
                    new HierarchicalCommandViewModel(Languages.Language.RemoteUpdate,
                    new FtpSettingsViewModel(_confProxy)),

                    new HierarchicalCommandViewModel(Languages.Language.Additionally,
                    new AdditionalViewModel(_confProxy))
            };

            // Selects the first category and enables every node by index. Adding, removing or
            // reordering entries above means updating these indices, or an index error follows.
            // DoChangedReciverType may later disable some radio children.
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
            categories[7].IsEnabled = true;
            categories[7].ChildCategories[0].IsEnabled = true;
            categories[7].ChildCategories[0].ChildCategories[0].IsEnabled = true;
            categories[7].ChildCategories[0].ChildCategories[1].IsEnabled = true;

            categories[7].ChildCategories[1].IsEnabled = true;
            categories[7].ChildCategories[1].ChildCategories[0].IsEnabled = true;
            categories[7].ChildCategories[1].ChildCategories[1].IsEnabled = true;
            categories[7].ChildCategories[2].IsEnabled = true;
            categories[7].ChildCategories[3].IsEnabled = true;
            categories[7].ChildCategories[4].IsEnabled = true;


            categories[8].IsEnabled = true;
            categories[8].ChildCategories[0].IsEnabled = true;
            categories[8].ChildCategories[1].IsEnabled = true;
            categories[8].ChildCategories[2].IsEnabled = true;
            categories[8].ChildCategories[3].IsEnabled = true;
            categories[9].IsEnabled = true;
            categories[10].IsEnabled = true;
            categories[11].IsEnabled = true;
            categories[12].IsEnabled = true;
            categories[13].IsEnabled = true;
            categories[14].IsEnabled = true;
            return categories;
        }

        /// <summary>
        /// Загрузка категорий
        /// </summary>
        /// <param name="param"></param>
        public override void UpdateCategory(object param)
        {
            // A null parameter, or one of another type, is ignored. Only the selected node's
            // decorator view model is updated directly before the whole tree is refreshed, and
            // reading Categories here builds the tree if needed.
            var current = param as HierarchicalCommandViewModel;
            if (current == null) return;
            _currentCategory = current;
            if (current.CategoryViewModel is DecoratorViewModelBase model) model.Update();
            UpdateHierarchicalCategories(Categories);
        }

        private void UpdateHierarchicalCategories(IEnumerable<HierarchicalCommandViewModel> list)
        {
            // Skips null entries and walks depth-first, updating each parent before its children.
            if (list == null) return;
            foreach (var model in list.Where(model => model != null))
            {
                model.Update();
                UpdateHierarchicalCategories(model.ChildCategories);
            }
        }
    }
}
