/*
 * Exposes the equipment slots of a configuration as list rows and lets the user edit one selected
 * slot at a time. The slot number is held in `_index`, and the slot's packed fields are turned
 * into display strings and booleans for binding: `zone_type`, bit flags in `boolProp`, bit fields
 * in the 32-bit `sensor_settings`, and per-button keyfob records. Each editable property has an
 * Original twin that decodes the same bits from the original configuration copy, and an IsChanged
 * flag that compares the two. A composite device code, `wireless_sensor_type << 8 | equipment_io`,
 * decides which settings apply, which zone types are offered and which width strings are non-zero.
 * Selection moves through `ListSelectedIndex`, `SelectGroup` or a row's type-change event, and
 * each path calls `UpdateBinding`. Several getters write to the configuration or rebuild lists as
 * they run, so the order in which bindings read them affects the stored data.
 */
using NorbeRex.SharedResources.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Languages;
using NorbeRex.Granat2.Model;
using NorbeRex.SharedResources;

namespace NorbeRex.Granat2.ViewModel
{

    /// <summary>
    /// One instance owns the equipment rows, one `WirelessCommonSettingsViewModel` and seven
    /// `OutScheduleViewModel` objects, all built from the same shared state and model. Every
    /// per-slot property reads `Equipment[_index]` or `EquipmentExtra[_index]` of the current
    /// configuration.
    /// </summary>
    public class EquipmentsViewModel : SimBaseViewModel
    {
        /// <summary>
        /// Shared state object handed to every child view model. This class writes the resolved
        /// slot number into its `SelecteDevTypeInd` when selection changes and also whenever
        /// `ListSelectedIndex` is read.
        /// </summary>
        private VariablesGglobal _varG;
        /// <summary>
        /// List rows. The constructor fills this with every slot, and `SelectGroup` refills it. Row
        /// position equals slot number only while the "All" group is selected.
        /// </summary>
        private readonly ObservableCollection<EquipmentViewModel> _wirelessEquipment = new ObservableCollection<EquipmentViewModel>();
        private readonly ObservableCollection<WirelessCommonSettingsViewModel> _wirelessCommonSet = new ObservableCollection<WirelessCommonSettingsViewModel>();
        private readonly ObservableCollection<OutScheduleViewModel> _outsScheduleWeek = new ObservableCollection<OutScheduleViewModel>();
        /// <summary>
        /// Backing field for `lstSelectedItem`. `Update` and `SelectGroup` assign it directly and
        /// raise the notification themselves, so the property setter is not involved.
        /// </summary>
        private EquipmentViewModel _lstSelectedItem;
        /// <summary>
        /// Rebuilt by the `ListSelectedIndex` setter while a group filter is active. Entry j holds
        /// the slot number of the j-th slot in that group, which maps a filtered list position to a
        /// real slot. Entries past the matched slots stay 0.
        /// </summary>
        private byte[] wzcBuf;
        /// <summary>
        /// Key 0 means no filter. Key k from 1 to 32 keeps the slots whose `group` field equals k -
        /// 1.
        /// </summary>
        private Dictionary<byte, string> _selectGroups;
        /// <summary>
        /// Display text of the current group filter. It starts as the key-0 entry, so no filtering
        /// is applied at first.
        /// </summary>
        private string _numberSelectGroup = Language.All;
        /// <summary>
        /// Backing field for `SelectInd`. `OnEventOutTypeChanged` resets it to 0 without raising
        /// its notification.
        /// </summary>
        private int _selectInd;

        /// <summary>
        /// Working configuration that all setters edit. The `as` cast yields null when the model is
        /// some other proxy type; many getters test for that, and those that don't will throw in
        /// that case.
        /// </summary>
        private Granat2ConfigurationProxy ConfigProxy => _model as Granat2ConfigurationProxy;
        /// <summary>
        /// Second configuration copy obtained from the model. Every Original property reads it and
        /// every IsChanged property compares against it, so a value written into both copies never
        /// counts as a change.
        /// </summary>
        private Granat2ConfigurationProxy ConfigProxyOrig => _model.GetOriginalLunConfigurationProxy() as Granat2ConfigurationProxy;

        /// <summary>
        /// Maps `zone_type` codes to localized names. Code 0 (24-hour) drives the `Silent` rule in
        /// `ZoneType`'s setter. Code 5 (fire) is what `OnEventDeviceTypeChanged` forces for smoke
        /// sensors, and code 0 is what it forces for flood sensors.
        /// </summary>
        private Dictionary<byte, string> _wrlsZoneType;

        /// <summary>
        /// Default 32-bit `sensor_settings` words written when a device type is chosen; the LunAir
        /// properties decode their bit fields. For example, `SmokeSetLunAirDefault` `0x3672` holds
        /// `0x36` = 54 in bits 8–15, the first entry of `SmokeLunAirList`.
        /// </summary>
        private const uint PirSetLunAirDefault = 0xff82;
        private const uint MagnetSetLunAirDefault = 0xff02;
        private const uint PirCombiSetLunAirDefault = 0xf282;
        private const uint SmokeSetLunAirDefault = 0x3672;
        private const uint FloodSetLunAirDefault = 0xff02;
        private const uint TiltSetLunAirDefault = 0x0562;
        private const uint TiltPulsSetLunAirDefault = 0x0562;
        private const uint AlarmKeyLunAirDefault = 0xff02;
        /// <summary>
        /// Defaults indexed in the order the constructor fills them. `SensorTypeLunAir`'s setter
        /// picks an entry by the position of the chosen code in its own code array.
        /// </summary>
        private readonly uint[] _sensorSetLunAirDefault = new uint[8];

        /// <summary>
        /// Maps composite device codes to names, with `wireless_sensor_type` in the high byte and
        /// `equipment_io` in the low byte. For example, 514 = `0x0202` is type 2 with io 2, shown
        /// as "Magnet".
        /// </summary>
        private Dictionary<ushort, string> _wrlsSensorTypeLunAir;

        /// <summary>
        /// These maps turn a decoded bit-field value into list text. Each matching setter reverses
        /// the lookup with `KeyByValue` and shifts the key back into its bit position.
        /// </summary>
        private Dictionary<uint, string> _pirGainTypeLunAir;
        private Dictionary<uint, string> _pirAudioGainTypeLunAir;
        private Dictionary<uint, string> _tiltSensitivityLunAir;
        private Dictionary<uint, string> _tiltAngleLunAir;
        private Dictionary<uint, string> _tiltPlusSensitivityLunAir;
        private Dictionary<uint, string> _tiltPlusAngleLunAir;
        private Dictionary<byte, string> _buttonFunctionTypes;
        /// <summary>
        /// Output choices for keyfob buttons, rebuilt by `UpdateOutList`. It starts empty, so the
        /// OutNum getters return empty text until `IsGtKeyControl` or `IsGtButton` has been read
        /// true for some slot.
        /// </summary>
        private Dictionary<byte, string> _outsNumber;
        private Dictionary<byte, string> _actionTypes;

        /// <summary>
        /// Builds every lookup table and its display list, then creates one row per slot 0–127. It
        /// also creates one common settings model, whose out-type event resets `SelectInd`, and
        /// seven schedule models numbered 1–7. Finally it clones the wireless data in the model and
        /// calls `Update`, which selects the first row.
        /// </summary>
        public EquipmentsViewModel(VariablesGglobal varG, BaseGranat2ConfigurationProxy model) : base(model)
        {
            _varG = varG;
            _wrlsZoneType = new Dictionary<byte, string>
            {
                {
                    10,
                    Language.NotUsed
                },
                {
                    1,
                    Language.ZoneAlarm
                },
                {
                    0,
                    Language.Zone24Hour
                },
                {
                    2,
                    Language.ZoneDelayed
                },
                {
                    3,
                    Language.ZonePassage
                },
                {
                    5,
                    Language.ZoneFire
                },
                {
                    4,
                    Language.ZoneStayAtHome
                },
                {
                    11,
                    Language.ThroughPassageOrAlarm
                },
                {
                    13,
                    Language.ArmingTroughPassage
                }
            };
            // The combo list starts as all zone names. `VisibleBypassDoorbell` later replaces or
            // trims it according to the selected device's code.
            WrlsZoneTypeList = new List<string>(_wrlsZoneType.Values);

            // Order matters here. Positions 0–5 must line up with the code array { 770, 514, 1282,
            // 1543, 1794, 2306 } in `SensorTypeLunAir`'s setter: position 0 (PIR) pairs with 770,
            // position 1 (magnet) with 514, and position 3 (smoke) with 1543.
            _sensorSetLunAirDefault[0] = PirSetLunAirDefault;
            _sensorSetLunAirDefault[1] = MagnetSetLunAirDefault;
            _sensorSetLunAirDefault[2] = PirCombiSetLunAirDefault;
            _sensorSetLunAirDefault[3] = SmokeSetLunAirDefault;
            _sensorSetLunAirDefault[4] = FloodSetLunAirDefault;
            _sensorSetLunAirDefault[5] = TiltSetLunAirDefault;
            _sensorSetLunAirDefault[6] = TiltPulsSetLunAirDefault;
            _sensorSetLunAirDefault[7] = AlarmKeyLunAirDefault;
            _wrlsSensorTypeLunAir = new Dictionary<ushort, string>
            {
                {514, "Magnet"},
                {770, "PIR"},
                {1282, "PIR COMBI"},
                {1543, "Smoke"},
                {1794, "Flood"},
                {2306, "Tilt+"}
            };
            WrlsSensorTypeLunAirList = new List<string>(_wrlsSensorTypeLunAir.Values);

            // Keys 0–7 cover every value of the 3-bit field at bits 5–7, so `PirGainLunAir` always
            // finds text when a proxy exists. The displayed number is one higher than the stored
            // key, so key 0 reads "1 (Low)" and key 7 reads "8 (High)".
            _pirGainTypeLunAir = new Dictionary<uint, string>
            {
                {
                    0,
                    "1 (" + Language.Low + ")"
                },
                {
                    1,
                    "2"
                },
                {
                    2,
                    "3"
                },
                {
                    3,
                    "4"
                },
                {
                    4,
                    "5"
                },
                {
                    5,
                    "6"
                },
                {
                    6,
                    "7"
                },
                {
                    7,
                    "8 (" + Language.High + ")"
                }
            };
            PirGainLunAirList = new List<string>(_pirGainTypeLunAir.Values);
            
            // Keys 0–3 cover both bits 8–9 read by `PirAudioGainLunAir`. Key 0 is Off, and keys
            // 1–3 run from low to high.
            _pirAudioGainTypeLunAir = new Dictionary<uint, string>
            {
                {0,Language.Off},
                {1,"1 (" + Language.Low + ")" },
                {2,"2"},
                {3,"3 (" + Language.High + ")" }
            };
            PirAudioGainLunAirList = new List<string>(_pirAudioGainTypeLunAir.Values);
            // `Range(54, 39)` yields 54 through 92. `SmokeSelectLunAir` shows bits 8–15 as a
            // decimal string that should come from this range, and parses the chosen text back.
            SmokeLunAirList = new List<string>(Enumerable.Range(54, 39).Select(x => x.ToString()));

            // Same 0–7 layout as PIR gain, except key 0 is Off. `TiltSensitivityLunAir` reads it
            // from bits 5–7.
            _tiltSensitivityLunAir = new Dictionary<uint, string>
            {
                {
                    0,
                    Language.Off
                },
                {
                    1,
                    "1 (" + Language.Low + ")"
                },
                {
                    2,
                    "2"
                },
                {
                    3,
                    "3"
                },
                {
                    4,
                    "4"
                },
                {
                    5,
                    "5"
                },
                {
                    6,
                    "6"
                },
                {
                    7,
                    "7 (" + Language.High + ")"
                }
            };
            TiltSensitivityLunAirList = new List<string>(_tiltSensitivityLunAir.Values);
            // Angle keys are 0 (Off) plus 3 to 90 from `Range(3, 88)`. The angle field is 7 bits
            // wide (0–127), so stored values 1, 2 and 91–127 have no entry and come back as empty
            // text or null.
            _tiltAngleLunAir = new Dictionary<uint, string>();
            _tiltAngleLunAir.Add(0, Language.Off);
            Enumerable.Range(3, 88)
                       .ToList()
                       .ForEach(i => _tiltAngleLunAir.Add((uint)i, $"{i}"));
            TiltAngleLunAirList = new List<string>(_tiltAngleLunAir.Values);

            _tiltPlusSensitivityLunAir = new Dictionary<uint, string>
            {
                {
                    0,
                    Language.Off
                },
                {
                    1,
                    "1 (" + Language.Low + ")"
                },
                {
                    2,
                    "2"
                },
                {
                    3,
                    "3"
                },
                {
                    4,
                    "4"
                },
                {
                    5,
                    "5"
                },
                {
                    6,
                    "6"
                },
                {
                    7,
                    "7 (" + Language.High + ")"
                }
            };
            TiltPlusSensitivityLunAirList = new List<string>(_tiltPlusSensitivityLunAir.Values);
            // Same key set as `_tiltAngleLunAir`, used by the `TiltPlusAngleLunAir` properties
            // over the same bits 8–14.
            _tiltPlusAngleLunAir = new Dictionary<uint, string>();
            _tiltPlusAngleLunAir.Add(0, Language.Off);
            Enumerable.Range(3, 88)
                      .ToList()
                      .ForEach(i => _tiltPlusAngleLunAir.Add((uint)i, $"{i}"));
            TiltPlusAngleLunAirList = new List<string>(_tiltPlusAngleLunAir.Values);


            // `Range(0, 33)` gives keys 0 to 32. Key 0 is "All"; keys 1–32 display their own
            // number and select slots whose `group` equals key - 1.
            _selectGroups = Enumerable.Range(0, 33).ToDictionary(
                                                                 i => (byte)i,
                                                                 i => i == 0 ? Language.All : i.ToString());
            SelectGroupsList = new List<string>(_selectGroups.Values);
            // `but_func` codes: 0 is the default function and 1 is output control. The
            // `ExitNumber` properties show the output row only when the code is non-zero.
            _buttonFunctionTypes = new Dictionary<byte, string>
            {
                {
                    0,
                    Language.Default
                },
                {
                    1,
                    Language.OutputControl
                }
            };
            ButtonFunctionList = new List<string>(_buttonFunctionTypes.Values);
            // `out_ctrl_type` codes for a button that drives an output: 0 switches it, 1 turns it
            // on, 2 turns it off.
            _actionTypes = new Dictionary<byte, string>
            {
                {
                    0,
                    Language.Switch
                },
                {
                    1,
                    Language.TurnOn
                },
                {
                    2,
                    Language.TurnOff
                }
            };
            ActionList = new List<string>(_actionTypes.Values);

            // One row per equipment slot, 0 through 127. `AddWirelessDevice` subscribes this
            // instance to each row's type, group and repeater events.
            for (var i = 0; i < 128; i++)
            {
                AddWirelessDevice((byte)i);
            }
            // A single common settings model for slot 0. Its out-type event resets `SelectInd` and
            // refreshes bindings.
            var c = new WirelessCommonSettingsViewModel(_varG, _model, 0);
            c.EventOutTypeChanged += OnEventOutTypeChanged;
            WirelessCommonSet.Add(c);

            // Seven schedule models numbered 1 to 7, sharing the same state object and model as
            // the rows.
            _outsScheduleWeek.Add(new OutScheduleViewModel(varG, model, 1));
            _outsScheduleWeek.Add(new OutScheduleViewModel(varG, model, 2));
            _outsScheduleWeek.Add(new OutScheduleViewModel(varG, model, 3));
            _outsScheduleWeek.Add(new OutScheduleViewModel(varG, model, 4));
            _outsScheduleWeek.Add(new OutScheduleViewModel(varG, model, 5));
            _outsScheduleWeek.Add(new OutScheduleViewModel(varG, model, 6));
            _outsScheduleWeek.Add(new OutScheduleViewModel(varG, model, 7));

            // Created before `Update` runs, so the OutNum getters have a dictionary to search even
            // before `UpdateOutList` has been called.
            _outsNumber = new Dictionary<byte, string>();
            // The model's wireless data is cloned before `Update` triggers the first binding
            // refresh.
            _model.CloneWireless();
            Update();
        }
        /// <summary>
        /// The setter only stores the row and then blocks the calling thread for 151 ms. It raises
        /// no notification and does not move `_index`; the slot comes from `ListSelectedIndex`
        /// instead.
        /// </summary>
        public EquipmentViewModel lstSelectedItem
        {
            get => _lstSelectedItem;
            set
            {
                _lstSelectedItem = value;
                Thread.Sleep(151);
            }
        }

