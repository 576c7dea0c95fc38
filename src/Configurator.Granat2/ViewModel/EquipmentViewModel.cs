/*
 * Shows one wireless equipment slot (index Number, displayed 1-based) to a data-bound page,
 * editing the working configuration and comparing each field with the original copy for the
 * IsChanged flags. The device type is not stored as text: it is the 16-bit key
 * (wireless_sensor_type << 8) | equipment_io, translated through the _devType table. The extended
 * ID text packs ext, that key and w_id into 16 hex digits; setting it writes all four fields,
 * recomputes the CRC flag and pushes the matching DeviceType. Repeater, group and tamper members
 * edit their own fields and raise events carrying the slot number, while IDataErrorInfo reports
 * type, duplicate-ID, CRC and length problems for ExtendedId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Configurator.CommonViewModel;
using NorbeRex.Granat2.Model;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Extensions;
using Language = Languages.Language;
// ReSharper disable ExplicitCallerInfoArgument

namespace NorbeRex.Granat2.ViewModel
{
    /// <summary>
    /// Implements IDataErrorInfo so the binding layer can ask this[...] for ExtendedId messages.
    /// </summary>
    public class EquipmentViewModel : DecoratorViewModelBase, System.ComponentModel.IDataErrorInfo
    {
        /// <summary>
        /// Cast of the base-class model; null when the model is another proxy type, which several
        /// getters check before reading.
        /// </summary>
        Granat2ConfigurationProxy ConfigProxy { get { return _model as Granat2ConfigurationProxy; } }
        /// <summary>
        /// Configuration as originally loaded, the baseline for every Original* property.
        /// </summary>
        Granat2ConfigurationProxy ConfigProxyOrig { get { return _model.GetOriginalLunConfigurationProxy() as Granat2ConfigurationProxy; } }
        private VariablesGglobal _varG;
        private Dictionary<ushort, string> _devType;
        /// <summary>
        /// One CRC-error flag per slot, indexed by Number; only this slot's entry is written, by
        /// the ExtendedId setter and Update. The size 128 matches the slot loops below.
        /// </summary>
        private readonly bool[] _errCrcBuf = new bool[128];
        /// <summary>
        /// Raw text typed into ExtendedId that has not been applied; null means the getter shows
        /// the value built from the configuration.
        /// </summary>
        private string _extendedId;
        /// <summary>
        /// Last list built by RepeaterList; the Repeater getter checks the stored repeater against
        /// it, so RepeaterList has to be read first.
        /// </summary>
        private List<string> _repeaterNumbers;
        /// <summary>
        /// Gate for the Repeater setter: set to 1 by MouseLeftButtonUpCommand and cleared after one
        /// write, so only a selection following that command changes retranslator_id.
        /// </summary>
        private int NunInd = -1;

        public EquipmentViewModel(VariablesGglobal varG, BaseGranat2ConfigurationProxy model, int number) : base(model)
        {
            _varG = varG;
            // NumberTxt is the 1-based label, e.g. slot 0 shows as "1".
            Number = number; NumberTxt = string.Format("{0}", number + 1);
            // Keys are (wireless_sensor_type << 8) | equipment_io; 0xFFFF, both bytes all ones,
            // marks an unused slot.
            _devType = new Dictionary<ushort, string>()
            {
                { 0xFFFF, Language.WirelesZones_Unused},
                {0x0002, "GT Keypad"},
                {0x0102, "GT RPT"},
                {0x0202, "GT MC"},
                {0x0302, "GT PIR\\CRT"},
                {0x0402, "GT KeyControl"},
                {0x0502, "GT PGB"},
                {0x0607, "GT Smoke"},
                {0x0702, "GT Flood"},
                {0x0902, "GT MC+"},
                {0x0003, "GT Relay"},
                {0x0005, "GT Siren"},
                {0x0A02, "GT AlarmButton"},
                {0x0B02, "GT Button"},
                {0x0C02, "GT Doorkey"}
            };
            // Filled with every name here, but the Update call below narrows it to the unused
            // entry plus the current type.
            DeviceTypeList = new List<string>(_devType.Values);
            // Group choices "1" to "32"; Groups stores the chosen value minus one.
            GroupsList = new List<string>(Enumerable.Range(1, 32).Select(x => x.ToString()));
            Update();
        }

        #region Common

        public int Number { get; set; }
        public string NumberTxt { get; set; }

        #endregion

        #region DeviceType
        public event EventHandler<GenericEventArgs<int>> EventDeviceTypeChanged;

        public List<string> DeviceTypeList { get; set; }

        public string DeviceType
        {
            get
            {
                // Stays empty without a proxy; TryGetValue sets str to null for a key missing from
                // the table, which IsChangedDeviceType treats as unchanged.
                string str = string.Empty;
                if (ConfigProxy != null)
                {
                    var conf = ConfigProxy.Configuration;
                    byte typeWirelessSensor = conf.Equipment[Number].EquipmentDescr.wireless_sensor_type;
                    byte equipment_iot = conf.Equipment[Number].EquipmentDescr.equipment_io;
                    // Example: sensor type 0x03 and io 0x02 give key 0x0302, shown as "GT
                    // PIR\CRT".
                    ushort key = (ushort) ((typeWirelessSensor << 8) | equipment_iot);
                    _devType.TryGetValue(key, out str);
                }

                return str;
            }
            set
            {
                // Reverse lookup of the chosen name; only the unused key changes the configuration
                // here, other types reach it through ExtendedId.
                var key = _devType.KeyByValue(value);
                if (ConfigProxy != null)
                {
                    if (key == 0xFFFF)
                    {
                        var conf = ConfigProxy.Configuration;
                        byte typeWirelessSensor = conf.Equipment[Number].EquipmentDescr.wireless_sensor_type;
                        byte equipment_iot = conf.Equipment[Number].EquipmentDescr.equipment_io;
                        ushort key_internal = (ushort)((typeWirelessSensor << 8) | equipment_iot);
                        // When a slot holding key 0x0003 ("GT Relay") is freed, every keyfob
                        // button in EquipmentExtra whose out_num equals this slot number is reset
                        // to 0xFF.
                        if (key_internal == 0x0003)
                        {
                            EquipmentExtraConfig[] extra = conf.EquipmentExtra;
                            for (int j = 0; j < extra.Length; j++)
                                for (int i = 0; i < extra[j].KeyfobButons.Length; i++)
                                    if (extra[j].KeyfobButons[i].out_num == (byte)Number) extra[j].KeyfobButons[i].out_num = 0xFF;
                        }
                        // Resets all identity fields to the all-ones pattern that the ExtendedId
                        // getter shows as empty.
                        conf.Equipment[Number].EquipmentDescr.ext = 0xFFFF;
                        conf.Equipment[Number].EquipmentDescr.wireless_sensor_type = 0xFF;
                        conf.Equipment[Number].EquipmentDescr.equipment_io = 0xFF;
                        conf.Equipment[Number].w_id = 0xFFFFFFFF;
                    }
                }
                // Notifies only the derived flag; EventDeviceTypeChanged hands listeners the slot
                // number.
                OnPropertyChanged("IsChangedDeviceType");
                if (EventDeviceTypeChanged != null)
                    EventDeviceTypeChanged(this, new GenericEventArgs<int>(Number));
            }
        }
        public string OriginalDeviceType
        {
            get
            {
                // Defaults to the unused label; a key unknown to the table turns it into null
                // through TryGetValue.
                string str = Language.WirelesZones_Unused;
                if (ConfigProxyOrig != null)
                {
                    byte typeWirelessSensor =
                        ConfigProxyOrig.Configuration.Equipment[Number].EquipmentDescr.wireless_sensor_type;
                    byte equipment_io = ConfigProxyOrig.Configuration.Equipment[Number].EquipmentDescr.equipment_io;
                    ushort key = (ushort)((typeWirelessSensor << 8) | equipment_io);
                    _devType.TryGetValue(key, out str);
                }

                return str;
            }
        }
        public bool IsChangedDeviceType
        {
            get
            {
                // A null name from an unknown key makes the slot count as unchanged.
                if (DeviceType == null || OriginalDeviceType == null) return false;
                return !DeviceType.Equals(OriginalDeviceType);
            }
        }

        /// <summary> Проверка подлинности ID </summary>
        private bool GetCompareCrc(int n)
        {
            // Returns true when the check nibble in the top 4 bits of ext disagrees with the
            // computed value, and false for an empty ID (w_id all ones) or a zero nibble. The 8
            // bytes run least significant first: w_id in bytes 0-3, then equipment_io, sensor
            // type, ext low and ext high.
            var addristr = new byte[8];
            Granat2Configuration config = ConfigProxy.Configuration;
            ushort ext = config.Equipment[n].EquipmentDescr.ext;
            byte wirelessSensorType = config.Equipment[n].EquipmentDescr.wireless_sensor_type;
            byte equipmentIo = config.Equipment[n].EquipmentDescr.equipment_io;
            uint id = config.Equipment[n].w_id;
            if (id == 0xFFFFFFFF) return false;
            // E.g. ext 0xA123 gives addr_crc 0xA.
            var addr_crc = ext >> 12;
            if (addr_crc == 0) return false;
            addristr[7] = (byte)(ext >> 8);
            addristr[6] = (byte)ext;
            addristr[5] = wirelessSensorType;
            addristr[4] = equipmentIo;
            addristr[3] = (byte)(id >> 24);
            addristr[2] = (byte)(id >> 16);
            addristr[1] = (byte)(id >> 8);
            addristr[0] = (byte)id;
            var r = CrcHelper.Bits60In4Out(addristr);
            if (r == addr_crc) return false;
            return true;
        }

        public string ExtendedId
        {
            get
            {
                Granat2Configuration config = ConfigProxy.Configuration;
                if (ConfigProxy != null && config.Equipment != null)
                {
                    string str = string.Empty;
                    ushort ext = config.Equipment[Number].EquipmentDescr.ext;
                    byte wirelessSensorType = config.Equipment[Number].EquipmentDescr.wireless_sensor_type;
                    byte equipmentIo = config.Equipment[Number].EquipmentDescr.equipment_io;
                    UInt32 id = config.Equipment[Number].w_id;
                    // A fully reset slot shows as empty unless the user is in the middle of
                    // typing.
                    if (ext == 0xFFFF && wirelessSensorType == 0xFF && equipmentIo == 0xFF && id == 0xFFFFFFFF &&
                        _extendedId == null)
                        return string.Empty;
                    // 16 hex digits: ext (4), type (2), io (2), w_id (8); e.g. ext 0x1234, type
                    // 0x03, io 0x02, id 0x0000ABCD give "123403020000ABCD".
                    str = ext.ToString("X4") + wirelessSensorType.ToString("X2") + equipmentIo.ToString("X2") +
                          id.ToString("X8");
                    // Typed text takes precedence so the field does not jump back while it is
                    // being edited.
                    if (_extendedId == null) return str;
                    return _extendedId;
                }
                return string.Empty;
            }
            set
            {
                _extendedId = value.ToUpper();
                Granat2Configuration config = ConfigProxy.Configuration;
                // A 17-character entry is accepted as well: the first 8 digits are read from the
                // start and w_id from the last 8 characters, so the character at position 8 is
                // skipped. Any other non-empty length stays only in _extendedId and is reported by
                // this[...].
                if (_extendedId.Length == 17 || _extendedId.Length == 16)
                {
                    ushort idUsh = Convert.ToUInt16(_extendedId.Substring(0, 4), 16);
                    byte tsByte = Convert.ToByte(_extendedId.Substring(4, 2), 16);
                    byte ioByte = Convert.ToByte(_extendedId.Substring(6, 2), 16);
                    UInt32 idInt = Convert.ToUInt32(_extendedId.Substring(_extendedId.Length - 8, 8), 16);
                    config.Equipment[Number].EquipmentDescr.ext = idUsh;
                    config.Equipment[Number].EquipmentDescr.wireless_sensor_type = tsByte;
                    config.Equipment[Number].EquipmentDescr.equipment_io = ioByte;
                    config.Equipment[Number].w_id = idInt;
                    // The CRC flag is recomputed from the fields just written, then the typed text
                    // is dropped so the getter shows the stored value.
                    _errCrcBuf[Number] = GetCompareCrc(Number);
                    _extendedId = null;
                    string str = string.Empty;
                    ushort key = (ushort)((tsByte << 8) | ioByte);

                    // Key 0x0A02 ("GT AlarmButton") sets bit 0 of boolProp in both the working and
                    // the original copies.
                    if (key == 0x0A02)
                    {
                        ConfigProxy.Configuration.Equipment[Number].boolProp |= 0x1;
                        ConfigProxyOrig.Configuration.Equipment[Number].boolProp |= 0x1;
                    }
                    _devType.TryGetValue(key, out str);
                    // Runs through the DeviceType setter for its notifications and event; for a
                    // type other than unused it leaves the fields as written.
                    DeviceType = str;
                }
                else if (_extendedId == String.Empty)
                {
                    // Clearing the text resets the four identity fields; the DeviceType assignment
                    // then raises the change notification and event.
                    config.Equipment[Number].EquipmentDescr.ext = 0xFFFF;
                    config.Equipment[Number].EquipmentDescr.wireless_sensor_type = 0xFF;
                    config.Equipment[Number].EquipmentDescr.equipment_io = 0xFF;
                    config.Equipment[Number].w_id = 0xFFFFFFFF;
                    _extendedId = null;
                    DeviceType = Language.WirelesZones_Unused;
                }
            }
        }
        public string OriginalExtendedId
        {
            get
            {
                // Same format as ExtendedId but without typed text, so a reset slot always reads
                // empty.
                Granat2Configuration config = ConfigProxyOrig.Configuration;
                if (ConfigProxyOrig != null && config.Equipment != null)
                {
                    string str = string.Empty;
                    ushort ext = config.Equipment[Number].EquipmentDescr.ext;
                    byte wirelessSensorType = config.Equipment[Number].EquipmentDescr.wireless_sensor_type;
                    byte equipmentIo = config.Equipment[Number].EquipmentDescr.equipment_io;
                    UInt32 id = config.Equipment[Number].w_id;
                    if (ext == 0xFFFF && wirelessSensorType == 0xFF && equipmentIo == 0xFF && id == 0xFFFFFFFF)
                        return string.Empty;
                    str = ext.ToString("X4") + wirelessSensorType.ToString("X2") + equipmentIo.ToString("X2") +
                          id.ToString("X8");
                    return str;
                }
                return string.Empty;
            }
        }
        public bool IsChangedExtendedId
        {
            // Plain string comparison, so untyped-in-full text counts as a change.
            get { return !ExtendedId.Equals(OriginalExtendedId); }
        }

        /// <summary>
        /// Looks up any slot and is used by the repeater members; a negative number gives the
        /// unused label. A key of 0 (both bytes zero) is rewritten in the configuration to
        /// 0xFF/0xFF, so this read can modify data.
        /// </summary>
        public string GetDeviceType(int number)
        {
            var str = Language.WirelesZones_Unused;
            if (number < 0) return str;
            var config = ConfigProxy.Configuration;
            byte typeWirelessSensor = config.Equipment[number].EquipmentDescr.wireless_sensor_type;
            byte equipment_io = config.Equipment[number].EquipmentDescr.equipment_io;
            ushort key = (ushort) ((typeWirelessSensor << 8) | equipment_io);
            if (key == 0)
            {
                config.Equipment[number].EquipmentDescr.wireless_sensor_type = 0xFF;
                config.Equipment[number].EquipmentDescr.equipment_io = 0xFF;
                key = 0xFFFF;
            }
            _devType.TryGetValue(key, out str);
            return str;
        }
        #endregion

        #region Repeater
        /// <summary>
        /// KeyControl and Button slots get retranslator_id forced to 0xFF and the selector
        /// disabled; other slots are enabled only while no slot, this one included, names this slot
        /// as its repeater.
        /// </summary>
        public bool IsRepeaterEnabled
        {
            get
            {
                int n = Number;
                string deviceType =GetDeviceType(n);
                if (deviceType == "GT KeyControl" || deviceType == "GT Button")
                {
                    ConfigProxy.Configuration.Equipment[n].retranslator_id = 0xFF;
                    return false;
                }
                return IsActive((byte)n);
            }
        }

        public List<string> RepeaterList
        {
            get
            {
                // Rebuilt on every read: "not used" first, then the 1-based numbers of all "GT
                // RPT" slots except this one, so a repeater cannot point to itself. E.g. repeaters
                // at slots 4 and 9, seen from slot 9, give [not used, "5"].
                _repeaterNumbers = new List<string>()
                {
                    Language.NotUse
                };
                for (int i = 0; i < 128; i++)
                {
                    var typeDevice = GetDeviceType(i);
                    if (typeDevice != "GT RPT" ) continue;
                    string val = string.Format("{0}", i + 1);
                    int n1 = Number;
                    string devType = GetDeviceType(n1);
                    if ((n1 == i) && (devType == "GT RPT"))
                    {
                        continue;
                    }
                    _repeaterNumbers.Add(val);
                }
                return _repeaterNumbers;
            }
        }

        /// <summary>
        /// True when no slot's retranslator_id equals zone.
        /// </summary>
        private bool IsActive(byte zone)
        {
            for (int i = 0; i < 128; i++)
            {
                byte retr = ConfigProxy.Configuration.Equipment[i].retranslator_id;
                if (retr == zone ) return false;
            }
            return true;
        }

        /// <summary>
        /// Follows retranslator_id links from zone and returns true when a 0xFF end is reached
        /// after fewer than 6 links, false otherwise, which also stops loops. E.g. 3→7→0xFF passes;
        /// a 3→7→3 cycle fails after 6 hops.
        /// </summary>
        private bool ValidateLenChain(byte zone)
        {
            int n = 0;
            while (n < 6)
            {
                byte retr = ConfigProxy.Configuration.Equipment[zone].retranslator_id;
                if (retr != 0xFF)
                {
                    n++;
                    zone = retr;
                    continue;
                }
                return true;
            }
            return false;
        }
        RelayCommand _mouseLeftButtonUpCommand;
        public RelayCommand MouseLeftButtonUpCommand
        {
            get
            {
                // Reading RepeaterList refreshes _repeaterNumbers, and NunInd arms the next
                // Repeater write.
                return _mouseLeftButtonUpCommand ??
                       (_mouseLeftButtonUpCommand =
                           new RelayCommand(p =>
                           {
                               NunInd = 0x1;
                               var b = RepeaterList;
                           }
                               ));
            }
        }

        public event EventHandler<GenericEventArgs<int>> EventRepeaterChanged;
        public string Repeater
        {
            get
            {
                int n = Number;
                byte retr = ConfigProxy.Configuration.Equipment[n].retranslator_id;
                // A stored repeater missing from the last list is cleared in the configuration and
                // shown as not used, so this getter can modify data.
                if (retr < 0xFF)
                {
                    String str = string.Format("{0}", retr + 1);
                    if (_repeaterNumbers.Exists(x => x == str)) return str;
                    ConfigProxy.Configuration.Equipment[n].retranslator_id = 0xFF;
                    return Language.NotUse;
                }
                return Language.NotUse;
            }
            set
            {
                if (value == null) return;
                // Without a preceding MouseLeftButtonUpCommand the value is ignored and only the
                // change flag is notified.
                if (NunInd > 0)
                {
                    NunInd = 0;
                    int n = Number;
                    var conf = ConfigProxy.Configuration;
                    if (value != Language.NotUse)
                    {
                        String str = value;
                        // List entry "5" stores 4.
                        conf.Equipment[n].retranslator_id = (byte) (int.Parse(str) - 1);
                    }
                    else
                        conf.Equipment[n].retranslator_id = 0xFF;
                    // A chain of 6 or more links, or a loop, undoes the choice.
                    if (!ValidateLenChain((byte) n))
                        conf.Equipment[n].retranslator_id = 0xFF;
                    if (EventRepeaterChanged != null)
                        EventRepeaterChanged(this, new GenericEventArgs<int>(Number));
                }
                OnPropertyChanged("IsChangedRepeater");
            }
        }
        public string OriginalRepeater
        {
            get
            {
                int n = Number;
                byte retr = ConfigProxyOrig.Configuration.Equipment[n].retranslator_id;
                if (retr < 0xFF)
                {
                    string val = string.Format("{0}", retr + 1);
                    return val;
                }
                return Language.NotUse;
            }
        }
        public bool IsChangedRepeater
        {
            get { return !Repeater.Equals(OriginalRepeater); }
        }
        #endregion
        #region Groups
        public event EventHandler<GenericEventArgs<int>> EventGroupChanged;
        public List<string> GroupsList { get; set; }
        public string Groups
        {
            get
            {
                string str = string.Empty;
                if (ConfigProxy != null)
                {
                    // group is 0-based; 0 shows as "1".
                    str = (ConfigProxy.Configuration.Equipment[Number].group + 1).ToString();
                }
                return str;
            }
            set
            {
                // E.g. "32" stores 31.
                uint val = uint.Parse(value);
                if (ConfigProxy != null)
                {
                    ConfigProxy.Configuration.Equipment[Number].group = (byte)(val - 1);
                }
                OnPropertyChanged("IsChangedGroups");
                if (EventGroupChanged != null)
                    EventGroupChanged(this, new GenericEventArgs<int>(Number));
            }
        }
        public string OriginalGroups
        {
            get
            {
                string str = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    str = (ConfigProxyOrig.Configuration.Equipment[Number].group + 1).ToString();
                }
                return str;
            }
        }
        public bool IsChangedGroups
        {
            get { return !Groups.Equals(OriginalGroups); }
        }
        #endregion
        #region TamperSensor
        public bool TamperSensor
        {
            // Any nonzero byte reads as enabled; the setter stores 1 or 0.
            get { return ConfigProxy.Configuration.Equipment[Number].tamperEnabled > 0; }
            set
            {
                // The ref local writes straight into the configuration's element instead of a
                // copy.
                ref var val = ref ConfigProxy.Configuration.Equipment[Number];
                val.tamperEnabled = (byte)(value ? 1 : 0);
                OnPropertyChanged("IsChangedTamperSensor");
            }
        }
        public bool OriginalTamperSensor
        {
            get { return ConfigProxyOrig.Configuration.Equipment[Number].tamperEnabled > 0; }
        }
        public bool IsChangedTamperSensor
        {
            get
            {
                return !TamperSensor.Equals(OriginalTamperSensor);
            }
        }
        #endregion

        #region IsEnabled
        /// <summary>
        /// Enabled only for the keypad, siren, PIR, smoke, MC+, MC, flood, PGB and Doorkey keys;
        /// relay, repeater, KeyControl, AlarmButton, Button and unused leave it disabled.
        /// </summary>
        public bool IsEnableCheckBoxTamper
        {
            get
            {
                var config = ConfigProxy.Configuration;
                byte wirelessSensorType = config.Equipment[Number].EquipmentDescr.wireless_sensor_type;
                byte equipmentIo = config.Equipment[Number].EquipmentDescr.equipment_io;
                var key = (ushort)((wirelessSensorType << 8) | equipmentIo);
                bool isPir = key == 0x0302;
                bool isSmoke = key == 0x0607;
                bool isMcPlus = key == 0x0902;
                bool isMc = key == 0x0202;
                bool isFlood = key == 0x0702;
                bool isPgb = key == 0x0502;
                bool isDoorkey = key == 0x0C02;
                bool isKeypad = key == 0x0002;
                bool isSiren = key == 0x0005;
                return (isKeypad || isSiren || isPir || isSmoke || isMcPlus || isMc || isFlood || isPgb || isDoorkey);
            }
        }
        /// <summary>
        /// Enabled for any slot that is not unused, including keys missing from the table.
        /// </summary>
        public bool IsEnableGroupsList
        {
            get
            {
                var config = ConfigProxy.Configuration;
                byte wirelessSensorType = config.Equipment[Number].EquipmentDescr.wireless_sensor_type;
                byte equipmentIo = config.Equipment[Number].EquipmentDescr.equipment_io;
                ushort key = (ushort)((wirelessSensorType << 8) | equipmentIo);
                bool isVisible = key != 0xFFFF;
                return (isVisible);
            }
        }
        #endregion
        /// <summary>
        /// Validates ExtendedId only; every other column name returns null.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string str = null;
                if (columnName == "ExtendedId")
                {
                    int number = Number;
                    if (ConfigProxy == null) return str;
                    var config = ConfigProxy.Configuration;
                    byte wirelessSensorType = config.Equipment[Number].EquipmentDescr.wireless_sensor_type;
                    byte equipmentIo = config.Equipment[Number].EquipmentDescr.equipment_io;
                    ushort key = (ushort)((wirelessSensorType << 8) | equipmentIo);
                    // Any key not in the device table is reported as unrecognized before the other
                    // checks run.
                    string deviceType = key.ToString("X4");
                    switch (deviceType)
                    {
                        case "0002":
                        case "0102":
                        case "0202":
                        case "0302":
                        case "0402":
                        case "0502":
                        case "0607":
                        case "0702":
                        case "0902":
                        case "0003":
                        case "0005":
                        case "0A02":
                        case "0B02":
                        case "0C02":
                        case "FFFF":
                            str = null;
                            break;
                        default:
                            return Language.WirelessDeviceTypeNotRecognized;
                    }
                    uint id = config.Equipment[number].w_id;
                    // Skips this slot and empty IDs (all ones); only w_id is compared, not ext or
                    // type.
                    for (var i = 0; i < 128; i++)//Проверка на наличие таких же id
                    {
                        if (i == number) continue;
                        if (config.Equipment[i].w_id == 0xFFFFFFFF) continue;
                        if (config.Equipment[i].w_id == id)
                        {
                            return Language.DevIdExists;
                        }
                    }
                    // With no typed text the stored value is checked, and a CRC mismatch flag from
                    // Update or the setter is reported.
                    if (_extendedId == null)
                    {
                        if (_errCrcBuf[Number])
                            return Language.ErrorCrc;
                        return str;
                    }
                    // Spaces are removed before the 16-character check.
                    var str1 = _extendedId.Replace(" ", "").ToUpper();
                    if (str1.Length != 16)
                    {
                        return Language.EnterWirelessDeviceNumber;
                    }
                }
                return str;
            }
        }
        /// <summary>
        /// Always null, since "" never matches the ExtendedId column.
        /// </summary>
        public string Error { get { return this[""]; } }
        /// <summary>
        /// Обновление флагов.
        /// </summary>
        public override void Update()
        {
            // Clears the bit with value 2 in the shared _varG.update flags when it is set.
            if ((_varG.update & 2) > 0)
            {
                _varG.update &= ~2;
            }
            if (ConfigProxy != null)
            {
                // Drops any typed text so the page shows the configuration.
                _extendedId = null;
                var config = ConfigProxy.Configuration;
                byte wirelessSensorType = config.Equipment[Number].EquipmentDescr.wireless_sensor_type;
                byte equipmentIo = config.Equipment[Number].EquipmentDescr.equipment_io;
                var key = (ushort)((wirelessSensorType << 8) | equipmentIo);

                string str = string.Empty;
                _devType.TryGetValue(key, out str);
                // DeviceTypeList is cleared and refilled in place with the unused label plus, for
                // a used slot, the current type name, which is null for a key missing from the
                // table.
                var strList = DeviceTypeList;
                strList.Clear();
                strList.Add(Language.WirelesZones_Unused);
                if (key != 0xFFFF)
                    strList.Add(str);
                DeviceTypeList = strList;
                // The CRC flag is refreshed before bindings update, so this[...] reports it.
                _errCrcBuf[Number] = GetCompareCrc(Number);
            }
            base.UpdateBinding(this);
        }

    }
}
