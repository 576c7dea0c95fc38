/*
 * Edits the wireless-zone part of a configuration through a Lun11m5ConfigurationProxy and compares
 * it with the model's original copy to drive the IsChanged flags. The constructor builds the
 * key-to-label dictionaries behind the comboboxes, then calls CloneWireless and Update. Update
 * counts the leading enabled zones, limits the count choices and rebuilds WirelesZones with one
 * row view model per zone. Selecting a row sets _index, and the per-sensor properties then read
 * and write crowWrlsSensors[_index] or the camera bound to that zone. Changing the receiver type
 * resets IDs, sirens, zone types and the loss timeout.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using NorbeRex.Lun11Mod5.Helpers;
using NorbeRex.Lun11Mod5.Model;
using NorbeRex.Lun11Mod5.Model.Enums;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Extensions;
using System.Windows;
using Languages;


namespace NorbeRex.Lun11Mod5.ViewModel
{
    /// <summary>
    /// View model for wireless zones
    /// </summary>
    public class WirelesZonesViewModel : SimBaseViewModel
    {
        #region [Defines]

        /// <summary>
        /// Row exposed through lstSelectedItem. Update and SelectGroup set it to the first row
        /// after rebuilding the list, and OnCurrentWrlsZoneTerminalChanged leaves it on the last
        /// row.
        /// </summary>
        private WirelesZoneViewModel _lstSelectedItem;    //!< select element
        /// <summary>
        /// Number of wireless zones in use, normally 0 to 48. GetWirelessZoneCountFromModel derives
        /// it from the bitmask, the WirelesZonesCount setter parses it from the user's choice, and
        /// EnableWirelesZones writes it back as a bitmask.
        /// </summary>
        private int _wrlsZoneCount;                       //!< wireless zones count 
        /// <summary>
        /// Backing value for MinSensorLossTout. Both that getter and the ReciverType setter
        /// overwrite it with a TryGetValue lookup, so a receiver type with no rule leaves it at 0.
        /// </summary>
        private int _minSensorLossTout;

        /// <summary>
        /// Length of the leading run of enabled zones in the original configuration. It is zeroed
        /// in the constructor and recomputed only when OriginalWirelesZonesCount is read;
        /// IsChangedWirelesZonesCount compares against this stored value.
        /// </summary>
        private int _originalWirelessZoneCount;

        /// <summary>
        /// init Wireler receiver type
        /// </summary>
        private Dictionary<byte, string> _wrlsRecieverType;

        /// <summary>
        /// Dictionary with group selection
        /// </summary>
        private Dictionary<byte, string> _selectGroups;

        /// <summary>
        /// Zone numbers of the filtered list, built by the ListSelectedIndex setter while a group
        /// filter is active. Position k holds the zone shown at row k, which lets
        /// OnCurrentWrlsZoneTerminalChanged map a zone number back to a row.
        /// </summary>
        private byte[] wzcBuf;

        /// <summary>
        /// Default settings words that SensorType writes when a sensor kind is picked. The
        /// constructor places them in _sensorSetDefault at the index of their WrlsSensorType value.
        /// </summary>
        private const uint PirSetDefault = 0x2010;
        private const uint MagnetSetDefault = 0x2004;
        private const uint SmokeSetDefault = 0x2004;
        private const uint GlassSetDefault = 0x20A5;
        private const uint CameraSetSetDefault = 0xE09000A2;

        /// <summary>
        /// Sniser types
        /// </summary>
        private Dictionary<byte, string> _wrlsSensorType;

        // External settings
        private bool _btnInCrow;
        /// <summary>
        /// _btnInCrow and _btnOutCrow mirror crowWirelessSensorsExtSettingsEnable as a pair of
        /// exclusive options: 0 selects BtnInCrow and 1 selects BtnOutCrow. Both getters refresh
        /// the fields from the configuration on every read.
        /// </summary>
        private bool _btnOutCrow;

        //Pirs, Magnets, Smokes and other lists
        private Dictionary<uint, string> _pirPulseType;
        /// <summary>
        /// Key-to-label maps for the per-sensor comboboxes. The keys are the raw field values after
        /// masking, and shifting where the getter shifts, the settings word; the labels are what
        /// the view shows and what KeyByValue maps back to a key.
        /// </summary>
        private Dictionary<uint, string> _pirGainType;
        private Dictionary<uint, string> _magnetLogicType;
        private Dictionary<uint, string> _glassVibrationType;
        private Dictionary<uint, string> _glassFallType;
        private Dictionary<uint, string> _glassBreakType;
        private Dictionary<uint, string> _glassLogicType;

        //Crow video
        private Dictionary<int, string> _crowVideoNumDictionary;
        /// <summary>
        /// Camera choices for the selected zone. RefreshCrowNumberList rebuilds it from
        /// _crowVideoNumDictionary and drops cameras that are bound to other zones.
        /// </summary>
        private List<string> _crowNumList;

        //Только для 14 модификации:

        /// <summary>
        /// init Wireler sensor type
        /// </summary>
        private Dictionary<byte, string> _wrlsSensorTypeLunR;

        /// <summary>
        /// Stability labels keyed by the unshifted value of the PirRLunRStabilityMask field.
        /// </summary>
        private Dictionary<uint, string> _pirR_LunR_StabilityType;

        /// <summary>
        /// Default settings words for the Lun-Air sensor kinds. The constructor copies them into
        /// _sensorSetLunAirDefault for SensorTypeLunAir; OnCurrentWrlsZoneTerminalChanged also
        /// writes SmokeSetLunAirDefault directly for fire zones.
        /// </summary>
        private const uint PirSetLunAirDefault = 0xFF02;
        private const uint MagnetSetLunAirDefault = 0xFF02;
        private const uint PirCombiSetLunAirDefault = 0xF002;
        private const uint SmokeSetLunAirDefault = 0x3672;
        private const uint FloodSetLunAirDefault = 0xFF02;
        private const uint TiltSetLunAirDefault = 0x0562;
        private const uint TiltPulsSetLunAirDefault = 0x0562;
        private const uint AlarmKeyLunAirDefault = 0xFF02;

        /// <summary>
        /// init Wireler sensor type
        /// </summary>
        private Dictionary<byte, string> _wrlsSensorTypeLunAir;

        /// <summary>
        /// init Keyboard reader Lun Air
        /// </summary>
        private Dictionary<byte, string> _keyboardReaderLunAir;


        //Pirs, Magnets, Smokes and other lists Lun Air
        private Dictionary<uint, string> _pirGainTypeLunAir;
        private Dictionary<uint, string> _pirAudioGainTypeLunAir;
        private Dictionary<uint, string> _tiltSensitivityLunAir;
        private Dictionary<uint, string> _tiltAngleLunAir;
        private Dictionary<uint, string> _tiltPlusSensitivityLunAir;
        private Dictionary<uint, string> _tiltPlusAngleLunAir;

        /// <summary>
        /// Translates a WrlsSensorTypeLunAir position, which is the key of the Lun-Air combobox
        /// map, into the WrlsSensorType0x code that is stored in crowWrlsSensors[].type.
        /// </summary>
        private readonly byte[] _sensorTypeLunAir = new byte[8];
        /// <summary>
        /// True when at least one wireless zone is in use. It is set at the end of
        /// CalculateWirelesZoneCount and read by ChangeImagePath to choose the status icon.
        /// </summary>
        private bool _enable = false;

        /// <summary>
        /// Default settings word per WrlsSensorType value, with five slots filled by the
        /// constructor. The SensorType setter indexes it with the byte key of the picked label.
        /// </summary>
        private readonly uint[] _sensorSetDefault = new uint[5];
        /// <summary>
        /// Zero-based zone number whose sensor and camera data the per-sensor properties read and
        /// write. It is set by ListSelectedIndex and OnCurrentWrlsZoneTerminalChanged, and both
        /// clamp negative input to 0.
        /// </summary>
        private int _index = 0;
        /// <summary>
        /// Default settings word per WrlsSensorTypeLunAir position. The SensorTypeLunAir setter
        /// indexes it with the key of the picked label.
        /// </summary>
        private readonly uint[] _sensorSetLunAirDefault = new uint[8];
        /// <summary>
        /// Zone limit that CalculateZoneCount last applied for receivers that share zones with
        /// outputs and sirens. The value -1 means none was applied, so the next such receiver
        /// always rebuilds the choices.
        /// </summary>
        private int _numOld = -1;
//-----
        #endregion

        #region [prop]

        private Lun11m5ConfigurationProxy ConfigProxy => (_model as Lun11m5ConfigurationProxy);
        /// <summary>
        /// The model's original configuration. Original... getters read from it, and the
        /// sensor-type setters also write their default settings into it, so the settings-derived
        /// IsChanged flags compare equal right after a type change.
        /// </summary>
        private Lun11m5ConfigurationProxy ConfigProxyOrig => (_model.GetOriginalLunConfigurationProxy() as Lun11m5ConfigurationProxy);

        #endregion

        #region [Ctor]

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="model"></param>
        public WirelesZonesViewModel(BaseLun11m5ConfigurationProxy model)
           : base(model)
        {
            //Массив списка Радиоприёмников
            InitializeWirelesRecieverType();
            // The view binds the label list. Setters hand the picked label to KeyByValue on the
            // same dictionary to recover the stored key.
            WirelesRecieverTypeList = new List<string>(_wrlsRecieverType.Values);

            //Обновление списка в комбобоксею
            WirelesZonesNumbers = new List<string>(Enumerable.Range(0, 49).Select(x => x.ToString()));

            //Обновление выбираемой группы в комбобоксею
            _selectGroups = new Dictionary<byte, string>
            {
                {0, Language.All},
                {1, " 1"},
                {2, " 2"},
                {3, " 3"},
                {4, " 4"},
                {5, " 5"},
                {6, " 6"},
                {7, " 7"},
                {8, " 8"},
                {9, " 9"},
                {10, "10"},
                {11, "11"},
                {12, "12"},
                {13, "13"},
                {14, "14"},
                {15, "15"},
                {16, "16"}
            };
            // Key 0 is the all-groups filter. Keys 1 to 16 keep a zone whose Group field equals
            // the key minus one, which is the test used by SelectGroup, ListSelectedIndex and
            // CalculateWirelesZoneCount.
            SelectGroupsList = new List<string>(_selectGroups.Values);


            //Массив по умолчанию для 14 модификации
            _sensorSetDefault[(int)WrlsSensorType.Pir] = PirSetDefault;
            // Slots are indexed by WrlsSensorType value, so each key of _wrlsSensorType has to be
            // a valid index into this five-slot array for the SensorType setter.
            _sensorSetDefault[(int)WrlsSensorType.Magnet] = MagnetSetDefault;
            _sensorSetDefault[(int)WrlsSensorType.Smoke] = SmokeSetDefault;
            _sensorSetDefault[(int)WrlsSensorType.Glass] = GlassSetDefault;
            _sensorSetDefault[(int)WrlsSensorType.Video] = CameraSetSetDefault;


            //список Сенсоров
            _wrlsSensorType = new Dictionary<byte, string>
            {
                {(byte)WrlsSensorType.Pir, "PIR"},
                {(byte)WrlsSensorType.Magnet, "Magnet"},
                {(byte)WrlsSensorType.Smoke, "Smoke"},
                {(byte)WrlsSensorType.Glass, "Glass"},
                {(byte)WrlsSensorType.Video, "Video"},
            };
            // Fixed labels keyed by WrlsSensorType. A stored type byte without a key gives a null
            // label, because TryGetValue writes default into its out value on a miss.
            WrlsSensorTypeList = new List<string>(_wrlsSensorType.Values);

            //Коэффициент усиления PIR
            _pirGainType = new Dictionary<uint, string>
            {
                {0x00, @"1 (" + Language.Low + ")"},
                {0x01, "2"},
                {0x02, "3"},
                {0x03, "4"},
                {0x04, @"5 (" + Language.High + ")"},
            };

            //Алгоритм PIR детекторов
            _pirPulseType = new Dictionary<uint, string>
            {
                {0x00, @"1 (+" + Language.TimeFilter + ")"},
                {0x01, @"2 (+" + Language.TimeFilter + ")"},
                {0x02, @"3 (+" + Language.TimeFilter + ")"},
                {0x03, @"1 (" + Language.Instant + ")"},
            };

            //Списки Крыла
            PirGainList = new List<string>(_pirGainType.Values);
            // Gain keys 0-4 are the unshifted PirGainMask field. Pulse keys 0-3 are the
            // PirPulseMask field after shifting right by PirPulseShift.
            PirPulseList = new List<string>(_pirPulseType.Values);

            _magnetLogicType = new Dictionary<uint, string>
            {
                {0x00, "" + Language.LogicOr},
                {0x01, "" + Language.LogicAnd},
            };
            // Two-choice map for the MagnetInternalOr bits. The masked value is looked up without
            // a shift, so a label appears only when that value is exactly 0 or 1.
            MagnetLogicList = new List<string>(_magnetLogicType.Values);


            // Vibration, fall and break share a 0-3 scale on which key 0 carries the not-used
            // label. The getters shift their masked fields right by 7, 5 and 1 before the lookup.
            _glassVibrationType = new Dictionary<uint, string>
            {
                {0x00, @"0 (" + Language.NotUse + ")"},
                {0x01, @"1 (" + Language.Low + ")"},
                {0x02, @"2"},
                {0x03, @"3 (" + Language.High + ")"},
            };
            _glassFallType = new Dictionary<uint, string>
            {
                {0x00, @"0 (" + Language.NotUse + ")"},
                {0x01, @"1 (" + Language.Low + ")"},
                {0x02, @"2"},
                {0x03, @"3 (" + Language.High + ")"},
            };
            _glassBreakType = new Dictionary<uint, string>
            {
                {0x00, @"0 (" + Language.NotUse + ")"},
                {0x01, @"1 (" + Language.Low + ")"},
                {0x02, @"2"},
                {0x03, @"3 (" + Language.High + ")"},
            };

            // Glass logic is read like MagnetLogic: the GlassLogicMask field is looked up without
            // a shift.
            _glassLogicType = new Dictionary<uint, string>
            {
                {0x00, "" + Language.LogicOr},
                {0x01, "" + Language.LogicAnd},
            };

            GlassVibrationList = new List<string>(_glassVibrationType.Values);
            GlassFallList = new List<string>(_glassFallType.Values);
            GlassBreakList = new List<string>(_glassBreakType.Values);
            GlassLogicList = new List<string>(_glassLogicType.Values);

            // Key -1 stands for no camera; keys 0-15 are CrowVideoConfig positions shown
            // one-based, so key 4 displays as "5". CrowNumber binds a camera only when the key is
            // 0 or above.
            _crowVideoNumDictionary = new Dictionary<int, string>()
            {
                {-1, Language.NotUse},
                {0, "1"},
                {1, "2"},
                {2, "3"},
                {3, "4"},
                {4, "5"},
                {5, "6"},
                {6, "7"},
                {7, "8"},
                {8, "9"},
                {9, "10"},
                {10, "11"},
                {11, "12"},
                {12, "13"},
                {13, "14"},
                {14, "15"},
                {15, "16"}
            };
            // Initial list with all sixteen cameras. Each read of CrowNumbersList replaces it.
            _crowNumList = new List<string>(_crowVideoNumDictionary.Values);



            //Только для 14 модификации:
            //============================

            ZonesNumbers = new List<string>(Enumerable.Range(1, 192).Select(x => x.ToString()));
            // Zone choices are "1" to "192" with the not-used label inserted at position 0, which
            // gives 193 entries.
            ZonesNumbers.Insert(0, Language.NotUse);

            //Массив списка Сенсоров для Лун Р
            _wrlsSensorTypeLunR = new Dictionary<byte, string>
            {
                {(byte)WrlsSensorTypeLunR.Other, Language.Other1},
                {(byte)WrlsSensorTypeLunR.Pir, "PIR"}
            };
            // Only Other and Pir have labels, so any other stored type byte shows no selection in
            // the Lun-R combobox.
            WrlsSensorTypeLunRList = new List<string>(_wrlsSensorTypeLunR.Values);

            //Устойчивость Лун Р
            _pirR_LunR_StabilityType = new Dictionary<uint, string>
            {
                {0x00, "1 - " + Language.Off},
                {0x01, "2 - " + Language.UpTo10kg},
                {0x02, "3 - " + Language.UpTo20kg},
                {0x03, "4 - " + Language.UpTo40kg}
            };

            //Списки Крыла
            PirR_LunR_StabilityList = new List<string>(_pirR_LunR_StabilityType.Values);


            // The reverse direction, from stored code to combobox key, is done by _sensorType0x in
            // the SensorTypeLunAir getter.
            _sensorTypeLunAir[(int)WrlsSensorTypeLunAir.WrlsPir] = (byte)WrlsSensorType0x.WrlsPir;
            _sensorTypeLunAir[(int)WrlsSensorTypeLunAir.WrlsMagnet] = (byte)WrlsSensorType0x.WrlsMagnet;
            _sensorTypeLunAir[(int)WrlsSensorTypeLunAir.WrlsPirCombi] = (byte)WrlsSensorType0x.WrlsPirCombi;
            _sensorTypeLunAir[(int)WrlsSensorTypeLunAir.WrlsSmoke] = (byte)WrlsSensorType0x.WrlsSmoke;
            _sensorTypeLunAir[(int)WrlsSensorTypeLunAir.WrlsFlood] = (byte)WrlsSensorType0x.WrlsFlood;
            _sensorTypeLunAir[(int)WrlsSensorTypeLunAir.WrlsTilt] = (byte)WrlsSensorType0x.WrlsTilt;
            _sensorTypeLunAir[(int)WrlsSensorTypeLunAir.WrlsTiltPluse] = (byte)WrlsSensorType0x.WrlsTiltPluse;
            _sensorTypeLunAir[(int)WrlsSensorTypeLunAir.WrlsAlarmKey] = (byte)WrlsSensorType0x.WrlsAlarmKey;

            //Массив по умолчанию для Лун Air модификации
            _sensorSetLunAirDefault[(int)WrlsSensorTypeLunAir.WrlsPir] = PirSetLunAirDefault;
            // The SensorTypeLunAir setter writes the entry for the chosen position into both the
            // working and the original configuration.
            _sensorSetLunAirDefault[(int)WrlsSensorTypeLunAir.WrlsMagnet] = MagnetSetLunAirDefault;
            _sensorSetLunAirDefault[(int)WrlsSensorTypeLunAir.WrlsPirCombi] = PirCombiSetLunAirDefault;
            _sensorSetLunAirDefault[(int)WrlsSensorTypeLunAir.WrlsSmoke] = SmokeSetLunAirDefault;
            _sensorSetLunAirDefault[(int)WrlsSensorTypeLunAir.WrlsFlood] = FloodSetLunAirDefault;
            _sensorSetLunAirDefault[(int)WrlsSensorTypeLunAir.WrlsTilt] = TiltSetLunAirDefault;
            _sensorSetLunAirDefault[(int)WrlsSensorTypeLunAir.WrlsTiltPluse] = TiltPulsSetLunAirDefault;
            _sensorSetLunAirDefault[(int)WrlsSensorTypeLunAir.WrlsAlarmKey] = AlarmKeyLunAirDefault;

            //Массив списка Сенсоров для Лун Air
            _wrlsSensorTypeLunAir = new Dictionary<byte, string>
            {
                {(byte)WrlsSensorTypeLunAir.WrlsPir, "GT PIR\\CRT"},
                {(byte)WrlsSensorTypeLunAir.WrlsPirCombi, "GT PGB"},
                {(byte)WrlsSensorTypeLunAir.WrlsMagnet, "GT MC"},
                {(byte)WrlsSensorTypeLunAir.WrlsSmoke, "GT Smoke"},
                {(byte)WrlsSensorTypeLunAir.WrlsFlood, "GT Flood"},
                {(byte)WrlsSensorTypeLunAir.WrlsTiltPluse, "GT MC+"},
                {(byte)WrlsSensorTypeLunAir.WrlsAlarmKey, "GT AlarmButton"}
            };
            // WrlsSensorTypeLunAir.WrlsTilt has no label here, so it is not offered by this list.
            // IsLunAirSettings also rebuilds and trims this list on every read for a Lun-Air
            // receiver.
            WrlsSensorTypeLunAirList = new List<string>(_wrlsSensorTypeLunAir.Values);

            //Массив списка Сенсоров для Лун Air 
            _keyboardReaderLunAir = new Dictionary<byte, string>
            {
                {(byte)WrlsKbTypeLunAir.Kb, "GT Keypad"},
                 {(byte)WrlsKbTypeLunAir.Rd, "GT DoorKey"}
            };
            // Keyboard and reader kinds keyed by WrlsKbTypeLunAir. KeyboardReaderLunAir stores the
            // key byte itself as the sensor type.
            KeyboardReaderLunAirList = new List<string>(_keyboardReaderLunAir.Values);


            //Коэффициент усиления PIR
            _pirGainTypeLunAir = new Dictionary<uint, string>
            {
                {0x00, "1 (" + Language.Low + ")"},
                {0x01, "2"},
                {0x02, "3"},
                {0x03, "4"},
                {0x04, "5"},
                {0x05, "6"},
                {0x06, "7"},
                {0x07, "8 (" + Language.High + ")"}
            };

            //Акустика PIR
            _pirAudioGainTypeLunAir = new Dictionary<uint, string>
            {
                {0x00, "" + Language.Off},
                {0x01, "1 (" + Language.Low + ")"},
                {0x02, "2"},
                {0x03, "3 (" + Language.High + ")"}
            };

            //Дым
            SmokeLunAirList = new List<string>(Enumerable.Range(54, 39).Select(x => x.ToString()));

            //Чувствительность TILT
            _tiltSensitivityLunAir = new Dictionary<uint, string>
            {
                {0x00, "" + Language.Off},
                {0x01, "1 (" + Language.Low + ")"},
                {0x02, "2"},
                {0x03, "3"},
                {0x04, "4"},
                {0x05, "5"},
                {0x06, "6"},
                {0x07, "7 (" + Language.High + ")"}
            };

            //Угол TILT
            _tiltAngleLunAir = new Dictionary<uint, string>();
            _tiltAngleLunAir.Add(0x00, "" + Language.Off);
            // Key 0 is off and keys 3 to 90 use their own number as the label, since Range(3, 88)
            // ends at 90. Raw values 1, 2 and anything above 90 have no label.
            Enumerable.Range(3, 88).ToList().ForEach(i => _tiltAngleLunAir.Add((uint)i, string.Format("{0}", i)));

            //Чувствительность TILT+
            _tiltPlusSensitivityLunAir = new Dictionary<uint, string>
            {
                {0x00, "" + Language.Off},
                {0x01, "1 (" + Language.Low + ")"},
                {0x02, "2"},
                {0x03, "3"},
                {0x04, "4"},
                {0x05, "5"},
                {0x06, "6"},
                {0x07, "7 (" + Language.High + ")"}
            };

            //Угол TILT+
            _tiltPlusAngleLunAir = new Dictionary<uint, string>();
            _tiltPlusAngleLunAir.Add(0x00, "" + Language.Off);
            // Uses the same scale as the tilt angle map: off, then 3 to 90.
            Enumerable.Range(3, 88).ToList().ForEach(i => _tiltPlusAngleLunAir.Add((uint)i, string.Format("{0}", i)));



            //Списки Крыла для Лун Air
            PirGainLunAirList = new List<string>(_pirGainTypeLunAir.Values);
            PirAudioGainLunAirList = new List<string>(_pirAudioGainTypeLunAir.Values);
            TiltSensitivityLunAirList = new List<string>(_tiltSensitivityLunAir.Values);
            // TiltAngleLunAirList has 89 entries, the off label followed by 3 to 90.
            TiltAngleLunAirList = new List<string>(_tiltAngleLunAir.Values);
            TiltPlusSensitivityLunAirList = new List<string>(_tiltPlusSensitivityLunAir.Values);
            TiltPlusAngleLunAirList = new List<string>(_tiltPlusAngleLunAir.Values);


            //Inits settings
            _originalWirelessZoneCount = _wrlsZoneCount = 0;
            // Both counts start at 0. CloneWireless is called on the model before Update derives
            // _wrlsZoneCount from the configuration and fills WirelesZones.
            _model.CloneWireless();
            //calculate wireless zones count
            Update();
        }

        /// <summary>
        /// Receiver types and their minimal sensor loss timeouts
        /// </summary>
        private void InitializeWirelesRecieverType()
        {
            // Receiver labels keyed by WirelesRecieverTypeEnum. ReciverType shows the label for
            // the stored byte, and its setter turns the picked label back into a byte with
            // KeyByValue, so two entries should not share a label.
            _wrlsRecieverType = new Dictionary<byte, string>
            {
                {(byte)WirelesRecieverTypeEnum.WirelesReciverOff, Language.WirelesZones_Unused},
                {(byte)WirelesRecieverTypeEnum.WirelesReciverLunRorPirt, Language.ProtectionAndSecurity},
                {(byte)WirelesRecieverTypeEnum.WirelesReciverViSonic, Language.WirelesReciver_ViSonic},
                {(byte)WirelesRecieverTypeEnum.WirelesReciverAjax, Language.WirelesReciver_Ajax},
                {(byte)WirelesRecieverTypeEnum.WirelesReciverAstra, Language.WirelesReciver_Astra},
                {(byte)WirelesRecieverTypeEnum.WirelesReciverRielta, Language.WirelesReciver_Rielta},
                {(byte)WirelesRecieverTypeEnum.WirelesReciverRoiscok, Language.WirelesReciver_Roiscok},
                {(byte)WirelesRecieverTypeEnum.WirelesReciverR433Visonic, Language.WirelesReciver_R433Visonic},
                {(byte)WirelesRecieverTypeEnum.WirelesReciverCrow, Language.WirelesReciver_Crow},
                {(byte)WirelesRecieverTypeEnum.WirelesReciverJablotron, Language.WirelesReciver_Р433МJablotron},
                {(byte)WirelesRecieverTypeEnum.WirelesReciverAstraRIM, Language.WirelesReceiver_AstraRIM},
                {(byte)WirelesRecieverTypeEnum.WirelesReciverAjaxMRR101, Language.WirelesReciver_AjaxMRR101},
                {(byte)WirelesRecieverTypeEnum.WirelesReciverRieltaRK, Language.WirelesReciver_RieltaRK},
                {(byte)WirelesRecieverTypeEnum.WirelesReciverRieltaRKNew, Language.WirelesReciver_RieltaRK + " New"},
                {(byte)WirelesRecieverTypeEnum.WirelesReciverAstraRIMnew, Language.WirelesReceiver_AstraRIM + " New"},
                {(byte)WirelesRecieverTypeEnum.WirelesReciverLunAir, "Lun-Air (Granat)"}
            };

            //Минимальная потеря связи для беспроводных, минуты
            MinSensorLossToutRulesDictionary = new Dictionary<byte, int>();
            // Minimum loss timeout in minutes per receiver type. WirelesReciverOff has no entry,
            // so lookups for it yield 0. The ReciverType setter stores the value times 60; for
            // example 70 becomes 4200 seconds in TestTimeoutWrlsConnect.
            MinSensorLossToutRulesDictionary.Add((byte)WirelesRecieverTypeEnum.WirelesReciverViSonic, 70);
            MinSensorLossToutRulesDictionary.Add((byte)WirelesRecieverTypeEnum.WirelesReciverAjax, 70);
            MinSensorLossToutRulesDictionary.Add((byte)WirelesRecieverTypeEnum.WirelesReciverAstra, 70);
            MinSensorLossToutRulesDictionary.Add((byte)WirelesRecieverTypeEnum.WirelesReciverRielta, 10);
            MinSensorLossToutRulesDictionary.Add((byte)WirelesRecieverTypeEnum.WirelesReciverRieltaRK, 10);
            MinSensorLossToutRulesDictionary.Add((byte)WirelesRecieverTypeEnum.WirelesReciverRoiscok, 70);
            MinSensorLossToutRulesDictionary.Add((byte)WirelesRecieverTypeEnum.WirelesReciverR433Visonic, 70);
            MinSensorLossToutRulesDictionary.Add((byte)WirelesRecieverTypeEnum.WirelesReciverCrow, 10);
            MinSensorLossToutRulesDictionary.Add((byte)WirelesRecieverTypeEnum.WirelesReciverJablotron, 45);
            MinSensorLossToutRulesDictionary.Add((byte)WirelesRecieverTypeEnum.WirelesReciverAstraRIM, 70);
            MinSensorLossToutRulesDictionary.Add((byte)WirelesRecieverTypeEnum.WirelesReciverAjaxMRR101, 25);
            MinSensorLossToutRulesDictionary.Add((byte)WirelesRecieverTypeEnum.WirelesReciverRieltaRKNew, 10);
            MinSensorLossToutRulesDictionary.Add((byte)WirelesRecieverTypeEnum.WirelesReciverAstraRIMnew, 70);
            MinSensorLossToutRulesDictionary.Add((byte)WirelesRecieverTypeEnum.WirelesReciverLunRorPirt, 10);
            MinSensorLossToutRulesDictionary.Add((byte)WirelesRecieverTypeEnum.WirelesReciverLunAir, 10);
        }

        #endregion

        #region [override]
        /// <summary>
        /// обновление картинки
        /// </summary>
        protected override void ChangeImagePath()
        {
            // The icon is green when zones are in use and red when there are none.
            ImagePath = _enable ? "ok-green.png" : "ko-red.png";
            var configuration = ConfigProxy.Configuration;
            var enable = (configuration.WirelessZonesRecieverType == (byte)WirelesRecieverTypeEnum.WirelesReciverOff);
            // A receiver type of WirelesReciverOff overrides both with the grey icon.
            ImagePath = enable ? "ko-grey.png" : ImagePath;
        }
        #endregion

        #region [Wireless receiver type]

        public Dictionary<byte, string> WirelesRecieverType
        {
            get { return _wrlsRecieverType; }
            set { _wrlsRecieverType = value; }
        }
        public List<string> WirelesRecieverTypeList { get; set; }

        /// <summary>
        /// Choices for WirelesZonesCount. CalculateZoneCount replaces this list when the zone limit
        /// changes.
        /// </summary>
        public List<string> WirelesZonesNumbers { get; set; }



        /// <summary>
        /// False only when the stored receiver type is WirelesReciverOff.
        /// </summary>
        public bool UnusedOff => ((WirelesRecieverTypeEnum)ConfigProxy.Configuration.WirelessZonesRecieverType != WirelesRecieverTypeEnum.WirelesReciverOff);




        /// <summary>
        /// Stored in seconds but shown in minutes. The getter divides by 60, with UInt32.MaxValue
        /// reading as 0, and the setter multiplies by 60, so 25 minutes is stored as 1500.
        /// </summary>
        public uint TestTimeoutWrlsConnect
        {
            get { return ConfigProxy == null ? (uint)0 : FromSecondsToMinutes(ConfigProxy.Configuration.TestTimeoutWrlsConnect); }
            set
            {
                if (ConfigProxy != null)
                    ConfigProxy.Configuration.TestTimeoutWrlsConnect =  FromMinutesToSeconds(value);
                // Only the change flag is raised here. The value itself is re-announced by the
                // ReciverType getter.
                OnPropertyChanged("IsChangedTestTimeoutWrlsConnect");
            }
        }
        public uint OriginalTestTimeoutWrlsConnect
        {
            get { return ConfigProxyOrig == null ? (uint)0 : FromSecondsToMinutes(ConfigProxyOrig.Configuration.TestTimeoutWrlsConnect); }
        }
        public bool IsChangedTestTimeoutWrlsConnect
        {
            // The comparison is made in minutes, so stored values that truncate to the same
            // minute, such as 120 and 150 seconds, count as unchanged.
            get { return !TestTimeoutWrlsConnect.Equals(OriginalTestTimeoutWrlsConnect); }
        }



        public string WirelesZonesCount
        {
            get { return _wrlsZoneCount.ToString(); }
            set
            {
                int oldNum = _wrlsZoneCount;
                // int.Parse throws on non-numeric text. Values arrive from WirelesZonesNumbers,
                // which runs from 0 to at most 48.
                _wrlsZoneCount = int.Parse(value);
                OnPropertyChanged("IsChangedWirelesZonesCount");
                if (IsCrowSettings)
                {
                    OnPropertyChanged("CrowNumbersList");
                }
                // The enable bitmask is rebuilt from the new count before the trailing
                // retranslator slots are cleared and listeners are notified.
                EnableWirelesZones();

                if (oldNum > _wrlsZoneCount)
                {
                    // When the count shrinks, for example from 10 to 6, entries 6 through 9 of
                    // WirelessZoneRetranslatorId are set to 0xFF. Growing the count leaves
                    // existing entries untouched.
                    for (int idx = _wrlsZoneCount; idx < oldNum; idx++)
                        ConfigProxy.Configuration.WirelessZoneRetranslatorId[idx] = 0xFF;
                }

                RaiseUpdated();
            }
        }
        /// <summary>
        /// Counts the leading enabled bits of the original EnableWirelesZones for zones 0-47 and
        /// stops at the first clear bit. Bits set for zones 0, 1, 2 and 5 give 3. A null or empty
        /// array gives 0.
        /// </summary>
        public string OriginalWirelesZonesCount
        {
            get
            {
                _originalWirelessZoneCount = 0;
                for (var num = 0; num < 48; num++)
                {
                    // With a null original proxy every iteration is skipped and the count stays 0.
                    if (ConfigProxyOrig == null)
                        continue;
                    if (ConfigProxyOrig.Configuration.EnableWirelesZones != null
                        && ConfigProxyOrig.Configuration.EnableWirelesZones.Count() != 0
                        && ((ConfigProxyOrig.Configuration.EnableWirelesZones[num.zoneOffset16()] & (1 << (num.zoneIndex16()))) > 0))
                    {
                        _originalWirelessZoneCount++;
                    }
                    else
                    {
                        break;
                    }
                }
                return _originalWirelessZoneCount.ToString();
            }
        }
        public bool IsChangedWirelesZonesCount
        {
            // Reads the field rather than OriginalWirelesZonesCount, so the result reflects the
            // value from the last time that property was read.
            get { return !(_wrlsZoneCount.Equals(_originalWirelessZoneCount)); }
        }

        /// <summary>
        /// List Select Groups
        /// </summary>
        public List<string> SelectGroupsList { get; set; }

        /// <summary>
        /// Select Group in 
        /// </summary>
        public string SelectGroup
        {
            get
            {
                return _numberSelectGroup;
            }
            set
            {
                _numberSelectGroup = value;
                // Filter key: 0 lists all zones and 1-16 keep zones whose Group equals the key
                // minus one; the label "3" keeps zones with Group 2.
                byte numSelectGroup = _selectGroups.KeyByValue(value);
                
                // The rows are rebuilt from scratch, and each new row gets its event handlers
                // through AddToWirelesZonesList.
                WirelesZones.Clear();

                // Wireless zones add
                for (byte zoneNum = 0; zoneNum < _wrlsZoneCount; zoneNum++)
                {
                    if (numSelectGroup == 0)
                        AddToWirelesZonesList(zoneNum);
                    else
                    {
                        if (ConfigProxy.Configuration.WirelessZones[zoneNum].Group == numSelectGroup - 1)
                            AddToWirelesZonesList(zoneNum);
                    }

                }

                // Selects the first row of the filtered list. An empty result leaves the previous
                // _lstSelectedItem in place.
                if(WirelesZones.Count > 0)
                {
                    foreach (WirelesZoneViewModel item in WirelesZones)
                    {
                        _lstSelectedItem = item;
                        OnPropertyChanged("lstSelectedItem");
                        break;
                    }
                }
                UpdateBinding(this);
            }
        }

        /// <summary>
        /// Reciver type
        /// </summary>
        public string StrReceiverType
        {
            get
            {
                string wrlsReciver = string.Empty;
                // Falls back to the unused label when the proxy is null or the stored byte has no
                // label, then prefixes the TransmitterType caption.
                if (ConfigProxy != null) WirelesRecieverType.TryGetValue(ConfigProxy.Configuration.WirelessZonesRecieverType, out wrlsReciver);
                if (string.IsNullOrEmpty(wrlsReciver)) wrlsReciver = Language.WirelesZones_Unused;
                return Language.TransmitterType + ": " + wrlsReciver;
            }
        }
        /// <summary>
        /// Reciver type
        /// </summary>
        public string ReciverType
        {
            get
            {
                // Reading this getter has side effects: it can rewrite TestTimeoutWrlsConnect and
                // CrowVideoConfig, and it raises notifications for many dependent flags. Every
                // read, including those from IsChangedReciverType and the setter, triggers them.
                string wrlsReciver = string.Empty;
                var configuration = ConfigProxy.Configuration;

                if (ConfigProxy != null) WirelesRecieverType.TryGetValue(configuration.WirelessZonesRecieverType, out wrlsReciver);
                if (string.IsNullOrEmpty(wrlsReciver)) wrlsReciver = Language.WirelesZones_Unused;

                // While the Astra label is selected, each read sets the timeout to 70 minutes
                // through the property, which stores 4200 seconds.
                if (wrlsReciver == Language.WirelesReciver_Astra) TestTimeoutWrlsConnect = 70;

                // When the label is not the WirelesReciver_Crow label, all 16 camera entries are
                // reset. Each struct returns to default, gets a new four-byte zone_num array, and
                // has its StateMode zone field set to 0x3F, a value above 47 that GetNumVideo and
                // RefreshCrowNumberList skip.
                if (wrlsReciver != Language.WirelesReciver_Crow)
                    for (var ii = 0; ii < 16; ii++)
                    {
                        configuration.CrowVideoConfig[ii] = default(CrowVideoConfiguration);
                        configuration.CrowVideoConfig[ii].cameraEventSettings.zone_num = new byte[4];
                        configuration.CrowVideoConfig[ii].StateMode = (byte)CameraEventSettingsHelper.setBitfield(configuration.CrowVideoConfig[ii].StateMode, 1, 6, 0x3F);
                    }

                // These flags all derive from WirelessZonesRecieverType, so they are re-announced
                // together.
                OnPropertyChanged("TestTimeoutWrlsConnect");
                OnPropertyChanged("IfNotAstraReciverType");
                OnPropertyChanged("IfAstraReciverType");

                OnPropertyChanged("IsRieltaSettings");
                OnPropertyChanged("ShowAjaxColumns");
                OnPropertyChanged("ShowCrowColumns");
                OnPropertyChanged("ShowRieltaRkiСolumn");
                OnPropertyChanged("IsCrowReciver");
                OnPropertyChanged("IsLunAirReciver");
                OnPropertyChanged("IsNotCrowReciver");
                OnPropertyChanged("HeaderName");
                return wrlsReciver;
            }
            set
            {
                try
                {
                    // A network number of 0 is raised to 1 before anything else, whatever the new
                    // receiver type is.
                    if (ConfigProxy.Configuration.Rielta_network == 0) ConfigProxy.Configuration.Rielta_network = 1;
                    // Captures the old label, which also runs the getter's side effects for the
                    // old receiver type.
                    var orgReceiverType = ReciverType;
                    var receiverType = WirelesRecieverType.KeyByValue(value);
                    if (ConfigProxy != null) ConfigProxy.Configuration.WirelessZonesRecieverType = receiverType;
                    // For receivers other than WirelesReciverCrow, WirelesReciverRieltaRK,
                    // WirelesReciverRieltaRKNew and WirelesReciverLunRorPirt, all 16 wireless
                    // siren IDs become UInt32.MaxValue and the enable and arm-acknowledge masks
                    // are set to their all-on values.
                    switch (receiverType)
                    {
                        case (byte)WirelesRecieverTypeEnum.WirelesReciverCrow:
                        case (byte)WirelesRecieverTypeEnum.WirelesReciverRieltaRK:
                        case (byte)WirelesRecieverTypeEnum.WirelesReciverRieltaRKNew:
                        case (byte)WirelesRecieverTypeEnum.WirelesReciverLunRorPirt:
                            break;
                        default:
                            {
                                if (ConfigProxy != null)
                                {
                                    for (var i = 0; i < 16; ++i)
                                    {
                                        ConfigProxy.Configuration.WirelessSirens.wid[i] = UInt32.MaxValue;
                                    }
                                    ConfigProxy.Configuration.WirelessSirens.enabledMask = (int)WirelessSirensEnabledMask.allSirensOn;
                                    ConfigProxy.Configuration.WirelessSirens.armAckEnabled = (int)WirelessSirensArmAckEnabled.allArmAcksEnabled;
                                }
                            }
                            break;
                    }
                    // For WirelesReciverRielta, WirelesReciverLunRorPirt and
                    // WirelesReciverRieltaRK, the network number is kept within 1-127 (0 becomes
                    // 1, 255 becomes 127).
                    switch (receiverType)
                    {
                        case (byte)WirelesRecieverTypeEnum.WirelesReciverRielta:
                        case (byte)WirelesRecieverTypeEnum.WirelesReciverLunRorPirt:
                        case (byte)WirelesRecieverTypeEnum.WirelesReciverRieltaRK:
                            {
                                if (ConfigProxy != null)
                                {
                                    if (ConfigProxy.Configuration.Rielta_network == 0)
                                        ConfigProxy.Configuration.Rielta_network = 1;
                                    if (ConfigProxy.Configuration.Rielta_network == 255)
                                        ConfigProxy.Configuration.Rielta_network = 127;
                                    // RieltaUserConfigEnabled treats only 1 as true, so this 0xFF
                                    // value shows as unchecked there.
                                    ConfigProxy.Configuration.Rielta_user_conf_on = 0xFF;
                                }
                            }
                            break;
                    }
                    // Sensor IDs are cleared only when the label actually changed. The zone-type
                    // cleanup on the next line runs on every assignment.
                    if (value != orgReceiverType)
                    {
                        //Если поменяли радоприёмник, то ID сбрасывается
                        ResetWrlsID();
                    }
                    //Если нельзя использовать сенсоры, то их тип сбрасывается на Unused
                    ResetWrlsZoneTypeToUnused(receiverType);

                    //Беспроводные зоны
                    if (ConfigProxy != null && ConfigProxy.Configuration.DozorEnable == (int)NetworkMode.NetworkModeDozor)
                    {
                        // When DozorEnable selects NetworkModeDozor, setting any receiver turns
                        // Wi-Fi off and disables its UART.
                        ConfigProxy.Configuration.WifiConfig.Enable = (int)WifiStates.Off;
                        ConfigProxy.Configuration.WifiConfig.Uart = (int)Uarts.Disable;
                    }
                    //Минимальная потря связи для беспроводных
                    MinSensorLossToutRulesDictionary.TryGetValue(receiverType, out _minSensorLossTout);
                    // The MinSensorLossTout getter repeats the lookup for the newly stored type,
                    // so the timeout becomes that receiver's minimum in minutes times 60. A
                    // receiver without a rule stores 0.
                    ConfigProxy.Configuration.TestTimeoutWrlsConnect = (uint)MinSensorLossTout * 60;


                    OnPropertyChanged("IsChangedReciverType");
                    RaiseUpdated();
                }
                catch (Exception ex)
                {
                    // The exception is written to the debug output and then rethrown unchanged.
                    Debug.Print(ex.Message);
                    throw;
                }
            }
        }
        public string OriginalReciverType
        {
            get
            {
                string reciver = string.Empty;
                // Returns the unused label for a null original proxy or for an original byte that
                // has no label.
                if (ConfigProxyOrig != null) _wrlsRecieverType.TryGetValue(ConfigProxyOrig.Configuration.WirelessZonesRecieverType, out reciver);
                if (string.IsNullOrEmpty(reciver)) reciver = Language.WirelesZones_Unused;
                return reciver;
            }
        }
        public bool IsChangedReciverType
        {
            // Calling ReciverType here also runs its getter side effects.
            get { return !ReciverType.Equals(OriginalReciverType); }
        }

        public bool sendInterferenceCode
        {
            // The value is stored as a byte, 1 for true and 0 for false; any other stored value
            // reads as false.
            get { return ConfigProxy.Configuration.SendInterferenceCode == 1; }
            set { ConfigProxy.Configuration.SendInterferenceCode = (byte)(value ? 1 : 0); OnPropertyChanged("IsChangedsendInterferenceCode"); }
        }

        public bool IsChangedsendInterferenceCode
        {
            get
            {
                // Returns false without a working proxy; otherwise it compares the raw bytes of
                // the two configurations.
                return ConfigProxy != null && !(ConfigProxy.Configuration.SendInterferenceCode.Equals(ConfigProxyOrig.Configuration.SendInterferenceCode));
            }
        }

        public bool RieltaUserConfigEnabled
        {
            // Only a stored 1 reads as true.
            get { return ConfigProxy.Configuration.Rielta_user_conf_on == 1; }
            set { ConfigProxy.Configuration.Rielta_user_conf_on = (byte)(value ? 1 : 0); OnPropertyChanged("IsChangedRieltaUserConfigEnabled"); }
        }
        public bool OriginalRieltaUserConfigEnabled
        {
            get { return (ConfigProxyOrig.Configuration.Rielta_user_conf_on == 1); }
        }
        public bool IsChangedRieltaUserConfigEnabled
        {
            get { return !RieltaUserConfigEnabled.Equals(OriginalRieltaUserConfigEnabled); }
        }
        public bool IsRieltaSettings
        {
            get
            {
                // Only WirelesReciverRielta counts here; the RK variants do not.
                return (ConfigProxy.Configuration.WirelessZonesRecieverType == (int)WirelesRecieverTypeEnum.WirelesReciverRielta);
            }
        }
        public bool IsCrowReciver
        {
            get { return ConfigProxy.Configuration.WirelessZonesRecieverType == (int)WirelesRecieverTypeEnum.WirelesReciverCrow; }
        }
        public bool IsNotCrowReciver
        {
            get { return !IsCrowReciver; }
        }
        public bool IsLunAirReciver
        {
            get { return ConfigProxy.Configuration.WirelessZonesRecieverType == (int)WirelesRecieverTypeEnum.WirelesReciverLunAir; }
        }
        #endregion

        #region [Selected wireless zone]
        private void AddToWirelesZonesList(byte number)
        {
            // Subscribes this view model to the row's terminal and ID events before adding the
            // row, so edits made inside a row reach OnCurrentWrlsZoneTerminalChanged and
            // OnEventIdChanged.
            var viewModel = new WirelesZoneViewModel(_model, number);
            viewModel.EventTerminalChanged += OnCurrentWrlsZoneTerminalChanged;
            viewModel.EventIdChanged += OnEventIdChanged;
            WirelesZones.Add(viewModel);

        }
        /// <summary>
        /// Call trigger if ID changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnEventIdChanged(object sender, GenericEventArgs<int> e)
        {
            // Only the WirelesReciverLunAir and WirelesReciverCrow receivers refresh all bindings
            // after an ID edit; for other receivers the event has no effect.
            var configuration = ConfigProxy.Configuration;

            // LunAir
            if (configuration.WirelessZonesRecieverType == (byte)WirelesRecieverTypeEnum.WirelesReciverLunAir ||
                configuration.WirelessZonesRecieverType == (byte)WirelesRecieverTypeEnum.WirelesReciverCrow)
                UpdateBinding(this);
        }
        private void OnCurrentWrlsZoneTerminalChanged(object sender, GenericEventArgs<int> e)
        {
            // Rebuilds WirelesZones, so the row that raised this event is replaced by a new view
            // model.
            CalculateWirelesZoneCount();
            int listSelectedIndex = 0;
            // Walks the rebuilt list, leaving _lstSelectedItem on the last row. _selectedIndex is
            // overwritten right below in both branches.
            foreach (WirelesZoneViewModel item in WirelesZones)
            {
                _selectedIndex = listSelectedIndex;
                _lstSelectedItem = item;
                OnPropertyChanged("lstSelectedItem");
                listSelectedIndex++;
             }
            // With a group filter, the row is found by searching wzcBuf, which the
            // ListSelectedIndex setter has to have built beforehand. For example, wzcBuf {2, 5, 9}
            // and zone 5 give row 1. Without a filter the zone number is used directly as the row.
            var numSelectGroup = _selectGroups.KeyByValue(_numberSelectGroup);
            if (numSelectGroup > 0 && _wrlsZoneCount > 0)
            {
                for (byte zoneNum = 0; zoneNum < wzcBuf.Length; zoneNum++)
                {
                    if (wzcBuf[zoneNum] == e.Value)
                    {
                        _selectedIndex = zoneNum;
                        break;
                    }
                }

            }
            else
                _selectedIndex = e.Value;

            // After the row is announced, the zone number itself, clamped to 0, becomes _index
            // regardless of the row.
            OnPropertyChanged("ListSelectedIndex");

            // LunAir
            _index = e.Value < 0 ? 0 : e.Value;

            var configuration = ConfigProxy.Configuration;
            if (configuration.WirelessZonesRecieverType == (byte)WirelesRecieverTypeEnum.WirelesReciverLunAir)
            {
                string s = sender as string;
                // Type rewriting below runs only when the sender is the string "OnEventZoneType";
                // any other sender in the Lun-Air case only refreshes bindings.
                if (s == "OnEventZoneType")
                {
                    var conf = ConfigProxyOrig.Configuration;
                    // The zone word is tested in priority order: first the DeviceTypeRadioKeyFob
                    // bits, then the ZonesTypeMask field against TypeKeyboard and then
                    // AlarmButton. Otherwise the zone's displayed type decides between the smoke
                    // and PIR kinds.
                    var bDevTypeRadioKeyFob = ((configuration.WirelessZones[_index].ZoneTypeAndSilentAndKeyFob & (uint)ZonesType.DeviceTypeRadioKeyFob) == (uint)ZonesType.DeviceTypeRadioKeyFob);
                    var bLunAirKeyboard = ((configuration.WirelessZones[_index].ZoneTypeAndSilentAndKeyFob & (uint)WirelessZoneObjectMask.ZonesTypeMask) == (uint)ZonesType.TypeKeyboard);
                    var bLunAirButton = ((configuration.WirelessZones[_index].ZoneTypeAndSilentAndKeyFob & (uint)WirelessZoneObjectMask.ZonesTypeMask) == (uint)ZonesType.AlarmButton);
                    // Key fob: type RadioKeyFob with settings 0xFFF0, and the settings are copied
                    // into the original configuration as well.
                    if (bDevTypeRadioKeyFob)
                    {
                        configuration.crowWrlsSensors[_index].type = (byte)WrlsKbTypeLunAir.RadioKeyFob;
                        configuration.crowWrlsSensors[_index].settings = 0xFFF0;
                        conf.crowWrlsSensors[_index].settings = 0xFFF0;
                    }
                    else if (bLunAirKeyboard)
                    {
                        configuration.crowWrlsSensors[_index].type = (byte)WrlsKbTypeLunAir.Kb;
                        conf.crowWrlsSensors[_index].type = (byte)WrlsKbTypeLunAir.Kb;
                    }
                    else if (bLunAirButton)
                        configuration.crowWrlsSensors[_index].type = (byte)WrlsKbTypeLunAir.AlarmButton;
                    else
                    {
                        // A new row view model is built only to read the zone's Type label. The
                        // fire label selects the smoke type with SmokeSetLunAirDefault; anything
                        // else selects PIR with 0xFF02. Both configurations are written, so these
                        // defaults do not count as changes.
                        if (new WirelesZoneViewModel(ConfigProxy, _index).Type == Language.ZoneFire)
                        {

                            configuration.crowWrlsSensors[_index].type = (byte)WrlsSensorType0x.WrlsSmoke;
                            conf.crowWrlsSensors[_index].type = (byte)WrlsSensorType0x.WrlsSmoke;

                            configuration.crowWrlsSensors[_index].settings = SmokeSetLunAirDefault;
                            conf.crowWrlsSensors[_index].settings = SmokeSetLunAirDefault;
                        }
                        else
                        {
                            configuration.crowWrlsSensors[_index].type = (byte)WrlsSensorType0x.WrlsPir;
                            conf.crowWrlsSensors[_index].type = (byte)WrlsSensorType0x.WrlsPir;
                            configuration.crowWrlsSensors[_index].settings = 0xFF02;
                            conf.crowWrlsSensors[_index].settings = 0xFF02;
                        }
                    }
                    // Keyboard and alarm-button zones get settings 0xFF02 in both configurations
                    // after their type is set.
                    if (bLunAirKeyboard || bLunAirButton)
                    {
                        configuration.crowWrlsSensors[_index].settings = 0xFF02;
                        conf.crowWrlsSensors[_index].settings = 0xFF02;
                    }
                }
                UpdateBinding(this);
            }
            //-------------------

            OnPropertyChanged("SensorType");
            // _index now points at a possibly different zone, so every per-sensor property is
            // re-announced. OnCrowPropertyChanged adds the detail fields when IsCrowSettings
            // holds.
            OnPropertyChanged("SensorTypeLunAir");
            OnPropertyChanged("IsChangedSensorType");
            OnPropertyChanged("IsCrowSettings");
            OnPropertyChanged("SensorTypeLunR");
            OnPropertyChanged("IsChangedSensorTypeLunR");
            OnPropertyChanged("IsLunRSettings");
            OnPropertyChanged("IsLunAirKeyboard");
            OnPropertyChanged("IsLunAirSettings");
            OnPropertyChanged("IsDeviceTypeRadioKeyFob");
            //-----
            OnPropertyChanged("IsPirSensorType");
            OnPropertyChanged("IsMagnetSensorType");
            OnPropertyChanged("IsSmokeSensorType");
            OnPropertyChanged("IsGlassSensorType");
            OnPropertyChanged("IsVideoSensorType");
            OnCrowPropertyChanged();
            OnPropertyChanged("IsExternalSettingsSensors");

            //-----Только для 14 модификации
            //---------------------------
            OnPropertyChanged("IsPirR_LunR_SensorType");

            //-----Только для Лун Air
            //---------------------------
            OnPropertyChanged("IsChangedSensorTypeLunAir");
            OnPropertyChanged("IsPirSensorTypeLunAir");
            OnPropertyChanged("IsPirCombiSensorTypeLunAir");
            OnPropertyChanged("IsMagnetSensorTypeLunAir");
            OnPropertyChanged("IsSmokeSensorTypeLunAir");
            OnPropertyChanged("IsTiltSensorTypeLunAir");
            OnPropertyChanged("IsTiltPlusSensorTypeLunAir");

            // The camera choices and the bound camera are re-read for the new zone.
            OnPropertyChanged("CrowNumbersList");
            OnPropertyChanged("CrowNumber");
        }







        /// <summary>
        /// Row shown as selected in WirelesZones. It differs from _index while a group filter hides
        /// some zones.
        /// </summary>
        private int _selectedIndex = 0;
        /// <summary>
        /// Current group filter label. Update resets it to the all-groups label.
        /// </summary>
        private string _numberSelectGroup = Language.All;
        public int ListSelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                // With a group filter, wzcBuf is refilled with the numbers of matching zones in
                // order, and the row maps to wzcBuf[row]. Zones 2, 5 and 9 in the group with row 1
                // give _index 5. A negative row is treated as row 0.
                var numSelectGroup = _selectGroups.KeyByValue(_numberSelectGroup);
                if (numSelectGroup > 0 && _wrlsZoneCount > 0)
                {
                    int cnt = 0;
                    // The buffer has _wrlsZoneCount slots, but only the first cnt are filled; the
                    // rest stay 0.
                    wzcBuf = new byte[_wrlsZoneCount];
                    for (byte zoneNum = 0; zoneNum < _wrlsZoneCount; zoneNum++)
                    {
                        if (ConfigProxy.Configuration.WirelessZones[zoneNum].Group == numSelectGroup-1)
                        {
                            wzcBuf[cnt++] = zoneNum;
                        }
                    }
                    _index = wzcBuf[(value < 0 ? 0 : value)];
                }
                else
                    _index = value < 0 ? 0 : value;
                       


                // The row is clamped to 0 in the same way. A value of -1 ends in RaiseRefreshed
                // instead of UpdateBinding.
                _selectedIndex = value < 0 ? 0 : value;
                OnPropertyChanged("SensorType");
                OnPropertyChanged("IsChangedSensorType");
                OnPropertyChanged("IsCrowSettings");
                OnPropertyChanged("SensorTypeLunR");
                OnPropertyChanged("IsChangedSensorTypeLunR");
                OnPropertyChanged("IsLunRSettings");
                OnPropertyChanged("IsLunAirKeyboard");
                OnPropertyChanged("IsLunAirSettings");
                OnPropertyChanged("IsDeviceTypeRadioKeyFob");

                OnPropertyChanged("IsPirSensorType");
                OnPropertyChanged("IsMagnetSensorType");
                OnPropertyChanged("IsSmokeSensorType");
                OnPropertyChanged("IsGlassSensorType");
                OnPropertyChanged("IsVideoSensorType");

                //--------
                OnCrowPropertyChanged();

                OnPropertyChanged("CrowNumbersList");
                OnPropertyChanged("CrowNumber");
                OnPropertyChanged("IsExternalSettingsSensors");

                //Только для 14 модификации
                OnPropertyChanged("IsPirR_LunR_SensorType");
                //---------------------------

                
                if (value == -1)
                    RaiseRefreshed();
                 else
                    UpdateBinding(this);

            }
        }

        public WirelesZoneViewModel lstSelectedItem
        {
            get { return _lstSelectedItem; }
            set
            {
                _lstSelectedItem = value;
                // Stores the item without raising a notification, then pauses the calling thread
                // for 151 milliseconds.
                Thread.Sleep(151);
            }
        }

        #region [Crow wrls]
        /// <summary>
        /// Announces every Crow detail property, including the sixteen Group1-Group16 names and
        /// their IsChanged twins, but only when IsCrowSettings holds for the selected zone.
        /// </summary>
        private void OnCrowPropertyChanged()
        {
            // Только для Crow
            if (!IsCrowSettings)
                return;

            ////---------------
            OnPropertyChanged("PirPulse");
            OnPropertyChanged("PirGain");
            OnPropertyChanged("PirPetImmune");
            OnPropertyChanged("IsChangedPirPulse");
            OnPropertyChanged("IsChangedPirGain");
            OnPropertyChanged("IsChangedPirPetImmune");

            //--------
            OnPropertyChanged("MagnetLogic");
            OnPropertyChanged("MagnetInternal");
            OnPropertyChanged("MagnetExternal");
            OnPropertyChanged("IsChangedMagnetLogic");
            OnPropertyChanged("IsChangedMagnetInternal");
            OnPropertyChanged("IsChangedMagnetExternal");

            //--------
            OnPropertyChanged("SmokeCheck");
            OnPropertyChanged("HeatCheck");
            OnPropertyChanged("IsChangedSmokeCheck");
            OnPropertyChanged("IsChangedHeatCheck");

            //---------
            OnPropertyChanged("GlassVibration");
            OnPropertyChanged("GlassFall");
            OnPropertyChanged("GlassBreak");
            OnPropertyChanged("GlassLogic");
            OnPropertyChanged("IsChangedGlassVibration");
            OnPropertyChanged("IsChangedGlassFall");
            OnPropertyChanged("IsChangedGlassBreak");
            OnPropertyChanged("IsChangedGlassLogic");

            //-------
            OnPropertyChanged("IsChangedCrowNumber");
            OnPropertyChanged("ZoneAlarm");
            OnPropertyChanged("IsChangedZoneAlarm");
            OnPropertyChanged("Zone1");
            OnPropertyChanged("IsChangedZone1");
            OnPropertyChanged("Zone2");
            OnPropertyChanged("IsChangedZone2");
            OnPropertyChanged("Zone3");
            OnPropertyChanged("IsChangedZone3");
            OnPropertyChanged("Zone4");
            OnPropertyChanged("IsChangedZone4");

            // Все группы
            for (var ig = 1; ig < 17; ig++)
            {
                // Names are built as "Group" plus 1 to 16, so renaming a GroupN property means
                // updating this loop as well.
                OnPropertyChanged("Group" + ig.ToString());
                OnPropertyChanged("IsChangedGroup" + ig.ToString());
            }

            OnPropertyChanged("GroupAlarm");
            OnPropertyChanged("IsChangedGroupAlarm");
            OnPropertyChanged("GroupArmed");
            OnPropertyChanged("IsChangedGroupArmed");
            OnPropertyChanged("GroupOpen");
            OnPropertyChanged("IsChangedGroupOpen");
            OnPropertyChanged("GroupFire");
            OnPropertyChanged("IsChangedGroupFire");
        }
        public List<string> WrlsSensorTypeList { get; set; }
        public Dictionary<byte, string> WrlsSensorTypes
        {
            get { return _wrlsSensorType; }
            set { _wrlsSensorType = value; }
        }

        public bool BtnInCrow
        {
            get
            {
                // Re-derives the flag from crowWirelessSensorsExtSettingsEnable == 0 on every read
                // and announces IsExternalSettingsSensors.
                _btnInCrow = ConfigProxy.Configuration.crowWirelessSensorsExtSettingsEnable == 0;
                OnPropertyChanged("IsExternalSettingsSensors");
                return _btnInCrow;
            }
            set
            {
                // Setting true clears BtnOutCrow and writes 0. Setting false changes only the
                // field, and the configuration keeps its value.
                _btnInCrow = value;
                if (_btnInCrow)
                {
                    BtnOutCrow = false;
                    ConfigProxy.Configuration.crowWirelessSensorsExtSettingsEnable = 0;
                    OnPropertyChanged("IsCrowSettings");
                }
            }
        }

        public bool BtnOutCrow
        {
            get
            {
                _btnOutCrow = ConfigProxy.Configuration.crowWirelessSensorsExtSettingsEnable == 1;
                OnPropertyChanged("IsExternalSettingsSensors");
                return _btnOutCrow;
            }
            set
            {
                // Mirror of BtnInCrow for the value 1. The two setters call each other only with
                // false, and that path stops without calling back.
                _btnOutCrow = value;
                if (_btnOutCrow)
                {
                    BtnInCrow = false;
                    ConfigProxy.Configuration.crowWirelessSensorsExtSettingsEnable = 1;
                    OnPropertyChanged("IsCrowSettings");
                }

            }
        }

        public bool IsCrowSettings
        {
            get
            {
                // True only if all of the following hold for zone _index: the receiver is
                // WirelesReciverCrow; external settings are 1; the low nibble of the zone word is
                // not TypeLunRSettings; the DeviceTypeRadioKeyFob bits are clear; the
                // ZonesTypeMask field is not TypeKeyboard; the AlarmButton bits are not all set;
                // and the list has at least one row.
                var configuration = ConfigProxy.Configuration;
                //Только для Crow
                bool bExt = (configuration.crowWirelessSensorsExtSettingsEnable == 1);
                bool bCrow = (configuration.WirelessZonesRecieverType == (uint)WirelesRecieverTypeEnum.WirelesReciverCrow);
                bool bLunRSettings = ((configuration.WirelessZones[_index].ZoneTypeAndSilentAndKeyFob & 0x0F) != (uint)ZonesType.TypeLunRSettings);
                bool deviceType = ((configuration.WirelessZones[_index].ZoneTypeAndSilentAndKeyFob & (uint)ZonesType.DeviceTypeRadioKeyFob) == 0);

                bool bLunAirSettings = ((configuration.WirelessZones[_index].ZoneTypeAndSilentAndKeyFob & (uint)(WirelessZoneObjectMask.ZonesTypeMask)) != (uint)ZonesType.TypeKeyboard);
                bool bLunAirKeyboard = ((configuration.WirelessZones[_index].ZoneTypeAndSilentAndKeyFob & (uint)ZonesType.AlarmButton) != (uint)ZonesType.AlarmButton);
                int bWrlZoneCount = WirelesZones.Count;
                return (
                        deviceType && bLunRSettings && bCrow && bLunAirSettings && bLunAirKeyboard && bExt &&
                        (bWrlZoneCount > 0));
            }
        }

        public string IsExternalSettingsSensors
        {
            get
            {
                // Returns "0" when none of the five settings flags hold, "Auto" when
                // IsCrowSettings holds, and "96" for the Lun-R, key fob, keyboard or Lun-Air
                // cases.
                if (!(IsCrowSettings || IsLunRSettings || IsDeviceTypeRadioKeyFob || IsLunAirKeyboard || IsLunAirSettings))
                    return "0";
                return IsCrowSettings ? "Auto" : "96";
            }
        }

        /// <summary>
        /// Selected wireless sensor for Crow
        /// </summary>
        public string SensorType
        {
            get
            {
                string sensorType = string.Empty;
                if (ConfigProxy != null)
                {
                    // Looks up the label for zone _index's stored type byte; an unknown byte
                    // leaves the result null.
                    var stype = ConfigProxy.Configuration.crowWrlsSensors[_index].type;
                    WrlsSensorTypes.TryGetValue(stype, out sensorType);
                }
                return sensorType;
            }

            set
            {
                // Picking a kind resets the settings word to that kind's default in both
                // configurations, so the Glass label writes GlassSetDefault, and then stores the
                // type byte.
                byte type = WrlsSensorTypes.KeyByValue(value);
                if (ConfigProxy != null)
                {
                    // The dictionary key indexes the five-slot default array directly.
                    uint typeValue = _sensorSetDefault[type];
                    var configuration = ConfigProxy.Configuration;
                    configuration.crowWrlsSensors[_index].settings = typeValue;
                    ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings = typeValue;
                    configuration.crowWrlsSensors[_index].type = type;

                    // Reset video group sensors
                    for (int i = 0; i < 16; i++)
                    {
                        // Releases the camera bound to this zone. In the first CrowVideoConfig
                        // entry whose zone field equals _index, the field is set to 0x3F and bit 0
                        // of StateMode is cleared; the break limits this to one camera.
                        if (CameraEventSettingsHelper.getBitfield(configuration.CrowVideoConfig[i].StateMode, 1, 6) == _index)
                        {
                            configuration.CrowVideoConfig[i].StateMode = (byte)CameraEventSettingsHelper.setBitfield(configuration.CrowVideoConfig[i].StateMode, 1, 6, 0x3F);
                            configuration.CrowVideoConfig[i].StateMode &= 0xFE;
                            break;
                        }
                    }

                    // The detail fields depend on the new settings word, so they are re-announced.
                    OnCrowPropertyChanged();
                }
                OnPropertyChanged("IsChangedSensorType");
                OnPropertyChanged("IsPirSensorType");
                OnPropertyChanged("IsMagnetSensorType");
                OnPropertyChanged("IsSmokeSensorType");
                OnPropertyChanged("IsGlassSensorType");
                OnPropertyChanged("IsVideoSensorType");
                OnPropertyChanged("CrowNumbersList");
                OnPropertyChanged("CrowNumber");
            }
        }
        public string OriginalSensorType
        {
            get
            {
                string type = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    byte stype = ConfigProxyOrig.Configuration.crowWrlsSensors[_index].type;
                    _wrlsSensorType.TryGetValue(stype, out type);
                }

                return type;
            }
        }
        public bool IsChangedSensorType
        {
            get
            {
                // A null original label, which comes from an unknown original type byte, counts as
                // changed.
                if (this.OriginalSensorType == null)
                    return true;
                return !this.SensorType.Equals(this.OriginalSensorType);
            }
        }
        public bool IsPirSensorType
        {
            get
            {
                // Each of these five flags is true for exactly one WrlsSensorType value of the
                // stored type byte.
                return (ConfigProxy.Configuration.crowWrlsSensors[_index].type == (uint)WrlsSensorType.Pir);
            }
        }
        public bool IsMagnetSensorType
        {
            get
            {
                return (ConfigProxy.Configuration.crowWrlsSensors[_index].type == (uint)WrlsSensorType.Magnet);
            }
        }
        public bool IsSmokeSensorType
        {
            get
            {
                return (ConfigProxy.Configuration.crowWrlsSensors[_index].type == (uint)WrlsSensorType.Smoke);
            }
        }
        public bool IsGlassSensorType
        {
            get
            {
                return (ConfigProxy.Configuration.crowWrlsSensors[_index].type == (uint)WrlsSensorType.Glass);
            }
        }
        public bool IsVideoSensorType
        {
            get
            {
                return (ConfigProxy.Configuration.crowWrlsSensors[_index].type == (uint)WrlsSensorType.Video);
            }
        }

        /// <summary>
        /// Pir cfg #1
        /// </summary>
        public List<string> PirPulseList { get; set; }
        public Dictionary<uint, string> PirPulseTypes
        {
            get { return _pirPulseType; }
            set { _pirPulseType = value; }
        }
        public string PirPulse
        {
            get
            {
                string pp = string.Empty;
                if (ConfigProxy != null)
                {
                    // The field is extracted as (settings & PirPulseMask) >> PirPulseShift and
                    // then looked up; a value without a key gives a null label.
                    uint s = (ConfigProxy.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultCrowMask.PirPulseMask)) >> (int)(SensorSetDefaultCrowShift.PirPulseShift);
                    PirPulseTypes.TryGetValue(s, out pp);
                }
                return pp;
            }
            set
            {
                uint vl = PirPulseTypes.KeyByValue(value);
                if (ConfigProxy != null)
                {
                    var conf = ConfigProxy.Configuration.crowWrlsSensors[_index].settings;
                    // Read-modify-write: the PirPulseMask bits are cleared, then the shifted key
                    // is ORed in, and all other bits are kept. The key is not masked, so it has to
                    // fit within the field.
                    var s = (conf & ~((uint)(SensorSetDefaultCrowMask.PirPulseMask))) | (vl << (int)(SensorSetDefaultCrowShift.PirPulseShift));
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = s;
                }
                OnPropertyChanged("IsChangedPirPulse");
            }
        }
        public string OriginalPirPulse
        {
            get
            {
                string pp = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    // Applies the same extraction to the original configuration's settings word.
                    uint s = (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultCrowMask.PirPulseMask)) >> (int)(SensorSetDefaultCrowShift.PirPulseShift);
                    _pirPulseType.TryGetValue(s, out pp);
                }
                return pp;
            }
        }
        public bool IsChangedPirPulse
        {
            get { return !this.PirPulse.Equals(this.OriginalPirPulse); }
        }

        /// <summary>
        /// Pir cfg #2
        /// </summary>
        public List<string> PirGainList { get; set; }
        public Dictionary<uint, string> PirGainTypes
        {
            get { return _pirGainType; }
            set { _pirGainType = value; }
        }
        public string PirGain
        {
            get
            {
                string pg = string.Empty;
                if (ConfigProxy != null)
                {
                    // Gain is read without a shift and written as the key ORed into the cleared
                    // word, which places the PirGainMask field at bit 0.
                    uint s = (ConfigProxy.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultCrowMask.PirGainMask));
                    PirGainTypes.TryGetValue(s, out pg);
                }
                return pg;
            }
            set
            {
                uint vl = PirGainTypes.KeyByValue(value);
                if (ConfigProxy != null)
                {
                    var conf = ConfigProxy.Configuration.crowWrlsSensors[_index].settings;
                    // The keys 0-4 are ORed in unshifted, for example key 3 sets the value 0x3
                    // within the cleared field.
                    var s = (conf & ~((uint)(SensorSetDefaultCrowMask.PirGainMask))) | vl;
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = s;
                }
                OnPropertyChanged("IsChangedPirGain");
            }
        }
        public string OriginalPirGain
        {
            get
            {
                string pg = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    uint s = ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultCrowMask.PirGainMask);
                    _pirGainType.TryGetValue(s, out pg);
                }
                return pg;

            }
        }
        public bool IsChangedPirGain
        {
            get { return !this.PirGain.Equals(this.OriginalPirGain); }
        }

        public bool PirPetImmune
        {
            // Single-flag field: true when any bit of PirPetImmuneMask is set. Setting ORs the
            // mask in, and clearing ANDs with its complement.
            get { return ((ConfigProxy.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultCrowMask.PirPetImmuneMask)) != 0); }
            set
            {
                if (value)
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings |= (uint)(SensorSetDefaultCrowMask.PirPetImmuneMask);
                else
                {
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings &= ~(uint)(SensorSetDefaultCrowMask.PirPetImmuneMask);
                }
                OnPropertyChanged("IsChangedPirPetImmune");
            }
        }
        public bool OriginalPirPetImmune
        {
            get { return ((ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultCrowMask.PirPetImmuneMask)) != 0); }
        }
        public bool IsChangedPirPetImmune
        {
            get { return !(this.PirPetImmune.Equals(this.OriginalPirPetImmune)); }
        }

        /// <summary>
        /// Magnaet Logic
        /// </summary>
        public List<string> MagnetLogicList { get; set; }
        public Dictionary<uint, string> MagnetLogicTypes
        {
            get { return _magnetLogicType; }
            set { _magnetLogicType = value; }
        }
        public string MagnetLogic
        {
            get
            {
                string ml = string.Empty;
                if (ConfigProxy != null)
                {
                    // The MagnetInternalOr bits are read unshifted. The setter clears them and ORs
                    // in key 0 or 1.
                    uint s = (ConfigProxy.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultCrowMask.MagnetInternalOr));
                    MagnetLogicTypes.TryGetValue(s, out ml);
                }
                return ml;
            }
            set
            {
                uint vl = MagnetLogicTypes.KeyByValue(value);
                if (ConfigProxy != null)
                {
                    var conf = ConfigProxy.Configuration.crowWrlsSensors[_index].settings;
                    var s = (conf & ~((uint)(SensorSetDefaultCrowMask.MagnetInternalOr))) | vl;
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = s;
                }
                OnPropertyChanged("IsChangedMagnetLogic");
            }
        }
        public string OriginalMagnetLogic
        {
            get
            {
                string ml = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    uint s = (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultCrowMask.MagnetInternalOr));
                    _magnetLogicType.TryGetValue(s, out ml);
                }
                return ml;

            }
        }
        public bool IsChangedMagnetLogic
        {
            get { return !this.MagnetLogic.Equals(this.OriginalMagnetLogic); }
        }

        /// <summary>
        /// Magnetnal Magnet
        /// </summary>
        public bool MagnetInternal
        {
            get
            {
                // Every read also raises IsEnableMagnetLogic, so the logic choice is re-evaluated
                // whenever either magnet flag is read.
                OnPropertyChanged("IsEnableMagnetLogic");
                return ((ConfigProxy.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultCrowMask.MagnetInternalMask)) != 0);
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings |= (uint)(SensorSetDefaultCrowMask.MagnetInternalMask);
                else
                {
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings &= ~(uint)(SensorSetDefaultCrowMask.MagnetInternalMask);
                }
                OnPropertyChanged("IsChangedMagnetInternal");
            }
        }
        public bool OriginalMagnetInternal
        {
            get { return ((ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultCrowMask.MagnetInternalMask)) != 0); }
        }
        public bool IsChangedMagnetInternal
        {
            get { return !(this.MagnetInternal.Equals(this.OriginalMagnetInternal)); }
        }

        /// <summary>
        /// Magnetnal External
        /// </summary>
        public bool MagnetExternal
        {
            get
            {
                OnPropertyChanged("IsEnableMagnetLogic");
                return ((ConfigProxy.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultCrowMask.MagnetExternalMask)) != 0);
            }
            set
            {

                if (value)
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings |= (uint)(SensorSetDefaultCrowMask.MagnetExternalMask);
                else
                {
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings &= ~(uint)(SensorSetDefaultCrowMask.MagnetExternalMask);
                }
                OnPropertyChanged("IsChangedMagnetExternal");
            }
        }

        public bool OriginalMagnetExternal
        {
            get { return ((ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultCrowMask.MagnetExternalMask)) != 0); }
        }
        public bool IsChangedMagnetExternal
        {
            get { return !(this.MagnetExternal.Equals(this.OriginalMagnetExternal)); }
        }

        public bool IsEnableMagnetLogic
        {
            get
            {
                // True only when both the internal and external magnet bits are set; the internal
                // bit alone gives false.
                if ((ConfigProxy.Configuration.crowWrlsSensors[_index].settings & ((uint)SensorSetDefaultCrowMask.MagnetInternalMask | (uint)SensorSetDefaultCrowMask.MagnetExternalMask)) == (uint)(SensorSetDefaultCrowMask.MagnetInternalMask | SensorSetDefaultCrowMask.MagnetExternalMask))
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Smoke Smoke check
        /// </summary>
        public bool SmokeCheck
        {
            // Uses the same set and clear pattern as PirPetImmune, applied to SmokeFlameMask.
            get { return ((ConfigProxy.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultCrowMask.SmokeFlameMask)) != 0); }
            set
            {
                if (value)
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings |= (uint)(SensorSetDefaultCrowMask.SmokeFlameMask);
                else
                {
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings &= ~(uint)(SensorSetDefaultCrowMask.SmokeFlameMask);
                }
                OnPropertyChanged("IsChangedSmokeCheck");
            }
        }
        public bool OriginalSmokeCheck
        {
            get { return ((ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultCrowMask.SmokeFlameMask)) != 0); }
        }
        public bool IsChangedSmokeCheck
        {
            get { return !this.SmokeCheck.Equals(this.OriginalSmokeCheck); }
        }

        /// <summary>
        /// Smoke High temperature
        /// </summary>
        public bool HeatCheck
        {
            // Uses the same pattern, applied to SmokeHeatMask.
            get { return ((ConfigProxy.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultCrowMask.SmokeHeatMask)) != 0); }
            set
            {
                if (value)
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings |= (uint)(SensorSetDefaultCrowMask.SmokeHeatMask);
                else
                {
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings &= ~(uint)(SensorSetDefaultCrowMask.SmokeHeatMask);
                }
                OnPropertyChanged("IsChangedHeatCheck");
            }
        }
        public bool OriginalHeatCheck
        {
            get { return ((ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultCrowMask.SmokeHeatMask)) != 0); }
        }
        public bool IsChangedHeatCheck
        {
            get { return !(this.HeatCheck.Equals(this.OriginalHeatCheck)); }
        }


        /// <summary>
        /// Glass vibration
        /// </summary>
        public List<string> GlassVibrationList { get; set; }
        public Dictionary<uint, string> GlassVibrationTypes
        {
            get { return _glassVibrationType; }
            set { _glassVibrationType = value; }
        }
        public string GlassVibration
        {
            get
            {
                string ml = string.Empty;
                if (ConfigProxy != null)
                {
                    // Read with a fixed shift of 7 but written with GlassVibraionShift, so the two
                    // have to agree for a written label to read back the same.
                    uint s = (ConfigProxy.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultCrowMask.GlassVibraionMask)) >> 7;
                    GlassVibrationTypes.TryGetValue(s, out ml);
                }
                return ml;
            }
            set
            {
                uint vl = GlassVibrationTypes.KeyByValue(value);
                if (ConfigProxy != null)
                {
                    var conf = ConfigProxy.Configuration.crowWrlsSensors[_index].settings;
                    // Clears the vibration field and ORs in the shifted key, leaving the other
                    // glass fields intact.
                    var s = (conf & ~((uint)(SensorSetDefaultCrowMask.GlassVibraionMask))) | (vl << (int)(SensorSetDefaultCrowShift.GlassVibraionShift));
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = s;
                }
                OnPropertyChanged("IsChangedGlassVibration");
            }
        }
        public string OriginalGlassVibration
        {
            get
            {
                string ml = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    uint s = (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultCrowMask.GlassVibraionMask)) >> 7;
                    _glassVibrationType.TryGetValue(s, out ml);
                }
                return ml;

            }
        }
        public bool IsChangedGlassVibration
        {
            get { return !this.GlassVibration.Equals(this.OriginalGlassVibration); }
        }

        /// <summary>
        /// Glass fall
        /// </summary>
        public List<string> GlassFallList { get; set; }
        public Dictionary<uint, string> GlassFallTypes
        {
            get { return _glassFallType; }
            set { _glassFallType = value; }
        }
        public string GlassFall
        {
            get
            {
                string ml = string.Empty;
                if (ConfigProxy != null)
                {
                    // Read with a fixed shift of 5, which has to match GlassFallShift used by the
                    // setter.
                    uint s = (ConfigProxy.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultCrowMask.GlassFallMask)) >> 5;
                    GlassFallTypes.TryGetValue(s, out ml);
                }
                return ml;
            }
            set
            {
                uint vl = GlassFallTypes.KeyByValue(value);
                if (ConfigProxy != null)
                {
                    var conf = ConfigProxy.Configuration.crowWrlsSensors[_index].settings;
                    var s = (conf & ~((uint)(SensorSetDefaultCrowMask.GlassFallMask))) | (vl << (int)(SensorSetDefaultCrowShift.GlassFallShift));
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = s;
                }
                OnPropertyChanged("IsChangedGlassFall");
            }
        }
        public string OriginalGlassFall
        {
            get
            {
                string ml = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    uint s = (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultCrowMask.GlassFallMask)) >> 5;
                    _glassFallType.TryGetValue(s, out ml);
                }
                return ml;
            }
        }
        public bool IsChangedGlassFall
        {
            get { return !this.GlassFall.Equals(this.OriginalGlassFall); }
        }

        /// <summary>
        /// Glass break
        /// </summary>
        public List<string> GlassBreakList { get; set; }
        public Dictionary<uint, string> GlassBreakTypes
        {
            get { return _glassBreakType; }
            set { _glassBreakType = value; }
        }
        public string GlassBreak
        {
            get
            {
                string ml = string.Empty;
                if (ConfigProxy != null)
                {
                    // Read with a fixed shift of 1, which has to match GlassBreakShift used by the
                    // setter.
                    uint s = (ConfigProxy.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultCrowMask.GlassBreakMask)) >> 1;
                    GlassBreakTypes.TryGetValue(s, out ml);
                }
                return ml;
            }
            set
            {
                uint vl = GlassBreakTypes.KeyByValue(value);
                if (ConfigProxy != null)
                {
                    var conf = ConfigProxy.Configuration.crowWrlsSensors[_index].settings;
                    var s = (conf & ~((uint)(SensorSetDefaultCrowMask.GlassBreakMask))) | (vl << (int)(SensorSetDefaultCrowShift.GlassBreakShift));
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = s;
                }
                OnPropertyChanged("IsChangedGlassBreak");
            }
        }
        public string OriginalGlassBreak
        {
            get
            {
                string ml = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    uint s = (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultCrowMask.GlassBreakMask)) >> 1;
                    _glassBreakType.TryGetValue(s, out ml);
                }
                return ml;

            }
        }
        public bool IsChangedGlassBreak
        {
            get { return !this.GlassBreak.Equals(this.OriginalGlassBreak); }
        }

        /// <summary>
        /// Glass or and
        /// </summary>
        public List<string> GlassLogicList { get; set; }
        public Dictionary<uint, string> GlassLogicTypes
        {
            get { return _glassLogicType; }
            set { _glassLogicType = value; }
        }
        public string GlassLogic
        {
            get
            {
                string ml = string.Empty;
                if (ConfigProxy != null)
                {
                    // Read unshifted, like MagnetLogic: only masked values 0 and 1 have labels.
                    uint s = (ConfigProxy.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultCrowMask.GlassLogicMask));
                    GlassLogicTypes.TryGetValue(s, out ml);
                }
                return ml;
            }
            set
            {
                uint vl = GlassLogicTypes.KeyByValue(value);
                if (ConfigProxy != null)
                {
                    var conf = ConfigProxy.Configuration.crowWrlsSensors[_index].settings;
                    var s = (conf & ~((uint)(SensorSetDefaultCrowMask.GlassLogicMask))) | vl;
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = s;
                }
                OnPropertyChanged("IsChangedGlassLogic");
            }
        }
        public string OriginalGlassLogic
        {
            get
            {
                string ml = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    uint s = (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultCrowMask.GlassLogicMask));
                    _glassLogicType.TryGetValue(s, out ml);
                }
                return ml;

            }
        }
        public bool IsChangedGlassLogic
        {
            get { return !this.GlassLogic.Equals(this.OriginalGlassLogic); }
        }



        public List<string> CrowNumbersList
        {
            get
            {
                // Every read rebuilds the list, so the choices follow the current camera bindings.
                RefreshCrowNumberList();
                return _crowNumList;
            }
            private set { _crowNumList = value; }
        }
        /// <summary>
        /// The 193 choices built once in the constructor.
        /// </summary>
        public List<string> ZonesNumbers { get; set; }

        #endregion

        #region [Alarm]
        private void RefreshCrowNumberList()
        {
            // Starts from all 17 labels, the not-used label plus cameras 1-16. Camera i+1 is
            // removed when its zone field holds a zone 0-47 other than _index. If camera 3 is
            // bound to zone 7 and _index is 2, "3" is removed. Unbound cameras, with a field above
            // 47, stay.
            _crowNumList = new List<string>(_crowVideoNumDictionary.Values);
            for (var i = 0; i < 16; ++i)
            {
                var num = CameraEventSettingsHelper.getBitfield(ConfigProxy.Configuration.CrowVideoConfig[i].StateMode, 1, 6);
                if (num > 47)
                    continue;
                if (num != _index)
                {
                    _crowNumList.Remove((i + 1).ToString());
                }
            }
        }

        private string GetNumVideo()
        {
            // Returns the one-based number of the first camera whose zone field equals _index, or
            // the not-used label when there is none. Callers subtract 1 to get back to the
            // CrowVideoConfig index.
            for (var i = 0; i < 16; ++i)
            {
                var num = CameraEventSettingsHelper.getBitfield(ConfigProxy.Configuration.CrowVideoConfig[i].StateMode, 1, 6);
                if (num > 47)
                    continue;
                if (num == _index)
                {
                    return (i + 1).ToString();
                }
            }
            return Language.NotUse;
        }

        public bool ShadingVideGroupBox
        {
            get
            {
                // True only while IsCrowSettings holds and a camera is bound to the zone.
                if (!IsCrowSettings)
                    return false;
                var bRet = GetNumVideo();
                if (bRet == Language.NotUse)
                    return false;
                return true;
            }
        }

        public string ShadingVideoText
        {
            get
            {
                if (!IsCrowSettings)
                    return Language.NotUse;
                // Reading the text also announces ShadingVideGroupBox.
                OnPropertyChanged("ShadingVideGroupBox");
                return GetNumVideo();
            }
        }

        public string CrowNumber
        {
            get
            {
                if (!IsCrowSettings)
                    return Language.NotUse;
                OnPropertyChanged("ShadingVideoText");
                return GetNumVideo();
            }
            set
            {
                // A null value is ignored. Otherwise the zone's current camera is unbound first
                // (field 0x3F, bit 0 cleared), then the chosen camera is bound to _index with bit
                // 0 set. Picking the not-used label (key -1) only unbinds.
                if (value != null)
                {
                    var configuration = ConfigProxy.Configuration;

                    //сбрасываем, чтобы обнулилась прошлая камера
                    for (var ii = 0; ii < 16; ++ii)
                    {
                        if (CameraEventSettingsHelper.getBitfield(configuration.CrowVideoConfig[ii].StateMode, 1, 6) == _index)
                        {
                            configuration.CrowVideoConfig[ii].StateMode = (byte)CameraEventSettingsHelper.setBitfield(configuration.CrowVideoConfig[ii].StateMode, 1, 6, 0x3F);
                            configuration.CrowVideoConfig[ii].StateMode &= 0xFE;
                            break;
                        }
                    }

                    // For example, the label "5" maps to key 4, which is the CrowVideoConfig
                    // position.
                    var pos = (_crowVideoNumDictionary.KeyByValue(value));
                    if (pos >= 0)
                    {
                        configuration.CrowVideoConfig[pos].StateMode =
                            (byte)CameraEventSettingsHelper.setBitfield(configuration.CrowVideoConfig[pos].StateMode, 1, 6, (uint)_index);
                        configuration.CrowVideoConfig[pos].StateMode |= 1;
                    }
                    OnPropertyChanged("IsChangedCrowNumber");
                    OnPropertyChanged("Zone1");
                    OnPropertyChanged("Zone2");
                    OnPropertyChanged("Zone3");
                    OnPropertyChanged("Zone4");

                }
            }
        }
        public string OriginalCrowNumber
        {
            get
            {
                // Runs the same search as GetNumVideo, but on the original configuration.
                for (var i = 0; i < 16; ++i)
                {
                    var num = CameraEventSettingsHelper.getBitfield(ConfigProxyOrig.Configuration.CrowVideoConfig[i].StateMode, 1, 6);
                    if (num > 47)
                        continue;
                    if (num == _index)
                    {
                        return (i + 1).ToString();
                    }
                }
                return Language.NotUse;
            }
        }
        public bool IsChangedCrowNumber
        {
            get { return !CrowNumber.Equals(this.OriginalCrowNumber); }
        }

        public bool ZoneAlarm
        {
            get
            {
                // Reads the ZonesAlarm event flag of the bound camera through GetCameraGroupState.
                // It is false when IsCrowSettings does not hold or no camera is bound.
                if (!IsCrowSettings)
                    return false;
                var strVideoId = GetNumVideo();
                if (strVideoId == Language.NotUse)
                    return false;
                var videoId = Int32.Parse(strVideoId) - 1;
                return CameraEventSettingsHelper.GetCameraGroupState(ConfigProxy.Configuration.CrowVideoConfig[videoId].cameraEventSettings, EventsSettings.ZonesAlarm);
            }
            set
            {
                // The setter parses GetNumVideo directly, so it requires a bound camera;
                // Int32.Parse throws FormatException on the not-used label.
                var videoId = Int32.Parse(GetNumVideo()) - 1;
                CameraEventSettingsHelper.SetCameraGroupState(ref ConfigProxy.Configuration.CrowVideoConfig[videoId].cameraEventSettings, EventsSettings.ZonesAlarm, value);
                OnPropertyChanged("IsChangedZoneAlarm");
            }
        }
        public bool OriginalZoneAlarm
        {
            get
            {
                if (!IsCrowSettings)
                    return false;
                var strVideoId = GetNumVideo();
                if (strVideoId == Language.NotUse)
                    return false;
                var videoId = Int32.Parse(strVideoId) - 1;
                return CameraEventSettingsHelper.GetCameraGroupState(ConfigProxyOrig.Configuration.CrowVideoConfig[videoId].cameraEventSettings, EventsSettings.ZonesAlarm);
            }
        }
        public bool IsChangedZoneAlarm
        {
            get { return !ZoneAlarm.Equals(this.OriginalZoneAlarm); }
        }

        private string GetOriginZone(int zoneIndex)
        {
            var strVideoId = GetNumVideo();
            if (strVideoId == Language.NotUse)
                return Language.NotUse;
            var videoId = Int32.Parse(strVideoId) - 1;

            // The camera is chosen from the working configuration, but zone_num is read from the
            // original one. UnusedZone gives the not-used label; otherwise the byte plus one is
            // shown, so 4 shows as "5".
            if (ConfigProxyOrig.Configuration.CrowVideoConfig[videoId].cameraEventSettings.zone_num[zoneIndex] == (int)TermZoneNum.UnusedZone)
                return Language.NotUse;

            return
                ((byte)
                    (ConfigProxyOrig.Configuration.CrowVideoConfig[videoId].cameraEventSettings.zone_num[zoneIndex] + 1)).ToString
                    ();
        }

        public string Zone1
        {
            get
            {
                if (!IsCrowSettings)
                    return Language.NotUse;
                var strVideoId = GetNumVideo();
                if (strVideoId == Language.NotUse)
                    return Language.NotUse;
                var videoId = Int32.Parse(strVideoId) - 1;

                // Slot 0 of the bound camera's four zone_num entries, formatted by getZone. Zone2
                // to Zone4 use slots 1 to 3 in the same way.
                return
                   (CameraEventSettingsHelper.getZone(ConfigProxy.Configuration.CrowVideoConfig[videoId].cameraEventSettings, 0));
            }
            set
            {
                var videoId = Int32.Parse(GetNumVideo()) - 1;
                // Writes slot 0 through setZone and, like the other camera setters, requires a
                // bound camera.
                CameraEventSettingsHelper.setZone(ConfigProxy.Configuration.CrowVideoConfig[videoId].cameraEventSettings, 0, value);
                OnPropertyChanged("IsChangedZone1");
            }
        }
        public string OriginalZone1
        {
            get { return GetOriginZone(0); }
        }
        public bool IsChangedZone1
        {
            get { return !Zone1.Equals(this.OriginalZone1); }
        }

        public string Zone2
        {
            get
            {
                if (!IsCrowSettings)
                    return Language.NotUse;
                var strVideoId = GetNumVideo();
                if (strVideoId == Language.NotUse)
                    return Language.NotUse;
                var videoId = Int32.Parse(strVideoId) - 1;
                return
                    (CameraEventSettingsHelper.getZone(ConfigProxy.Configuration.CrowVideoConfig[videoId].cameraEventSettings, 1));
            }
            set
            {
                var videoId = Int32.Parse(GetNumVideo()) - 1;
                CameraEventSettingsHelper.setZone(ConfigProxy.Configuration.CrowVideoConfig[videoId].cameraEventSettings, 1, value);
                OnPropertyChanged("IsChangedZone2");
            }
        }
        public string OriginalZone2
        {
            get { return GetOriginZone(1); }
        }
        public bool IsChangedZone2
        {
            get { return !Zone2.Equals(this.OriginalZone2); }
        }

        public string Zone3
        {
            get
            {
                if (!IsCrowSettings)
                    return Language.NotUse;
                var strVideoId = GetNumVideo();
                if (strVideoId == Language.NotUse)
                    return Language.NotUse;
                var videoId = Int32.Parse(strVideoId) - 1;
                return
                    (CameraEventSettingsHelper.getZone(ConfigProxy.Configuration.CrowVideoConfig[videoId].cameraEventSettings, 2));
            }
            set
            {
                var videoId = Int32.Parse(GetNumVideo()) - 1;
                CameraEventSettingsHelper.setZone(ConfigProxy.Configuration.CrowVideoConfig[videoId].cameraEventSettings, 2, value);
                OnPropertyChanged("IsChangedZone3");
            }
        }
        public string OriginalZone3
        {
            get { return GetOriginZone(2); }
        }
        public bool IsChangedZone3
        {
            get { return !Zone3.Equals(this.OriginalZone3); }
        }

        public string Zone4
        {
            get
            {
                if (!IsCrowSettings)
                    return Language.NotUse;
                var strVideoId = GetNumVideo();
                if (strVideoId == Language.NotUse)
                    return Language.NotUse;
                var videoId = Int32.Parse(strVideoId) - 1;
                return
                    (CameraEventSettingsHelper.getZone(ConfigProxy.Configuration.CrowVideoConfig[videoId].cameraEventSettings, 3));
            }
            set
            {
                var videoId = Int32.Parse(GetNumVideo()) - 1;
                CameraEventSettingsHelper.setZone(ConfigProxy.Configuration.CrowVideoConfig[videoId].cameraEventSettings, 3, value);
                OnPropertyChanged("IsChangedZone4");
            }
        }
        public string OriginalZone4
        {
            get { return GetOriginZone(3); }
        }
        public bool IsChangedZone4
        {
            get { return !Zone4.Equals(this.OriginalZone4); }
        }

        public bool GroupAlarm
        {
            get
            {
                if (!IsCrowSettings)
                    return false;
                var strVideoId = GetNumVideo();
                if (strVideoId == Language.NotUse)
                    return false;
                var videoId = Int32.Parse(strVideoId) - 1;
                // The working value goes through GetCameraGroupState with GroupsAlarm, while
                // OriginalGroupAlarm tests bit 0x02 of SettingsEvent directly. GroupArmed,
                // GroupOpen and GroupFire pair the same way with bits 0x04, 0x08 and 0x10.
                return CameraEventSettingsHelper.GetCameraGroupState(ConfigProxy.Configuration.CrowVideoConfig[videoId].cameraEventSettings, EventsSettings.GroupsAlarm);
            }
            set
            {
                var videoId = Int32.Parse(GetNumVideo()) - 1;
                CameraEventSettingsHelper.SetCameraGroupState(ref ConfigProxy.Configuration.CrowVideoConfig[videoId].cameraEventSettings, EventsSettings.GroupsAlarm, value);
                OnPropertyChanged("IsChangedGroupAlarm");
            }
        }
        public bool OriginalGroupAlarm
        {
            get
            {
                if (!IsCrowSettings)
                    return false;
                var strVideoId = GetNumVideo();
                if (strVideoId == Language.NotUse)
                    return false;
                var videoId = Int32.Parse(strVideoId) - 1;
                // A null original proxy reads as false.
                return (ConfigProxyOrig != null && ((ConfigProxyOrig.Configuration.CrowVideoConfig[videoId].cameraEventSettings.SettingsEvent & 0x02) > 0));
            }
        }
        public bool IsChangedGroupAlarm
        {
            get { return !GroupAlarm.Equals(this.OriginalGroupAlarm); }
        }

        public bool GroupArmed
        {
            get
            {
                if (!IsCrowSettings)
                    return false;
                var strVideoId = GetNumVideo();
                if (strVideoId == Language.NotUse)
                    return false;
                var videoId = Int32.Parse(strVideoId) - 1;
                return CameraEventSettingsHelper.GetCameraGroupState(ConfigProxy.Configuration.CrowVideoConfig[videoId].cameraEventSettings, EventsSettings.GroupsArm);
            }
            set
            {
                var videoId = Int32.Parse(GetNumVideo()) - 1;
                CameraEventSettingsHelper.SetCameraGroupState(ref ConfigProxy.Configuration.CrowVideoConfig[videoId].cameraEventSettings, EventsSettings.GroupsArm, value);
                OnPropertyChanged("IsChangedGroupArmed");
            }
        }
        public bool OriginalGroupArmed
        {
            get
            {
                if (!IsCrowSettings)
                    return false;
                var strVideoId = GetNumVideo();
                if (strVideoId == Language.NotUse)
                    return false;
                var videoId = Int32.Parse(strVideoId) - 1;
                return (ConfigProxyOrig != null && ((ConfigProxyOrig.Configuration.CrowVideoConfig[videoId].cameraEventSettings.SettingsEvent & 0x4) > 0));
            }
        }
        public bool IsChangedGroupArmed
        {
            get { return !GroupArmed.Equals(this.OriginalGroupArmed); }
        }

        public bool GroupOpen
        {
            get
            {
                if (!IsCrowSettings)
                    return false;
                var strVideoId = GetNumVideo();
                if (strVideoId == Language.NotUse)
                    return false;
                var videoId = Int32.Parse(strVideoId) - 1;
                return CameraEventSettingsHelper.GetCameraGroupState(ConfigProxy.Configuration.CrowVideoConfig[videoId].cameraEventSettings, EventsSettings.GroupsDisarm);
            }
            set
            {
                var videoId = Int32.Parse(GetNumVideo()) - 1;
                CameraEventSettingsHelper.SetCameraGroupState(ref ConfigProxy.Configuration.CrowVideoConfig[videoId].cameraEventSettings, EventsSettings.GroupsDisarm, value);
                OnPropertyChanged("IsChangedGroupOpen");
            }
        }
        public bool OriginalGroupOpen
        {
            get
            {
                if (!IsCrowSettings)
                    return false;
                var strVideoId = GetNumVideo();
                if (strVideoId == Language.NotUse)
                    return false;
                var videoId = Int32.Parse(strVideoId) - 1;
                return (ConfigProxyOrig != null && ((ConfigProxyOrig.Configuration.CrowVideoConfig[videoId].cameraEventSettings.SettingsEvent & 0x08) > 0));
            }
        }
        public bool IsChangedGroupOpen
        {
            get { return !GroupOpen.Equals(this.OriginalGroupOpen); }
        }

        public bool GroupFire
        {
            get
            {
                if (!IsCrowSettings)
                    return false;
                var strVideoId = GetNumVideo();
                if (strVideoId == Language.NotUse)
                    return false;
                var videoId = Int32.Parse(strVideoId) - 1;
                return CameraEventSettingsHelper.GetCameraGroupState(ConfigProxy.Configuration.CrowVideoConfig[videoId].cameraEventSettings, EventsSettings.GroupsFire);
            }
            set
            {
                var videoId = Int32.Parse(GetNumVideo()) - 1;
                CameraEventSettingsHelper.SetCameraGroupState(ref ConfigProxy.Configuration.CrowVideoConfig[videoId].cameraEventSettings, EventsSettings.GroupsFire, value);
                OnPropertyChanged("IsChangedGroupFire");
            }
        }
        public bool OriginalGroupFire
        {
            get
            {
                if (!IsCrowSettings)
                    return false;
                var strVideoId = GetNumVideo();
                if (strVideoId == Language.NotUse)
                    return false;
                var videoId = Int32.Parse(strVideoId) - 1;
                return (ConfigProxyOrig != null && ((ConfigProxyOrig.Configuration.CrowVideoConfig[videoId].cameraEventSettings.SettingsEvent & 0x10) > 0));
            }
        }
        public bool IsChangedGroupFire
        {
            get { return !GroupFire.Equals(this.OriginalGroupFire); }
        }


        private bool GetGroupValue(int groupNumber)
        {
            if (!IsCrowSettings)
                return false;
            var strVideoId = GetNumVideo();
            if (strVideoId == Language.NotUse)
                return false;
            var videoId = Int32.Parse(strVideoId) - 1;
            // Tests bit groupNumber of the bound camera's group_mask, so groupNumber 3 checks
            // 0x0008.
            return (0 < (ConfigProxy.Configuration.CrowVideoConfig[videoId].cameraEventSettings.group_mask & (UInt16)(1 << groupNumber)));
        }
        public void SetGroupValue(UInt16 groupNumber, bool value)
        {
            // Returns without writing when IsCrowSettings does not hold or no camera is bound.
            if (!IsCrowSettings)
                return;
            var strVideoId = GetNumVideo();
            if (strVideoId == Language.NotUse)
                return;
            var videoId = Int32.Parse(strVideoId) - 1;
            if (value)
            {
                ConfigProxy.Configuration.CrowVideoConfig[videoId].cameraEventSettings.group_mask |= (UInt16)(1 << groupNumber);
            }
            else
            {
                // The complement is an int with its upper bits set; the cast to UInt16 keeps the
                // low 16 bits, so group 2 gives 0xFFFB.
                ConfigProxy.Configuration.CrowVideoConfig[videoId].cameraEventSettings.group_mask &= (UInt16)(~(1 << groupNumber));
            }
        }
        private bool GetOriginalGroup(int ofset)
        {
            if (!IsCrowSettings)
                return false;
            var strVideoId = GetNumVideo();
            if (strVideoId == Language.NotUse)
                return false;
            var videoId = Int32.Parse(strVideoId) - 1;
            // The camera is chosen from the working configuration, and the bit is tested in the
            // original group_mask.
            return (0 < (ConfigProxyOrig.Configuration.CrowVideoConfig[videoId].cameraEventSettings.group_mask & (1 << ofset)));
        }

        // ====================================
        // Group 1 - 16
        // ====================================
        #region [Group1]
        public bool Group1
        {
            get
            {
                // Group1 to Group16 differ only in the CrowGroup value they pass. Each setter
                // raises its IsChanged twin, and OnCrowPropertyChanged announces both names.
                return GetGroupValue((int)CrowGroup.group1);
            }
            set
            {
                SetGroupValue((int)CrowGroup.group1, value);
                OnPropertyChanged("IsChangedGroup1");
            }
        }
        public bool OriginalGroup1
        {
            get { return GetOriginalGroup((int)CrowGroup.group1); }
        }
        public bool IsChangedGroup1
        {
            get { return !this.Group1.Equals(this.OriginalGroup1); }
        }
        #endregion [Group1]
        #region [Group2]
        public bool Group2
        {
            get
            {
                return GetGroupValue((int)CrowGroup.group2);
            }
            set
            {
                SetGroupValue((int)CrowGroup.group2, value);
                OnPropertyChanged("IsChangedGroup2");
            }
        }
        public bool OriginalGroup2
        {
            get { return GetOriginalGroup((int)CrowGroup.group2); }
        }
        public bool IsChangedGroup2
        {
            get { return !this.Group2.Equals(this.OriginalGroup2); }
        }
        #endregion [Group2]
        #region [Group3]
        public bool Group3
        {
            get
            {
                return GetGroupValue((int)CrowGroup.group3);
            }
            set
            {
                SetGroupValue((int)CrowGroup.group3, value);
                OnPropertyChanged("IsChangedGroup3");
            }
        }
        public bool OriginalGroup3
        {
            get { return GetOriginalGroup((int)CrowGroup.group3); }
        }
        public bool IsChangedGroup3
        {
            get { return !this.Group3.Equals(this.OriginalGroup3); }
        }
        #endregion [Group3]
        #region [Group4]
        public bool Group4
        {
            get
            {
                return GetGroupValue((int)CrowGroup.group4);
            }
            set
            {
                SetGroupValue((int)CrowGroup.group4, value);
                OnPropertyChanged("IsChangedGroup4");
            }
        }
        public bool OriginalGroup4
        {
            get { return GetOriginalGroup((int)CrowGroup.group4); }
        }
        public bool IsChangedGroup4
        {
            get { return !this.Group4.Equals(this.OriginalGroup4); }
        }
        #endregion [Group4]
        #region [Group5]
        public bool Group5
        {
            get
            {
                return GetGroupValue((int)CrowGroup.group5);
            }
            set
            {
                SetGroupValue((int)CrowGroup.group5, value);
                OnPropertyChanged("IsChangedGroup5");
            }
        }
        public bool OriginalGroup5
        {
            get { return GetOriginalGroup((int)CrowGroup.group5); }
        }
        public bool IsChangedGroup5
        {
            get { return !this.Group5.Equals(this.OriginalGroup5); }
        }
        #endregion [Group5]
        #region [Group6]
        public bool Group6
        {
            get
            {
                return GetGroupValue((int)CrowGroup.group6);
            }
            set
            {
                SetGroupValue((int)CrowGroup.group6, value);
                OnPropertyChanged("IsChangedGroup6");
            }
        }
        public bool OriginalGroup6
        {
            get { return GetOriginalGroup((int)CrowGroup.group6); }
        }
        public bool IsChangedGroup6
        {
            get { return !this.Group6.Equals(this.OriginalGroup6); }
        }
        #endregion [Group6]
        #region [Group7]
        public bool Group7
        {
            get
            {
                return GetGroupValue((int)CrowGroup.group7);
            }
            set
            {
                SetGroupValue((int)CrowGroup.group7, value);
                OnPropertyChanged("IsChangedGroup7");
            }
        }
        public bool OriginalGroup7
        {
            get { return GetOriginalGroup((int)CrowGroup.group7); }
        }
        public bool IsChangedGroup7
        {
            get { return !this.Group7.Equals(this.OriginalGroup7); }
        }
        #endregion [Group7]
        #region [Group8]
        public bool Group8
        {
            get
            {
                return GetGroupValue((int)CrowGroup.group8);
            }
            set
            {
                SetGroupValue((int)CrowGroup.group8, value);
                OnPropertyChanged("IsChangedGroup8");
            }
        }
        public bool OriginalGroup8
        {
            get { return GetOriginalGroup((int)CrowGroup.group8); }
        }
        public bool IsChangedGroup8
        {
            get { return !this.Group8.Equals(this.OriginalGroup8); }
        }
        #endregion [Group8]
        #region [Group9]
        public bool Group9
        {
            get
            {
                return GetGroupValue((int)CrowGroup.group9);
            }
            set
            {
                SetGroupValue((int)CrowGroup.group9, value);
                OnPropertyChanged("IsChangedGroup9");
            }
        }
        public bool OriginalGroup9
        {
            get { return GetOriginalGroup((int)CrowGroup.group9); }
        }
        public bool IsChangedGroup9
        {
            get { return !this.Group9.Equals(this.OriginalGroup9); }
        }
        #endregion [Group9]
        #region [Group10]
        public bool Group10
        {
            get
            {
                return GetGroupValue((int)CrowGroup.group10);
            }
            set
            {
                SetGroupValue((int)CrowGroup.group10, value);
                OnPropertyChanged("IsChangedGroup10");
            }
        }
        public bool OriginalGroup10
        {
            get { return GetOriginalGroup((int)CrowGroup.group10); }
        }
        public bool IsChangedGroup10
        {
            get { return !this.Group10.Equals(this.OriginalGroup10); }
        }
        #endregion [Group10]
        #region [Group11]
        public bool Group11
        {
            get
            {
                return GetGroupValue((int)CrowGroup.group11);
            }
            set
            {
                SetGroupValue((int)CrowGroup.group11, value);
                OnPropertyChanged("IsChangedGroup11");
            }
        }
        public bool OriginalGroup11
        {
            get { return GetOriginalGroup((int)CrowGroup.group11); }
        }
        public bool IsChangedGroup11
        {
            get { return !this.Group11.Equals(this.OriginalGroup11); }
        }
        #endregion [Group11]
        #region [Group12]
        public bool Group12
        {
            get
            {
                return GetGroupValue((int)CrowGroup.group12);
            }
            set
            {
                SetGroupValue((int)CrowGroup.group12, value);
                OnPropertyChanged("IsChangedGroup12");
            }
        }
        public bool OriginalGroup12
        {
            get { return GetOriginalGroup((int)CrowGroup.group12); }
        }
        public bool IsChangedGroup12
        {
            get { return !this.Group12.Equals(this.OriginalGroup12); }
        }
        #endregion [Group12]
        #region [Group13]
        public bool Group13
        {
            get
            {
                return GetGroupValue((int)CrowGroup.group13);
            }
            set
            {
                SetGroupValue((int)CrowGroup.group13, value);
                OnPropertyChanged("IsChangedGroup13");
            }
        }
        public bool OriginalGroup13
        {
            get { return GetOriginalGroup((int)CrowGroup.group13); }
        }
        public bool IsChangedGroup13
        {
            get { return !this.Group13.Equals(this.OriginalGroup13); }
        }
        #endregion [Group13]
        #region [Group14]
        public bool Group14
        {
            get
            {
                return GetGroupValue((int)CrowGroup.group14);
            }
            set
            {
                SetGroupValue((int)CrowGroup.group14, value);
                OnPropertyChanged("IsChangedGroup14");
            }
        }
        public bool OriginalGroup14
        {
            get { return GetOriginalGroup((int)CrowGroup.group14); }
        }
        public bool IsChangedGroup14
        {
            get { return !this.Group14.Equals(this.OriginalGroup14); }
        }
        #endregion [Group14]
        #region [Group15]
        public bool Group15
        {
            get
            {
                return GetGroupValue((int)CrowGroup.group15);
            }
            set
            {
                SetGroupValue((int)CrowGroup.group15, value);
                OnPropertyChanged("IsChangedGroup15");
            }
        }
        public bool OriginalGroup15
        {
            get { return GetOriginalGroup((int)CrowGroup.group15); }
        }
        public bool IsChangedGroup15
        {
            get { return !this.Group15.Equals(this.OriginalGroup15); }
        }
        #endregion [Group15]
        #region [Group16]
        public bool Group16
        {
            get
            {
                return GetGroupValue((int)CrowGroup.group16);
            }
            set
            {
                SetGroupValue((int)CrowGroup.group16, value);
                OnPropertyChanged("IsChangedGroup16");
            }
        }
        public bool OriginalGroup16
        {
            get { return GetOriginalGroup((int)CrowGroup.group16); }
        }
        public bool IsChangedGroup16
        {
            get { return !this.Group16.Equals(this.OriginalGroup16); }
        }
        #endregion [Group16]
        #endregion [Alarm]




        //Только для 14 модификации:
        //---------------------------
        #region [Lun-R wireless sensors]

        public bool IsLunRSettings
        {
            get
            {
                // Uses the same zone-word tests as IsCrowSettings without the external-settings
                // switch, applied to the WirelesReciverLunRorPirt or WirelesReciverRieltaRKNew
                // receivers.
                var configuration = ConfigProxy.Configuration;
                // Работаем только с ПИРР
                bool bLunR = (configuration.WirelessZonesRecieverType == (int)WirelesRecieverTypeEnum.WirelesReciverLunRorPirt ||
                              configuration.WirelessZonesRecieverType == (int)WirelesRecieverTypeEnum.WirelesReciverRieltaRKNew);
                bool bLunRSettings = ((configuration.WirelessZones[_index].ZoneTypeAndSilentAndKeyFob & 0x0F) != (uint)ZonesType.TypeLunRSettings);
                bool deviceType = ((configuration.WirelessZones[_index].ZoneTypeAndSilentAndKeyFob & (uint)ZonesType.DeviceTypeRadioKeyFob) == 0);

                bool lunAirSettings = ((configuration.WirelessZones[_index].ZoneTypeAndSilentAndKeyFob & (uint)(WirelessZoneObjectMask.ZonesTypeMask)) != (uint)ZonesType.TypeKeyboard);
                bool bLunAirKeyboard = ((configuration.WirelessZones[_index].ZoneTypeAndSilentAndKeyFob & (uint)ZonesType.AlarmButton) != (uint)ZonesType.AlarmButton);
                int bWrlZoneCount = WirelesZones.Count;
                return (
                        deviceType && bLunRSettings && lunAirSettings && bLunR && bLunAirKeyboard &&
                        (bWrlZoneCount > 0));
            }
        }

        public string HeaderName
        {
            get
            {
                var configuration = ConfigProxy.Configuration;
                // One header string for WirelesReciverLunRorPirt and the other for every other
                // receiver type.
                return
                    (configuration.WirelessZonesRecieverType == (int) WirelesRecieverTypeEnum.WirelesReciverLunRorPirt)
                        ? "PIR-R"
                        : "Piron-4RK";
            }
        }

        public List<string> WrlsSensorTypeLunRList { get; set; }

        public Dictionary<byte, string> WrlsSensorTypesLunR
        {
            get { return _wrlsSensorTypeLunR; }
            set { _wrlsSensorTypeLunR = value; }
        }

        public string SensorTypeLunR
        {
            get
            {
                string sensorType = string.Empty;
                if (ConfigProxy != null)
                {
                    byte stype = ConfigProxy.Configuration.crowWrlsSensors[_index].type;
                    WrlsSensorTypesLunR.TryGetValue(stype, out sensorType);
                }
                return sensorType;
            }

            set
            {
                byte type = WrlsSensorTypesLunR.KeyByValue(value);
                if (ConfigProxy != null)
                {
                    // Changing the kind zeroes the settings word in both configurations, stores
                    // the key byte as the type, and then re-announces the stability field that is
                    // read from that word.
                    var typeValue = (uint)0x00000000;
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = typeValue;
                    ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings = typeValue;
                    ConfigProxy.Configuration.crowWrlsSensors[_index].type = type;

                    OnPropertyChanged("PirR_LunR_Stability");
                    OnPropertyChanged("IsChangedPirR_LunR_Stability");
                }
                OnPropertyChanged("IsChangedSensorTypeLunR");
                OnPropertyChanged("IsPirR_LunR_SensorType");

            }
        }
        public string OriginalSensorTypeLunR
        {
            get
            {
                string type = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    byte stype = ConfigProxyOrig.Configuration.crowWrlsSensors[_index].type;
                    _wrlsSensorTypeLunR.TryGetValue(stype, out type);
                }

                return type;
            }
        }
        public bool IsChangedSensorTypeLunR
        {
            get
            {
                // Unlike IsChangedSensorType, an unknown original type counts as unchanged here.
                if (OriginalSensorTypeLunR == null)
                    return false;
                return !SensorTypeLunR.Equals(OriginalSensorTypeLunR);
            }
        }

        //Применялось для PIRP:
        /// <summary>
        /// Is PIR R/LunR sensor TYPE enabled for edit
        /// </summary>
        public bool IsPirR_LunR_SensorType
        {
            get
            {
                // True when the stored type byte equals WrlsSensorTypeLunR.Pir.
                return (ConfigProxy.Configuration.crowWrlsSensors[_index].type == (uint)WrlsSensorTypeLunR.Pir);
            }
        }


        /// <summary>
        /// Устойчивость ПИРА
        /// </summary>
        public List<string> PirR_LunR_StabilityList { get; set; }
        public Dictionary<uint, string> PirR_LunR_StabilityTypes
        {
            get { return _pirR_LunR_StabilityType; }
            set { _pirR_LunR_StabilityType = value; }
        }
        public string PirR_LunR_Stability
        {
            get
            {
                string pp = string.Empty;
                if (ConfigProxy != null)
                {
                    // Stability is read unshifted, and the setter ORs the key 0-3 into the cleared
                    // word, which places the field at bit 0.
                    uint s = (ConfigProxy.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultRMask.PirRLunRStabilityMask));
                    PirR_LunR_StabilityTypes.TryGetValue(s, out pp);
                }
                return pp;
            }
            set
            {
                uint vl = PirR_LunR_StabilityTypes.KeyByValue(value);
                if (ConfigProxy != null)
                {
                    var conf = ConfigProxy.Configuration.crowWrlsSensors[_index].settings;
                    var s = (conf & ~((uint)(SensorSetDefaultRMask.PirRLunRStabilityMask))) | vl;
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = s;
                }
                OnPropertyChanged("IsChangedPirR_LunR_Stability");
            }
        }
        public string OriginalPirR_LunR_Stability
        {
            get
            {
                string pp = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    uint s = (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultRMask.PirRLunRStabilityMask));
                    _pirR_LunR_StabilityType.TryGetValue(s, out pp);
                }
                return pp;
            }
        }
        public bool IsChangedPirR_LunR_Stability
        {
            get { return !this.PirR_LunR_Stability.Equals(this.OriginalPirR_LunR_Stability); }
        }




        #endregion



        #region [Lun-Air wireless sensors]

        public bool IsLunAirKeyboard
        {
            get
            {
                var configuration = ConfigProxy.Configuration;
                //Только для LunAir
                bool bLunAir = (configuration.WirelessZonesRecieverType == (int)WirelesRecieverTypeEnum.WirelesReciverLunAir);

                // True when the ZonesTypeMask field equals TypeKeyboard for a WirelesReciverLunAir
                // receiver with at least one row.
                bool bLunAirKeyboard = ((configuration.WirelessZones[_index].ZoneTypeAndSilentAndKeyFob & (uint)(WirelessZoneObjectMask.ZonesTypeMask)) == (uint)ZonesType.TypeKeyboard);
                int bWrlZoneCount = WirelesZones.Count;
                return (
                        bLunAirKeyboard && bLunAir &&
                        (bWrlZoneCount > 0));
            }
        }

        public bool IsLunAirSettings
        {
            get
            {
                var configuration = ConfigProxy.Configuration;
                //Только для LunAir
                bool bLunAir = (configuration.WirelessZonesRecieverType == (int)WirelesRecieverTypeEnum.WirelesReciverLunAir);
                bool bLunRSettings = ((configuration.WirelessZones[_index].ZoneTypeAndSilentAndKeyFob & 0x0F) != (uint)ZonesType.TypeLunRSettings);
                bool deviceType = ((configuration.WirelessZones[_index].ZoneTypeAndSilentAndKeyFob & (uint)ZonesType.DeviceTypeRadioKeyFob) == 0);

                bool lunAirSettings = ((configuration.WirelessZones[_index].ZoneTypeAndSilentAndKeyFob & (uint)(WirelessZoneObjectMask.ZonesTypeMask)) != (uint)ZonesType.TypeKeyboard);
                bool bLunAirKeyboard = ((configuration.WirelessZones[_index].ZoneTypeAndSilentAndKeyFob & (uint)ZonesType.AlarmButton) != (uint)ZonesType.AlarmButton);
                int bWrlZoneCount = WirelesZones.Count;

                // Side effect: every read with a Lun-Air receiver rebuilds
                // WrlsSensorTypeLunAirList from all labels and trims it by zone type. Delayed,
                // passage and arming-through-passage zones lose flood, smoke and alarm button.
                // Fire zones keep only smoke. All other zones lose smoke, and alarm or
                // stay-at-home zones also lose the alarm button.
                if (bLunAir && bWrlZoneCount > 0)
                {
                    WrlsSensorTypeLunAirList = new List<string>(_wrlsSensorTypeLunAir.Values);
                    // A new row view model is built only to read the zone's Type label.
                    var zoneType = new WirelesZoneViewModel(ConfigProxy, _index).Type;
                    if (zoneType == Language.ZoneDelayed ||
                        zoneType == Language.ZonePassage ||
                        zoneType == Language.ThroughPassageOrAlarm ||
                        zoneType == Language.ArmingTroughPassage)
                    {
                        WrlsSensorTypeLunAirList.Remove("GT Flood");
                        WrlsSensorTypeLunAirList.Remove("GT Smoke");
                        WrlsSensorTypeLunAirList.Remove("GT AlarmButton");
                    }
                    else if (zoneType == Language.ZoneFire)
                    {
                        WrlsSensorTypeLunAirList.Clear();
                        WrlsSensorTypeLunAirList.Add("GT Smoke");
                    }
                    else
                    {
                        WrlsSensorTypeLunAirList.Remove("GT Smoke");
                        if(zoneType==Language.ZoneAlarm||zoneType==Language.ZoneStayAtHome)
                            WrlsSensorTypeLunAirList.Remove("GT AlarmButton");
                    }
                    OnPropertyChanged("SensorTypeLunAir");
                    OnPropertyChanged("WrlsSensorTypeLunAirList");
                }

                // Combines the same zone-word tests as IsCrowSettings with the Lun-Air receiver
                // check.
                return (
                        deviceType && bLunRSettings && bLunAir && lunAirSettings && bLunAirKeyboard &&
                        (bWrlZoneCount > 0));
            }
        }

        public bool IsDeviceTypeRadioKeyFob
        {
            get
            {
                var configuration = ConfigProxy.Configuration;
                //Только для LunAir
                var bLunAir = (configuration.WirelessZonesRecieverType == (int)WirelesRecieverTypeEnum.WirelesReciverLunAir);
                // True when any DeviceTypeRadioKeyFob bit is set for a Lun-Air receiver with at
                // least one row.
                var deviceType = ((configuration.WirelessZones[_index].ZoneTypeAndSilentAndKeyFob & (uint)ZonesType.DeviceTypeRadioKeyFob) != 0);
                var bWrlZoneCount = WirelesZones.Count;

                return (
                        deviceType && bLunAir &&
                        (bWrlZoneCount > 0));
            }
        }

        private void OnLunAirPropertyChanged()
        {
            //---------------------------
            // Additional sensor settings
            OnPropertyChanged("AddZoneLunAir");
            OnPropertyChanged("PirGainLunAir");
            OnPropertyChanged("PirAudioGainLunAir");
            OnPropertyChanged("SmokeLunAir");
            OnPropertyChanged("TiltSensitivityLunAir");
            OnPropertyChanged("TiltAngleLunAir");
            OnPropertyChanged("TiltZoneLunAir");
            OnPropertyChanged("TiltPlusSensitivityLunAir");
            OnPropertyChanged("TiltPlusAngleLunAir");
            OnPropertyChanged("TiltPlusZoneLunAir");
            OnPropertyChanged("TiltPlusGerkonLunAir");
            OnPropertyChanged("T1LunAir");
            OnPropertyChanged("T2LunAir");
            OnPropertyChanged("SmokeSelectLunAir");
            //---------------------------
            OnPropertyChanged("IsChangedAddZoneLunAir");
            OnPropertyChanged("IsChangedPirGainLunAir");
            OnPropertyChanged("IsChangedPirAudioGainLunAir");
            OnPropertyChanged("IsChangedSmokeLunAir");
            OnPropertyChanged("IsChangedT1LunAir");
            OnPropertyChanged("IsChangedT2LunAir");
            OnPropertyChanged("IsChangedSmokeSelectLunAir");
        }

        #region [Lun-Air wireless sensors type]
        // Список типов датчиков
        public List<string> WrlsSensorTypeLunAirList { get; set; }
        // Список типов датчиков
        public Dictionary<byte, string> WrlsSensorTypesLunAir
        {
            get { return _wrlsSensorTypeLunAir; }
            set { _wrlsSensorTypeLunAir = value; }
        }
        // Список типов датчиков
        private readonly Dictionary<int, int> _sensorType0x = new Dictionary<int, int>
                                                                  {
                                                                      {(int) WrlsSensorType0x.WrlsPir, 0},
                                                                      {(int) WrlsSensorType0x.WrlsPirCombi, 2},
                                                                      {(int) WrlsSensorType0x.WrlsSmoke, 3},
                                                                      {(int) WrlsSensorType0x.WrlsFlood, 4},
                                                                      {(int) WrlsSensorType0x.WrlsTilt, 5},
                                                                      {(int) WrlsSensorType0x.WrlsTiltPluse, 6},
                                                                      {(int) WrlsSensorType0x.WrlsAlarmKey, 7}
                                                                  };

        public string SensorTypeLunAir
        {
            get
            {
                string sensorType = string.Empty;
                if (ConfigProxy != null)
                {
                    byte stype = ConfigProxy.Configuration.crowWrlsSensors[_index].type;
                    // The stored WrlsSensorType0x code is mapped to a combobox key through
                    // _sensorType0x. Codes without an entry, WrlsMagnet included, fall back to key
                    // 1 before the label lookup.
                    var stypeByValue = _sensorType0x.ContainsKey(stype) ? _sensorType0x[stype] : 1;

                    WrlsSensorTypesLunAir.TryGetValue((byte) stypeByValue, out sensorType);
                }
                return sensorType;
            }

            set
            {
                var type = WrlsSensorTypesLunAir.KeyByValue(value);
                if (ConfigProxy != null)
                {
                    // The picked key indexes _sensorSetLunAirDefault for the new settings word,
                    // which goes to both configurations, and _sensorTypeLunAir for the type code
                    // that is stored.
                    uint typeValue = _sensorSetLunAirDefault[type];
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = typeValue;
                    ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings = typeValue;
                    ConfigProxy.Configuration.crowWrlsSensors[_index].type = _sensorTypeLunAir[type];
                    OnLunAirPropertyChanged();
                }
                OnPropertyChanged("IsChangedSensorTypeLunAir");
                OnPropertyChanged("IsPirSensorTypeLunAir");
                OnPropertyChanged("IsPirCombiSensorTypeLunAir");
                OnPropertyChanged("IsMagnetSensorTypeLunAir");
                OnPropertyChanged("IsSmokeSensorTypeLunAir");
                OnPropertyChanged("IsTiltSensorTypeLunAir");
                OnPropertyChanged("IsTiltPlusSensorTypeLunAir");
            }
        }
        public string OriginalSensorTypeLunAir
        {
            get
            {
                string type = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    byte stype = ConfigProxyOrig.Configuration.crowWrlsSensors[_index].type;
                    var stypeByValue = _sensorType0x.ContainsKey(stype) ? _sensorType0x[stype] : 1;
                    _wrlsSensorTypeLunAir.TryGetValue((byte) stypeByValue, out type);
                }

                return type;
            }
        }
        public bool IsChangedSensorTypeLunAir
        {
            get
            {
                return !SensorTypeLunAir.Equals(OriginalSensorTypeLunAir);
            }
        }


        /// <summary>
        /// Keyboard reader Lun Air
        /// </summary>
        public List<string> KeyboardReaderLunAirList { get; set; }
        public string KeyboardReaderLunAir
        {
            get
            {
                string sensorType = string.Empty;
                if (ConfigProxy != null)
                {
                    byte stype = ConfigProxy.Configuration.crowWrlsSensors[_index].type;
                    _keyboardReaderLunAir.TryGetValue(stype, out sensorType);
                }
                return sensorType;
            }

            set
            {
                // The key byte is stored as the type, and PirSetLunAirDefault becomes the settings
                // word in both configurations.
                byte type = _keyboardReaderLunAir.KeyByValue(value);
                if (ConfigProxy != null)
                {
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = PirSetLunAirDefault;
                    ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings = PirSetLunAirDefault;
                    ConfigProxy.Configuration.crowWrlsSensors[_index].type = type;
                }
                OnPropertyChanged("IsChangedKeyboardReaderLunAir");
            }
        }
        public string OriginalKeyboardReaderLunAir
        {
            get
            {
                string type = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    byte stype = ConfigProxyOrig.Configuration.crowWrlsSensors[_index].type;
                    _keyboardReaderLunAir.TryGetValue(stype, out type);
                    // The original label falls back to an empty string rather than null.
                    if (type == null) type = "";
                }

                return type;
            }
        }
        public bool IsChangedKeyboardReaderLunAir
        {
            get
            {
                // Returns false when either label is null.
                if (KeyboardReaderLunAir == null) return false;
                if (OriginalKeyboardReaderLunAir == null) return false;
                return !KeyboardReaderLunAir.Equals(OriginalKeyboardReaderLunAir);
            }
        }
        #endregion

        #region [Lun-Air wireless sensors type]

        /// <summary>
        /// Is PIR LunAir sensor TYPE enabled for edit
        /// </summary>
        public bool IsPirSensorTypeLunAir
        {
            get
            {
                // The Lun-Air flags compare the stored byte with WrlsSensorType0x codes, not with
                // combobox positions.
                return (ConfigProxy.Configuration.crowWrlsSensors[_index].type == (uint)WrlsSensorType0x.WrlsPir);
            }
        }

        public bool IsPirCombiSensorTypeLunAir
        {
            get
            {
                return (ConfigProxy.Configuration.crowWrlsSensors[_index].type == (uint)WrlsSensorType0x.WrlsPirCombi);
            }
        }

        public bool IsMagnetSensorTypeLunAir
        {
            get
            {
                return (ConfigProxy.Configuration.crowWrlsSensors[_index].type == (uint)WrlsSensorType0x.WrlsMagnet);
            }
        }

        public bool IsSmokeSensorTypeLunAir
        {
            get
            {
                return (ConfigProxy.Configuration.crowWrlsSensors[_index].type == (uint)WrlsSensorType0x.WrlsSmoke);
            }
        }

        public bool IsTiltSensorTypeLunAir
        {
            get
            {
                return (ConfigProxy.Configuration.crowWrlsSensors[_index].type == (uint)WrlsSensorType0x.WrlsTilt);
            }
        }

        public bool IsTiltPlusSensorTypeLunAir
        {
            get
            {
                return (ConfigProxy.Configuration.crowWrlsSensors[_index].type == (uint)WrlsSensorType0x.WrlsTiltPluse);
            }
        }


        /// <summary>
        /// Pir cfg Coeff усиления LunAir sensor
        /// </summary>
        public List<string> PirGainLunAirList { get; set; }
        public Dictionary<uint, string> PirGainTypesLunAir
        {
            get { return _pirGainTypeLunAir; }
            set { _pirGainTypeLunAir = value; }
        }
        public string PirGainLunAir
        {
            get
            {
                string pg = string.Empty;
                if (ConfigProxy != null)
                {
                    // Read with a fixed shift of 5 and written with SetPirGainLunAirShift; keys
                    // run from 0 to 7.
                    uint s = (ConfigProxy.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultLunAirMask.SetPirGainLunAirMask)) >> 5;
                    PirGainTypesLunAir.TryGetValue(s, out pg);
                }
                return pg;
            }
            set
            {
                uint vl = PirGainTypesLunAir.KeyByValue(value);
                if (ConfigProxy != null)
                {
                    var conf = ConfigProxy.Configuration.crowWrlsSensors[_index].settings;
                    // Clears the gain field, then ORs in the shifted key; other fields of the word
                    // are preserved.
                    var s = (conf & ~((uint)(SensorSetDefaultLunAirMask.SetPirGainLunAirMask))) | (vl << (int)(SensorSetDefaultLunAirShift.SetPirGainLunAirShift));
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = s;
                }
                OnPropertyChanged("IsChangedPirGainLunAir");
            }
        }
        public string OriginalPirGainLunAir
        {
            get
            {
                string pg = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    uint s = (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultLunAirMask.SetPirGainLunAirMask)) >> 5;
                    _pirGainTypeLunAir.TryGetValue(s, out pg);
                }
                return pg;

            }
        }
        public bool IsChangedPirGainLunAir
        {
            get { return !this.PirGainLunAir.Equals(this.OriginalPirGainLunAir); }
        }

        /// <summary>
        /// Акустика PIR LunAir sensor
        /// </summary>
        public List<string> PirAudioGainLunAirList { get; set; }
        public Dictionary<uint, string> PirAudioGainTypesLunAir
        {
            get { return _pirAudioGainTypeLunAir; }
            set { _pirAudioGainTypeLunAir = value; }
        }
        public string PirAudioGainLunAir
        {
            get
            {
                string pg = string.Empty;
                if (ConfigProxy != null)
                {
                    // Read with a fixed shift of 8, which has to match SetPirAudioGainLunAirShift
                    // used by the setter; keys run from 0 to 3.
                    uint s = (ConfigProxy.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultLunAirMask.SetPirAudioGainLunAirMask)) >> 8;
                    PirAudioGainTypesLunAir.TryGetValue(s, out pg);
                }
                return pg;
            }
            set
            {
                uint vl = PirAudioGainTypesLunAir.KeyByValue(value);
                if (ConfigProxy != null)
                {
                    var conf = ConfigProxy.Configuration.crowWrlsSensors[_index].settings;
                    var s = (conf & ~((uint)(SensorSetDefaultLunAirMask.SetPirAudioGainLunAirMask))) | (vl << (int)(SensorSetDefaultLunAirShift.SetPirAudioGainLunAirShift));
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = s;
                }
                OnPropertyChanged("IsChangedPirAudioGainLunAir");
            }
        }
        public string OriginalPirAudioGainLunAir
        {
            get
            {
                string pg = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    uint s = (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultLunAirMask.SetPirAudioGainLunAirMask)) >> 8;
                    _pirAudioGainTypeLunAir.TryGetValue(s, out pg);
                }
                return pg;

            }
        }
        public bool IsChangedPirAudioGainLunAir
        {
            get { return !this.PirAudioGainLunAir.Equals(this.OriginalPirAudioGainLunAir); }
        }

        public bool AddZoneLunAir
        {
            get
            {
                // Flag is true when any bit of SetPirAddicZoneDetectLunAirMask is set; the setter
                // ORs or clears the mask.
                var enable = ((ConfigProxy.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultLunAirMask.SetPirAddicZoneDetectLunAirMask)) != 0);
                return enable;
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings |= (uint)(SensorSetDefaultLunAirMask.SetPirAddicZoneDetectLunAirMask);
                else
                {
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings &= ~(uint)(SensorSetDefaultLunAirMask.SetPirAddicZoneDetectLunAirMask);
                }
                OnPropertyChanged("IsChangedAddZoneLunAir");
            }
        }
        public bool OriginalAddZoneLunAir
        {
            get
            {
                return ((ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings &
                         (uint)(SensorSetDefaultLunAirMask.SetPirAddicZoneDetectLunAirMask)) != 0);
            }
        }
        public bool IsChangedAddZoneLunAir
        {
            get { return !this.AddZoneLunAir.Equals(this.OriginalAddZoneLunAir); }
        }

        /// <summary>
        /// Дым в датчиках EVIGRAT LunAir sensor
        /// </summary>
        public bool SmokeLunAir
        {
            get
            {
                // Uses the same single-flag pattern, on SetSmokeActivationLunAirMask.
                var enable = ((ConfigProxy.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultLunAirMask.SetSmokeActivationLunAirMask)) != 0);
                return enable;
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings |= (uint)(SensorSetDefaultLunAirMask.SetSmokeActivationLunAirMask);
                else
                {
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings &= ~(uint)(SensorSetDefaultLunAirMask.SetSmokeActivationLunAirMask);
                }
                OnPropertyChanged("IsChangedSmokeLunAir");
            }
        }
        public bool OriginalSmokeLunAir
        {
            get
            {
                return ((ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings &
                         (uint)(SensorSetDefaultLunAirMask.SetSmokeActivationLunAirMask)) != 0);
            }
        }
        public bool IsChangedSmokeLunAir
        {
            get { return !this.SmokeLunAir.Equals(this.OriginalSmokeLunAir); }
        }

        //----

        /// <summary>
        /// Чувствительность ударов LunAir sensor
        /// </summary>
        public bool T1LunAir
        {
            get
            {
                // Uses the same single-flag pattern, on SetT1LunAirStateDetectLunAirMask.
                var enable = ((ConfigProxy.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultLunAirMask.SetT1LunAirStateDetectLunAirMask)) != 0);
                return enable;
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings |= (uint)(SensorSetDefaultLunAirMask.SetT1LunAirStateDetectLunAirMask);
                else
                {
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings &= ~(uint)(SensorSetDefaultLunAirMask.SetT1LunAirStateDetectLunAirMask);
                }
                OnPropertyChanged("IsChangedT1LunAir");
            }
        }
        public bool OriginalT1LunAir
        {
            get
            {
                return ((ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings &
                         (uint)(SensorSetDefaultLunAirMask.SetT1LunAirStateDetectLunAirMask)) != 0);
            }
        }
        public bool IsChangedT1LunAir
        {
            get { return !this.T1LunAir.Equals(this.OriginalT1LunAir); }
        }


        /// <summary>
        /// Выброс платы закрытия корпуса LunAir sensor
        /// </summary>
        public bool T2LunAir
        {
            get
            {
                // Uses the same single-flag pattern, on SetT2LunAirStateDetectLunAirMask.
                var enable = ((ConfigProxy.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultLunAirMask.SetT2LunAirStateDetectLunAirMask)) != 0);
                return enable;
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings |= (uint)(SensorSetDefaultLunAirMask.SetT2LunAirStateDetectLunAirMask);
                else
                {
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings &= ~(uint)(SensorSetDefaultLunAirMask.SetT2LunAirStateDetectLunAirMask);
                }
                OnPropertyChanged("IsChangedT2LunAir");
            }
        }
        public bool OriginalT2LunAir
        {
            get
            {
                return ((ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings &
                         (uint)(SensorSetDefaultLunAirMask.SetT2LunAirStateDetectLunAirMask)) != 0);
            }
        }
        public bool IsChangedT2LunAir
        {
            get { return !this.T2LunAir.Equals(this.OriginalT2LunAir); }
        }


        //---






        /// <summary>
        /// Чувствительность дыма LunAir sensor
        /// </summary>
        public List<string> SmokeLunAirList { get; set; }
        public string SmokeSelectLunAir
        {
            get
            {
                string pg = string.Empty;
                if (ConfigProxy != null)
                {
                    // Shown as the decimal value of the field rather than through a dictionary.
                    // The constructor fills SmokeLunAirList with 54 to 92 (Range(54, 39)), and the
                    // field is read with a shift of 8.
                    pg = ((ConfigProxy.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultLunAirMask.SetSmokeLunAirMask)) >> 8).ToString();
                }
                return pg;
            }
            set
            {
                // UInt32.Parse throws on non-numeric text. The value is shifted by
                // SetSmokeLunAirShift without masking.
                uint vl = UInt32.Parse(value);
                if (ConfigProxy != null)
                {
                    var conf = ConfigProxy.Configuration.crowWrlsSensors[_index].settings;
                    var s = (conf & ~((uint)(SensorSetDefaultLunAirMask.SetSmokeLunAirMask))) | (vl << (int)(SensorSetDefaultLunAirShift.SetSmokeLunAirShift));
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = s;
                }
                OnPropertyChanged("IsChangedSmokeSelectLunAir");
            }
        }
        public string OriginalSmokeSelectLunAir
        {
            get
            {
                string pg = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    pg = ((ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultLunAirMask.SetSmokeLunAirMask)) >> 8).ToString();

                }
                return pg;

            }
        }
        public bool IsChangedSmokeSelectLunAir
        {
            get { return !this.SmokeSelectLunAir.Equals(this.OriginalSmokeSelectLunAir); }
        }





        /// <summary>
        /// Чувствительность TILT LunAir sensor
        /// </summary>
        public List<string> TiltSensitivityLunAirList { get; set; }
        public Dictionary<uint, string> TiltSensitivityTypesLunAir
        {
            get { return _tiltSensitivityLunAir; }
            set { _tiltSensitivityLunAir = value; }
        }
        public string TiltSensitivityLunAir
        {
            get
            {
                string pg = string.Empty;
                if (ConfigProxy != null)
                {
                    // Read with a fixed shift of 5; keys 0 (off) to 7.
                    uint s = (ConfigProxy.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultLunAirMask.SetTiltSenseLunAirMask)) >> 5;
                    TiltSensitivityTypesLunAir.TryGetValue(s, out pg);
                }
                return pg;
            }
            set
            {
                uint vl = TiltSensitivityTypesLunAir.KeyByValue(value);
                if (ConfigProxy != null)
                {
                    var conf = ConfigProxy.Configuration.crowWrlsSensors[_index].settings;
                    var s = (conf & ~((uint)(SensorSetDefaultLunAirMask.SetTiltSenseLunAirMask))) | (vl << (int)(SensorSetDefaultLunAirShift.SetTiltSenseLunAirShift));
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = s;
                }
                OnPropertyChanged("IsChangedTiltSensitivityLunAir");
            }
        }
        public string OriginalTiltSensitivityLunAir
        {
            get
            {
                string pg = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    uint s = (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultLunAirMask.SetTiltSenseLunAirMask)) >> 5;
                    _tiltSensitivityLunAir.TryGetValue(s, out pg);
                }
                return pg;

            }
        }
        public bool IsChangedTiltSensitivityLunAir
        {
            get { return !this.TiltSensitivityLunAir.Equals(this.OriginalTiltSensitivityLunAir); }
        }

        /// <summary>
        /// Угол TILT LunAir sensor
        /// </summary>
        public List<string> TiltAngleLunAirList { get; set; }
        public Dictionary<uint, string> TiltAngleTypesLunAir
        {
            get { return _tiltAngleLunAir; }
            set { _tiltAngleLunAir = value; }
        }
        public string TiltAngleLunAir
        {
            get
            {
                string pg = string.Empty;
                if (ConfigProxy != null)
                {
                    // Read with a fixed shift of 8; only keys 0 and 3 to 90 have labels.
                    uint s = (ConfigProxy.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultLunAirMask.SetAngleLunAirMask)) >> 8;
                    TiltAngleTypesLunAir.TryGetValue(s, out pg);
                }
                return pg;
            }
            set
            {
                uint vl = TiltAngleTypesLunAir.KeyByValue(value);
                if (ConfigProxy != null)
                {
                    var conf = ConfigProxy.Configuration.crowWrlsSensors[_index].settings;
                    var s = (conf & ~((uint)(SensorSetDefaultLunAirMask.SetAngleLunAirMask))) | (vl << (int)(SensorSetDefaultLunAirShift.SetAngleLunAirShift));
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = s;
                }
                OnPropertyChanged("IsChangedTiltAngleLunAir");
            }
        }
        public string OriginalTiltAngleLunAir
        {
            get
            {
                string pg = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    uint s = (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultLunAirMask.SetAngleLunAirMask)) >> 8;
                    _tiltAngleLunAir.TryGetValue(s, out pg);
                }
                return pg;

            }
        }
        public bool IsChangedTiltAngleLunAir
        {
            get
            {
                // A null label on either side, which comes from raw angles 1, 2 or above 90,
                // counts as unchanged.
                if (OriginalTiltAngleLunAir == null)
                    return false;
                 if (TiltAngleLunAir == null) return false;
                return !(TiltAngleLunAir.Equals(OriginalTiltAngleLunAir));
            }
        }

        /// <summary>
        /// TILT В тревогу Зоной LunAir sensor
        /// </summary>
        public bool TiltZoneLunAir
        {
            get
            {
                var enable = ((ConfigProxy.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultLunAirMask.SetTiltZoneLunAirMask)) != 0);
                return enable;
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings |= (uint)(SensorSetDefaultLunAirMask.SetTiltZoneLunAirMask);
                else
                {
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings &= ~(uint)(SensorSetDefaultLunAirMask.SetTiltZoneLunAirMask);
                }
                OnPropertyChanged("IsChangedTiltZoneLunAir");
            }
        }
        public bool OriginalTiltZoneLunAir
        {
            get
            {
                return ((ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings &
                         (uint)(SensorSetDefaultLunAirMask.SetTiltZoneLunAirMask)) != 0);
            }
        }
        public bool IsChangedTiltZoneLunAir
        {
            get { return !this.TiltZoneLunAir.Equals(this.OriginalTiltZoneLunAir); }
        }

        //---




        /// <summary>
        /// Чувствительность TILT + LunAir sensor
        /// </summary>
        public List<string> TiltPlusSensitivityLunAirList { get; set; }
        public Dictionary<uint, string> TiltPlusSensitivityTypesLunAir
        {
            get { return _tiltPlusSensitivityLunAir; }
            set { _tiltPlusSensitivityLunAir = value; }
        }
        public string TiltPlusSensitivityLunAir
        {
            get
            {
                string pg = string.Empty;
                if (ConfigProxy != null)
                {
                    // Uses the same SetTiltSenseLunAirMask bits as TiltSensitivityLunAir, so the
                    // tilt and tilt-plus kinds share one field of the settings word.
                    uint s = (ConfigProxy.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultLunAirMask.SetTiltSenseLunAirMask)) >> 5;
                    TiltPlusSensitivityTypesLunAir.TryGetValue(s, out pg);
                }
                return pg;
            }
            set
            {
                uint vl = TiltPlusSensitivityTypesLunAir.KeyByValue(value);
                if (ConfigProxy != null)
                {
                    var conf = ConfigProxy.Configuration.crowWrlsSensors[_index].settings;
                    var s = (conf & ~((uint)(SensorSetDefaultLunAirMask.SetTiltSenseLunAirMask))) | (vl << (int)(SensorSetDefaultLunAirShift.SetTiltSenseLunAirShift));
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = s;
                }
                OnPropertyChanged("IsChangedTiltPlusSensitivityLunAir");
            }
        }
        public string OriginalTiltPlusSensitivityLunAir
        {
            get
            {
                string pg = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    uint s = (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultLunAirMask.SetTiltSenseLunAirMask)) >> 5;
                    _tiltPlusSensitivityLunAir.TryGetValue(s, out pg);
                }
                return pg;

            }
        }
        public bool IsChangedTiltPlusSensitivityLunAir
        {
            get { return !this.TiltPlusSensitivityLunAir.Equals(this.OriginalTiltPlusSensitivityLunAir); }
        }

        /// <summary>
        /// Угол TILT + LunAir sensor
        /// </summary>
        public List<string> TiltPlusAngleLunAirList { get; set; }
        public Dictionary<uint, string> TiltPlusAngleTypesLunAir
        {
            get { return _tiltPlusAngleLunAir; }
            set { _tiltPlusAngleLunAir = value; }
        }
        public string TiltPlusAngleLunAir
        {
            get
            {
                string pg = string.Empty;
                if (ConfigProxy != null)
                {
                    // Uses the same SetAngleLunAirMask bits and shift as TiltAngleLunAir.
                    uint s = (ConfigProxy.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultLunAirMask.SetAngleLunAirMask)) >> 8;
                    TiltPlusAngleTypesLunAir.TryGetValue(s, out pg);
                }
                return pg;
            }
            set
            {
                uint vl = TiltPlusAngleTypesLunAir.KeyByValue(value);
                if (ConfigProxy != null)
                {
                    var conf = ConfigProxy.Configuration.crowWrlsSensors[_index].settings;
                    var s = (conf & ~((uint)(SensorSetDefaultLunAirMask.SetAngleLunAirMask))) | (vl << (int)(SensorSetDefaultLunAirShift.SetAngleLunAirShift));
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = s;
                }
                OnPropertyChanged("IsChangedTiltPlusAngleLunAir");
            }
        }
        public string OriginalTiltPlusAngleLunAir
        {
            get
            {
                string pg = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    uint s = (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultLunAirMask.SetAngleLunAirMask)) >> 8;
                    _tiltPlusAngleLunAir.TryGetValue(s, out pg);
                }
                return pg;

            }
        }
        public bool IsChangedTiltPlusAngleLunAir
        {
            get
            {
                 if (OriginalTiltPlusAngleLunAir == null)
                     return false;
                 if (TiltPlusAngleLunAir == null) return false;
                 return !(TiltPlusAngleLunAir.Equals(OriginalTiltPlusAngleLunAir));
            }
        }

        /// <summary>
        /// TILT + В тревогу Зоной LunAir sensor
        /// </summary>
        public bool TiltPlusZoneLunAir
        {
            get
            {
                // Uses the same SetTiltZoneLunAirMask bit as TiltZoneLunAir.
                var enable = ((ConfigProxy.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultLunAirMask.SetTiltZoneLunAirMask)) != 0);
                return enable;
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings |= (uint)(SensorSetDefaultLunAirMask.SetTiltZoneLunAirMask);
                else
                {
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings &= ~(uint)(SensorSetDefaultLunAirMask.SetTiltZoneLunAirMask);
                }
                OnPropertyChanged("IsChangedTiltPlusZoneLunAir");
            }
        }
        public bool OriginalTiltPlusZoneLunAir
        {
            get
            {
                return ((ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings &
                         (uint)(SensorSetDefaultLunAirMask.SetTiltZoneLunAirMask)) != 0);
            }
        }
        public bool IsChangedTiltPlusZoneLunAir
        {
            get { return !this.TiltPlusZoneLunAir.Equals(this.OriginalTiltPlusZoneLunAir); }
        }

        /// <summary>
        /// TILT + Геркон LunAir sensor
        /// </summary>
        public bool TiltPlusGerkonLunAir
        {
            get
            {
                // Single flag on SetTiltGerkonLunAirMask, with the same set and clear pattern.
                var enable = ((ConfigProxy.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultLunAirMask.SetTiltGerkonLunAirMask)) != 0);
                return enable;
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings |= (uint)(SensorSetDefaultLunAirMask.SetTiltGerkonLunAirMask);
                else
                {
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings &= ~(uint)(SensorSetDefaultLunAirMask.SetTiltGerkonLunAirMask);
                }
                OnPropertyChanged("IsChangedTiltPlusGerkonLunAir");
            }
        }
        public bool OriginalTiltPlusGerkonLunAir
        {
            get
            {
                return ((ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings &
                         (uint)(SensorSetDefaultLunAirMask.SetTiltGerkonLunAirMask)) != 0);
            }
        }
        public bool IsChangedTiltPlusGerkonLunAir
        {
            get { return !this.TiltPlusGerkonLunAir.Equals(this.OriginalTiltPlusGerkonLunAir); }
        }



        //---------Для клавиатур
        public bool ProtectAccidentalPress
        {
            get
            {
                // Single flag on SetProtectOfAccidentalPressLunAirMask, used for keyboards.
                var enable = ((ConfigProxy.Configuration.crowWrlsSensors[_index].settings & (uint)(SensorSetDefaultLunAirMask.SetProtectOfAccidentalPressLunAirMask)) != 0);
                return enable;
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings |= (uint)(SensorSetDefaultLunAirMask.SetProtectOfAccidentalPressLunAirMask);
                else
                {
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings &= ~(uint)(SensorSetDefaultLunAirMask.SetProtectOfAccidentalPressLunAirMask);
                }
                OnPropertyChanged("IsChangedProtectAccidentalPress");
            }
        }
        public bool OriginalProtectAccidentalPress
        {
            get
            {
                return ((ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings &
                         (uint)(SensorSetDefaultLunAirMask.SetProtectOfAccidentalPressLunAirMask)) != 0);
            }
        }
        public bool IsChangedProtectAccidentalPress
        {
            get { return !this.ProtectAccidentalPress.Equals(this.OriginalProtectAccidentalPress); }
        }
        #endregion
        #endregion

        #endregion

        #region [acces property]
        public ObservableCollection<WirelesZoneViewModel> WirelesZones
        {
            // The same instance is rebuilt in place with Clear and Add, so bindings to the
            // collection stay attached.
            get { return _wirelesZoneGroup; }
        }
        private readonly ObservableCollection<WirelesZoneViewModel> _wirelesZoneGroup = new ObservableCollection<WirelesZoneViewModel>();
        #endregion

        #region [Calculate wireless zone count property]

        private void GetWirelessZoneCountFromModel()
        {
            if (ConfigProxy == null)
                return;
            //Сброс зон
            _wrlsZoneCount = 0;

            //Работаем только с 14 модификацией
            var configuration = ConfigProxy.Configuration;
            // Counts the leading set bits for zones 0-47 and stops at the first clear bit.
            // WirelesReciverOff, or a null or empty array, gives 0. With zones 0-4 set and 5 clear
            // the count is 5, even if later bits are set.
            if (configuration.WirelessZonesRecieverType != (int)WirelesRecieverTypeEnum.WirelesReciverOff)
            {
                for (int zoneNum = 0; zoneNum < 48; zoneNum++)
                {
                    if (configuration.EnableWirelesZones != null && configuration.EnableWirelesZones.Count() != 0
                        && ((configuration.EnableWirelesZones[zoneNum.zoneOffset16()] & (1 << (zoneNum.zoneIndex16()))) > 0))
                        _wrlsZoneCount++;
                    else
                        break;
                }
            }
        }
        // new
        public static UInt32 FromSecondsToMinutes(UInt32 value)
        {
            // UInt32.MaxValue is treated as unset and shown as 0 minutes; other values truncate,
            // so 119 seconds give 1.
            return (value == UInt32.MaxValue ? 0 : value / 60);
        }
        public static UInt32 FromMinutesToSeconds(UInt32 value)
        {
            // For example, 10 minutes give 600 seconds.
            return value * 60;
        }
        #endregion

        #region [Ajax wireless sensor settings]
        public bool ShowAjaxColumns
        {
           // True only for WirelesReciverAjaxMRR101.
           get { return (ConfigProxy.Configuration.WirelessZonesRecieverType == (int)WirelesRecieverTypeEnum.WirelesReciverAjaxMRR101); }
        }

        public bool ShowRieltaRkiСolumn
        {
            get
            {
                // True for six receiver types: WirelesReciverLunAir, RieltaRK, AstraRIM,
                // AstraRIMnew, LunRorPirt and RieltaRKNew.
                switch (ConfigProxy.Configuration.WirelessZonesRecieverType)
                {
                    case (int)WirelesRecieverTypeEnum.WirelesReciverLunAir:
                    case (int)WirelesRecieverTypeEnum.WirelesReciverRieltaRK:

                    case (int)WirelesRecieverTypeEnum.WirelesReciverAstraRIM:
                    case (int)WirelesRecieverTypeEnum.WirelesReciverAstraRIMnew:

                    case (int)WirelesRecieverTypeEnum.WirelesReciverLunRorPirt:
                    case (int)WirelesRecieverTypeEnum.WirelesReciverRieltaRKNew:
                        return true;
                }
                return false;
            }
        }

        // Reset wireless ID
        private void ResetWrlsID()
        {
            // For each zone in use, SensorId becomes UInt32.MaxValue. Zones beyond the count are
            // left alone.
            var wirelessZoneCount = Int32.Parse(WirelesZonesCount);
            for (int zoneNum = 0; zoneNum < wirelessZoneCount; zoneNum++)
            {
                ConfigProxy.Configuration.WirelessZones[zoneNum].SensorId = UInt32.MaxValue;
                // ZoneType.Unused is ORed in only when none of the NotInUseMask bits are set yet.
                if ((ConfigProxy.Configuration.WirelessZones[zoneNum].ZoneTypeAndSilentAndKeyFob & (uint)WirelessZoneObjectMask.NotInUseMask) == 0)
                    ConfigProxy.Configuration.WirelessZones[zoneNum].ZoneTypeAndSilentAndKeyFob |= (uint)(ZoneType.Unused);
            }
        }
        // Reset (wireless zone type) to Unused
        private void ResetWrlsZoneTypeToUnused(byte type)
        {
            // Makes three passes over the zones in use, each through a new row view model whose
            // Type setter performs the write.
            var wirelessZoneCount = Int32.Parse(WirelesZonesCount);
            // Jablotron case
            if (type != (int)WirelesRecieverTypeEnum.WirelesReciverJablotron)
            {
                for (int zoneNum = 0; zoneNum < wirelessZoneCount; zoneNum++)
                {
                    if (ConfigProxy == null)
                        continue;
                    // RC_60 zones become not-used unless the receiver is WirelesReciverJablotron.
                    WirelesZoneViewModel viewModel = new WirelesZoneViewModel(ConfigProxy, zoneNum);
                    // Reset RC-60 type
                    if (viewModel.Type == Language.RC_60)
                    {
                        viewModel.Type = Language.NotUsed;
                    }
                }
            }

            // RieltaRK, RieltaRKNew, LunRorPirt keep repeaters
            switch (type)
            {
                case (int)WirelesRecieverTypeEnum.WirelesReciverRieltaRK:
                case (int)WirelesRecieverTypeEnum.WirelesReciverLunRorPirt:
                case (int)WirelesRecieverTypeEnum.WirelesReciverRieltaRKNew:
                    break;
                default:
                    {
                        for (int zoneNum = 0; zoneNum < wirelessZoneCount; zoneNum++)
                        {
                            // Repeater1 zones become not-used unless the receiver is one of the
                            // three types handled in the case labels above. _model cast here is
                            // the same object that ConfigProxy returns.
                            var viewModel = new WirelesZoneViewModel(_model as Lun11m5ConfigurationProxy, zoneNum);
                            // Reset Repeater1 type
                            if (viewModel.Type == Language.Repeater1)
                            {
                                viewModel.Type = Language.NotUsed;
                            }
                        }
                        break;
                    }
            }

            // NotCrowReciver type
            if (type != (int)WirelesRecieverTypeEnum.WirelesReciverCrow)
            {
                for (int zoneNum = 0; zoneNum < wirelessZoneCount; zoneNum++)
                {
                    WirelesZoneViewModel viewModel = new WirelesZoneViewModel(_model as Lun11m5ConfigurationProxy, zoneNum);
                    // Keyboard zones become not-used for every receiver except WirelesReciverCrow.
                    if (viewModel.Type == Language.ZoneKeyboard)
                    {
                        viewModel.Type = Language.NotUsed;
                    }
                }
            }
        }

        #endregion

        #region [sensors loss timeout]

        /// <summary>
        /// Dictionary min sensor lost time
        /// </summary>
        public Dictionary<byte, int> MinSensorLossToutRulesDictionary { get; set; }

        public int MinSensorLossTout
        {
            get
            {
                // The getter overwrites the backing field with the lookup for the current
                // receiver, so a value assigned through the setter is replaced on the next read.
                MinSensorLossToutRulesDictionary.TryGetValue(ConfigProxy.Configuration.WirelessZonesRecieverType, out _minSensorLossTout);
                return _minSensorLossTout;
            }
            set
            {
                _minSensorLossTout = value;
            }
        }
        #endregion

        #region [rielta network & key]

        public string RieltaNetwork
        {
            get
            {
                // Reading normalises the stored byte in the working configuration, writing 1 for 0
                // and 127 for 255; other values pass through unchanged.
                if (ConfigProxy.Configuration.Rielta_network == 0)
                    ConfigProxy.Configuration.Rielta_network = 1;
                if (ConfigProxy.Configuration.Rielta_network == 255)
                    ConfigProxy.Configuration.Rielta_network = 127;

                return ConfigProxy.Configuration.Rielta_network.ToString();
            }
            set
            {
                // Convert.ToByte throws for non-numeric text or values above 255.
                ConfigProxy.Configuration.Rielta_network = Convert.ToByte(value); OnPropertyChanged("IsChangedRieltaNetwork");
            }
        }

        public string OriginalRieltaNetwork
        {
            get
            {
                // Applies the same normalisation to the original configuration.
                if (ConfigProxyOrig != null && ConfigProxyOrig.Configuration.Rielta_network == 0)
                    ConfigProxyOrig.Configuration.Rielta_network = 1;
                if (ConfigProxyOrig != null && ConfigProxyOrig.Configuration.Rielta_network == 255)
                    ConfigProxyOrig.Configuration.Rielta_network = 127;
                // With a null original proxy the label is "1".
                return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Rielta_network.ToString() : "1";
            }
        }
        public bool IsChangedRieltaNetwork
        {
            get { return !(RieltaNetwork.Equals(OriginalRieltaNetwork)); }
        }
        public string RieltaKey
        {
            get
            {
                var key = ConfigProxy.Configuration.Rielta_key;
                // Shown as uppercase hex without leading zeros, so 0x1A2B shows as "1A2B"; 0 and
                // 0xFFFF show as empty.
                return key == UInt16.MaxValue || key == 0 ? string.Empty : key.ToString("X");
            }
            set
            {
                // Empty text stores UInt32.MaxValue cast to ushort, which is 0xFFFF. Hex text is
                // parsed as 32 bits and, in the default unchecked context, truncated to the low
                // 16, so "12345" stores 0x2345.
                ConfigProxy.Configuration.Rielta_key = (ushort)(string.IsNullOrEmpty(value) ? UInt32.MaxValue : UInt32.Parse(value, System.Globalization.NumberStyles.AllowHexSpecifier)); OnPropertyChanged("IsChangedRieltaKey");
            }
        }

        public string OriginalRieltaKey
        {
            get
            {
                var key = ConfigProxyOrig.Configuration.Rielta_key;
                // Applies the same formatting to the original key.
                return key == UInt16.MaxValue || key == 0 ? string.Empty : key.ToString("X");
            }
        }
        public bool IsChangedRieltaKey
        {
            get { return !(RieltaKey.Equals(OriginalRieltaKey)); }
        }

        #endregion

        #region [private functions]

        /// <summary>
        /// Enable wireless zone on 
        /// </summary>
        private void EnableWirelesZones()
        {
            // Replaces the bitmask with three new 16-bit words, enough for 48 zones. Only the bits
            // for zones below the count are set again.
            if (ConfigProxy != null) ConfigProxy.Configuration.EnableWirelesZones = new UInt16[3];
            for (int i = 0; i < _wrlsZoneCount; i++)
            {
                // Word and bit positions come from zoneOffset16 and zoneIndex16 applied to the
                // zone number.
                if (ConfigProxy != null) ConfigProxy.Configuration.EnableWirelesZones[i.zoneOffset16()] |= (UInt16)(1 << i.zoneIndex16());
            }
        }
        /// <summary>
        /// Enable First Air Astra device
        /// </summary>
        public bool IfNotAstraReciverType
        {
            get
            {
                //Reciver type
                string wrlsReciver = string.Empty;
                // Compares labels rather than enum values: true unless the stored type's label
                // equals WirelesReciver_Astra, with the unused label for unknown bytes.
                if (ConfigProxy != null) _wrlsRecieverType.TryGetValue(ConfigProxy.Configuration.WirelessZonesRecieverType, out wrlsReciver);
                if (string.IsNullOrEmpty(wrlsReciver)) wrlsReciver = Language.WirelesZones_Unused;
                return (wrlsReciver != Language.WirelesReciver_Astra);
            }
        }
        public bool IfAstraReciverType
        {
            get { return !IfNotAstraReciverType; }
        }


        private void UnlinkUnusedTerminalZones()
        {
            // Handles each zone in use whose terminal label parses as an integer.
            for (int j = Int32.Parse(WirelesZonesCount), i = 0; i < j; i++)
            {
                WirelesZoneViewModel viewModel = new WirelesZoneViewModel(ConfigProxy, i);
                if (viewModel.TerminalZoneNumber == Language.NotUse)
                    continue;
                int val;
                if (!Int32.TryParse(viewModel.TerminalZoneNumber, out val))
                    continue;
                // The zone ID is cleared when the terminal number minus 145 exceeds the zone
                // count. With 10 zones, terminal 156 (156 - 145 = 11) is unlinked and 155 is kept.
                if (val - 145 > j)
                {
                    viewModel.WirelesZoneID = string.Empty;
                }
            }
        }

        private void CalculateWirelesZoneCount()
        {
            // Takes _wrlsZoneCount as given and does not recompute it. It releases cameras of
            // zones past the count, unlinks terminals, rebuilds the rows under the current filter,
            // fills defaults for unused zones and sets _enable.
            if (ConfigProxy == null)
                return;
            // Camera bindings are released before the row list is cleared and rebuilt.
            ResetCrowVideoForUnusedZones();
            UnlinkUnusedTerminalZones();
            // The nested loop below clears bits 144 through 191 (48 zones) in all 16 groups'
            // ZonesMask, located by zoneOffset32 and zoneIndex32.
            WirelesZones.Clear();

            // Reset group for disable wirel sensor
            for (int zoneNum = 144; zoneNum < 144 + 48; zoneNum++)
                for (int groupNum = 0; groupNum < 16; groupNum++)
                    ConfigProxy.Configuration.Groups[groupNum].ZonesMask[zoneNum.zoneOffset32()] &= ~(1u << zoneNum.zoneIndex32());


            // Uses the same group filter as SelectGroup, so the rebuilt rows match the current
            // selection.
            byte numSelectGroup = _selectGroups.KeyByValue(_numberSelectGroup);
            // Wireless zones add
            for (byte zoneNum = 0; zoneNum < _wrlsZoneCount; zoneNum++)
            {
                if (numSelectGroup == 0)
                    AddToWirelesZonesList(zoneNum);
                else
                {
                    if (ConfigProxy.Configuration.WirelessZones[zoneNum].Group == numSelectGroup-1)
                        AddToWirelesZonesList(zoneNum);
                }

            }
            // Zones from the count up to 47 are reset after the rows are built.
            setDefaults();
            _enable = (_wrlsZoneCount > 0);
        }

        private void setDefaults()
        {
            // For each zone from the count to 47: SensorId becomes UInt32.MaxValue, Group becomes
            // 0, the type word becomes 1 unless group 0's GroupType is 4, and the NotInUseMask
            // bits are ORed in.
            for (var zoneNum = _wrlsZoneCount; zoneNum < 48; zoneNum++)
            {
                if (ConfigProxy != null)
                {
                    ConfigProxy.Configuration.WirelessZones[zoneNum].SensorId = UInt32.MaxValue;
                    ConfigProxy.Configuration.WirelessZones[zoneNum].Group = 0;
                    // When GroupType is 4, the existing type bits are kept and only the not-used
                    // bits are added.
                    if (ConfigProxy.Configuration.Groups[0].GroupType != 4)
                    {
                        ConfigProxy.Configuration.WirelessZones[zoneNum].ZoneTypeAndSilentAndKeyFob = 1;
                    }
                    ConfigProxy.Configuration.WirelessZones[zoneNum].ZoneTypeAndSilentAndKeyFob |= (byte)WirelessZoneObjectMask.NotInUseMask;
                }
            }

        }

        /// <summary>
        /// Enable crow settings
        /// </summary>
        public bool ShowCrowColumns
        {
            get { return (ConfigProxy.Configuration.WirelessZonesRecieverType == (int)WirelesRecieverTypeEnum.WirelesReciverCrow); }
        }


        /// <summary>
        /// check if the selected group have sensors
        /// </summary>
        public bool IsEnableSelectGroup
        {
            get {
                // True as soon as any zone is in use, whichever group is selected.
                return (_wrlsZoneCount > 0);
            }
        }
        

        /// <summary>
        /// Disable crow stuff
        /// </summary>
        public bool WifiOff
        {
            // True when Wi-Fi is off or any UART other than 0 is set.
            get { return (ConfigProxy.Configuration.WifiConfig.Enable == (int)WifiStates.Off || ConfigProxy.Configuration.WifiConfig.Uart != 0); }
        }

        private void ResetCrowVideoForUnusedZones()
        {
            // Returns early only when the count is 0 or less and IsCrowSettings is false as well.
            int wirelessZoneCount = int.Parse(WirelesZonesCount);
            if (wirelessZoneCount <= 0 && !IsCrowSettings)
                return;

            //словарь: в каких именно ячейках видеокамер определенный сенсор указан (номера) 
            Dictionary<uint, int> zoneToCameraPos = new Dictionary<uint, int>();
            for (var ii = 0; ii < 16; ++ii)
            {
                // Maps each zone 0-47 to the camera position that names it; fields above 47 mean
                // unbound.
                var num = CameraEventSettingsHelper.getBitfield(ConfigProxy.Configuration.CrowVideoConfig[ii].StateMode, 1, 6);
                if (num > 47)
                    continue;
                // Dictionary.Add throws ArgumentException if two cameras name the same zone, which
                // makes one camera per zone a rule here.
                zoneToCameraPos.Add(num,ii);
            }

            for (int n = wirelessZoneCount; n < 48; ++n)
            {
                if (zoneToCameraPos.ContainsKey((uint)n))
                {
                    int zoneCameraPos = zoneToCameraPos[(uint)n];
                    // Only the zone field is set to 0x3F here, and bit 0 of StateMode keeps its
                    // value, unlike in CrowNumber.
                    ConfigProxy.Configuration.CrowVideoConfig[zoneCameraPos].StateMode = 
                        (byte)CameraEventSettingsHelper.setBitfield(
                            ConfigProxy.Configuration.CrowVideoConfig[zoneCameraPos].StateMode, 1, 6,
                            0x3F);
                }
            }

        }


        private void CalculateZoneCount()
        {
            // For WirelesReciverLunAir, RieltaRK, LunRorPirt and RieltaRKNew, the 48 zones are
            // shared with wireless outputs and sirens. The leading clear bits of
            // WirelessOutDisabledMask and of WirelessSirens.enabledMask, up to 16 each, are
            // subtracted from 48.
            if (ConfigProxy == null)
                return;

            var configuration = ConfigProxy.Configuration;
            //Работаем только с 14 модификацией
            // LunAir
            switch (configuration.WirelessZonesRecieverType)
            {
                case (int)WirelesRecieverTypeEnum.WirelesReciverLunAir:
                case (int)WirelesRecieverTypeEnum.WirelesReciverRieltaRK:
                case (int)WirelesRecieverTypeEnum.WirelesReciverLunRorPirt:
                case (int)WirelesRecieverTypeEnum.WirelesReciverRieltaRKNew:
                    {
                        int lunRWl = 0;
                        // Counting stops at the first disabled output, so outputs enabled after a
                        // gap are not counted.
                        for (int i = 0; i < 16; i++)
                        {
                            if ((configuration.WirelessOutDisabledMask & (1 << i)) == 0) lunRWl++; else break;
                        }
                        int wirelessSirens = 0;
                        for (int i = 0; i < 16; i++)
                        {
                            if ((configuration.WirelessSirens.enabledMask & (1 << i)) == 0) wirelessSirens++; else break;
                        }

                        // With 3 leading outputs and 2 leading sirens the limit is 43, so the
                        // choices run from 0 to 43. The sum is at most 32, so the limit stays
                        // between 16 and 48.
                        var num = 48 - (lunRWl + wirelessSirens);
                        num = num <= 48 && num >= 0 ? num : 48;
                        // The choices and rows are rebuilt only when the limit differs from the
                        // last one applied.
                        if (num != _numOld)
                        {
                            _numOld = num;
                            // The old list is cleared before a new instance replaces it, so any
                            // holder of the old reference sees it empty.
                            WirelesZonesNumbers.Clear();
                            WirelesZonesNumbers = new List<string>(Enumerable.Range(0, 1 + num).Select(x => x.ToString()));
                            CalculateWirelesZoneCount();
                        }
                        break;
                    }
                default:
                    {
                        // Other receivers reset _numOld, so switching back always re-applies the
                        // limit, and they restore the full 0-48 choices if the list was shortened.
                        _numOld = -1;
                        if (WirelesZonesNumbers.Count < 48)
                        {
                            WirelesZonesNumbers.Clear();
                            WirelesZonesNumbers = new List<string>(Enumerable.Range(0, 49).Select(x => x.ToString()));
                        }
                        break;
                    }
            }
        }
        #endregion

        #region [update & calculate]

        /// <summary>
        /// Перерасчищаем зоны
        /// </summary>
        public override void Update()
        {
            // Order matters: reset the filter to all groups, read the count from the bitmask,
            // limit the choices, rewrite the bitmask from the count, rebuild the rows, and then
            // select the first row.
            _numberSelectGroup = Language.All;
            GetWirelessZoneCountFromModel();

            //ограничение общего числа подключенных сенсоров из-за подключенных световых табло
            CalculateZoneCount();
            // Rewriting drops enabled bits after the first gap; bits 0, 1 and 3 give a count of 2,
            // so only bits 0 and 1 remain.
            EnableWirelesZones();
            CalculateWirelesZoneCount();
            // Selects the first row when there is one.
            foreach (WirelesZoneViewModel item in WirelesZones)
            {
                _lstSelectedItem = item;
                OnPropertyChanged("lstSelectedItem");
                break;
            }
            UpdateBinding(this);
            // The base update runs after the rows and bindings are refreshed.
            base.Update();
        }
        #endregion
    }
}