        public ObservableCollection<EquipmentViewModel> WirelessEquipment => _wirelessEquipment;

        public ObservableCollection<WirelessCommonSettingsViewModel> WirelessCommonSet => _wirelessCommonSet;

        public ObservableCollection<OutScheduleViewModel> OutsScheduleWeek => _outsScheduleWeek;

        /// <summary>
        /// `_index` is the `Equipment[]` slot that every per-device property reads.
        /// `_selectedIndex` is the position in the possibly filtered list. The two differ whenever
        /// a group filter is set.
        /// </summary>
        private int _index = 0;
        private int _selectedIndex = 0;

        /// <summary>
        /// Bound list position. Reading it also copies the current slot into
        /// `_varG.SelecteDevTypeInd`, so the getter has a side effect.
        /// </summary>
        public int ListSelectedIndex
        {
            get
            {
                _varG.SelecteDevTypeInd = _index;
                return _selectedIndex;
            }
            set
            {
                // A group filter is active when the key is above 0. Example: filter "3" has key 3,
                // so slots whose group field is 2 are collected. If those are slots 5 and 9,
                // `wzcBuf` starts [5, 9, 0, …] and list position 1 selects slot 9, while positions
                // beyond the matches read slot 0.
                var i = _selectGroups.KeyByValue(_numberSelectGroup);
                if (i > 0)
                {
                    int j = 0;
                    wzcBuf = new byte[128];
                    for (byte n = 0; n < 128; n++)
                    {
                        if (ConfigProxy.Configuration.Equipment[n].group==i-1)
                        {
                            wzcBuf[j++] = n;
                        }
                    }
                    // Negative positions, such as -1 when the list loses its selection, are
                    // clamped to 0 before the buffer is indexed.
                    _index = wzcBuf[value < 0 ? 0 : value];
                }
                else
                {
                    // Without a filter the list holds every slot in order, so the position is the
                    // slot number.
                    _index = value < 0 ? 0 : value;
                }
                _selectedIndex = value<0?0: value;

                _varG.SelecteDevTypeInd = _index;
                // A -1 position raises the base refresh event; any other value refreshes all
                // bindings instead.
                if (value == -1)
                    RaiseRefreshed();
                else
                    UpdateBinding(this);
            }
        }
        public List<string> SelectGroupsList { get; set; }

        /// <summary>
        /// Changing the filter rebuilds the rows from scratch with new row objects, each subscribed
        /// again by `AddWirelessDevice`. It then selects the first row through the field and
        /// refreshes bindings. `_index` is not changed here, so properties keep reading the
        /// previously selected slot until `ListSelectedIndex` is set.
        /// </summary>
        public string SelectGroup
        {
            get => _numberSelectGroup;
            set
            {
                _numberSelectGroup = value;
                var val = _selectGroups.KeyByValue(value);
                WirelessEquipment.Clear();
                for (byte i = 0; i < 128; i++)
                {
                    // Key 0 ("All") keeps all 128 slots. Any other key keeps only the slots whose
                    // group equals key - 1.
                    if (val == 0)
                    {
                        AddWirelessDevice(i);
                    }
                    else
                    {
                        var b = ConfigProxy.Configuration.Equipment[i].group == (val - 1);
                        if (b)
                            AddWirelessDevice(i);
                    }
                }
                if (WirelessEquipment.Count > 0)
                {
                    // The foreach with break just takes the first row, notifying manually because
                    // the field is assigned directly. An empty result leaves the previous
                    // selection field as it was.
                    foreach (EquipmentViewModel e in WirelessEquipment)
                    {
                        _lstSelectedItem = e;
                        OnPropertyChanged("lstSelectedItem");
                        break;
                    }
                }
                UpdateBinding(this);
            }
        }

        public int SelectInd
        {
            get => _selectInd;
            set
            {
                _selectInd = value;
                OnPropertyChanged("SelectInd");
            }
        }

        /// <summary>
        /// Creates the row for one slot and subscribes to its events. Group and repeater changes
        /// only refresh bindings, while a type change also moves the selection and writes defaults.
        /// </summary>
        private void AddWirelessDevice(byte num)
        {
            var d = new EquipmentViewModel(_varG, _model, num);
            d.EventDeviceTypeChanged += OnEventDeviceTypeChanged;
            d.EventGroupChanged += OnEventGroupChanged;
            d.EventRepeaterChanged += OnEventRepeaterChanged;
            WirelessEquipment.Add(d);
        }
        private void OnEventGroupChanged(object sender, GenericEventArgs<int> e)
        {
            UpdateBinding(this);
        }
        private void OnEventRepeaterChanged(object sender, GenericEventArgs<int> e)
        {
            UpdateBinding(this);
        }

        /// <summary>
        /// The field is reset directly, so no `SelectInd` notification is raised before the full
        /// binding refresh.
        /// </summary>
        private void OnEventOutTypeChanged(object sender, GenericEventArgs<int> e)
        {
            _selectInd = 0;
            UpdateBinding(this);
        }
        /// <summary>
        /// The event value is treated as the slot whose type changed; it becomes both list position
        /// and slot. Codes handled by the switch get a default `sensor_settings` word written to
        /// the working and original copies, so the defaults do not show as edits.
        /// </summary>
        private void OnEventDeviceTypeChanged(object sender, GenericEventArgs<int> e)
        {
            _selectedIndex = e.Value;
            _index = e.Value < 0 ? 0 : e.Value;
            #region LunAir
            var cfg = ConfigProxy.Configuration;
            var cfgOrig = ConfigProxyOrig.Configuration;
            var wirelessType = cfg.Equipment[_index].EquipmentDescr.wireless_sensor_type;
            var wirelessIo = cfg.Equipment[_index].EquipmentDescr.equipment_io;
            // Composite code, built the same way throughout this class. For example, type 6 with
            // io 7 gives (6 << 8) | 7 = 1543, the smoke code, which also forces `zone_type` 5
            // (fire) and settings `0x3672`.
            var devType = (ushort)((wirelessType << 8) | wirelessIo);

            uint lSettings = 0;
            switch (devType)
            {
                case 514:
                    lSettings = MagnetSetLunAirDefault;
                    break;
                case 770:
                    lSettings = PirSetLunAirDefault;
                    break;
                case 1282:
                    lSettings = PirCombiSetLunAirDefault;
                    break;
                case 1543:
                    // The zone is written to both copies as well, so `IsChangedZoneType` stays
                    // false for the forced fire zone.
                    cfg.Equipment[_index].zone_type = 5;
                    cfgOrig.Equipment[_index].zone_type = 5;
                    lSettings = SmokeSetLunAirDefault;
                    break;
                case 1794:
                    cfg.Equipment[_index].zone_type = 0;
                    cfgOrig.Equipment[_index].zone_type = 0;
                    lSettings = FloodSetLunAirDefault;
                    break;
                case 2306:
                    lSettings = TiltSetLunAirDefault;
                    break;
                case 5:
                    lSettings = 0xff12;
                    break;
                case 2562: //Button
                    lSettings = MagnetSetLunAirDefault;
                    break;
                case 3074: //Alarm button
                    lSettings = MagnetSetLunAirDefault;
                    break;
            }
            // Codes not in the switch leave `lSettings` at 0, and the slot keeps its existing
            // settings word.
            if (lSettings != 0)
            {
                cfg.Equipment[_index].sensor_settings = lSettings;
                cfgOrig.Equipment[_index].sensor_settings = lSettings;
            }
            // Codes `0x0402`, 2 and `0xB02` get bit 0 of `boolProp` set in both copies, the same
            // bit `Silent` reads. Codes `0x0402` and `0xB02` also get `sensor_settings` 65520
            // (`0xFFF0`) in both copies.
            var isGtKeyControl = devType == 0x0402;
            var isIfKey = devType == 2;
            var isTripleTap = devType == 0xb02;
            var isButton = devType == 0x102;
            if (isGtKeyControl || isIfKey || isTripleTap)
            {
                cfg.Equipment[_index].boolProp = (byte)(cfg.Equipment[_index].boolProp | 1);
                cfgOrig.Equipment[_index].boolProp = (byte)(cfgOrig.Equipment[_index].boolProp | 1);
                if (isGtKeyControl || isTripleTap)
                {
                    cfg.Equipment[_index].sensor_settings = 65520;
                    cfgOrig.Equipment[_index].sensor_settings = 65520;
                }
            }
            else if (isButton)
            {
            }
            #endregion
            // The refresh comes after both copies are edited, so IsChanged flags compare the new
            // values.
            UpdateBinding(this);
        }

        #region Zone
        public List<string> WrlsZoneTypeList { get; set; }

        public bool IsEnabledSilent { get; set; }
        /// <summary>
        /// Reading has side effects. It updates `IsArmReadyBypass` and may clear the
        /// `ArmReadyBypass` bit in the configuration. For the fire zone it also clears the `Silent`
        /// bit and disables the `Silent` control. A `zone_type` with no table entry reads as "".
        /// </summary>
        public string ZoneType
        {
            get
            {
                var s = string.Empty;
                if (ConfigProxy != null)
                {
                    var zoneType = ConfigProxy.Configuration.Equipment[_index].zone_type;

                    // `TryGetValue` sets `s` to null on a miss, which is why the fallback to ""
                    // follows.
                    _wrlsZoneType.TryGetValue(zoneType, out s);
                    if (s == null)
                        s = "";

                    GetIsArmReadyByPass(s);
                    OnPropertyChanged("IsArmReadyBypass");

                    if (s == Language.ZoneFire)
                    {
                        Silent = false;
                        OnPropertyChanged("Silent");
                        IsEnabledSilent = false;
                    }
                    else
                    {
                        IsEnabledSilent = true;
                    }
                    OnPropertyChanged("IsEnabledSilent");
                }
                return s;
            }
            // Choosing key 0 (24-hour zone) turns `Silent` on, and any other choice turns it off.
            // This happens before `zone_type` is written, and even when `ConfigProxy` is null.
            set
            {
                var i = _wrlsZoneType.KeyByValue(value);
                Silent = i == 0;
                OnPropertyChanged("Silent");

                if (ConfigProxy != null)
                    ConfigProxy.Configuration.Equipment[_index].zone_type = i;
                OnPropertyChanged("IsChangedZoneType");
            }
        }
        /// <summary>
        /// Same decoding as `ZoneType`, but against the original copy and without side effects.
        /// </summary>
        public string OriginalZoneType
        {
            get
            {
                var s = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    var zoneType = ConfigProxyOrig.Configuration.Equipment[_index].zone_type;

                    _wrlsZoneType.TryGetValue(zoneType, out s);
                    if (s == null)
                        s = "";
                }
                return s;
            }
        }

        /// <summary>
        /// Evaluating this flag reads `ZoneType`, so it also runs that getter's writes to `Silent`
        /// and the bypass bit.
        /// </summary>
        public bool IsChangedZoneType => !ZoneType.Equals(OriginalZoneType);

        /// <summary>
        /// Bit 0 of `boolProp`. The setter ORs `0x01` or ANDs `0xFE`, so the other flags survive;
        /// for example, `boolProp` `0x0D` with `Silent` cleared becomes `0x0C`.
        /// </summary>
        public bool Silent
        {
            get
            {
                return ConfigProxy != null && (ConfigProxy.Configuration.Equipment[_index].boolProp & 1) > 0;
            }
            set
            {
                if (value)
                {
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.Equipment[_index].boolProp =
                            (byte)(ConfigProxy.Configuration.Equipment[_index].boolProp | 0x1);
                }
                else
                {
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.Equipment[_index].boolProp =
                            (byte)(ConfigProxy.Configuration.Equipment[_index].boolProp & 0xFE);
                }
                OnPropertyChanged("IsChangedSilent");
            }

        }
        public bool OriginalSilent => ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.Equipment[_index].boolProp & 1) > 0;

        public bool IsChangedSilent => !Silent.Equals(OriginalSilent);

        /// <summary>
        /// Bit 0 of `sensor_settings`, not of `boolProp`. Neither this property nor its original
        /// twin checks the proxies for null.
        /// </summary>
        public bool ProtectAccidentalPress
        {
            get
            {
                return (ConfigProxy.Configuration.Equipment[_index].sensor_settings & 1) != 0;
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings |= 0x01;
                else
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings &= 0xFFFFFFFE;
                OnPropertyChanged("IsChangedProtectAccidentalPress");
            }
        }

        public bool OriginalProtectAccidentalPress => (ConfigProxyOrig.Configuration.Equipment[_index].sensor_settings & 1) != 0;

        public bool IsChangedProtectAccidentalPress => !ProtectAccidentalPress.Equals(OriginalProtectAccidentalPress);

        /// <summary>
        /// Bit 2 (`0x04`) of `boolProp`. The mask `0xFB` clears only that bit.
        /// </summary>
        public bool ArmReadyBypass
        {
            get
            {
                return ConfigProxy != null && (ConfigProxy.Configuration.Equipment[_index].boolProp & 4) > 0;

            }
            set
            {
                if (value)
                {
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.Equipment[_index].boolProp =
                            (byte)(ConfigProxy.Configuration.Equipment[_index].boolProp | 0x04);
                }
                else
                {
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.Equipment[_index].boolProp =
                            (byte)(ConfigProxy.Configuration.Equipment[_index].boolProp & 0xFB);
                }
                OnPropertyChanged("IsChangedArmReadyBypass");
            }
        }
        public bool OriginalArmReadyBypass => ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.Equipment[_index].boolProp & 4) > 0;

        public bool IsChangedArmReadyBypass => !ArmReadyBypass.Equals(OriginalArmReadyBypass);

        /// <summary>
        /// Set only by `GetIsArmReadyByPass`, which runs each time `ZoneType` is read.
        /// </summary>
        public bool IsArmReadyBypass { get; private set; }

        /// <summary>
        /// Only delayed and passage zones allow the bypass. For any other zone text, including "",
        /// the stored bit is cleared in the working configuration and its notification raised.
        /// </summary>
        void GetIsArmReadyByPass(string zoneType)
        {
            IsArmReadyBypass = zoneType == Language.ZoneDelayed ||
                               zoneType == Language.ZonePassage;
            if (!IsArmReadyBypass)
            {
                ArmReadyBypass = IsArmReadyBypass;
                OnPropertyChanged("ArmReadyBypass");
            }
        }

        /// <summary>
        /// Bit 3 (`0x08`) of `boolProp`. The mask `0xF7` clears only that bit.
        /// </summary>
        public bool DoorBell
        {
            get
            {
                return ConfigProxy != null && (ConfigProxy.Configuration.Equipment[_index].boolProp & 8) > 0;

            }
            set
            {
                if (value)
                {
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.Equipment[_index].boolProp =
                            (byte)(ConfigProxy.Configuration.Equipment[_index].boolProp | 0x8);
                }
                else
                {
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.Equipment[_index].boolProp =
                            (byte)(ConfigProxy.Configuration.Equipment[_index].boolProp & 0xF7);
                }
                OnPropertyChanged("IsChangedDoorBell");
            }
        }
        public bool OriginalDoorBell => ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.Equipment[_index].boolProp & 8) > 0;

        public bool IsChangedDoorBell => !DoorBell.Equals(OriginalDoorBell);
        #endregion

        #region LunAir

        /// <summary>Устройство является одним из типов</summary>
        public bool IsDeviceType
        {
            // True for composite codes 3 and 5, that is, `wireless_sensor_type` 0 with
            // `equipment_io` 3 or 5. An empty row list returns false before the configuration is
            // touched.
            get
            {
                if (WirelessEquipment == null)
                    return false;
                if (WirelessEquipment.Count == 0)
                    return false;

                var cfg = ConfigProxy.Configuration;
                var wirelessType = cfg.Equipment[_index].EquipmentDescr.wireless_sensor_type;
                var wirelessIo = cfg.Equipment[_index].EquipmentDescr.equipment_io;
                var devType = (ushort)((wirelessType << 8) | wirelessIo);

                var isMagnet = devType == 3;
                var isIfKey = devType == 5;


                return isMagnet || isIfKey;
            }
        }

        /// <summary>Radio key fob или IfKey или triple tap</summary>
        public bool IsDeviceTypeRadioKeyFob
        {
            // True for codes `0x0402` (type 4, io 2), 2 and `0x0B02`. These are the three codes
            // that `OnEventDeviceTypeChanged` marks silent.
            get
            {
                if (WirelessEquipment == null)
                    return false;
                if (WirelessEquipment.Count == 0)
                    return false;

                var cfg = ConfigProxy.Configuration;
                var wirelessType = cfg.Equipment[_index].EquipmentDescr.wireless_sensor_type;
                var wirelessIo = cfg.Equipment[_index].EquipmentDescr.equipment_io;
                var devType = (ushort)((wirelessType << 8) | wirelessIo);

                var isGTKeyControl = devType == 0x0402;
                var isIfKey = devType == 2;
                var isTripleTap = devType == 0xb02;


                return isGTKeyControl || isIfKey || isTripleTap;
            }
        }

        /// <summary>Устройство является GTKeyControl</summary>
        public bool IsGtKeyControl
        {
            // Code `0x0402`. When true, reading this property rebuilds the output list through
            // `UpdateOutList`, so the getter keeps `OutsNumbersList` current for the selected
            // device.
            get
            {
                if (WirelessEquipment == null)
                    return false;
                if (WirelessEquipment.Count == 0)
                    return false;

                var cfg = ConfigProxy.Configuration;
                var wirelessType = cfg.Equipment[_index].EquipmentDescr.wireless_sensor_type;
                var wirelessIo = cfg.Equipment[_index].EquipmentDescr.equipment_io;
                var devType = (ushort)((wirelessType << 8) | wirelessIo);

                var isGTKeyControl = devType == 0x0402;
                if (isGTKeyControl)
                    UpdateOutList();
                return isGTKeyControl;
            }
        }

        /// <summary>Устройство является Кнопка</summary>
        public bool IsGtButton
        {
            // Code 2818, which is `0x0B02` (type 11, io 2). When true, reading it also rebuilds
            // the output list.
            get
            {
                if (WirelessEquipment == null)
                    return false;
                if (WirelessEquipment.Count == 0)
                    return false;

                var cfg = ConfigProxy.Configuration;
                var wirelessType = cfg.Equipment[_index].EquipmentDescr.wireless_sensor_type;
                var wirelessIo = cfg.Equipment[_index].EquipmentDescr.equipment_io;
                var devType = (ushort)((wirelessType << 8) | wirelessIo);

                var isGTButton = devType == 2818;
                if (isGTButton)
                    UpdateOutList();
                return isGTButton;
            }
        }

        /// <summary>Радиобрелок двойного нажатия или GT Button</summary>
        public bool InvisibleProtectionFromPressing
        {
            // True for codes `0x0402` and 2818 (`0x0B02`), the two codes whose reads also rebuild
            // the output list.
            get
            {
                if (WirelessEquipment == null)
                    return false;
                if (WirelessEquipment.Count == 0)
                    return false;

                var cfg = ConfigProxy.Configuration;
                var wirelessType = cfg.Equipment[_index].EquipmentDescr.wireless_sensor_type;
                var wirelessIo = cfg.Equipment[_index].EquipmentDescr.equipment_io;
                var devType = (ushort)((wirelessType << 8) | wirelessIo);

                var isGTKeyControl = devType == 0x0402;
                var isGTButton = devType == 2818;
                return isGTKeyControl || isGTButton;
            }
        }

        /// <summary>Устройство является выходом расписания</summary>
        public bool IsOutTypeSchedule
        {
            // True only when the code is 3 and `pm_type` is 19. Unlike its neighbours, it does not
            // check the row list first.
            get
            {
               var cfg = ConfigProxy.Configuration;
                var wirelessType = cfg.Equipment[_index].EquipmentDescr.wireless_sensor_type;
                var wirelessIo = cfg.Equipment[_index].EquipmentDescr.equipment_io;
                var devType = (ushort)((wirelessType << 8) | wirelessIo);

                var isMagnet = devType == 3;
                var isSchedule = cfg.Equipment[_index].pm_type == 19;


                return isMagnet && isSchedule;
            }
        }

        /// <summary>Видимость строки выходное время</summary>
        private string GetMarginWidth(string width, ushort devicType)
        {
            var cfg = ConfigProxy.Configuration;
            var wirelessType = cfg.Equipment[_index].EquipmentDescr.wireless_sensor_type;
            var wirelessIo = cfg.Equipment[_index].EquipmentDescr.equipment_io;
            var devType = (ushort)((wirelessType << 8) | wirelessIo);

            return devType == devicType ? width : "0";
        }

        /// <summary>
        /// With width "0", both branches yield "0", so this property reads "0" for every device;
        /// `IsWidthBypass` below makes the same call.
        /// </summary>
        public string IsWidthSilent
        {
            get
            {
                const string width = "0";
                const ushort devicType = 2; //Radio key fob
                return GetMarginWidth(width, devicType);
            }
        }

        public string IsWidthBypass
        {
            get
            {
                const string width = "0";
                const ushort devicType = 2; //Radio key fob
                return GetMarginWidth(width, devicType);
            }
        }

        public string IsWidthGroupList
        {
            get
            {
                const string width = "0";
                return width;
            }
        }

        /// <summary>
        /// Non-zero ("65") only for code 3 with `pm_type` 13 or 14. Code 3 with `pm_type` 0 returns
        /// "0" early, and every other combination also gives "0".
        /// </summary>
        public string IsWidthLoopType
        {
            get
            {
                var cfg = ConfigProxy.Configuration;
                var wirelessType = cfg.Equipment[_index].EquipmentDescr.wireless_sensor_type;
                var wirelessIo = cfg.Equipment[_index].EquipmentDescr.equipment_io;
                var devType = (ushort)((wirelessType << 8) | wirelessIo);

                const ushort wordGtKeyControl = 3;
                var isGtKeyControl = devType == wordGtKeyControl;

                bool isNoType = cfg.Equipment[_index].pm_type == 0;
                if (isGtKeyControl && isNoType)
                    return "0";
                bool isZoneRepeat = cfg.Equipment[_index].pm_type == 13;
                bool isZoneRepeatBlink = cfg.Equipment[_index].pm_type == 14;
                return isGtKeyControl && (isZoneRepeat || isZoneRepeatBlink) ? "65" : "0";
            }
        }
        /// <summary>
        /// "260" when the selected slot has code 3, otherwise "0".
        /// </summary>
        public string IsWidthOutputType
        {
            get
            {
                const string width = "260";
                const ushort devicType = 3; //Key Fob Lun Air Control
                return GetMarginWidth(width, devicType);
            }
        }
        /// <summary>
        /// Code 5 always gives "26". Code 3 gives "26" unless `pm_type` is 0, 13, 14 or 19, so
        /// `pm_type` 8 gives "26" and `pm_type` 19 gives "0". Any other code gives "0".
        /// </summary>
        public string IsWidthGroupCheckBox
        {
            get
            {
                var cfg = ConfigProxy.Configuration;
                var wirelessType = cfg.Equipment[_index].EquipmentDescr.wireless_sensor_type;
                var wirelessIo = cfg.Equipment[_index].EquipmentDescr.equipment_io;
                var devType = (ushort)((wirelessType << 8) | wirelessIo);

                const ushort wordGtKeyControl = 3;
                var isGtKeyControl = devType == wordGtKeyControl;

                const ushort wordKeychainSiren = 5;
                var isKeychainSiren = devType == wordKeychainSiren;
                if (isKeychainSiren)
                {
                    const string width = "26";
                    return width;
                }
                if (isGtKeyControl)
                {
                    var isNoType = cfg.Equipment[_index].pm_type == 0;
                    if (isNoType)
                        return "0";

                    var isButton = cfg.Equipment[_index].pm_type == 13 || cfg.Equipment[_index].pm_type == 14;
                    var isKeychain = cfg.Equipment[_index].pm_type == 19;

                    const string width = "26";
                    return !isKeychain && !isButton ? width : "0";
                }
                return "0";
            }
        }

        //97
        public string IsWidthExitDelayOut
        {
            get
            {
                var cfg = ConfigProxy.Configuration;
                var wirelessType = cfg.Equipment[_index].EquipmentDescr.wireless_sensor_type;
                var wirelessIo = cfg.Equipment[_index].EquipmentDescr.equipment_io;
                var devType = (ushort)((wirelessType << 8) | wirelessIo);

                const ushort wordGtKeyControl = 3;
                var isGtKeyControl = devType == wordGtKeyControl;
                const string width = "97";
                if (isGtKeyControl)
                    return cfg.Equipment[_index].pm_type == 17 ? "0" : width;
                return "0";
            }
        }
        //90
        public string IsWidthExitTimeOut
        {
            get
            {
                var cfg = ConfigProxy.Configuration;
                var wirelessType = cfg.Equipment[_index].EquipmentDescr.wireless_sensor_type;
                var wirelessIo = cfg.Equipment[_index].EquipmentDescr.equipment_io;
                var devType = (ushort)((wirelessType << 8) | wirelessIo);

                const ushort wordGtKeyControl = 3;
                var isGtKeyControl = devType == wordGtKeyControl;
                const string width = "90";
                if (isGtKeyControl)
                    return cfg.Equipment[_index].pm_type == 17 ? "0" : width;
                return "0";
            }
        }
        /// <summary>
        /// "Auto" for code 5, and for code 3 only when `pm_type` is 17, the case where the exit
        /// delay and time widths are "0". Everything else gives "0".
        /// </summary>
        public string IsWidthKeychainSiren
        {
            get
            {
                var cfg = ConfigProxy.Configuration;
                var wirelessType = cfg.Equipment[_index].EquipmentDescr.wireless_sensor_type;
                var wirelessIo = cfg.Equipment[_index].EquipmentDescr.equipment_io;
                var devType = (ushort)((wirelessType << 8) | wirelessIo);

                const ushort wordGtKeyControl = 3;
                var isGtKeyControl = devType == wordGtKeyControl;

                const ushort wordKeychainSiren = 5;
                var isKeychainSiren = devType == wordKeychainSiren;
                if (isKeychainSiren)
                {
                    const string width = "Auto";
                    return width;
                }
                if (isGtKeyControl)
                {
                    var isSiren = cfg.Equipment[_index].pm_type == 17;
                    const string width = "Auto";
                    return isSiren ? width : "0";
                }
                return "0";
            }
        }
        /// <summary>
        /// "Auto" only for code 5, otherwise "0".
        /// </summary>
        public string IsWidthConfirmKeychainSiren
        {
            get
            {
                var cfg = ConfigProxy.Configuration;
                var wirelessType = cfg.Equipment[_index].EquipmentDescr.wireless_sensor_type;
                var wirelessIo = cfg.Equipment[_index].EquipmentDescr.equipment_io;
                var devType = (ushort)((wirelessType << 8) | wirelessIo);

                const ushort wordKeychainSiren = 5;
                var isKeychainSiren = devType == wordKeychainSiren;
                const string width = "Auto";
                return isKeychainSiren ? width : "0";
            }
        }
        /// <summary>
        /// Passes width "0", so the result is "0" whatever the device.
        /// </summary>
        public string IsWidthConfirmationSiren
        {
            get
            {
                const string width = "0";
                const ushort devicType = 5; //Keychain Siren
                return GetMarginWidth(width, devicType);
            }
        }

        /// <summary>
        /// Codes `0x0202`, `0x0702` and `0x0A02` give "103". Otherwise `IsLunAirSettings` decides:
        /// the remaining accepted codes `0x0302`, `0x0502`, `0x0607` and `0x0902` give "196", and
        /// anything else gives "0". Reaching that fallback runs `VisibleBypassDoorbell` and its
        /// zone-list rebuild.
        /// </summary>
        public string IsExternalSettingsSensors
        {
            get
            {
                if (WirelessEquipment == null)
                    return "0";
                if (WirelessEquipment.Count == 0)
                    return "0";

                var cfg = ConfigProxy.Configuration;
                var wirelessType = cfg.Equipment[_index].EquipmentDescr.wireless_sensor_type;
                var wirelessIo = cfg.Equipment[_index].EquipmentDescr.equipment_io;
                var devType = (ushort)((wirelessType << 8) | wirelessIo);

                var isMagnet = devType == 0x0202;
                var isFlood = devType == 0x0702;
                var isButton = devType == 0x0a02;
                if (isMagnet || isFlood || isButton)
                    return "103";

                return IsLunAirSettings ? "196" : "0";
            }
        }

        /// <summary>
        /// Reading this also runs `VisibleBypassDoorbell`'s side effects each time.
        /// </summary>
        public string GridColumnGroupBox => VisibleBypassDoorbell ? "2" : "0";

        /// <summary>Датчики отображаются</summary>
        public bool VisibleBypassDoorbell
        {
            // Returns true for seven codes and, as a side effect, reshapes `WrlsZoneTypeList` for
            // them. Smoke (`0x0607`) is offered only not-used and fire, and flood (`0x0702`) only
            // not-used, alarm and 24-hour. The other five get the full list without fire. For any
            // other code the list stays as the previous device left it.
            get
            {
                if (WirelessEquipment == null)
                    return false;
                if (WirelessEquipment.Count == 0)
                    return false;

                var cfg = ConfigProxy.Configuration;
                var wirelessType = cfg.Equipment[_index].EquipmentDescr.wireless_sensor_type;
                var wirelessIo = cfg.Equipment[_index].EquipmentDescr.equipment_io;
                var devType = (ushort)((wirelessType << 8) | wirelessIo);

                var isMagnet = devType == 0x0202;
                var isPir = devType == 0x0302;
                var isPirCombi = devType == 0x0502;
                var isSmoke = devType == 0x0607;
                var isFlood = devType == 0x0702;
                var isTiltPlus = devType == 0x0902;
                var isButton = devType == 0x0a02;

                var b = isPir || isPirCombi || isSmoke || isTiltPlus || isMagnet || isFlood || isButton;
                // Start again from the full table, so a fire entry removed for an earlier device
                // is restored before this device's rules apply.
                if (b)
                    WrlsZoneTypeList = new List<string>(_wrlsZoneType.Values);
                if (isMagnet || isPir || isPirCombi || isTiltPlus || isButton)
                {
                    WrlsZoneTypeList.Remove(Language.ZoneFire);
                    // The `ZoneType` notification makes bindings re-read the zone against the new
                    // list. That getter may in turn clear `Silent` or the bypass bit.
                    OnPropertyChanged("ZoneType");
                }

                if (isSmoke)
                {
                    WrlsZoneTypeList .Clear();
                    WrlsZoneTypeList.Add(Language.NotUsed);
                    WrlsZoneTypeList.Add(Language.ZoneFire);
                    OnPropertyChanged("ZoneType");
                }

                if (isFlood)
                {
                    WrlsZoneTypeList.Clear();
                    WrlsZoneTypeList.Add(Language.NotUsed);
                    WrlsZoneTypeList.Add(Language.ZoneAlarm);
                    WrlsZoneTypeList.Add(Language.Zone24Hour);
                    OnPropertyChanged("ZoneType");
                }
                return b;
            }
        }

        /// <summary>
        /// Shares both the result and the list-rebuilding side effects of `VisibleBypassDoorbell`.
        /// </summary>
        public bool IsLunAirSettings => VisibleBypassDoorbell;

        /// <summary>
        /// Raised after the sensor type changes. Every LunAir field reads bits of the same
        /// `sensor_settings` word, and the new defaults change all of them at once.
        /// </summary>
        void OnLunAirPropertyChanged()
        {
            OnPropertyChanged("AddZoneLunAir");
            OnPropertyChanged("PirGainLunAir");
            OnPropertyChanged("PirAudioGainLunAir");
            OnPropertyChanged("SmokeLunAir");
            OnPropertyChanged("TiltSensitivityLunAir");
            OnPropertyChanged("TiltAngleLunAir");
            OnPropertyChanged("TiltPlusSensitivityLunAir");
            OnPropertyChanged("TiltPlusAngleLunAir");

            OnPropertyChanged("TiltPlusZoneLunAir");
            OnPropertyChanged("TiltPlusGerkonLunAir");

            OnPropertyChanged("T1LunAir");
            OnPropertyChanged("T2LunAir");
            OnPropertyChanged("SmokeSelectLunAir");

            OnPropertyChanged("IsChangedAddZoneLunAir");
            OnPropertyChanged("IsChangedPirGainLunAir");
            OnPropertyChanged("IsChangedPirAudioGainLunAir");
            OnPropertyChanged("IsChangedSmokeLunAir");
            OnPropertyChanged("IsChangedT1LunAir");
            OnPropertyChanged("IsChangedT2LunAir");
            OnPropertyChanged("IsChangedSmokeSelectLunAir");
        }

        public List<string> WrlsSensorTypeLunAirList { get; set; }
        public Dictionary<ushort, string> WrlsSensorTypesLunAir
        {
            get => _wrlsSensorTypeLunAir;
            set => _wrlsSensorTypeLunAir = value;
        }
        /// <summary>
        /// The getter looks up the slot's composite code in the name table. Codes outside it, such
        /// as key fobs, read as "".
        /// </summary>
        public string SensorTypeLunAir
        {
            get
            {
                var s = string.Empty;
                if (ConfigProxy != null)
                {
                    var cfg = ConfigProxy.Configuration;
                    var wirelessType = cfg.Equipment[_index].EquipmentDescr.wireless_sensor_type;
                    var wirelessIo = cfg.Equipment[_index].EquipmentDescr.equipment_io;
                    var devType = (ushort)((wirelessType << 8) | wirelessIo);


                    WrlsSensorTypesLunAir.TryGetValue(devType, out s);
                    if (s == null)
                        s = "";

                }
                return s;
            }
            set
            {
                var i = _wrlsSensorTypeLunAir.KeyByValue(value);
                if (ConfigProxy != null)
                {
                    var cfg = ConfigProxy.Configuration;
                    // Example: choosing "Smoke" gives code 1543, at position 3 in this array, so
                    // `SmokeSetLunAirDefault` is written. A code not in the array makes `IndexOf`
                    // return -1, which `Math.Max` clamps to position 0, the PIR default.
                    var set = _sensorSetLunAirDefault[Math.Max(0, Array.IndexOf(new ushort[] { 770, 514, 1282, 1543, 1794, 2306 }, i))];
                    cfg.Equipment[_index].sensor_settings = set;
                    // The default goes into both copies so its bits are not reported as edits. The
                    // type bytes below are written only to the working copy, so they do show in
                    // `IsChangedSensorTypeLunAir`.
                    ConfigProxyOrig.Configuration.Equipment[_index].sensor_settings = set;
                    // Splits the code back into its bytes: 1543 (`0x0607`) gives type 6 and io 7.
                    var wirelessType = (byte)(i >> 8);
                    var wirelessIo = (byte)(i & 0xFF);
                    cfg.Equipment[_index].EquipmentDescr.wireless_sensor_type = wirelessType;
                    cfg.Equipment[_index].EquipmentDescr.equipment_io = wirelessIo;

                    OnLunAirPropertyChanged();
                }
                // These notifications are raised even when `ConfigProxy` is null.
                OnPropertyChanged("IsChangedSensorTypeLunAir");
                OnPropertyChanged("IsVisibilityPirSensorTypeLunAir");
                OnPropertyChanged("IsVisibilityPirCombiSensorTypeLunAir");
                OnPropertyChanged("IsVisibilityMagnetSensorTypeLunAir");
                OnPropertyChanged("IsVisibilitySmokeSensorTypeLunAir");
                OnPropertyChanged("IsVisibilityTiltSensorTypeLunAir");
                OnPropertyChanged("IsVisibilityTiltPlusSensorTypeLunAir");
            }
        }

        /// <summary>
        /// Reads the type bytes from the original copy, which `SensorTypeLunAir`'s setter never
        /// writes. The changed flag below therefore turns true after a type change.
        /// </summary>
        public string OriginalSensorTypeLunAir
        {
            get
            {
                var s = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    var cfg = ConfigProxyOrig.Configuration;
                    var wirelessType = cfg.Equipment[_index].EquipmentDescr.wireless_sensor_type;
                    var wirelessIo = cfg.Equipment[_index].EquipmentDescr.equipment_io;
                    var devType = (ushort)((wirelessType << 8) | wirelessIo);


                    _wrlsSensorTypeLunAir.TryGetValue(devType, out s);
                    if (s == null)
                        s = "";

                }
                return s;

            }
        }

        public bool IsChangedSensorTypeLunAir => !SensorTypeLunAir.Equals(OriginalSensorTypeLunAir);

        /// <summary>
        /// Each visibility flag is true for exactly one composite code: magnet `0x0202`, PIR
        /// `0x0302`, PIR combi `0x0502`, smoke `0x0607`, tilt `0x0802` and tilt plus `0x0902`. None
        /// of them checks for a null proxy.
        /// </summary>
        public bool IsVisibilityMagnetSensorTypeLunAir
        {
            get
            {
                var cfg = ConfigProxy.Configuration;
                var wirelessType = cfg.Equipment[_index].EquipmentDescr.wireless_sensor_type;
                var wirelessIo = cfg.Equipment[_index].EquipmentDescr.equipment_io;
                var devType = (ushort)((wirelessType << 8) | wirelessIo);

                var isMagnet = devType == 0x0202;
                return isMagnet;
            }
        }
        public bool IsVisibilityPirSensorTypeLunAir
        {
            get
            {
                var cfg = ConfigProxy.Configuration;
                var wirelessType = cfg.Equipment[_index].EquipmentDescr.wireless_sensor_type;
                var wirelessIo = cfg.Equipment[_index].EquipmentDescr.equipment_io;
                var devType = (ushort)((wirelessType << 8) | wirelessIo);

                var isPir = devType == 0x0302;
                return isPir;
            }
        }
        public bool IsVisibilityPirCombiSensorTypeLunAir
        {
            get
            {
                var cfg = ConfigProxy.Configuration;
                var wirelessType = cfg.Equipment[_index].EquipmentDescr.wireless_sensor_type;
                var wirelessIo = cfg.Equipment[_index].EquipmentDescr.equipment_io;
                var devType = (ushort)((wirelessType << 8) | wirelessIo);

                var isPirCombi = devType == 0x0502;
                return isPirCombi;
            }
        }
        public bool IsVisibilitySmokeSensorTypeLunAir
        {
            get
            {
                var cfg = ConfigProxy.Configuration;
                var wirelessType = cfg.Equipment[_index].EquipmentDescr.wireless_sensor_type;
                var wirelessIo = cfg.Equipment[_index].EquipmentDescr.equipment_io;
                var devType = (ushort)((wirelessType << 8) | wirelessIo);

                var isSmoke = devType == 0x0607;
                return isSmoke;
            }
        }
        public bool IsVisibilityTiltSensorTypeLunAir
        {
            get
            {
                var cfg = ConfigProxy.Configuration;
                var wirelessType = cfg.Equipment[_index].EquipmentDescr.wireless_sensor_type;
                var wirelessIo = cfg.Equipment[_index].EquipmentDescr.equipment_io;
                var devType = (ushort)((wirelessType << 8) | wirelessIo);

                var isTilt = devType == 0x0802;
                return isTilt;
            }
        }
        public bool IsVisibilityTiltPlusSensorTypeLunAir
        {
            get
            {
                var cfg = ConfigProxy.Configuration;
                var wirelessType = cfg.Equipment[_index].EquipmentDescr.wireless_sensor_type;
                var wirelessIo = cfg.Equipment[_index].EquipmentDescr.equipment_io;
                var devType = (ushort)((wirelessType << 8) | wirelessIo);

                var isTiltPlus = devType == 0x0902;
                return isTiltPlus;
            }
        }
        public List<string> PirGainLunAirList { get; set; }
        public Dictionary<uint, string> PirGainTypesLunAir
        {
            get => _pirGainTypeLunAir;
            set => _pirGainTypeLunAir = value;
        }
        /// <summary>
        /// Bits 5–7 of `sensor_settings`. For example, `PirSetLunAirDefault` `0xFF82` gives (`0x82`
        /// &amp; `0xE0`) &gt;&gt; 5 = 4, shown as "5". The setter clears those bits with
        /// `0xFFFFFF1F` and ORs key &lt;&lt; 5, so choosing "3" (key 2) stores `0x40`. The tilt
        /// sensitivity properties, `T1LunAir` and `T2LunAir` use the same bits.
        /// </summary>
        public string PirGainLunAir
        {
            get
            {
                var s = string.Empty;
                if (ConfigProxy != null)
                {
                    var value = (ConfigProxy.Configuration.Equipment[_index].sensor_settings & 0xE0) >> 5;
                    PirGainTypesLunAir.TryGetValue(value, out s);
                }
                return s;
            }
            set
            {
                var s = PirGainTypesLunAir.KeyByValue(value);

                if (ConfigProxy != null)
                {
                    var k = (ConfigProxy.Configuration.Equipment[_index].sensor_settings & 0xFFFFFF1F) | (s << 5);
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings = k;
                }

                OnPropertyChanged("IsChangedPirGainLunAir");
            }
        }
        /// <summary>
        /// Decodes the original copy. Because a device-type change writes its defaults into both
        /// copies, this matches the new default rather than the value before the change.
        /// </summary>
        public string OriginalPirGainLunAir
        {
            get
            {
                var s = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    var value = (ConfigProxyOrig.Configuration.Equipment[_index].sensor_settings & 0xE0) >> 5;
                    _pirGainTypeLunAir.TryGetValue(value, out s);
                }
                return s;
            }
        }
        public bool IsChangedPirGainLunAir => !PirGainLunAir.Equals(OriginalPirGainLunAir);

        public List<string> PirAudioGainLunAirList { get; set; }
        public Dictionary<uint, string> PirAudioGainTypesLunAir
        {
            get => _pirAudioGainTypeLunAir;
            set => _pirAudioGainTypeLunAir = value;
        }
        /// <summary>
        /// Bits 8–9 (mask `0x300`), cleared with `0xFFFFFCFF` on write. For `0xFF82` the value is
        /// 3, shown as "3 (High)". These bits also lie inside the byte that `SmokeSelectLunAir`
        /// shows and the angle fields use.
        /// </summary>
        public string PirAudioGainLunAir
        {
            get
            {
                var s = string.Empty;
                if (ConfigProxy != null)
                {
                    var value = (ConfigProxy.Configuration.Equipment[_index].sensor_settings & 0x300) >> 8;
                    PirAudioGainTypesLunAir.TryGetValue(value, out s);
                }
                return s;
            }
            set
            {
                var s = PirAudioGainTypesLunAir.KeyByValue(value);

                if (ConfigProxy != null)
                {
                    var k = (ConfigProxy.Configuration.Equipment[_index].sensor_settings & 0xFFFFFCFF) | (s << 8);
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings = k;
                }

                OnPropertyChanged("IsChangedPirAudioGainLunAir");
            }
        }
        public string OriginalPirAudioGainLunAir
        {
            get
            {
                var s = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    var value = (ConfigProxyOrig.Configuration.Equipment[_index].sensor_settings & 0x300) >> 8;
                    _pirAudioGainTypeLunAir.TryGetValue(value, out s);
                }
                return s;
            }
        }
        public bool IsChangedPirAudioGainLunAir => !PirAudioGainLunAir.Equals(OriginalPirAudioGainLunAir);

        /// <summary>
        /// Bit 4 (`0x10`) of `sensor_settings`. `SmokeLunAir`, `TiltZoneLunAir` and
        /// `TiltPlusZoneLunAir` read and write the same bit, so for one slot all four always agree.
        /// </summary>
        public bool AddZoneLunAir
        {
            get
            {
                return (ConfigProxy.Configuration.Equipment[_index].sensor_settings & 0x10) != 0;
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings |= 0x10;
                else
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings &= 0xFFFFFFEF;
                OnPropertyChanged("IsChangedAddZoneLunAir");
            }
        }

        public bool OriginalAddZoneLunAir => (ConfigProxyOrig.Configuration.Equipment[_index].sensor_settings & 0x10) != 0;

        public bool IsChangedAddZoneLunAir => !AddZoneLunAir.Equals(OriginalAddZoneLunAir);

        /// <summary>
        /// Same bit 4 as `AddZoneLunAir`, reported under its own changed flag.
        /// </summary>
        public bool SmokeLunAir
        {
            get
            {
                return (ConfigProxy.Configuration.Equipment[_index].sensor_settings & 0x10) != 0;
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings |= 0x10;
                else
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings &= 0xFFFFFFEF;
                OnPropertyChanged("IsChangedSmokeLunAir");
            }
        }

        public bool OriginalSmokeLunAir => (ConfigProxyOrig.Configuration.Equipment[_index].sensor_settings & 0x10) != 0;

        public bool IsChangedSmokeLunAir => !SmokeLunAir.Equals(OriginalSmokeLunAir);

        /// <summary>
        /// Bit 5 (`0x20`), the lowest bit of the 3-bit gain and sensitivity field, so toggling it
        /// shifts that key by one. For example, key 4 (`0x80`) with `T1LunAir` set becomes `0xA0`,
        /// which is key 5.
        /// </summary>
        public bool T1LunAir
        {
            get
            {
                return (ConfigProxy.Configuration.Equipment[_index].sensor_settings & 0x20) != 0;
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings |= 0x20;
                else
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings &= 0xFFFFFFDF;
                OnPropertyChanged("IsChangedT1LunAir");
            }
        }

        public bool OriginalT1LunAir => (ConfigProxyOrig.Configuration.Equipment[_index].sensor_settings & 0x20) != 0;

        public bool IsChangedT1LunAir => !T1LunAir.Equals(OriginalT1LunAir);

        /// <summary>
        /// Bit 6 (`0x40`), the middle bit of that same 3-bit field.
        /// </summary>
        public bool T2LunAir
        {
            get
            {
                return (ConfigProxy.Configuration.Equipment[_index].sensor_settings & 0x40) != 0;
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings |= 0x40;
                else
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings &= 0xFFFFFFBF;
                OnPropertyChanged("IsChangedT2LunAir");
            }
        }

        public bool OriginalT2LunAir => (ConfigProxyOrig.Configuration.Equipment[_index].sensor_settings & 0x40) != 0;

        public bool IsChangedT2LunAir => !T2LunAir.Equals(OriginalT2LunAir);

        public List<string> SmokeLunAirList { get; set; }
        /// <summary>
        /// Bits 8–15 shown as a decimal string, so `0x3672` reads "54". The setter uses
        /// `uint.Parse`, which throws on text that is not a number. It then replaces the whole byte
        /// with s &lt;&lt; 8, including bit 15 used by `TiltPlusGerkonLunAir`.
        /// </summary>
        public string SmokeSelectLunAir
        {
            get
            {
                var s = string.Empty;
                if (ConfigProxy != null)
                {
                    s = ((ConfigProxy.Configuration.Equipment[_index].sensor_settings & 0xFF00) >> 8).ToString();
                }
                return s;
            }
            set
            {
                var s = uint.Parse(value);

                if (ConfigProxy != null)
                {
                    var k = (ConfigProxy.Configuration.Equipment[_index].sensor_settings & 0xFFFF00FF) | (s << 8);
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings = k;
                }

                OnPropertyChanged("IsChangedSmokeSelectLunAir");
            }
        }
        public string OriginalSmokeSelectLunAir
        {
            get
            {
                var s = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    s = ((ConfigProxyOrig.Configuration.Equipment[_index].sensor_settings & 0xFF00) >> 8).ToString();
                }
                return s;
            }
        }
        public bool IsChangedSmokeSelectLunAir => !SmokeSelectLunAir.Equals(OriginalSmokeSelectLunAir);

        public List<string> TiltSensitivityLunAirList { get; set; }
        public Dictionary<uint, string> TiltSensitivityTypesLunAir
        {
            get => _tiltSensitivityLunAir;
            set => _tiltSensitivityLunAir = value;
        }
        /// <summary>
        /// Bits 5–7, as for PIR gain. For example, `TiltSetLunAirDefault` `0x0562` gives (`0x62`
        /// &amp; `0xE0`) &gt;&gt; 5 = 3, shown as "3". The ?? guard turns any missing lookup into
        /// "".
        /// </summary>
        public string TiltSensitivityLunAir
        {
            get
            {
                var s = string.Empty;
                if (ConfigProxy != null)
                {
                    var value = (ConfigProxy.Configuration.Equipment[_index].sensor_settings & 0xE0) >> 5;
                    TiltSensitivityTypesLunAir.TryGetValue(value, out s);
                }
                s = s ?? string.Empty;
                return s;
            }
            set
            {
                var s = TiltSensitivityTypesLunAir.KeyByValue(value);

                if (ConfigProxy != null)
                {
                    var k = (ConfigProxy.Configuration.Equipment[_index].sensor_settings & 0xFFFFFF1F) | (s << 5);
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings = k;
                }

                OnPropertyChanged("IsChangedTiltSensitivityLunAir");
            }
        }
        public string OriginalTiltSensitivityLunAir
        {
            get
            {
                var s = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    var value = (ConfigProxyOrig.Configuration.Equipment[_index].sensor_settings & 0xE0) >> 5;
                    _tiltSensitivityLunAir.TryGetValue(value, out s);
                }
                s = s ?? string.Empty;
                return s;
            }
        }
        public bool IsChangedTiltSensitivityLunAir => !TiltSensitivityLunAir.Equals(OriginalTiltSensitivityLunAir);

        public List<string> TiltAngleLunAirList { get; set; }
        public Dictionary<uint, string> TiltAngleTypesLunAir
        {
            get => _tiltAngleLunAir;
            set => _tiltAngleLunAir = value;
        }
        /// <summary>
        /// Bits 8–14 (`0x7F00`). The write mask `0xFFFF80FF` preserves bit 15, which belongs to
        /// `TiltPlusGerkonLunAir`. For example, `0x0562` gives 5, shown as "5", while a stored 1 or
        /// 95 has no entry and reads "".
        /// </summary>
        public string TiltAngleLunAir
        {
            get
            {
                var s = string.Empty;
                if (ConfigProxy != null)
                {
                    var value = (ConfigProxy.Configuration.Equipment[_index].sensor_settings & 0x7F00) >> 8;
                    TiltAngleTypesLunAir.TryGetValue(value, out s);
                }
                s = s ?? string.Empty;
                return s;
            }
            set
            {
                var s = TiltAngleTypesLunAir.KeyByValue(value);

                if (ConfigProxy != null)
                {
                    var k = (ConfigProxy.Configuration.Equipment[_index].sensor_settings & 0xFFFF80FF) | (s << 8);
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings = k;
                }

                OnPropertyChanged("IsChangedTiltAngleLunAir");
            }
        }
        public string OriginalTiltAngleLunAir
        {
            get
            {
                var s = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    var value = (ConfigProxyOrig.Configuration.Equipment[_index].sensor_settings & 0x7F00) >> 8;
                    _tiltAngleLunAir.TryGetValue(value, out s);
                }
                s = s ?? string.Empty;
                return s;
            }
        }
        public bool IsChangedTiltAngleLunAir => !TiltAngleLunAir.Equals(OriginalTiltAngleLunAir);

        /// <summary>
        /// Bit 4 again, shared with `AddZoneLunAir`, `SmokeLunAir` and `TiltPlusZoneLunAir`.
        /// </summary>
        public bool TiltZoneLunAir
        {
            get
            {
                return (ConfigProxy.Configuration.Equipment[_index].sensor_settings & 0x10) != 0;
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings |= 0x10;
                else
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings &= 0xFFFFFFEF;
                OnPropertyChanged("IsChangedTiltZoneLunAir");
            }
        }

        public bool OriginalTiltZoneLunAir => (ConfigProxyOrig.Configuration.Equipment[_index].sensor_settings & 0x10) != 0;

        public bool IsChangedTiltZoneLunAir => !TiltZoneLunAir.Equals(OriginalTiltZoneLunAir);

        public List<string> TiltPlusSensitivityLunAirList { get; set; }
        public Dictionary<uint, string> TiltPlusSensitivityTypesLunAir
        {
            get => _tiltPlusSensitivityLunAir;
            set => _tiltPlusSensitivityLunAir = value;
        }
        /// <summary>
        /// Same bits 5–7 as `TiltSensitivityLunAir`, but without the null guard. All eight keys
        /// exist, so with a proxy present the text is never null.
        /// </summary>
        public string TiltPlusSensitivityLunAir
        {
            get
            {
                var s = string.Empty;
                if (ConfigProxy != null)
                {
                    var value = (ConfigProxy.Configuration.Equipment[_index].sensor_settings & 0xE0) >> 5;
                    TiltPlusSensitivityTypesLunAir.TryGetValue(value, out s);
                }
                return s;
            }
            set
            {
                var s = TiltPlusSensitivityTypesLunAir.KeyByValue(value);

                if (ConfigProxy != null)
                {
                    var k = (ConfigProxy.Configuration.Equipment[_index].sensor_settings & 0xFFFFFF1F) | (s << 5);
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings = k;
                }

                OnPropertyChanged("IsChangedTiltPlusSensitivityLunAir");
            }
        }
        public string OriginalTiltPlusSensitivityLunAir
        {
            get
            {
                var s = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    var value = (ConfigProxyOrig.Configuration.Equipment[_index].sensor_settings & 0xE0) >> 5;
                    _tiltPlusSensitivityLunAir.TryGetValue(value, out s);
                }
                return s;
            }
        }
        public bool IsChangedTiltPlusSensitivityLunAir => !TiltPlusSensitivityLunAir.Equals(OriginalTiltPlusSensitivityLunAir);

        public List<string> TiltPlusAngleLunAirList { get; set; }
        public Dictionary<uint, string> TiltPlusAngleTypesLunAir
        {
            get => _tiltPlusAngleLunAir;
            set => _tiltPlusAngleLunAir = value;
        }
        /// <summary>
        /// Same field and table as `TiltAngleLunAir`, but this getter returns null instead of ""
        /// for stored values 1, 2 or 91–127.
        /// </summary>
        public string TiltPlusAngleLunAir
        {
            get
            {
                var s = string.Empty;
                if (ConfigProxy != null)
                {
                    var value = (ConfigProxy.Configuration.Equipment[_index].sensor_settings & 0x7F00) >> 8;
                    TiltPlusAngleTypesLunAir.TryGetValue(value, out s);
                }
                return s;
            }
            set
            {
                var s = TiltPlusAngleTypesLunAir.KeyByValue(value);

                if (ConfigProxy != null)
                {
                    var k = (ConfigProxy.Configuration.Equipment[_index].sensor_settings & 0xFFFF80FF) | (s << 8);
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings = k;
                }

                OnPropertyChanged("IsChangedTiltPlusAngleLunAir");
            }
        }
        public string OriginalTiltPlusAngleLunAir
        {
            get
            {
                var s = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    var value = (ConfigProxyOrig.Configuration.Equipment[_index].sensor_settings & 0x7F00) >> 8;
                    _tiltPlusAngleLunAir.TryGetValue(value, out s);
                }
                return s;

            }
        }
        /// <summary>
        /// The null checks cover those unmapped angles: when either side has no text, the flag is
        /// false instead of throwing.
        /// </summary>
        public bool IsChangedTiltPlusAngleLunAir
        {
            get
            {
                if (OriginalTiltPlusAngleLunAir == null)
                    return false;
                return TiltPlusAngleLunAir == null ? false : !TiltPlusAngleLunAir.Equals(OriginalTiltPlusAngleLunAir);
            }
        }

        public bool TiltPlusZoneLunAir
        {
            get
            {
                return (ConfigProxy.Configuration.Equipment[_index].sensor_settings & 0x10) != 0;
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings |= 0x10;
                else
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings &= 0xFFFFFFEF;
                OnPropertyChanged("IsChangedTiltPlusZoneLunAir");
            }
        }

        public bool OriginalTiltPlusZoneLunAir => (ConfigProxyOrig.Configuration.Equipment[_index].sensor_settings & 0x10) != 0;

        public bool IsChangedTiltPlusZoneLunAir => !TiltPlusZoneLunAir.Equals(OriginalTiltPlusZoneLunAir);

        /// <summary>
        /// Bit 15 (`0x8000`). It sits just above the 7-bit angle field and is the top bit of the
        /// byte `SmokeSelectLunAir` shows.
        /// </summary>
        public bool TiltPlusGerkonLunAir
        {
            get
            {
                return (ConfigProxy.Configuration.Equipment[_index].sensor_settings & 0x00008000) != 0;
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings |= 0x00008000;
                else
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings &= 0xFFFF7FFF;
                OnPropertyChanged("IsChangedTiltPlusGerkonLunAir");
            }
        }

        public bool OriginalTiltPlusGerkonLunAir => (ConfigProxyOrig.Configuration.Equipment[_index].sensor_settings & 0x00008000) != 0;

        public bool IsChangedTiltPlusGerkonLunAir => !TiltPlusGerkonLunAir.Equals(OriginalTiltPlusGerkonLunAir);

        #endregion

        #region ExitButton

        /// <summary>
        /// Replaces "7 -" in the localized armed-group text with "1." to number it like the "3."
        /// and "4." labels below. Text without "7 -" comes back unchanged.
        /// </summary>
        public string TxtArmed => Language.ArmedGroup.Replace("7 -", "1.");
        public string TxtStayAtHome => "3. " + Language.ArmedStayAtHome;
        public string TxtAlarm4 => "4. " + Language.Msg017_Alarm;
        public string TxtAlarm1 => "1. " + Language.Msg017_Alarm;

        public List<string> ButtonFunctionList { get; set; }
        public Dictionary<byte, string> ButtonFunctionTypes
        {
            get => _buttonFunctionTypes;
            set => _buttonFunctionTypes = value;
        }

        #region ButtonFunction0
        /// <summary>
        /// "Visible" for any `but_func` other than 0, including codes outside the table.
        /// </summary>
        public string ExitNumber0 => ConfigProxy.Configuration.EquipmentExtra[_index].KeyfobButons[0].but_func == 0 ? "Hidden" : "Visible";

        /// <summary>
        /// The getter rewrites a stored 255 to 0 in the working configuration before mapping, so
        /// reading it edits data. It also raises `ExitNumber0` so the output row's visibility
        /// follows. The blocks for buttons 1–3 below repeat this for `KeyfobButons[1]` to `[3]`.
        /// </summary>
        public string ButtonFunction0
        {
            get
            {
                if (ConfigProxy != null)
                {
                    var cfg = ConfigProxy.Configuration;
                    if (cfg.EquipmentExtra[_index].KeyfobButons[0].but_func == 255)
                        cfg.EquipmentExtra[_index].KeyfobButons[0].but_func = 0;
                    var type = cfg.EquipmentExtra[_index].KeyfobButons[0].but_func;
                    OnPropertyChanged("ExitNumber0");
                    string s;
                    if (_buttonFunctionTypes.TryGetValue(type, out s))
                        return s;
                }
                return string.Empty;
            }
            set
            {
                var function = _buttonFunctionTypes.KeyByValue(value);
                ConfigProxy.Configuration.EquipmentExtra[_index].KeyfobButons[0].but_func = function;
                OnPropertyChanged("IsChangedButtonFunction0");
            }
        }
        /// <summary>
        /// The same 255-to-0 rewrite is applied to the original copy, so a 255 stored in both
        /// copies reads as unchanged "Default".
        /// </summary>
        public string OriginalButtonFunction0
        {
            get
            {
                var s = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    var cfg = ConfigProxyOrig.Configuration;
                    if (cfg.EquipmentExtra[_index].KeyfobButons[0].but_func == 255)
                        cfg.EquipmentExtra[_index].KeyfobButons[0].but_func = 0;
                    var type = cfg.EquipmentExtra[_index].KeyfobButons[0].but_func;
                    _buttonFunctionTypes.TryGetValue(type, out s);
                }
                return s;
            }
        }
        public bool IsChangedButtonFunction0 => !ButtonFunction0.Equals(OriginalButtonFunction0);
        #endregion

        #region ButtonFunction1
        public string ExitNumber1 => ConfigProxy.Configuration.EquipmentExtra[_index].KeyfobButons[1].but_func == 0 ? "Hidden" : "Visible";

        public string ButtonFunction1
        {
            get
            {
                if (ConfigProxy != null)
                {
                    var cfg = ConfigProxy.Configuration;
                    if (cfg.EquipmentExtra[_index].KeyfobButons[1].but_func == 255)
                        cfg.EquipmentExtra[_index].KeyfobButons[1].but_func = 0;
                    var type = cfg.EquipmentExtra[_index].KeyfobButons[1].but_func;
                    OnPropertyChanged("ExitNumber1");
                    string s;
                    if (_buttonFunctionTypes.TryGetValue(type, out s))
                        return s;
                }
                return string.Empty;
            }
            set
            {
                var function = _buttonFunctionTypes.KeyByValue(value);
                ConfigProxy.Configuration.EquipmentExtra[_index].KeyfobButons[1].but_func = function;
                OnPropertyChanged("IsChangedButtonFunction1");
            }
        }
        public string OriginalButtonFunction1
        {
            get
            {
                var s = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    var cfg = ConfigProxyOrig.Configuration;
                    if (cfg.EquipmentExtra[_index].KeyfobButons[1].but_func == 255)
                        cfg.EquipmentExtra[_index].KeyfobButons[1].but_func = 0;
                    var type = cfg.EquipmentExtra[_index].KeyfobButons[1].but_func;
                    _buttonFunctionTypes.TryGetValue(type, out s);
                }
                return s;
            }
        }
        public bool IsChangedButtonFunction1 => !ButtonFunction1.Equals(OriginalButtonFunction1);
        #endregion

        #region ButtonFunction2
        public string ExitNumber2 => ConfigProxy.Configuration.EquipmentExtra[_index].KeyfobButons[2].but_func == 0 ? "Hidden" : "Visible";

        public string ButtonFunction2
        {
            get
            {
                if (ConfigProxy != null)
                {
                    var cfg = ConfigProxy.Configuration;
                    if (cfg.EquipmentExtra[_index].KeyfobButons[2].but_func == 255)
                        cfg.EquipmentExtra[_index].KeyfobButons[2].but_func = 0;
                    var type = cfg.EquipmentExtra[_index].KeyfobButons[2].but_func;
                    OnPropertyChanged("ExitNumber2");
                    string s;
                    if (_buttonFunctionTypes.TryGetValue(type, out s))
                        return s;
                }
                return string.Empty;
            }
            set
            {
                var function = _buttonFunctionTypes.KeyByValue(value);
                ConfigProxy.Configuration.EquipmentExtra[_index].KeyfobButons[2].but_func = function;
                OnPropertyChanged("IsChangedButtonFunction2");
            }
        }
        public string OriginalButtonFunction2
        {
            get
            {
                var s = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    var cfg = ConfigProxyOrig.Configuration;
                    if (cfg.EquipmentExtra[_index].KeyfobButons[2].but_func == 255)
                        cfg.EquipmentExtra[_index].KeyfobButons[2].but_func = 0;
                    var type = cfg.EquipmentExtra[_index].KeyfobButons[2].but_func;
                    _buttonFunctionTypes.TryGetValue(type, out s);
                }
                return s;
            }
        }
        public bool IsChangedButtonFunction2 => !ButtonFunction2.Equals(OriginalButtonFunction2);
        #endregion

        #region ButtonFunction3
        public string ExitNumber3 => ConfigProxy.Configuration.EquipmentExtra[_index].KeyfobButons[3].but_func == 0 ? "Hidden" : "Visible";

        public string ButtonFunction3
        {
            get
            {
                if (ConfigProxy != null)
                {
                    var cfg = ConfigProxy.Configuration;
                    if (cfg.EquipmentExtra[_index].KeyfobButons[3].but_func == 255)
                        cfg.EquipmentExtra[_index].KeyfobButons[3].but_func = 0;
                    var type = cfg.EquipmentExtra[_index].KeyfobButons[3].but_func;
                    OnPropertyChanged("ExitNumber3");
                    string s;
                    if (_buttonFunctionTypes.TryGetValue(type, out s))
                        return s;
                }
                return string.Empty;
            }
            set
            {
                var function = _buttonFunctionTypes.KeyByValue(value);
                ConfigProxy.Configuration.EquipmentExtra[_index].KeyfobButons[3].but_func = function;
                OnPropertyChanged("IsChangedButtonFunction3");
            }
        }
        public string OriginalButtonFunction3
        {
            get
            {
                var s = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    var cfg = ConfigProxyOrig.Configuration;
                    if (cfg.EquipmentExtra[_index].KeyfobButons[3].but_func == 255)
                        cfg.EquipmentExtra[_index].KeyfobButons[3].but_func = 0;
                    var type = cfg.EquipmentExtra[_index].KeyfobButons[3].but_func;
                    _buttonFunctionTypes.TryGetValue(type, out s);
                }
                return s;
            }
        }
        public bool IsChangedButtonFunction3 => !ButtonFunction3.Equals(OriginalButtonFunction3);
        #endregion
        #endregion

        #region OutsNumber

        public List<string> OutsNumbersList { get; set; }

        /// <summary>
        /// Rebuilds the output choices from every slot. Entry `0xFF` means "not used", and each
        /// slot with code 3 and `pm_type` 8 is added under its slot number with 1-based text, so
        /// slot 4 is listed as "5". `IsGtKeyControl` and `IsGtButton` call this whenever they read
        /// true.
        /// </summary>
        private void UpdateOutList()
        {
            var cfg = ConfigProxy.Configuration;
            _outsNumber.Clear();
            _outsNumber.Add(0xFF, Language.NotUse);
            for (int i = 0; i < 128; i++)
            {
                var wirelessType = cfg.Equipment[i].EquipmentDescr.wireless_sensor_type;
                var wirelessIo = cfg.Equipment[i].EquipmentDescr.equipment_io;
                var devType = (ushort)((wirelessType << 8) | wirelessIo);
                var f = devType == 3;
                if (f && cfg.Equipment[i].pm_type == 8)
                    _outsNumber.Add((byte)i, string.Format("{0}", i + 1));
            }
            OutsNumbersList = new List<string>(_outsNumber.Values);
            OnPropertyChanged("OutsNumbersList");
        }

        #region OutNum0

        /// <summary>
        /// Shows `KeyfobButons[0].out_num` as its text in the current `_outsNumber`. A number
        /// missing from the list, such as a slot that no longer qualifies, reads "". `OutNum1` to
        /// `OutNum3` repeat this for the other buttons.
        /// </summary>
        public string OutNum0
        {
            get
            {
                if (ConfigProxy != null)
                {
                    var outNum = ConfigProxy.Configuration.EquipmentExtra[_index].KeyfobButons[0].out_num;
                    string s;
                    if (_outsNumber.TryGetValue(outNum, out s))
                        return s;
                }
                return string.Empty;
            }
            set
            {
                // `KeyByValue` turns the 1-based text back into the slot byte, so "5" stores 4 and
                // "not used" stores `0xFF`.
                var outNum = _outsNumber.KeyByValue(value);
                ConfigProxy.Configuration.EquipmentExtra[_index].KeyfobButons[0].out_num = outNum;
                OnPropertyChanged("IsChangedOutNum0");
            }
        }
        /// <summary>
        /// Looks up the original copy's `out_num` in the same current list, so both sides depend on
        /// the list's latest rebuild.
        /// </summary>
        public string OriginalOutNum0
        {
            get
            {
                if (ConfigProxyOrig != null)
                {
                    var outNum = ConfigProxyOrig.Configuration.EquipmentExtra[_index].KeyfobButons[0].out_num;
                    string s;
                    if (_outsNumber.TryGetValue(outNum, out s))
                        return s;
                }
                return string.Empty;
            }
        }
        public bool IsChangedOutNum0 => !OutNum0.Equals(OriginalOutNum0);
        #endregion

        #region OutNum1

        public string OutNum1
        {
            get
            {
                if (ConfigProxy != null)
                {
                    var outNum = ConfigProxy.Configuration.EquipmentExtra[_index].KeyfobButons[1].out_num;
                    string s;
                    if (_outsNumber.TryGetValue(outNum, out s))
                        return s;
                }
                return string.Empty;
            }
            set
            {
                var outNum = _outsNumber.KeyByValue(value);
                ConfigProxy.Configuration.EquipmentExtra[_index].KeyfobButons[1].out_num = outNum;
                OnPropertyChanged("IsChangedOutNum1");
            }
        }
        public string OriginalOutNum1
        {
            get
            {
                if (ConfigProxyOrig != null)
                {
                    var outNum = ConfigProxyOrig.Configuration.EquipmentExtra[_index].KeyfobButons[1].out_num;
                    string s;
                    if (_outsNumber.TryGetValue(outNum, out s))
                        return s;
                }
                return string.Empty;
            }
        }
        public bool IsChangedOutNum1 => !OutNum1.Equals(OriginalOutNum1);
        #endregion

        #region OutNum2

        public string OutNum2
        {
            get
            {
                if (ConfigProxy != null)
                {
                    var outNum = ConfigProxy.Configuration.EquipmentExtra[_index].KeyfobButons[2].out_num;
                    string s;
                    if (_outsNumber.TryGetValue(outNum, out s))
                        return s;
                }
                return string.Empty;
            }
            set
            {
                var outNum = _outsNumber.KeyByValue(value);
                ConfigProxy.Configuration.EquipmentExtra[_index].KeyfobButons[2].out_num = outNum;
                OnPropertyChanged("IsChangedOutNum2");
            }
        }
        public string OriginalOutNum2
        {
            get
            {
                if (ConfigProxyOrig != null)
                {
                    var outNum = ConfigProxyOrig.Configuration.EquipmentExtra[_index].KeyfobButons[2].out_num;
                    string s;
                    if (_outsNumber.TryGetValue(outNum, out s))
                        return s;
                }
                return string.Empty;
            }
        }
        public bool IsChangedOutNum2 => !OutNum2.Equals(OriginalOutNum2);
        #endregion

        #region OutNum3

        public string OutNum3
        {
            get
            {
                if (ConfigProxy != null)
                {
                    var outNum = ConfigProxy.Configuration.EquipmentExtra[_index].KeyfobButons[3].out_num;
                    string s;
                    if (_outsNumber.TryGetValue(outNum, out s))
                        return s;
                }
                return string.Empty;
            }
            set
            {
                var outNum = _outsNumber.KeyByValue(value);
                ConfigProxy.Configuration.EquipmentExtra[_index].KeyfobButons[3].out_num = outNum;
                OnPropertyChanged("IsChangedOutNum3");
            }
        }
        public string OriginalOutNum3
        {
            get
            {
                if (ConfigProxyOrig != null)
                {
                    var outNum = ConfigProxyOrig.Configuration.EquipmentExtra[_index].KeyfobButons[3].out_num;
                    string s;
                    if (_outsNumber.TryGetValue(outNum, out s))
                        return s;
                }
                return string.Empty;
            }
        }
        public bool IsChangedOutNum3 => !OutNum3.Equals(OriginalOutNum3);
        #endregion
        #endregion

        #region Action

        public List<string> ActionList { get; set; }

        public Dictionary<byte, string> ActionTypes
        {
            get => _actionTypes;
            set => _actionTypes = value;
        }
        #region Action0
        /// <summary>
        /// Like `ButtonFunction0`, a 255 in `out_ctrl_type` is rewritten to 0 (Switch) in the
        /// configuration on read. `Action1` to `Action3` do the same for the other buttons.
        /// </summary>
        public string Action0
        {
            get
            {
                if (ConfigProxy != null)
                {
                    var cfg = ConfigProxy.Configuration;
                    if (cfg.EquipmentExtra[_index].KeyfobButons[0].out_ctrl_type == 255)
                        cfg.EquipmentExtra[_index].KeyfobButons[0].out_ctrl_type = 0;
                    var type = cfg.EquipmentExtra[_index].KeyfobButons[0].out_ctrl_type;
                    string s;
                    if (_actionTypes.TryGetValue(type, out s))
                        return s;
                }
                return string.Empty;
            }
            set
            {
                var function = _actionTypes.KeyByValue(value);
                ConfigProxy.Configuration.EquipmentExtra[_index].KeyfobButons[0].out_ctrl_type = function;
                OnPropertyChanged("IsChangedAction0");
            }
        }
        /// <summary>
        /// The original copy gets the same 255-to-0 rewrite, so an unset value on both sides
        /// compares as unchanged.
        /// </summary>
        public string OriginalAction0
        {
            get
            {
                var s = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    var cfg = ConfigProxyOrig.Configuration;
                    if (cfg.EquipmentExtra[_index].KeyfobButons[0].out_ctrl_type == 255)
                        cfg.EquipmentExtra[_index].KeyfobButons[0].out_ctrl_type = 0;
                    var type = cfg.EquipmentExtra[_index].KeyfobButons[0].out_ctrl_type;
                    _actionTypes.TryGetValue(type, out s);
                }
                return s;
            }
        }
        public bool IsChangedAction0 => !Action0.Equals(OriginalAction0);
        #endregion
        #region Action1
        public string Action1
        {
            get
            {
                if (ConfigProxy != null)
                {
                    var cfg = ConfigProxy.Configuration;
                    if (cfg.EquipmentExtra[_index].KeyfobButons[1].out_ctrl_type == 255)
                        cfg.EquipmentExtra[_index].KeyfobButons[1].out_ctrl_type = 0;
                    var type = cfg.EquipmentExtra[_index].KeyfobButons[1].out_ctrl_type;
                    string s;
                    if (_actionTypes.TryGetValue(type, out s))
                        return s;
                }
                return string.Empty;
            }
            set
            {
                var function = _actionTypes.KeyByValue(value);
                ConfigProxy.Configuration.EquipmentExtra[_index].KeyfobButons[1].out_ctrl_type = function;
                OnPropertyChanged("IsChangedAction1");
            }
        }
        public string OriginalAction1
        {
            get
            {
                var s = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    var cfg = ConfigProxyOrig.Configuration;
                    if (cfg.EquipmentExtra[_index].KeyfobButons[1].out_ctrl_type == 255)
                        cfg.EquipmentExtra[_index].KeyfobButons[1].out_ctrl_type = 0;
                    var type = cfg.EquipmentExtra[_index].KeyfobButons[1].out_ctrl_type;
                    _actionTypes.TryGetValue(type, out s);
                }
                return s;
            }
        }
        public bool IsChangedAction1 => !Action1.Equals(OriginalAction1);
        #endregion
        #region Action2
        public string Action2
        {
            get
            {
                if (ConfigProxy != null)
                {
                    var cfg = ConfigProxy.Configuration;
                    if (cfg.EquipmentExtra[_index].KeyfobButons[2].out_ctrl_type == 255)
                        cfg.EquipmentExtra[_index].KeyfobButons[2].out_ctrl_type = 0;
                    var type = cfg.EquipmentExtra[_index].KeyfobButons[2].out_ctrl_type;
                    string s;
                    if (_actionTypes.TryGetValue(type, out s))
                        return s;
                }
                return string.Empty;
            }
            set
            {
                var function = _actionTypes.KeyByValue(value);
                ConfigProxy.Configuration.EquipmentExtra[_index].KeyfobButons[2].out_ctrl_type = function;
                OnPropertyChanged("IsChangedAction2");
            }
        }
        public string OriginalAction2
        {
            get
            {
                var s = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    var cfg = ConfigProxyOrig.Configuration;
                    if (cfg.EquipmentExtra[_index].KeyfobButons[2].out_ctrl_type == 255)
                        cfg.EquipmentExtra[_index].KeyfobButons[2].out_ctrl_type = 0;
                    var type = cfg.EquipmentExtra[_index].KeyfobButons[2].out_ctrl_type;
                    _actionTypes.TryGetValue(type, out s);
                }
                return s;
            }
        }
        public bool IsChangedAction2 => !Action2.Equals(OriginalAction2);
        #endregion
        #region Action3
        public string Action3
        {
            get
            {
                if (ConfigProxy != null)
                {
                    var cfg = ConfigProxy.Configuration;
                    if (cfg.EquipmentExtra[_index].KeyfobButons[3].out_ctrl_type == 255)
                        cfg.EquipmentExtra[_index].KeyfobButons[3].out_ctrl_type = 0;
                    var type = cfg.EquipmentExtra[_index].KeyfobButons[3].out_ctrl_type;
                    string s;
                    if (_actionTypes.TryGetValue(type, out s))
                        return s;
                }
                return string.Empty;
            }
            set
            {
                var function = _actionTypes.KeyByValue(value);
                ConfigProxy.Configuration.EquipmentExtra[_index].KeyfobButons[3].out_ctrl_type = function;
                OnPropertyChanged("IsChangedAction3");
            }
        }
        public string OriginalAction3
        {
            get
            {
                var s = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    var cfg = ConfigProxyOrig.Configuration;
                    if (cfg.EquipmentExtra[_index].KeyfobButons[3].out_ctrl_type == 255)
                        cfg.EquipmentExtra[_index].KeyfobButons[3].out_ctrl_type = 0;
                    var type = cfg.EquipmentExtra[_index].KeyfobButons[3].out_ctrl_type;
                    _actionTypes.TryGetValue(type, out s);
                }
                return s;
            }
        }
        public bool IsChangedAction3 => !Action3.Equals(OriginalAction3);
        #endregion
        #endregion

        ///<summary>Выполняет обновление ComboBox lists</summary>
         public override void Update()
         {
             // Selects the first row through the field and refreshes every binding, then runs the
             // base update. `_index` is not reset here, so properties keep reading the slot
             // selected before.
             ChangeImagePath();
             foreach (EquipmentViewModel e in _wirelessEquipment)
             {
                 _lstSelectedItem = e;
                 OnPropertyChanged("lstSelectedItem");
                 break;
             }
            UpdateBinding(this);
            base.Update();
        }
    }
}
