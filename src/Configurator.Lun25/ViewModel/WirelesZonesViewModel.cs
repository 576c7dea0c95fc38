/*
 * Edits the wireless-zone part of a configuration for a data-bound view: receiver type, number of
 * active zones, the connection test timeout and, for the selected zone, a sensor type plus the bit
 * fields packed into its settings word. Each setting is a trio: a value read from the edited
 * configuration (ConfigProxy), the same value read from the original (ConfigProxyOrig), and an
 * IsChanged flag comparing the two as strings or booleans. Every per-zone property reads
 * crowWrlsSensors[_index], so _index decides which zone all of them show; ListSelectedIndex and
 * the zone groups' terminal-changed event set it. Update counts active zones from the enable
 * bitmask, caps them by outputs and sirens for some receivers, rewrites the bitmask and rebuilds
 * WirelesZones. Changing the receiver resets sensor IDs, sirens, unsupported zone types and the
 * timeout, and several getters also write or raise notifications.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using Languages;
using NorbeRex.Lun25.Extensions;
using NorbeRex.Lun25.Model;
using NorbeRex.Lun25.Model.Enums;
using NorbeRex.SharedResources;

namespace NorbeRex.Lun25.ViewModel
{
    /// <summary>
    /// Most per-zone properties dereference ConfigProxy without a null check. They therefore need
    /// the model given to the constructor to be a Lun25ConfigurationProxy, and _index to point at
    /// an existing zone.
    /// </summary>
    public class WirelesZonesViewModel : SimBaseViewModel
    {
        /// <summary>
        /// Last zone group pushed to the view through lstSelectedItem; Update and the
        /// terminal-changed handler assign it directly and raise the notification themselves.
        /// </summary>
        private WirelesZoneGroupViewModel _lstSelectedItem;

        /// <summary>
        /// Number of active wireless zones, 0 to 30. GetWirelessZoneCountFromModel counts it from
        /// the enable bitmask, and EnableWirelesZones writes it back as that many leading bits.
        /// </summary>
        private int _wrlsZoneCount;

        /// <summary>
        /// Holds minutes from a MinSensorLossToutRulesDictionary lookup; TryGetValue leaves it 0
        /// for a receiver code with no rule, such as 0 for unused.
        /// </summary>
        private int _minSensorLossTout;

        /// <summary>
        /// Active-zone count of the original configuration, read by IsChangedWirelesZonesCount.
        /// Only the OriginalWirelesZonesCount getter recounts it, so the flag reflects whatever
        /// that getter last computed.
        /// </summary>
        private int _originalWirelessZoneCount;

        /// <summary>
        /// Receiver code to display name. The receiver list and the reverse lookup in ReciverType
        /// both work on these names, which is why codes 0xC and 0xD append " New" to names that
        /// codes 0xB and 0x9 already use.
        /// </summary>
        private Dictionary<byte, string> _wrlsRecieverType;
        /// <summary>
        /// Default settings words applied by the SensorType setter; the constructor stores them in
        /// _sensorSetDefault at indexes 0 to 3, matching the keys of _wrlsSensorType.
        /// </summary>
        private const uint PirSetDefault = 0x2010;

        /// <summary>
        /// Traced through the magnet masks, 0x2004 gives MagnetInternal set (bit 2), MagnetExternal
        /// clear (bit 1) and MagnetLogic key 0 (bit 0).
        /// </summary>
        private const uint MagnetSetDefault = 0x2004;

        /// <summary>
        /// Same word as the magnet default; through the smoke masks it gives SmokeCheck on (bit 2)
        /// and HeatCheck off (bit 1).
        /// </summary>
        private const uint SmokeSetDefault = 0x2004;

        /// <summary>
        /// Traced through the glass masks, 0x20A5 gives vibration 1 (bits 7-8), fall 1 (bits 5-6),
        /// break 2 (bits 1-2) and logic 1 (bit 0), shown as "1 (Low)", "1 (Low)", "2" and LogicAnd.
        /// </summary>
        private const uint GlassSetDefault = 0x20A5;

        /// <summary>
        /// Sensor-type key to name; SensorType matches it against the low nibble of the zone's type
        /// byte.
        /// </summary>
        private Dictionary<byte, string> _wrlsSensorType;

        /// <summary>
        /// Cached radio states; the getters always refresh them from
        /// crowWirelessSensorsExtSettingsEnable before returning, so the cache never outlives a
        /// read.
        /// </summary>
        private bool _btnInCrow;

        private bool _btnOutCrow;

        /// <summary>
        /// Pulse choices keyed by the two-bit value in settings bits 4-5; all four values have
        /// names.
        /// </summary>
        private Dictionary<uint, string> _pirPulseType;

        /// <summary>
        /// Gain choices keyed by settings bits 0-2; only 0 to 4 have names, so a stored 5 to 7
        /// reads back as null.
        /// </summary>
        private Dictionary<uint, string> _pirGainType;

        /// <summary>
        /// Keyed by settings bit 0 for magnet sensors.
        /// </summary>
        private Dictionary<uint, string> _magnetLogicType;

        /// <summary>
        /// Vibration level keyed by settings bits 7-8; key 0 is labelled as not used.
        /// </summary>
        private Dictionary<uint, string> _glassVibrationType;

        /// <summary>
        /// Fall level keyed by settings bits 5-6.
        /// </summary>
        private Dictionary<uint, string> _glassFallType;

        /// <summary>
        /// Break level keyed by settings bits 1-2, the bits that HeatCheck and SmokeCheck read
        /// under other sensor types.
        /// </summary>
        private Dictionary<uint, string> _glassBreakType;

        /// <summary>
        /// Keyed by settings bit 0 for glass sensors, the same bit MagnetLogic uses.
        /// </summary>
        private Dictionary<uint, string> _glassLogicType;

        /// <summary>
        /// Two-entry type table for the PIRRLunR and RKNew receivers, matched against the low
        /// nibble of the type byte.
        /// </summary>
        private Dictionary<byte, string> _wrlsSensorTypeLunR;

        /// <summary>
        /// Stability choices keyed by settings bits 0-2; keys 0 to 3 are named, so 4 to 7 read back
        /// as null.
        /// </summary>
        private Dictionary<uint, string> _pirR_LunR_StabilityType;

        /// <summary>
        /// The edited configuration. _model is cast with as, so this is null for any other proxy
        /// type, and the getters that check for null then return empty or zero values.
        /// </summary>
        private Lun25ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun25ConfigurationProxy; }
        }

        /// <summary>
        /// The configuration as loaded, used as the baseline for every Original and IsChanged
        /// property. Some setters also write their fresh defaults here, so a newly applied default
        /// does not show as a change.
        /// </summary>
        private Lun25ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun25ConfigurationProxy; }
        }

        /// <summary>
        /// Builds the receiver name table and the per-receiver minimum sensor-loss timeout. The
        /// constructor calls it before building WirelesRecieverTypeList, and ReciverType and
        /// MinSensorLossTout read the rules later.
        /// </summary>
        protected void InitializeWirelesRecieverType()
        {
            _wrlsRecieverType = new Dictionary<byte, string>
            {
                {0, Language.WirelesZones_Unused},
                {0x1, Language.WirelesReciver_ViSonic},
                {0x3, Language.WirelesReciver_Astra},
                {0x4, Language.WirelesReciver_Rielta},
                {0x5, Language.WirelesReciver_Roiscok},
                {0x6, Language.WirelesReciver_R433Visonic},
                {0x7, Language.WirelesReciver_Crow},
                {0x8, Language.WirelesReciver_Р433МJablotron},
                {0x9, Language.WirelesReceiver_AstraRIM},
                {0xA, Language.WirelesReciver_AjaxMRR101},
                {0xB, Language.WirelesReciver_RieltaRK},
                {0xC, Language.WirelesReciver_RieltaRK + " New"},
                {0xD, Language.WirelesReceiver_AstraRIM + " New"},
                {0xE, Language.ProtectionAndSecurity},
                {0xF, "Lun-Air (Granat)"}
            };


            // Minimum sensor-loss timeout in minutes per receiver code. ReciverType multiplies the
            // entry by 60 and stores seconds, so code 0x08 gives 45 minutes, stored as 2700. Code
            // 0 (unused) has no entry and yields 0.
            MinSensorLossToutRulesDictionary = new Dictionary<byte, int>();
            MinSensorLossToutRulesDictionary.Add(0x01, 70);
            MinSensorLossToutRulesDictionary.Add(0x03, 70);
            MinSensorLossToutRulesDictionary.Add(0x04, 10);
            MinSensorLossToutRulesDictionary.Add(0x05, 70);
            MinSensorLossToutRulesDictionary.Add(0x06, 70);
            MinSensorLossToutRulesDictionary.Add(0x07, 10);
            MinSensorLossToutRulesDictionary.Add(0x08, 45);
            MinSensorLossToutRulesDictionary.Add(0x09, 70);
            MinSensorLossToutRulesDictionary.Add(0x0A, 25);
            MinSensorLossToutRulesDictionary.Add(0x0B, 10);
            MinSensorLossToutRulesDictionary.Add(0x0C, 10);
            MinSensorLossToutRulesDictionary.Add(0x0D, 70);
            MinSensorLossToutRulesDictionary.Add(0x0E, 10);
            MinSensorLossToutRulesDictionary.Add(0x0F, 10);
        }

        /// <summary>
        /// Fills every lookup table and the display lists derived from them, then calls
        /// CloneWireless on the model and finally Update. Update comes last because it counts zones
        /// from the configuration, builds the zone list and raises bindings that read these tables.
        /// </summary>
        public WirelesZonesViewModel(BaseLun25ConfigurationProxy model) : base(model)
        {
            InitializeWirelesRecieverType();
            // The view offers names only; the ReciverType setter turns a chosen name back into its
            // byte code.
            WirelesRecieverTypeList = new List<string>(_wrlsRecieverType.Values);

            // Range(0, 31) gives the strings "0" to "30". CalculateZoneCount later shortens this
            // list for receivers whose zones share slots with outputs and sirens.
            WirelesZonesNumbers = new List<string>(Enumerable.Range(0, 31).Select(x => x.ToString()));


            // Indexed by sensor-type key, so the SensorType setter can take the default word
            // straight from the looked-up key: key 2 gives SmokeSetDefault.
            _sensorSetDefault[0] = PirSetDefault;
            _sensorSetDefault[1] = MagnetSetDefault;
            _sensorSetDefault[2] = SmokeSetDefault;
            _sensorSetDefault[3] = GlassSetDefault;



            _wrlsSensorType = new Dictionary<byte, string>
            {
                {0, "PIR"},
                {1, "Magnet"},
                {2, "Smoke"},
                {3, "Glass"}
            };
            WrlsSensorTypeList = new List<string>(_wrlsSensorType.Values);

            _pirGainType = new Dictionary<uint, string>
            {
                {0, "1 (" + Language.Low + ")"},
                {1, "2"},
                {2, "3"},
                {3, "4"},
                {4, "5 (" + Language.High + ")"}
            };
            // Keys 0 to 2 carry the time-filter note; key 3 is the instant mode, which is also
            // labelled 1.
            _pirPulseType = new Dictionary<uint, string>
            {
                {0, "1 (+" + Language.TimeFilter + ")"},
                {1, "2 (+" + Language.TimeFilter + ")"},
                {2, "3 (+" + Language.TimeFilter + ")"},
                {3, "1 (" + Language.Instant + ")"}
            };
            // Display lists hold only names; each setter maps a chosen name back to its key with
            // FindKeyByValue.
            PirGainList = new List<string>(_pirGainType.Values);
            PirPulseList = new List<string>(_pirPulseType.Values);

            _magnetLogicType = new Dictionary<uint, string>
            {
                {0, Language.LogicOr},
                {0x1, Language.LogicAnd}
            };
            MagnetLogicList = new List<string>(_magnetLogicType.Values);

            _glassVibrationType = new Dictionary<uint, string>
            {
                {0, "0 (" + Language.NotUse + ")"},
                {1, "1 (" + Language.Low + ")"},
                {2, "2"},
                {3, "3 (" + Language.High + ")"}
            };
            _glassFallType = new Dictionary<uint, string>
            {
                {0, "0 (" + Language.NotUse + ")"},
                {1, "1 (" + Language.Low + ")"},
                {2, "2"},
                {3, "3 (" + Language.High + ")"}
            };
            _glassBreakType = new Dictionary<uint, string>
            {
                {0, "0 (" + Language.NotUse + ")"},
                {1, "1 (" + Language.Low + ")"},
                {2, "2"},
                {3, "3 (" + Language.High + ")"}
            };
            _glassLogicType = new Dictionary<uint, string>
            {
                {0, Language.LogicOr},
                {0x1, Language.LogicAnd}
            };
            GlassVibrationList = new List<string>(_glassVibrationType.Values);
            GlassFallList = new List<string>(_glassFallType.Values);
            GlassBreakList = new List<string>(_glassBreakType.Values);
            GlassLogicList = new List<string>(_glassLogicType.Values);


            // Key 1 is the PIR entry, which IsPirR_LunR_SensorType tests against the whole type
            // byte.
            _wrlsSensorTypeLunR = new Dictionary<byte, string>
            {
                {0, Language.Other1},
                {1, "PIR"}
            };
            WrlsSensorTypeLunRList = new List<string>(_wrlsSensorTypeLunR.Values);

            _pirR_LunR_StabilityType = new Dictionary<uint, string>
            {
                {0, "1 - " + Language.Off},
                {1, "2 - " + Language.UpTo10kg},
                {2, "3 - " + Language.UpTo20kg},
                {3, "4 - " + Language.UpTo40kg}
            };

            PirR_LunR_StabilityList = new List<string>(_pirR_LunR_StabilityType.Values);

            // Maps the LunAir sensor key, which is the index shared with _sensorSetLunAirDefault
            // and the key of _wrlsSensorTypeLunAir, to the raw type byte written into
            // crowWrlsSensors. _sensorType0x holds the reverse map: key 3 is written as 0x60,
            // which maps back to 3.
            _sensorTypeLunAir[0] = 0x40;
            // Key 1 writes 0x30, which has no entry in _sensorType0x; the fallback to key 1 in
            // SensorTypeLunAir is what maps it back.
            _sensorTypeLunAir[1] = 0x30;
            _sensorTypeLunAir[2] = 0x48;
            _sensorTypeLunAir[3] = 0x60;
            _sensorTypeLunAir[4] = 0x70;
            _sensorTypeLunAir[5] = 0x90;
            _sensorTypeLunAir[6] = 0xA0;
            _sensorTypeLunAir[7] = 0x58;

            // Default settings word per LunAir key, applied together with the type byte by the
            // SensorTypeLunAir setter.
            _sensorSetLunAirDefault[0] = PirSetLunAirDefault;
            _sensorSetLunAirDefault[1] = MagnetSetLunAirDefault;
            _sensorSetLunAirDefault[2] = PirCombiSetLunAirDefault;
            _sensorSetLunAirDefault[3] = SmokeSetLunAirDefault;
            _sensorSetLunAirDefault[4] = FloodSetLunAirDefault;
            _sensorSetLunAirDefault[5] = TiltSetLunAirDefault;
            _sensorSetLunAirDefault[6] = TiltPulsSetLunAirDefault;
            _sensorSetLunAirDefault[7] = AlarmKeyLunAirDefault;

            // Display names by LunAir key. Key 5 has no name, although _sensorTypeLunAir and
            // _sensorType0x define it as type 0x90, so a zone with that type byte reads back as
            // null.
            _wrlsSensorTypeLunAir = new Dictionary<byte, string>
            {
                {0, "GT PIR\\CRT"},
                {2, "GT PGB"},
                {1, "GT MC"},
                {3, "GT Smoke"},
                {4, "GT Flood"},
                {6, "GT MC+"},
                {7, "GT AlarmButton"}
            };

            WrlsSensorTypeLunAirList = new List<string>(_wrlsSensorTypeLunAir.Values);

            // Eight gain levels for settings bits 5-7, so every three-bit value has a name.
            _pirGainTypeLunAir = new Dictionary<uint, string>
            {
                {0, "1 (" + Language.Low + ")"},
                {1, "2"},
                {2, "3"},
                {3, "4"},
                {4, "5"},
                {5, "6"},
                {6, "7"},
                {7, "8 (" + Language.High + ")"}
            };
            PirGainLunAirList = new List<string>(_pirGainTypeLunAir.Values);

            // Audio gain choices for settings bits 8-9; all four values are named.
            _pirAudioGainTypeLunAir = new Dictionary<uint, string>
            {
                {0, Language.Off},
                {1, "1 (" + Language.Low + ")"},
                {2, "2"},
                {3, "3 (" + Language.High + ")"}
            };
            PirAudioGainLunAirList = new List<string>(_pirAudioGainTypeLunAir.Values);

            // Range(54, 39) yields "54" to "92". SmokeSelectLunAir shows settings bits 8-15 as a
            // decimal string, so the view selects from this list.
            SmokeLunAirList = new List<string>(Enumerable.Range(54, 39).Select(x => x.ToString()));

            _tiltSensitivityLunAir = new Dictionary<uint, string>
            {
                {0, Language.Off},
                {1, "1 (" + Language.Low + ")"},
                {2, "2"},
                {3, "3"},
                {4, "4"},
                {5, "5"},
                {6, "6"},
                {7, "7 (" + Language.High + ")"}
            };
            TiltSensitivityLunAirList = new List<string>(_tiltSensitivityLunAir.Values);

            // Key 0 is off and keys 3 to 90 (Range(3, 88)) show their own number. Angles 1, 2 and
            // 91 to 127 fit the seven-bit field but have no name.
            _tiltAngleLunAir = new Dictionary<uint, string>();
            _tiltAngleLunAir.Add(0, Language.Off);
            Enumerable.Range(3, 88).ToList().ForEach(i => _tiltAngleLunAir.Add((uint) i, string.Format("{0}", i)));
            TiltAngleLunAirList = new List<string>(_tiltAngleLunAir.Values);


            _tiltPlusSensitivityLunAir = new Dictionary<uint, string>
            {
                {0, Language.Off},
                {1, "1 (" + Language.Low + ")"},
                {2, "2"},
                {3, "3"},
                {4, "4"},
                {5, "5"},
                {6, "6"},
                {7, "7 (" + Language.High + ")"}
            };
            TiltPlusSensitivityLunAirList = new List<string>(_tiltPlusSensitivityLunAir.Values);

            // Same angle table for the tilt-plus sensor, which stores its angle in the same bits
            // 8-14.
            _tiltPlusAngleLunAir = new Dictionary<uint, string>();
            _tiltPlusAngleLunAir.Add(0, Language.Off);
            Enumerable.Range(3, 88).ToList().ForEach(i => _tiltPlusAngleLunAir.Add((uint) i, string.Format("{0}", i)));
            TiltPlusAngleLunAirList = new List<string>(_tiltPlusAngleLunAir.Values);

            // Keyed by the raw type byte rather than by an index, so KeyboardReaderLunAir reads
            // and writes the type byte directly.
            _keyboardReaderLunAir = new Dictionary<byte, string>
            {
                {0x10, "GT Keypad"},
                {0xB0, "GT DoorKey"}
            };
            KeyboardReaderLunAirList = new List<string>(_keyboardReaderLunAir.Values);


            // _wrlsZoneCount has not been counted yet here, so this stores 0; the
            // OriginalWirelesZonesCount getter later recounts the field from the original
            // configuration.
            _originalWirelessZoneCount = _wrlsZoneCount;

            // Runs before Update, so the zone count and list that Update builds read the model
            // after this call.
            _model.CloneWireless();

            // Counts active zones, applies the receiver's cap, rebuilds the zone list, picks the
            // icon and selects the first zone.
            Update();
        }

        /// <summary>
        /// Green when _enable reports at least one active zone and red otherwise; grey overrides
        /// both when the receiver is unused. _enable must already be current, which Update ensures
        /// by counting zones before it calls this method.
        /// </summary>
        protected override void ChangeImagePath()
        {
            ImagePath = _enable ? "ok-green.png" : "ko-red.png";
            var conf = ConfigProxy.Configuration;
            var bolValue = conf.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeUnused;
            ImagePath = bolValue ? "ko-grey.png" : ImagePath;
        }

        /// <summary>
        /// Replacing this table changes the names that StrReceiverType, ReciverType and the reverse
        /// lookup in its setter work with.
        /// </summary>
        public Dictionary<byte, string> WirelesRecieverType
        {
            get { return _wrlsRecieverType; }
            set { _wrlsRecieverType = value; }
        }

        public List<string> WirelesRecieverTypeList { get; set; }

        public List<string> WirelesZonesNumbers { get; set; }

        /// <summary>
        /// True whenever any receiver code other than unused is stored.
        /// </summary>
        public bool UnusedOff
        {
            get { return (WirelesRecieverTypeEnum) ConfigProxy.Configuration.WirelessZonesRecieverType != WirelesRecieverTypeEnum.WirelesRecieverTypeUnused; }
        }

        /// <summary>
        /// Shown in minutes and stored in seconds. A stored 4230 reads as 70 because the division
        /// truncates, writing 70 stores 4200, and the raw value 0xFFFFFFFF reads as 0.
        /// </summary>
        public uint TestTimeoutWrlsConnect
        {
            get { return ConfigProxy != null ? FromSecondsToMinutes(ConfigProxy.Configuration.TestTimeoutWrlsConnect) : 0; }
            set
            {
                if (ConfigProxy != null) ConfigProxy.Configuration.TestTimeoutWrlsConnect = FromMinutesToSeconds(value);
                // Only the IsChanged flag is notified here; the ReciverType getter raises the
                // notification for the value itself.
                OnPropertyChanged("IsChangedTestTimeoutWrlsConnect");
            }
        }

        public uint OriginalTestTimeoutWrlsConnect
        {
            get { return ConfigProxyOrig != null ? FromSecondsToMinutes(ConfigProxyOrig.Configuration.TestTimeoutWrlsConnect) : 0; }
        }

        public bool IsChangedTestTimeoutWrlsConnect
        {
            // Compared in minutes, so stored values within the same minute, such as 4200 and 4230,
            // count as unchanged.
            get { return !TestTimeoutWrlsConnect.Equals(OriginalTestTimeoutWrlsConnect); }
        }

        /// <summary>
        /// Active-zone count as a string for the picker; int.Parse in the setter throws on text
        /// that is not a number.
        /// </summary>
        public string WirelesZonesCount
        {
            get { return _wrlsZoneCount.ToString(); }
            set
            {
                // Store the count first, then rewrite the enable bitmask so the configuration
                // holds exactly that many leading enabled zones.
                _wrlsZoneCount = int.Parse(value);
                OnPropertyChanged("IsChangedWirelesZonesCount");
                EnableWirelesZones();
                RaiseUpdated();
            }
        }

        /// <summary>
        /// Counts enabled zones of the original configuration the way GetWirelessZoneCountFromModel
        /// does: bits are tested from zone 0 upward and counting stops at the first clear bit, so
        /// bits 0, 1, 2 and 4 set give 3. The getter also overwrites _originalWirelessZoneCount.
        /// </summary>
        public string OriginalWirelesZonesCount
        {
            get
            {
                _originalWirelessZoneCount = 0;
                // At most 30 zones are tested. With no original configuration or a null array the
                // loop runs without counting, and 0 is returned.
                for (var index = 0; index < 30; index++)
                {
                    if (ConfigProxyOrig != null && ConfigProxyOrig.Configuration.EnableWirelesZones != null)
                    {
                        // An empty array breaks out at once; otherwise zoneOffset16 and
                        // zoneIndex16 pick the word and bit for the zone.
                        if (ConfigProxyOrig.Configuration.EnableWirelesZones.Count() != 0 &&
                            (ConfigProxyOrig.Configuration.EnableWirelesZones[index.zoneOffset16()] & 1 << index.zoneIndex16()) > 0)
                            _originalWirelessZoneCount++;
                        else break;
                    }
                }
                return _originalWirelessZoneCount.ToString();
            }
        }

        /// <summary>
        /// Uses the cached original count, so it is only current after OriginalWirelesZonesCount
        /// has been read.
        /// </summary>
        public bool IsChangedWirelesZonesCount
        {
            get { return !_wrlsZoneCount.Equals(_originalWirelessZoneCount); }
        }

        /// <summary>
        /// Caption text built from the stored code. It falls back to the unused name when there is
        /// no configuration or the code has no entry, in which case TryGetValue leaves null.
        /// </summary>
        public string StrReceiverType
        {
            get
            {
                var strReceiver = string.Empty;
                if (ConfigProxy != null) WirelesRecieverType.TryGetValue(ConfigProxy.Configuration.WirelessZonesRecieverType, out strReceiver);
                if (string.IsNullOrEmpty(strReceiver)) strReceiver = Language.WirelesZones_Unused;
                return Language.TransmitterType + ": " + strReceiver;
            }
        }

        /// <summary>
        /// Receiver type by display name. Reading it has side effects: it forces the test timeout
        /// to 70 minutes while the stored receiver is the WirelesReciver_Astra entry, and it raises
        /// notifications for every receiver-dependent property, so one read refreshes the whole
        /// page.
        /// </summary>
        public string ReciverType
        {
            get
            {
                var strReceiver = string.Empty;
                if (ConfigProxy != null) WirelesRecieverType.TryGetValue(ConfigProxy.Configuration.WirelessZonesRecieverType, out strReceiver);
                if (string.IsNullOrEmpty(strReceiver)) strReceiver = Language.WirelesZones_Unused;
                // Writing through the property stores 70 × 60 = 4200 seconds and raises
                // IsChangedTestTimeoutWrlsConnect.
                if (strReceiver == Language.WirelesReciver_Astra) TestTimeoutWrlsConnect = 70;
                OnPropertyChanged("TestTimeoutWrlsConnect");
                OnPropertyChanged("IfNotAstraReciverType");
                OnPropertyChanged("IfAstraReciverType");
                OnPropertyChanged("IsRieltaSettings");
                OnPropertyChanged("ShowAjaxColumns");
                OnPropertyChanged("ShowRieltaRkiСolumn");
                OnPropertyChanged("IsCrowReciver");
                OnPropertyChanged("IsLunAirReciver");
                OnPropertyChanged("IsNotCrowReciver");
                OnPropertyChanged("HeaderName");
                return strReceiver;
            }
            // Applies a new receiver in a fixed order: read the old name, store the new code,
            // adjust the network settings, clear sensor IDs if the name changed, clear sirens for
            // receivers without them, drop unsupported zone types and reset the timeout to that
            // receiver's minimum.
            set
            {
                try
                {
                    // A zero network number is raised to 1 before anything else, whatever receiver
                    // is chosen.
                    if (ConfigProxy != null && ConfigProxy.Configuration.Rielta_network == 0x00) ConfigProxy.Configuration.Rielta_network = 0x01;
                    // The old name must be read before the code is overwritten; this read also
                    // runs the getter's notifications and timeout rule for the old receiver.
                    var oldText = ReciverType;
                    // Reverse lookup of the chosen name in the receiver table gives the byte code.
                    var addr = WirelesRecieverType.FindKeyByValue(value);
                    if (ConfigProxy != null) ConfigProxy.Configuration.WirelessZonesRecieverType = addr;
                    // For the WirelesRecieverTypeRielta code the network number is kept within 1
                    // to 0x7F, with 0 becoming 1 and 0xFF becoming 0x7F. Rielta_user_conf_on is
                    // set to 0xFF, which RieltaUserConfigEnabled reads as false because it tests
                    // for exactly 1.
                    if (addr == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRielta)
                    {
                        if (ConfigProxy != null)
                        {
                            if (ConfigProxy.Configuration.Rielta_network == 0x00) ConfigProxy.Configuration.Rielta_network = 0x01;
                            if (ConfigProxy.Configuration.Rielta_network == 0xFF) ConfigProxy.Configuration.Rielta_network = 0x7F;
                            ConfigProxy.Configuration.Rielta_user_conf_on = 0xFF; //byte.MaxValue
                        }
                    }

                    // Sensor IDs are cleared only when the displayed name changes; choosing the
                    // same receiver again keeps them.
                    if (value != oldText)
                    {
                        ResetWrlsID();
                    }

                    // Only the Crow, RK, PIRRLunR and RKNew codes keep their siren table. For
                    // every other code all 16 siren IDs become 0xFFFFFFFF and both masks 0xFFFF,
                    // and with bit 0 set in enabledMask CalculateZoneCount then counts no sirens.
                    if (addr != (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeCrow &&
                        addr != (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRK &&
                        addr != (byte) WirelesRecieverTypeEnum.WirelesRecieverTypePIRRLunR &&
                        addr != (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRKNew)
                    {
                        if (ConfigProxy != null)
                        {
                            for (var i = 0; i < 0x10; i++)
                            {
                                ConfigProxy.Configuration.WirelessSirens.wid[i] = 0xFFFFFFFF;
                            }
                            ConfigProxy.Configuration.WirelessSirens.enabledMask = 0xFFFF;
                            ConfigProxy.Configuration.WirelessSirens.armAckEnabled = 0xFFFF;
                        }
                    }

                    // Runs after the new code is stored; it takes the code as a parameter and
                    // reads the zone count from WirelesZonesCount.
                    ResetWrlsZoneTypeToUnused(addr);

                    // TryGetValue sets the field to the minimum in minutes, or to 0 when the code
                    // has no rule. The next line reads MinSensorLossTout, which looks up the same
                    // stored code again, and stores the result in seconds: code 0x0A gives 25,
                    // stored as 1500.
                    MinSensorLossToutRulesDictionary.TryGetValue(addr, out _minSensorLossTout);
                    if (ConfigProxy != null) ConfigProxy.Configuration.TestTimeoutWrlsConnect = (uint) (MinSensorLossTout*60);
                    OnPropertyChanged("IsChangedReciverType");
                    RaiseUpdated();
                }
                catch (Exception ex)
                {
                    // The message goes to the debug output and the exception is rethrown unchanged
                    // to the binding that set the value.
                    Debug.Print(ex.Message);
                    throw;
                }
            }
        }

        /// <summary>
        /// Same lookup as ReciverType, but against the original configuration and without
        /// notifications or side effects.
        /// </summary>
        public string OriginalReciverType
        {
            get
            {
                var strReceiver = string.Empty;
                if (ConfigProxyOrig != null) _wrlsRecieverType.TryGetValue(ConfigProxyOrig.Configuration.WirelessZonesRecieverType, out strReceiver);
                if (string.IsNullOrEmpty(strReceiver)) strReceiver = Language.WirelesZones_Unused;
                return strReceiver;
            }
        }

        /// <summary>
        /// Reads ReciverType, so checking the flag also runs that getter's notifications and
        /// timeout rule.
        /// </summary>
        public bool IsChangedReciverType
        {
            get { return !ReciverType.Equals(OriginalReciverType); }
        }

        /// <summary>
        /// Byte 1 reads as true and any other stored byte as false; writing stores 1 or 0.
        /// </summary>
        public bool sendInterferenceCode
        {
            get { return ConfigProxy.Configuration.SendInterferenceCode == 0x01; }
            set
            {
                ConfigProxy.Configuration.SendInterferenceCode = (byte) (value ? 0x01 : 0x00);
                OnPropertyChanged("IsChangedsendInterferenceCode");
            }
        }

        /// <summary>
        /// False when there is no edited configuration. Otherwise the raw bytes are compared, so a
        /// stored 2 against an original 0 counts as changed even though both read as false.
        /// </summary>
        public bool IsChangedsendInterferenceCode
        {
            get { return ConfigProxy != null && !ConfigProxy.Configuration.SendInterferenceCode.Equals(ConfigProxyOrig.Configuration.SendInterferenceCode); }
        }


        /// <summary>
        /// True only for byte 1, so the 0xFF written by the ReciverType setter reads as false;
        /// writing stores 1 or 0.
        /// </summary>
        public bool RieltaUserConfigEnabled
        {
            get { return ConfigProxy.Configuration.Rielta_user_conf_on == 0x01; }
            set
            {
                ConfigProxy.Configuration.Rielta_user_conf_on = (byte) (value ? 0x01 : 0x00);
                OnPropertyChanged("IsChangedRieltaUserConfigEnabled");
            }
        }

        public bool OriginalRieltaUserConfigEnabled
        {
            get { return ConfigProxyOrig.Configuration.Rielta_user_conf_on == 0x01; }
        }

        public bool IsChangedRieltaUserConfigEnabled
        {
            get { return !RieltaUserConfigEnabled.Equals(OriginalRieltaUserConfigEnabled); }
        }

        /// <summary>
        /// Visibility flags compared against the stored receiver code; the ReciverType getter
        /// raises their notifications.
        /// </summary>
        public bool IsRieltaSettings
        {
            get { return ConfigProxy.Configuration.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRielta; }
        }

        public bool IsCrowReciver
        {
            get { return ConfigProxy.Configuration.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeCrow; }
        }

        public bool IsNotCrowReciver
        {
            get { return !IsCrowReciver; }
        }

        public bool IsLunAirReciver
        {
            get { return ConfigProxy.Configuration.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeLunAir; }
        }

        /// <summary>
        /// Subscribes to the group's terminal and ID events before adding it, so every group in
        /// WirelesZones reports back to this view model; CalculateWirelesZoneCount clears the list
        /// before calling this for each active zone.
        /// </summary>
        private void AddToWirelesZonesList(byte number)
        {
            var group = new WirelesZoneGroupViewModel(_model, number);
            group.EventTerminalChanged += OnCurrentWrlsZoneTerminalChanged;
            group.EventIdCrowChanged += OnIdCrowChanged;
            WirelesZones.Add(group);
        }

        private void OnIdCrowChanged(object o, GenericEventArgs<int> e)
        {
            if (ConfigProxy.Configuration.WirelessZonesRecieverType != (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeCrow) return;
        }

        /// <summary>
        /// Runs when a zone group reports a change. It rebuilds the zone list, moves the selection
        /// to the index in e.Value and, for the LunAir receiver, resets that zone's sensor type and
        /// settings to match its new flags. It then raises notifications for every per-zone
        /// property.
        /// </summary>
        private void OnCurrentWrlsZoneTerminalChanged(object o, GenericEventArgs<int> e)
        {
            // The rebuild unlinks terminal zones beyond the count and recreates every group, so
            // the index used below refers to the fresh list; the 2 is only printed.
            CalculateWirelesZoneCount(2);
            var pos = 0;
            // Steps the selected item through every group and raises a notification for each,
            // ending on the last group before the index from the event is applied.
            foreach (var current in WirelesZones)
            {
                _selectedIndex = pos;
                _lstSelectedItem = current;
                OnPropertyChanged("lstSelectedItem");
                pos++;
            }
            _selectedIndex = e.Value;
            OnPropertyChanged("ListSelectedIndex");
            // A negative index from the event is kept in _selectedIndex, while _index, which the
            // array accesses use, is clamped to 0.
            _index = e.Value < 0 ? 0 : e.Value;
            var conf = ConfigProxy.Configuration;
            if (conf.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeLunAir)
            {
                // Sensor defaults are rewritten only when the sender passed as o is the string
                // "OnEventZoneType"; any other sender only refreshes bindings.
                if ((o as string) == "OnEventZoneType")
                {
                    var orconf = ConfigProxyOrig.Configuration;
                    // Flags are tested in priority order: bit 5 set (dev) wins, then low three
                    // bits equal to 7 (keyb), then equal to 6 (reader), and otherwise the zone's
                    // type name decides. Flags 0x27 take the dev branch and 0x07 the keyb branch.
                    var dev = ((conf.WirelessZones[_index].ZoneTypeAndSilentAndKeyFob & 32) & 0xFF) == 32;
                    var keyb = ((conf.WirelessZones[_index].ZoneTypeAndSilentAndKeyFob & 7) & 0xFF) == 7;
                    var reader = ((conf.WirelessZones[_index].ZoneTypeAndSilentAndKeyFob & 7) & 0xFF) == 6;

                    if (dev)
                    {
                        // Type 0x50 with settings 0xFFF0. The settings go to both configurations
                        // so they do not show as changed, while the type is written to the edited
                        // configuration only.
                        conf.crowWrlsSensors[_index].type = 0x50;
                        conf.crowWrlsSensors[_index].settings = 0xFFF0;
                        orconf.crowWrlsSensors[_index].settings = 0xFFF0;
                    }
                    else if (keyb)
                    {
                        // Type 0x10 goes to both configurations; the settings are set after this
                        // chain.
                        conf.crowWrlsSensors[_index].type = 0x10;
                        orconf.crowWrlsSensors[_index].type = 0x10;
                    }
                    else if (reader)
                        conf.crowWrlsSensors[_index].type = 0x20;
                    else
                    {
                        // Other zones get a sensor from the zone's type name: a fire zone becomes
                        // 0x60 with SmokeSetLunAirDefault and anything else 0x40 with
                        // PirSetLunAirDefault, both written to both configurations so the type
                        // starts unchanged.
                        var zoneType = WirelesZones[_index].Type;
                        if (zoneType == Language.ZoneFire)
                        {
                            conf.crowWrlsSensors[_index].type = 0x60;
                            orconf.crowWrlsSensors[_index].type = 0x60;
                            conf.crowWrlsSensors[_index].settings = SmokeSetLunAirDefault;
                            orconf.crowWrlsSensors[_index].settings = SmokeSetLunAirDefault;
                        }
                        else
                        {
                            conf.crowWrlsSensors[_index].type = 0x40;
                            orconf.crowWrlsSensors[_index].type = 0x40;
                            conf.crowWrlsSensors[_index].settings = PirSetLunAirDefault;
                            orconf.crowWrlsSensors[_index].settings = PirSetLunAirDefault;
                        }
                    }

                    // Keypads and readers get PirSetLunAirDefault (0xFF02) in both configurations,
                    // the same word the KeyboardReaderLunAir setter writes.
                    if (keyb || reader)
                    {
                        conf.crowWrlsSensors[_index].settings = PirSetLunAirDefault;
                        orconf.crowWrlsSensors[_index].settings = PirSetLunAirDefault;
                    }
                }
                // UpdateBinding runs for the LunAir receiver whether or not the defaults were
                // rewritten.
                base.UpdateBinding(this);
            }
            // The remaining notifications are raised for every receiver type.
            OnPropertyChanged("SensorType");
            OnPropertyChanged("SensorTypeLunAir");
            OnPropertyChanged("IsChangedSensorType");
            OnPropertyChanged("IsCrowSettings");
            OnPropertyChanged("IsLunRSettings");
            OnPropertyChanged("IsLunAirKeyboard");
            OnPropertyChanged("IsLunAirSettings");
            OnPropertyChanged("IsDeviceTypeRadioKeyFob");
            OnPropertyChanged("IsPirSensorType");
            OnPropertyChanged("IsMagnetSensorType");
            OnPropertyChanged("IsSmokeSensorType");
            OnPropertyChanged("IsGlassSensorType");
            OnCrowPropertyChanged();
            OnPropertyChanged("IsExternalSettingsSensors");
            OnPropertyChanged("IsPirR_LunR_SensorType");
            OnPropertyChanged("IsChangedSensorTypeLunAir");
            OnPropertyChanged("IsPirSensorTypeLunAir");
            OnPropertyChanged("IsPirCombiSensorTypeLunAir");
            OnPropertyChanged("IsMagnetSensorTypeLunAir");
            OnPropertyChanged("IsSmokeSensorTypeLunAir");
            OnPropertyChanged("IsTiltSensorTypeLunAir");
            OnPropertyChanged("IsTiltPlusSensorTypeLunAir");
        }

        /// <summary>
        /// Index reported to the view. Only the terminal-changed handler can leave -1 here; the
        /// setter below stores the clamped value.
        /// </summary>
        private int _selectedIndex = 0;

        /// <summary>
        /// Selecting a row moves _index and refreshes every per-zone property. A value of -1 (no
        /// selection in a list control) is clamped to zone 0 and calls RaiseRefreshed instead of
        /// UpdateBinding.
        /// </summary>
        public int ListSelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                _index = value < 0 ? 0 : value;
                _selectedIndex = _index;
                OnPropertyChanged("SensorType");
                OnPropertyChanged("IsChangedSensorType");
                OnPropertyChanged("IsCrowSettings");
                OnPropertyChanged("IsLunRSettings");
                OnPropertyChanged("IsLunAirKeyboard");
                OnPropertyChanged("IsLunAirSettings");
                OnPropertyChanged("IsDeviceTypeRadioKeyFob");
                OnPropertyChanged("IsPirSensorType");
                OnPropertyChanged("IsMagnetSensorType");
                OnPropertyChanged("IsSmokeSensorType");
                OnPropertyChanged("IsGlassSensorType");
                OnCrowPropertyChanged();
                OnPropertyChanged("IsExternalSettingsSensors");
                OnPropertyChanged("IsPirR_LunR_SensorType");
                if (value == -1) RaiseRefreshed(); else UpdateBinding(this);
            }
        }

        public WirelesZoneGroupViewModel lstSelectedItem
        {
            get { return _lstSelectedItem; }
            set
            {
                _lstSelectedItem = value;
                Thread.Sleep(151);
            }
        }


        /// <summary>
        /// Notifies every value and IsChanged flag decoded from the selected zone's settings word
        /// under the PIR, magnet, smoke and glass layouts. All of them decode the same word, so it
        /// is called whenever the index or the sensor type changes.
        /// </summary>
        private void OnCrowPropertyChanged()
        {
            OnPropertyChanged("PirPulse");
            OnPropertyChanged("PirGain");
            OnPropertyChanged("PirPetImmune");
            OnPropertyChanged("IsChangedPirPulse");
            OnPropertyChanged("IsChangedPirGain");
            OnPropertyChanged("IsChangedPirPetImmune");
            OnPropertyChanged("MagnetLogic");
            OnPropertyChanged("MagnetInternal");
            OnPropertyChanged("MagnetExternal");
            OnPropertyChanged("IsChangedMagnetLogic");
            OnPropertyChanged("IsChangedMagnetInternal");
            OnPropertyChanged("IsChangedMagnetExternal");
            OnPropertyChanged("SmokeCheck");
            OnPropertyChanged("HeatCheck");
            OnPropertyChanged("IsChangedSmokeCheck");
            OnPropertyChanged("IsChangedHeatCheck");
            OnPropertyChanged("GlassVibration");
            OnPropertyChanged("GlassFall");
            OnPropertyChanged("GlassBreak");
            OnPropertyChanged("GlassLogic");
            OnPropertyChanged("IsChangedGlassVibration");
            OnPropertyChanged("IsChangedGlassFall");
            OnPropertyChanged("IsChangedGlassBreak");
            OnPropertyChanged("IsChangedGlassLogic");
        }

        public List<string> WrlsSensorTypeList { get; set; }

        public Dictionary<byte, string> WrlsSensorTypes
        {
            get { return _wrlsSensorType; }
            set { _wrlsSensorType = value; }
        }

        /// <summary>
        /// BtnInCrow and BtnOutCrow form a radio pair over crowWirelessSensorsExtSettingsEnable, in
        /// meaning 0 and out meaning 1. The getters re-read the byte on every call, so a stored
        /// value other than 0 or 1 shows both buttons off.
        /// </summary>
        public bool BtnInCrow
        {
            get
            {
                _btnInCrow = ConfigProxy.Configuration.crowWirelessSensorsExtSettingsEnable == 0x00;
                OnPropertyChanged("IsExternalSettingsSensors");
                return _btnInCrow;
            }
            set
            {
                _btnInCrow = value;
                // Only a true value writes the byte; false leaves it alone. Setting the other
                // button to false is a no-op, so the two setters do not call each other endlessly.
                if (_btnInCrow)
                {
                    BtnOutCrow = false;
                    ConfigProxy.Configuration.crowWirelessSensorsExtSettingsEnable = 0x00;
                    OnPropertyChanged("IsCrowSettings");
                }
            }
        }

        public bool BtnOutCrow
        {
            get
            {
                _btnOutCrow = ConfigProxy.Configuration.crowWirelessSensorsExtSettingsEnable == 0x01;
                OnPropertyChanged("IsExternalSettingsSensors");
                return _btnOutCrow;
            }
            set
            {
                _btnOutCrow = value;
                if (_btnOutCrow)
                {
                    BtnInCrow = false;
                    ConfigProxy.Configuration.crowWirelessSensorsExtSettingsEnable = 0x01;
                    OnPropertyChanged("IsCrowSettings");
                }
            }
        }

        /// <summary>
        /// True when the receiver is WirelesRecieverTypeCrow, external settings are on (byte 1),
        /// the list is not empty and the selected zone's flags pass every test: low nibble not
        /// 0x0D, bit 5 clear, low three bits not 7 and bits 1-2 not both set. Flags 0x01 pass,
        /// while 0x06 fails the last test.
        /// </summary>
        public bool IsCrowSettings
        {
            get
            {
                var conf = ConfigProxy.Configuration;
                var crowEn = conf.crowWirelessSensorsExtSettingsEnable == 0x01;
                var wrlsRecDev = conf.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeCrow;
                var dev = (conf.WirelessZones[_index].ZoneTypeAndSilentAndKeyFob & 0x0F) != 0x0D;
                var silent = (conf.WirelessZones[_index].ZoneTypeAndSilentAndKeyFob & 0x20) == 0;
                var keyb = (conf.WirelessZones[_index].ZoneTypeAndSilentAndKeyFob & 0x07) != 0x07;
                var reader = (conf.WirelessZones[_index].ZoneTypeAndSilentAndKeyFob & 0x06) != 0x06;
                var countWirelessZones = WirelesZones.Count;
                return keyb && silent && dev && wrlsRecDev && reader && crowEn && countWirelessZones > 0;
            }
        }

        /// <summary>
        /// Returns the string "96" when any of the five per-zone panels applies and "0" otherwise.
        /// Because || stops at the first true term, IsLunAirSettings, whose getter rebuilds
        /// WrlsSensorTypeLunAirList, runs only when the earlier four are false.
        /// </summary>
        public string IsExternalSettingsSensors
        {
            get { return IsCrowSettings || IsLunRSettings || IsDeviceTypeRadioKeyFob || IsLunAirKeyboard || IsLunAirSettings ? "96" : "0"; }
        }

        /// <summary>
        /// Name taken from the low nibble of the zone's type byte, with nibbles above 3 shown as
        /// key 0 (PIR). Type 0x13 reads as Glass and 0x05 as PIR.
        /// </summary>
        public string SensorType
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxy != null)
                {
                    {
                        int bType = ConfigProxy.Configuration.crowWrlsSensors[_index].type & 0x0F;
                        if (bType > 3) bType = 0;
                        WrlsSensorTypes.TryGetValue((byte) bType, out strValue);
                    }
                }
                return strValue;
            }
            set
            {
                // Stores the key as the whole type byte and replaces the settings word with that
                // type's default in both configurations, so the new fields start unchanged and
                // only the type can differ from the original. Magnet gives key 1, type 1 and
                // settings 0x2004.
                byte bValue = WrlsSensorTypes.FindKeyByValue(value);
                if (ConfigProxy != null)
                {
                    uint uValue = _sensorSetDefault[bValue];
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = uValue;
                    ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings = uValue;
                    ConfigProxy.Configuration.crowWrlsSensors[_index].type = bValue;
                    OnCrowPropertyChanged();
                }
                OnPropertyChanged("IsChangedSensorType");
                OnPropertyChanged("IsPirSensorType");
                OnPropertyChanged("IsMagnetSensorType");
                OnPropertyChanged("IsSmokeSensorType");
                OnPropertyChanged("IsGlassSensorType");
            }
        }

        /// <summary>
        /// Nibbles above 3 are not folded to 0 here, so such an original reads as null, and
        /// IsChangedSensorType then reports no change.
        /// </summary>
        public string OriginalSensorType
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    int bType = ConfigProxyOrig.Configuration.crowWrlsSensors[_index].type & 0x0F;
                    _wrlsSensorType.TryGetValue((byte) bType, out strValue);
                }
                return strValue;
            }
        }

        public bool IsChangedSensorType
        {
            get
            {
                if (OriginalSensorType == null) return false;
                return !SensorType.Equals(OriginalSensorType);
            }
        }


        /// <summary>
        /// These flags test the whole type byte rather than the low nibble, so a type byte 0x13
        /// matches none of them even though SensorType shows Glass.
        /// </summary>
        public bool IsPirSensorType
        {
            get { return ConfigProxy.Configuration.crowWrlsSensors[_index].type == 0; }
        }

        public bool IsMagnetSensorType
        {
            get { return ConfigProxy.Configuration.crowWrlsSensors[_index].type == 1; }
        }

        public bool IsSmokeSensorType
        {
            get { return ConfigProxy.Configuration.crowWrlsSensors[_index].type == 2; }
        }

        public bool IsGlassSensorType
        {
            get { return ConfigProxy.Configuration.crowWrlsSensors[_index].type == 3; }
        }

        public List<string> PirPulseList { get; set; }

        public Dictionary<uint, string> PirPulseTypes
        {
            get { return _pirPulseType; }
            set { _pirPulseType = value; }
        }

        /// <summary>
        /// Bits 4-5 of the settings word: PirSetDefault 0x2010 gives (0x2010 &amp; 0x30) &gt;&gt; 4
        /// = 1, the second pulse entry.
        /// </summary>
        public string PirPulse
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxy != null)
                {
                    {
                        uint intValue = (ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0x00000030) >> 4;
                        PirPulseTypes.TryGetValue(intValue, out strValue);
                    }
                }
                return strValue;
            }
            set
            {
                var intValue = PirPulseTypes.FindKeyByValue(value);
                if (ConfigProxy != null)
                {
                    // 0xFFFFFFCF clears bits 4-5 and the key shifted left by 4 is ORed in, so key
                    // 3 turns 0x2010 into 0x2030; the long result is cast back to uint.
                    long iValue = ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0xFFFFFFCF | (intValue << 4);
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = (uint) iValue;
                }
                OnPropertyChanged("IsChangedPirPulse");
            }
        }

        /// <summary>
        /// Same decoding against the original configuration; the IsChanged flag below compares the
        /// two display strings.
        /// </summary>
        public string OriginalPirPulse
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    {
                        uint intValue = (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & 0x00000030) >> 4;
                        _pirPulseType.TryGetValue(intValue, out strValue);
                    }
                }
                return strValue;
            }
        }

        public bool IsChangedPirPulse
        {
            get { return !PirPulse.Equals(OriginalPirPulse); }
        }

        public List<string> PirGainList { get; set; }

        public Dictionary<uint, string> PirGainTypes
        {
            get { return _pirGainType; }
            set { _pirGainType = value; }
        }

        /// <summary>
        /// Bits 0-2: PirSetDefault reads as 0, the lowest level, and values 5 to 7 read as null.
        /// </summary>
        public string PirGain
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxy != null)
                {
                    {
                        uint intValue = ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0x00000007;
                        PirGainTypes.TryGetValue(intValue, out strValue);
                    }
                }
                return strValue;
            }
            set
            {
                var intValue = PirGainTypes.FindKeyByValue(value);
                if (ConfigProxy != null)
                {
                    // 0xFFFFFFF8 clears only bits 0-2 before the key is ORed in, so a gain change
                    // leaves the pet-immune bit 3 and the pulse bits intact.
                    long iValue = ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0xFFFFFFF8 | intValue;
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = (uint) iValue;
                }
                OnPropertyChanged("IsChangedPirGain");
            }
        }


        public string OriginalPirGain
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    {
                        uint intValue = ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & 0x00000007;
                        _pirGainType.TryGetValue(intValue, out strValue);
                    }
                }
                return strValue;
            }
        }

        public bool IsChangedPirGain
        {
            get { return !PirGain.Equals(OriginalPirGain); }
        }

        /// <summary>
        /// Bit 3 of the settings word, set with |= 8 and cleared with &amp;= 0xFFFFFFF7.
        /// </summary>
        public bool PirPetImmune
        {
            get { return (ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0x00000008) != 0; }
            set
            {
                if (value) ConfigProxy.Configuration.crowWrlsSensors[_index].settings |= 0x00000008;
                else ConfigProxy.Configuration.crowWrlsSensors[_index].settings &= 0xFFFFFFF7;
                OnPropertyChanged("IsChangedPirPetImmune");
            }
        }

        public bool OriginalPirPetImmune
        {
            get { return (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & 0x00000008) != 0; }
        }

        public bool IsChangedPirPetImmune
        {
            get { return !PirPetImmune.Equals(OriginalPirPetImmune); }
        }

        public List<string> MagnetLogicList { get; set; }

        public Dictionary<uint, string> MagnetLogicTypes
        {
            get { return _magnetLogicType; }
            set { _magnetLogicType = value; }
        }

        /// <summary>
        /// Bit 0 of the settings word; the glass layout uses the same bit for GlassLogic.
        /// </summary>
        public string MagnetLogic
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxy != null)
                {
                    {
                        uint intValue = ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0x00000001;
                        MagnetLogicTypes.TryGetValue(intValue, out strValue);
                    }
                }
                return strValue;
            }
            set
            {
                var intValue = MagnetLogicTypes.FindKeyByValue(value);
                if (ConfigProxy != null)
                {
                    long iValue = ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0xFFFFFFFE | intValue;
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = (uint) iValue;
                }
                OnPropertyChanged("IsChangedMagnetLogic");
            }
        }

        public string OriginalMagnetLogic
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    {
                        uint intValue = ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & 0x00000001;
                        _magnetLogicType.TryGetValue(intValue, out strValue);
                    }
                }
                return strValue;
            }
        }

        public bool IsChangedMagnetLogic
        {
            get { return !MagnetLogic.Equals(OriginalMagnetLogic); }
        }

        /// <summary>
        /// Bit 2. Reading it also notifies IsEnableMagnetLogic, so the logic choice follows both
        /// contact bits.
        /// </summary>
        public bool MagnetInternal
        {
            get
            {
                OnPropertyChanged("IsEnableMagnetLogic");
                return (ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0x00000004) != 0;
            }
            set
            {
                if (value) ConfigProxy.Configuration.crowWrlsSensors[_index].settings |= 0x00000004;
                else ConfigProxy.Configuration.crowWrlsSensors[_index].settings &= 0xFFFFFFFB;
                OnPropertyChanged("IsChangedMagnetInternal");
            }
        }

        public bool OriginalMagnetInternal
        {
            get { return (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & 0x00000004) != 0; }
        }

        public bool IsChangedMagnetInternal
        {
            get { return !MagnetInternal.Equals(OriginalMagnetInternal); }
        }

        /// <summary>
        /// Bit 1, the bit HeatCheck reads for smoke sensors.
        /// </summary>
        public bool MagnetExternal
        {
            get
            {
                OnPropertyChanged("IsEnableMagnetLogic");
                return (ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0x00000002) != 0;
            }
            set
            {
                if (value) ConfigProxy.Configuration.crowWrlsSensors[_index].settings |= 0x00000002;
                else ConfigProxy.Configuration.crowWrlsSensors[_index].settings &= 0xFFFFFFFD;
                OnPropertyChanged("IsChangedMagnetExternal");
            }
        }

        public bool OriginalMagnetExternal
        {
            get { return (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & 0x00000002) != 0; }
        }

        public bool IsChangedMagnetExternal
        {
            get { return !MagnetExternal.Equals(OriginalMagnetExternal); }
        }

        /// <summary>
        /// True only when bits 1 and 2 are both set: 0x2006 enables the logic choice, but the
        /// default 0x2004 does not.
        /// </summary>
        public bool IsEnableMagnetLogic
        {
            get
            {
                if ((ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0x00000006) == 0x00000006) return true;
                return false;
            }
        }

        /// <summary>
        /// Bit 2, the same bit MagnetInternal uses; which meaning applies depends on the type byte
        /// the SensorType setter stored.
        /// </summary>
        public bool SmokeCheck
        {
            get { return (ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0x00000004) != 0; }
            set
            {
                if (value) ConfigProxy.Configuration.crowWrlsSensors[_index].settings |= 0x00000004;
                else ConfigProxy.Configuration.crowWrlsSensors[_index].settings &= 0xFFFFFFFB;
                OnPropertyChanged("IsChangedSmokeCheck");
            }
        }

        public bool OriginalSmokeCheck
        {
            get { return (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & 0x00000004) != 0; }
        }

        public bool IsChangedSmokeCheck
        {
            get { return !SmokeCheck.Equals(OriginalSmokeCheck); }
        }

        /// <summary>
        /// Bit 1, shared with MagnetExternal and with the low bit of GlassBreak.
        /// </summary>
        public bool HeatCheck
        {
            get { return (ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0x00000002) != 0; }
            set
            {
                if (value) ConfigProxy.Configuration.crowWrlsSensors[_index].settings |= 0x00000002;
                else ConfigProxy.Configuration.crowWrlsSensors[_index].settings &= 0xFFFFFFFD;
                OnPropertyChanged("IsChangedHeatCheck");
            }
        }

        public bool OriginalHeatCheck
        {
            get { return (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & 0x00000002) != 0; }
        }

        public bool IsChangedHeatCheck
        {
            get { return !HeatCheck.Equals(OriginalHeatCheck); }
        }

        public List<string> GlassVibrationList { get; set; }

        public Dictionary<uint, string> GlassVibrationTypes
        {
            get { return _glassVibrationType; }
            set { _glassVibrationType = value; }
        }

        /// <summary>
        /// Bits 7-8 (mask 0x180): the default 0x20A5 reads as 1.
        /// </summary>
        public string GlassVibration
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxy != null)
                {
                    {
                        uint intValue = (ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0x000000180) >> 7;
                        GlassVibrationTypes.TryGetValue(intValue, out strValue);
                    }
                }
                return strValue;
            }
            set
            {
                var intValue = GlassVibrationTypes.FindKeyByValue(value);
                if (ConfigProxy != null)
                {
                    // 0xFFFFFE7F clears exactly bits 7 and 8, so key 3 turns 0x20A5 into 0x21A5.
                    long iValue = ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0xFFFFFE7F | (intValue << 7);
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = (uint) iValue;
                }
                OnPropertyChanged("IsChangedGlassVibration");
            }
        }

        public string OriginalGlassVibration
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    {
                        uint intValue = (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & 0x000000180) >> 7;
                        _glassVibrationType.TryGetValue(intValue, out strValue);
                    }
                }
                return strValue;
            }
        }

        public bool IsChangedGlassVibration
        {
            get { return !GlassVibration.Equals(OriginalGlassVibration); }
        }

        public List<string> GlassFallList { get; set; }

        public Dictionary<uint, string> GlassFallTypes
        {
            get { return _glassFallType; }
            set { _glassFallType = value; }
        }

        /// <summary>
        /// Bits 5-6 (mask 0x60): the default 0x20A5 reads as 1.
        /// </summary>
        public string GlassFall
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxy != null)
                {
                    {
                        uint intValue = (ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0x000000060) >> 5;
                        GlassFallTypes.TryGetValue(intValue, out strValue);
                    }
                }
                return strValue;
            }
            set
            {
                var intValue = GlassFallTypes.FindKeyByValue(value);
                if (ConfigProxy != null)
                {
                    // 0xFFFFFF9F clears bits 5-6, so key 2 turns 0x20A5 into 0x20C5.
                    long iValue = ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0xFFFFFF9F | (intValue << 5);
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = (uint) iValue;
                }
                OnPropertyChanged("IsChangedGlassFall");
            }
        }

        public string OriginalGlassFall
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    {
                        uint intValue = (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & 0x000000060) >> 5;
                        _glassFallType.TryGetValue(intValue, out strValue);
                    }
                }
                return strValue;
            }
        }

        public bool IsChangedGlassFall
        {
            get { return !GlassFall.Equals(OriginalGlassFall); }
        }

        public List<string> GlassBreakList { get; set; }

        public Dictionary<uint, string> GlassBreakTypes
        {
            get { return _glassBreakType; }
            set { _glassBreakType = value; }
        }

        /// <summary>
        /// Bits 1-2 (mask 0x6): the default 0x20A5 reads as 2.
        /// </summary>
        public string GlassBreak
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxy != null)
                {
                    {
                        uint intValue = (ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0x000000006) >> 1;
                        GlassBreakTypes.TryGetValue(intValue, out strValue);
                    }
                }
                return strValue;
            }
            set
            {
                var intValue = GlassBreakTypes.FindKeyByValue(value);
                if (ConfigProxy != null)
                {
                    // 0xFFFFFFF9 clears bits 1-2, so key 1 turns 0x20A5 into 0x20A3.
                    long iValue = ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0xFFFFFFF9 | (intValue << 1);
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = (uint) iValue;
                }
                OnPropertyChanged("IsChangedGlassBreak");
            }
        }

        public string OriginalGlassBreak
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    {
                        uint intValue = (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & 0x000000006) >> 1;
                        _glassBreakType.TryGetValue(intValue, out strValue);
                    }
                }
                return strValue;
            }
        }

        public bool IsChangedGlassBreak
        {
            get { return !GlassBreak.Equals(OriginalGlassBreak); }
        }

        public List<string> GlassLogicList { get; set; }

        public Dictionary<uint, string> GlassLogicTypes
        {
            get { return _glassLogicType; }
            set { _glassLogicType = value; }
        }

        /// <summary>
        /// Bit 0 (mask 0x1): the default 0x20A5 reads as 1, LogicAnd.
        /// </summary>
        public string GlassLogic
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxy != null)
                {
                    {
                        uint intValue = ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0x000000001;
                        GlassLogicTypes.TryGetValue(intValue, out strValue);
                    }
                }
                return strValue;
            }
            set
            {
                var intValue = GlassLogicTypes.FindKeyByValue(value);
                if (ConfigProxy != null)
                {
                    long iValue = ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0xFFFFFFFE | intValue;
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = (uint) iValue;
                }
                OnPropertyChanged("IsChangedGlassLogic");
            }
        }

        public string OriginalGlassLogic
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    {
                        uint intValue = ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & 0x00000001;
                        _glassLogicType.TryGetValue(intValue, out strValue);
                    }
                }
                return strValue;
            }
        }

        public bool IsChangedGlassLogic
        {
            get { return !GlassLogic.Equals(OriginalGlassLogic); }
        }


        /// <summary>
        /// Same per-zone flag tests as IsCrowSettings, but for the PIRRLunR and RKNew receivers and
        /// without the external-settings byte.
        /// </summary>
        public bool IsLunRSettings
        {
            get
            {
                var conf = ConfigProxy.Configuration;
                var wrlsRecDevLunR = conf.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypePIRRLunR ||
                                     conf.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRKNew;
                var dev = (conf.WirelessZones[_index].ZoneTypeAndSilentAndKeyFob & 0x0F) != 0x0D;
                var silent = (conf.WirelessZones[_index].ZoneTypeAndSilentAndKeyFob & 0x20) == 0;
                var keyb = (conf.WirelessZones[_index].ZoneTypeAndSilentAndKeyFob & 0x07) != 0x07;
                var reader = (conf.WirelessZones[_index].ZoneTypeAndSilentAndKeyFob & 0x06) != 0x06;
                var countWirelessZones = WirelesZones.Count;
                return keyb && silent && dev && wrlsRecDevLunR && reader && countWirelessZones > 0;
            }
        }

        /// <summary>
        /// The first caption applies only to the PIRRLunR receiver; every other receiver, RKNew
        /// included, gets the second.
        /// </summary>
        public string HeaderName
        {
            get
            {
                var conf = ConfigProxy.Configuration;
                return (conf.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypePIRRLunR) ? "PIR-R" : "Piron-4RK";
            }
        }

        public List<string> WrlsSensorTypeLunRList { get; set; }

        public Dictionary<byte, string> WrlsSensorTypesLunR
        {
            get { return _wrlsSensorTypeLunR; }
            set { _wrlsSensorTypeLunR = value; }
        }

        /// <summary>
        /// Low nibble of the type byte, with anything above 1 shown as key 0.
        /// </summary>
        public string SensorTypeLunR
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxy != null)
                {
                    {
                        int bType = ConfigProxy.Configuration.crowWrlsSensors[_index].type & 0x0F;
                        if (bType > 1) bType = 0;
                        WrlsSensorTypesLunR.TryGetValue((byte) bType, out strValue);
                    }
                }
                return strValue;
            }
            set
            {
                // Zeroes the settings word in both configurations, so stability reads as key 0 and
                // shows no change, then stores the key as the type byte.
                byte bValue = WrlsSensorTypesLunR.FindKeyByValue(value);
                if (ConfigProxy != null)
                {
                    uint uValue = 0;
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = uValue;
                    ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings = uValue;
                    ConfigProxy.Configuration.crowWrlsSensors[_index].type = bValue;
                    OnPropertyChanged("PirR_LunR_Stability");
                    OnPropertyChanged("IsChangedPirR_LunR_Stability");
                }
                OnPropertyChanged("IsChangedSensorTypeLunR");
                OnPropertyChanged("IsPirR_LunR_SensorType");
            }
        }

        /// <summary>
        /// Not folded like the getter, so an original nibble above 1 reads as null and
        /// IsChangedSensorTypeLunR returns false.
        /// </summary>
        public string OriginalSensorTypeLunR
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    int bType = ConfigProxyOrig.Configuration.crowWrlsSensors[_index].type & 0x0F;
                    _wrlsSensorTypeLunR.TryGetValue((byte) bType, out strValue);
                }
                return strValue;
            }
        }

        public bool IsChangedSensorTypeLunR
        {
            get
            {
                if (OriginalSensorTypeLunR == null) return false;
                return !SensorTypeLunR.Equals(OriginalSensorTypeLunR);
            }
        }

        /// <summary>
        /// Tests the whole type byte for 1, the PIR key of _wrlsSensorTypeLunR.
        /// </summary>
        public bool IsPirR_LunR_SensorType
        {
            get { return ConfigProxy.Configuration.crowWrlsSensors[_index].type == 1; }
        }

        public List<string> PirR_LunR_StabilityList { get; set; }

        public Dictionary<uint, string> PirR_LunR_StabilityTypes
        {
            get { return _pirR_LunR_StabilityType; }
            set { _pirR_LunR_StabilityType = value; }
        }

        /// <summary>
        /// Bits 0-2; after the SensorTypeLunR setter zeroes the word this reads as key 0.
        /// </summary>
        public string PirR_LunR_Stability
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxy != null)
                {
                    {
                        uint intValue = ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0x00000007;
                        PirR_LunR_StabilityTypes.TryGetValue(intValue, out strValue);
                    }
                }
                return strValue;
            }
            set
            {
                var intValue = PirR_LunR_StabilityTypes.FindKeyByValue(value);
                if (ConfigProxy != null)
                {
                    long iValue = ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0xFFFFFFF8 | intValue;
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = (uint) iValue;
                }
                OnPropertyChanged("IsChangedPirR_LunR_Stability");
            }
        }

        public string OriginalPirR_LunR_Stability
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    {
                        uint intValue = ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & 0x00000007;
                        _pirR_LunR_StabilityType.TryGetValue(intValue, out strValue);
                    }
                }
                return strValue;
            }
        }

        public bool IsChangedPirR_LunR_Stability
        {
            get { return !PirR_LunR_Stability.Equals(OriginalPirR_LunR_Stability); }
        }

        /// <summary>
        /// True under the LunAir receiver when the selected zone's low three flag bits are 7, the
        /// same test that gives the keypad type 0x10 in OnCurrentWrlsZoneTerminalChanged.
        /// </summary>
        public bool IsLunAirKeyboard
        {
            get
            {
                var conf = ConfigProxy.Configuration;
                var wrlsRecLunAir = conf.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeLunAir;
                var keyb = ((conf.WirelessZones[_index].ZoneTypeAndSilentAndKeyFob & 0x07) & 0xFF) == 0x07;
                var countWirelessZones = WirelesZones.Count;
                return keyb && wrlsRecLunAir && countWirelessZones > 0;
            }
        }


        /// <summary>
        /// Besides the flag test, this getter rebuilds WrlsSensorTypeLunAirList for the selected
        /// zone's type name whenever the receiver is LunAir and zones exist. It then notifies
        /// SensorTypeLunAir so the picker and its value update together.
        /// </summary>
        public bool IsLunAirSettings
        {
            get
            {
                var conf = ConfigProxy.Configuration;
                var wrlsRecLunAir = conf.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeLunAir;
                var dev = (conf.WirelessZones[_index].ZoneTypeAndSilentAndKeyFob & 0x0F) != 0x0D;
                var silent = (conf.WirelessZones[_index].ZoneTypeAndSilentAndKeyFob & 0x20) == 0;
                var keyb = (conf.WirelessZones[_index].ZoneTypeAndSilentAndKeyFob & 0x07) != 0x07;
                var reader = (conf.WirelessZones[_index].ZoneTypeAndSilentAndKeyFob & 0x06) != 0x06;
                var countWirelessZones = WirelesZones.Count;
                if (wrlsRecLunAir && countWirelessZones > 0)
                {
                    // Starts each time from the full table, so entries removed for an earlier zone
                    // come back.
                    WrlsSensorTypeLunAirList = new List<string>(_wrlsSensorTypeLunAir.Values);
                    var zoneType = WirelesZones[_index].Type;
                    // The four delay and passage zone types drop the flood, smoke and alarm-button
                    // entries; fire zones offer smoke alone; all other zones drop smoke, and alarm
                    // and stay-at-home zones also drop the alarm button.
                    if (zoneType == Language.ZoneDelayed || zoneType == Language.ZonePassage || zoneType == Language.ThroughPassageOrAlarm || zoneType == Language.ArmingTroughPassage)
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
                        if (zoneType == Language.ZoneAlarm || zoneType == Language.ZoneStayAtHome) WrlsSensorTypeLunAirList.Remove("GT AlarmButton");
                    }
                    OnPropertyChanged("SensorTypeLunAir");
                }
                return keyb && silent && dev && wrlsRecLunAir && reader && countWirelessZones > 0;
            }
        }


        /// <summary>
        /// True under the LunAir receiver when bit 5 of the selected zone's flags is set; that same
        /// bit excludes the zone from IsCrowSettings, IsLunRSettings and IsLunAirSettings.
        /// </summary>
        public bool IsDeviceTypeRadioKeyFob
        {
            get
            {
                var conf = ConfigProxy.Configuration;
                var wrlsRecDevLunAir = conf.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeLunAir;
                var silent = (conf.WirelessZones[_index].ZoneTypeAndSilentAndKeyFob & 0x20) > 0;
                var countWirelessZones = WirelesZones.Count;
                return silent && wrlsRecDevLunAir && countWirelessZones > 0;
            }
        }

        /// <summary>
        /// Notifies the LunAir settings fields and several of their IsChanged flags after the
        /// SensorTypeLunAir setter replaces the type byte and settings word.
        /// </summary>
        private void OnLunAirPropertyChanged()
        {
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
            OnPropertyChanged("IsChangedAddZoneLunAir");
            OnPropertyChanged("IsChangedPirGainLunAir");
            OnPropertyChanged("IsChangedPirAudioGainLunAir");
            OnPropertyChanged("IsChangedSmokeLunAir");
            OnPropertyChanged("IsChangedT1LunAir");
            OnPropertyChanged("IsChangedT2LunAir");
            OnPropertyChanged("IsChangedSmokeSelectLunAir");
        }

        public List<string> WrlsSensorTypeLunAirList { get; set; }

        public Dictionary<byte, string> WrlsSensorTypesLunAir
        {
            get { return _wrlsSensorTypeLunAir; }
            set { _wrlsSensorTypeLunAir = value; }
        }

        /// <summary>
        /// Maps the raw type byte to a key through _sensorType0x, defaulting to key 1 for bytes it
        /// lacks, 0x30 included, and then to a name. 0x60 reads as key 3, while 0x90 maps to key 5,
        /// which has no name, so the result is null.
        /// </summary>
        public string SensorTypeLunAir
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxy != null)
                {
                    {
                        var t = ConfigProxy.Configuration.crowWrlsSensors[_index].type;
                        var tt = _sensorType0x.ContainsKey(t) ? _sensorType0x[t] : 1;
                        WrlsSensorTypesLunAir.TryGetValue((byte) tt, out strValue);
                    }
                }
                return strValue;
            }
            set
            {
                // The chosen name's key selects both the type byte from _sensorTypeLunAir and the
                // default word from _sensorSetLunAirDefault, and the word goes to both
                // configurations. Key 2 stores type 0x48 and settings 0xF002.
                var bValue = WrlsSensorTypesLunAir.FindKeyByValue(value);
                if (ConfigProxy != null)
                {
                    var uValue = _sensorSetLunAirDefault[bValue];
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = uValue;
                    ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings = uValue;
                    ConfigProxy.Configuration.crowWrlsSensors[_index].type = _sensorTypeLunAir[bValue];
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

        /// <summary>
        /// Same mapping against the original type byte.
        /// </summary>
        public string OriginalSensorTypeLunAir
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    var bType = ConfigProxyOrig.Configuration.crowWrlsSensors[_index].type;
                    var tt = _sensorType0x.ContainsKey(bType) ? _sensorType0x[bType] : 1;
                    _wrlsSensorTypeLunAir.TryGetValue((byte) tt, out strValue);
                }
                return strValue;
            }
        }

        public bool IsChangedSensorTypeLunAir
        {
            get { return !SensorTypeLunAir.Equals(OriginalSensorTypeLunAir); }
        }

        public List<string> KeyboardReaderLunAirList { get; set; }

        /// <summary>
        /// Looks up the whole type byte in the keypad and reader table, so bytes other than 0x10
        /// and 0xB0 read as null.
        /// </summary>
        public string KeyboardReaderLunAir
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxy != null)
                {
                    byte num = ConfigProxy.Configuration.crowWrlsSensors[_index].type;
                    _keyboardReaderLunAir.TryGetValue(num, out strValue);
                }
                return strValue;
            }
            set
            {
                // Resets the settings word to 0xFF02 in both configurations, then stores the key,
                // which here is the type byte itself.
                var bValue = _keyboardReaderLunAir.FindKeyByValue(value);
                if (ConfigProxy != null)
                {
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = 0xFF02;
                    ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings = 0xFF02;
                    ConfigProxy.Configuration.crowWrlsSensors[_index].type = bValue;
                }
                OnPropertyChanged("IsChangedKeyboardReaderLunAir");
            }
        }

        /// <summary>
        /// Returns an empty string instead of null for a type with no keypad or reader name.
        /// </summary>
        public string OriginalKeyboardReaderLunAir
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    byte num = ConfigProxyOrig.Configuration.crowWrlsSensors[_index].type;
                    _keyboardReaderLunAir.TryGetValue(num, out strValue);
                    if (strValue == null) strValue = "";
                }
                return strValue;
            }
        }

        /// <summary>
        /// Returns false while the current type has no keypad or reader name, because a null value
        /// has nothing to compare.
        /// </summary>
        public bool IsChangedKeyboardReaderLunAir
        {
            get
            {
                if (KeyboardReaderLunAir == null) return false;
                if (OriginalKeyboardReaderLunAir == null) return false;
                return !KeyboardReaderLunAir.Equals(OriginalKeyboardReaderLunAir);
            }
        }

        /// <summary>
        /// Each of these flags is true for one type byte from _sensorTypeLunAir: 0x40, 0x48, 0x30,
        /// 0x60, 0x90 and 0xA0.
        /// </summary>
        public bool IsPirSensorTypeLunAir
        {
            get { return ConfigProxy.Configuration.crowWrlsSensors[_index].type == 0x40; }
        }

        public bool IsPirCombiSensorTypeLunAir
        {
            get { return ConfigProxy.Configuration.crowWrlsSensors[_index].type == 0x48; }
        }

        public bool IsMagnetSensorTypeLunAir
        {
            get { return ConfigProxy.Configuration.crowWrlsSensors[_index].type == 0x30; }
        }

        public bool IsSmokeSensorTypeLunAir
        {
            get { return ConfigProxy.Configuration.crowWrlsSensors[_index].type == 0x60; }
        }

        public bool IsTiltSensorTypeLunAir
        {
            get { return ConfigProxy.Configuration.crowWrlsSensors[_index].type == 0x90; }
        }

        public bool IsTiltPlusSensorTypeLunAir
        {
            get { return ConfigProxy.Configuration.crowWrlsSensors[_index].type == 0xA0; }
        }

        public List<string> PirGainLunAirList { get; set; }

        public Dictionary<uint, string> PirGainTypesLunAir
        {
            get { return _pirGainTypeLunAir; }
            set { _pirGainTypeLunAir = value; }
        }

        /// <summary>
        /// Bits 5-7 (mask 0xE0), with all eight values named; the default 0xFF02 reads as 0, the
        /// lowest level.
        /// </summary>
        public string PirGainLunAir
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxy != null)
                {
                    {
                        uint intValue = (ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0xe0) >> 5;
                        PirGainTypesLunAir.TryGetValue(intValue, out strValue);
                    }
                }
                return strValue;
            }
            set
            {
                var intValue = PirGainTypesLunAir.FindKeyByValue(value);
                if (ConfigProxy != null)
                {
                    // 0xFFFFFF1F clears bits 5-7, so key 7 turns 0xFF02 into 0xFFE2.
                    long iValue = ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0xFFFFFF1F | (intValue << 5);
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = (uint) iValue;
                }
                OnPropertyChanged("IsChangedPirGainLunAir");
            }
        }

        public string OriginalPirGainLunAir
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    {
                        uint intValue = (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & 0xe0) >> 5;
                        _pirGainTypeLunAir.TryGetValue(intValue, out strValue);
                    }
                }
                return strValue;
            }
        }

        public bool IsChangedPirGainLunAir
        {
            get { return !PirGainLunAir.Equals(OriginalPirGainLunAir); }
        }


        public List<string> PirAudioGainLunAirList { get; set; }

        public Dictionary<uint, string> PirAudioGainTypesLunAir
        {
            get { return _pirAudioGainTypeLunAir; }
            set { _pirAudioGainTypeLunAir = value; }
        }

        /// <summary>
        /// Bits 8-9 (mask 0x300); the default 0xFF02 reads as 3, the highest level.
        /// </summary>
        public string PirAudioGainLunAir
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxy != null)
                {
                    {
                        uint intValue = (ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0x300) >> 8;
                        PirAudioGainTypesLunAir.TryGetValue(intValue, out strValue);
                    }
                }
                return strValue;
            }
            set
            {
                var intValue = PirAudioGainTypesLunAir.FindKeyByValue(value);
                if (ConfigProxy != null)
                {
                    // 0xFFFFFCFF clears bits 8-9, so key 0 turns 0xFF02 into 0xFC02.
                    long iValue = ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0xFFFFFCFF | (intValue << 8);
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = (uint) iValue;
                }
                OnPropertyChanged("IsChangedPirAudioGainLunAir");
            }
        }

        public string OriginalPirAudioGainLunAir
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    {
                        uint intValue = (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & 0x300) >> 8;
                        _pirAudioGainTypeLunAir.TryGetValue(intValue, out strValue);
                    }
                }
                return strValue;
            }
        }

        public bool IsChangedPirAudioGainLunAir
        {
            get { return !PirAudioGainLunAir.Equals(OriginalPirAudioGainLunAir); }
        }

        /// <summary>
        /// Bit 4 of the settings word; SmokeLunAir, TiltZoneLunAir and TiltPlusZoneLunAir read the
        /// same bit under their own sensor types.
        /// </summary>
        public bool AddZoneLunAir
        {
            get
            {
                return ((ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0x0010) != 0);
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings |= 0x10;
                else
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings &= 0xFFFFFFEF;
                OnPropertyChanged("IsChangedAddZoneLunAir");
            }
        }

        public bool OriginalAddZoneLunAir
        {
            get { return (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & 0x0010) != 0; }
        }

        public bool IsChangedAddZoneLunAir
        {
            get { return !AddZoneLunAir.Equals(OriginalAddZoneLunAir); }
        }

        /// <summary>
        /// Bit 4; SmokeSetLunAirDefault 0x3672 has it set.
        /// </summary>
        public bool SmokeLunAir
        {
            get
            {
                return ((ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0x0010) != 0);
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings |= 0x10;
                else
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings &= 0xFFFFFFEF;
                OnPropertyChanged("IsChangedSmokeLunAir");
            }
        }

        public bool OriginalSmokeLunAir
        {
            get { return (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & 0x0010) != 0; }
        }

        public bool IsChangedSmokeLunAir
        {
            get { return !SmokeLunAir.Equals(OriginalSmokeLunAir); }
        }

        /// <summary>
        /// Bit 5, which the gain and sensitivity fields also cover under other types; 0x3672 has it
        /// set.
        /// </summary>
        public bool T1LunAir
        {
            get
            {
                return ((ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0x0020) != 0);
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings |= 0x20;
                else
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings &= 0xFFFFFFDF;
                OnPropertyChanged("IsChangedT1LunAir");
            }
        }

        public bool OriginalT1LunAir
        {
            get { return (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & 0x0020) != 0; }
        }

        public bool IsChangedT1LunAir
        {
            get { return !T1LunAir.Equals(OriginalT1LunAir); }
        }

        /// <summary>
        /// Bit 6, also set in 0x3672.
        /// </summary>
        public bool T2LunAir
        {
            get
            {
                return ((ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0x0040) != 0);
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings |= 0x0040;
                else
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings &= 0xFFFFFFBF;
                OnPropertyChanged("IsChangedT2LunAir");
            }
        }

        public bool OriginalT2LunAir
        {
            get { return (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & 0x0040) != 0; }
        }

        public bool IsChangedT2LunAir
        {
            get { return !T2LunAir.Equals(OriginalT2LunAir); }
        }

        public List<string> SmokeLunAirList { get; set; }


        /// <summary>
        /// Bits 8-15 as a decimal string: SmokeSetLunAirDefault 0x3672 reads as "54", the first
        /// entry of SmokeLunAirList.
        /// </summary>
        public string SmokeSelectLunAir
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxy != null)
                {
                    {
                        strValue = ((ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0xFF00) >> 8).ToString();
                    }
                }
                return strValue;
            }
            set
            {
                // uint.Parse throws on text that is not a number. 0xFFFF00FF clears bits 8-15
                // before the shifted value is ORed in, so choosing "60" turns 0x3672 into 0x3C72,
                // and only values up to 255 stay within the field.
                uint uiValue = uint.Parse(value);
                if (ConfigProxy != null)
                {
                    long iValue = ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0xFFFF00FF | (uiValue << 8);
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = (uint) iValue;
                }
                OnPropertyChanged("IsChangedSmokeSelectLunAir");
            }
        }

        public string OriginalSmokeSelectLunAir
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    {
                        strValue = ((ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & 0xFF00) >> 8).ToString();
                    }
                }
                return strValue;
            }
        }

        public bool IsChangedSmokeSelectLunAir
        {
            get { return !SmokeSelectLunAir.Equals(OriginalSmokeSelectLunAir); }
        }

        public List<string> TiltSensitivityLunAirList { get; set; }

        public Dictionary<uint, string> TiltSensitivityTypesLunAir
        {
            get { return _tiltSensitivityLunAir; }
            set { _tiltSensitivityLunAir = value; }
        }

        /// <summary>
        /// Bits 5-7 for tilt sensors; TiltSetLunAirDefault 0x562 reads as 3.
        /// </summary>
        public string TiltSensitivityLunAir
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxy != null)
                {
                    {
                        uint intValue = (ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0xe0) >> 5;
                        TiltSensitivityTypesLunAir.TryGetValue(intValue, out strValue);
                    }
                }
                return strValue;
            }
            set
            {
                var intValue = TiltSensitivityTypesLunAir.FindKeyByValue(value);
                if (ConfigProxy != null)
                {
                    long iValue = ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0xFFFFFF1F | (intValue << 5);
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = (uint) iValue;
                }
                OnPropertyChanged("IsChangedTiltSensitivityLunAir");
            }
        }

        public string OriginalTiltSensitivityLunAir
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    uint intValue = (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & 0xe0) >> 5;
                    _tiltSensitivityLunAir.TryGetValue(intValue, out strValue);
                }
                return strValue;
            }
        }

        public bool IsChangedTiltSensitivityLunAir
        {
            get { return !TiltSensitivityLunAir.Equals(OriginalTiltSensitivityLunAir); }
        }

        public List<string> TiltAngleLunAirList { get; set; }

        public Dictionary<uint, string> TiltAngleTypesLunAir
        {
            get { return _tiltAngleLunAir; }
            set { _tiltAngleLunAir = value; }
        }

        /// <summary>
        /// Bits 8-14 (mask 0x7F00), leaving bit 15 to TiltPlusGerkonLunAir. The default 0x562 reads
        /// as angle 5, and values 1, 2 and above 90 read as null.
        /// </summary>
        public string TiltAngleLunAir
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxy != null)
                {
                    {
                        uint intValue = (ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0x7f00) >> 8;
                        TiltAngleTypesLunAir.TryGetValue(intValue, out strValue);
                    }
                }
                return strValue;
            }
            set
            {
                var intValue = TiltAngleTypesLunAir.FindKeyByValue(value);
                if (ConfigProxy != null)
                {
                    // 0xFFFF80FF clears bits 8-14 only, so angle 45 turns 0x562 into 0x2D62.
                    long iValue = ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0xFFFF80FF | (intValue << 8);
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = (uint) iValue;
                }
                OnPropertyChanged("IsChangedTiltAngleLunAir");
            }
        }

        public string OriginalTiltAngleLunAir
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    {
                        uint intValue = (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & 0x7f00) >> 8;
                        _tiltAngleLunAir.TryGetValue(intValue, out strValue);
                    }
                }
                return strValue;
            }
        }

        /// <summary>
        /// Returns false when either side has no angle name, so unnamed angles never count as
        /// changed.
        /// </summary>
        public bool IsChangedTiltAngleLunAir
        {
            get
            {
                if (OriginalTiltAngleLunAir == null) return false;
                if (TiltAngleLunAir == null) return false;
                return !TiltAngleLunAir.Equals(OriginalTiltAngleLunAir);
            }
        }

        /// <summary>
        /// Bit 4; the tilt default 0x562 has it clear.
        /// </summary>
        public bool TiltZoneLunAir
        {
            get
            {
                return ((ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0x0010) != 0);
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings |= 0x10;
                else
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings &= 0xFFFFFFEF;
                OnPropertyChanged("IsChangedTiltZoneLunAir");
            }
        }

        public bool OriginalTiltZoneLunAir
        {
            get { return (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & 0x0010) != 0; }
        }

        public bool IsChangedTiltZoneLunAir
        {
            get { return !TiltZoneLunAir.Equals(OriginalTiltZoneLunAir); }
        }

        public List<string> TiltPlusSensitivityLunAirList { get; set; }

        public Dictionary<uint, string> TiltPlusSensitivityTypesLunAir
        {
            get { return _tiltPlusSensitivityLunAir; }
            set { _tiltPlusSensitivityLunAir = value; }
        }

        /// <summary>
        /// Same bits 5-7 as TiltSensitivityLunAir, read for the tilt-plus type.
        /// </summary>
        public string TiltPlusSensitivityLunAir
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxy != null)
                {
                    uint intValue = (ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0xe0) >> 5;
                    TiltPlusSensitivityTypesLunAir.TryGetValue(intValue, out strValue);
                }
                return strValue;
            }
            set
            {
                var intValue = TiltPlusSensitivityTypesLunAir.FindKeyByValue(value);
                if (ConfigProxy != null)
                {
                    long iValue = ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0xFFFFFF1F | (intValue << 5);
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = (uint) iValue;
                }
                OnPropertyChanged("IsChangedTiltPlusSensitivityLunAir");
            }
        }

        public string OriginalTiltPlusSensitivityLunAir
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    {
                        uint intValue = (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & 0xe0) >> 5;
                        _tiltPlusSensitivityLunAir.TryGetValue(intValue, out strValue);
                    }
                }
                return strValue;
            }
        }

        public bool IsChangedTiltPlusSensitivityLunAir
        {
            get { return !TiltPlusSensitivityLunAir.Equals(OriginalTiltPlusSensitivityLunAir); }
        }

        public List<string> TiltPlusAngleLunAirList { get; set; }

        public Dictionary<uint, string> TiltPlusAngleTypesLunAir
        {
            get { return _tiltPlusAngleLunAir; }
            set { _tiltPlusAngleLunAir = value; }
        }

        /// <summary>
        /// Same bits 8-14 as TiltAngleLunAir, read for the tilt-plus type.
        /// </summary>
        public string TiltPlusAngleLunAir
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxy != null)
                {
                    {
                        uint intValue = (ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0x7f00) >> 8;
                        TiltPlusAngleTypesLunAir.TryGetValue(intValue, out strValue);
                    }
                }
                return strValue;
            }
            set
            {
                var intValue = TiltPlusAngleTypesLunAir.FindKeyByValue(value);
                if (ConfigProxy != null)
                {
                    long iValue = ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0xFFFF80FF | (intValue << 8);
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = (uint) iValue;
                }
                OnPropertyChanged("IsChangedTiltPlusAngleLunAir");
            }
        }

        public string OriginalTiltPlusAngleLunAir
        {
            get
            {
                string strValue = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    {
                        uint intValue = (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & 0x7f00) >> 8;
                        _tiltPlusAngleLunAir.TryGetValue(intValue, out strValue);
                    }
                }
                return strValue;
            }
        }

        public bool IsChangedTiltPlusAngleLunAir
        {
            get
            {
                if (OriginalTiltPlusAngleLunAir == null) return false;
                if (TiltPlusAngleLunAir == null) return false;
                return !TiltPlusAngleLunAir.Equals(OriginalTiltPlusAngleLunAir);
            }
        }

        public bool TiltPlusZoneLunAir
        {
            get
            {
                return ((ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0x0010) != 0);
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings |= 0x10;
                else
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings &= 0xFFFFFFEF;
                OnPropertyChanged("IsChangedTiltPlusZoneLunAir");
            }
        }

        public bool OriginalTiltPlusZoneLunAir
        {
            get { return (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & 0x0010) != 0; }
        }

        public bool IsChangedTiltPlusZoneLunAir
        {
            get { return !TiltPlusZoneLunAir.Equals(OriginalTiltPlusZoneLunAir); }
        }

        /// <summary>
        /// Bit 15, just above the angle field, so angle writes through 0xFFFF80FF keep it.
        /// </summary>
        public bool TiltPlusGerkonLunAir
        {
            get
            {
                return ((ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0x8000) != 0);
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings |= 0x8000;
                else
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings &= 0xFFFF7FFF;
                OnPropertyChanged("IsChangedTiltPlusGerkonLunAir");
            }
        }

        public bool OriginalTiltPlusGerkonLunAir
        {
            get { return (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & 0x8000) != 0; }
        }

        public bool IsChangedTiltPlusGerkonLunAir
        {
            get { return !TiltPlusGerkonLunAir.Equals(OriginalTiltPlusGerkonLunAir); }
        }

        /// <summary>
        /// Bit 0; AlarmKeyLunAirDefault 0xFF02 has it clear.
        /// </summary>
        public bool ProtectAccidentalPress
        {
            get
            {
                return ((ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0x0001) != 0);
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings |= 0x1;
                else
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings &= 0xFFFFFFFE;
                OnPropertyChanged("IsChangedProtectAccidentalPress");
            }
        }

        public bool OriginalProtectAccidentalPress
        {
            get { return (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & 0x0001) != 0; }
        }

        public bool IsChangedProtectAccidentalPress
        {
            get { return !ProtectAccidentalPress.Equals(OriginalProtectAccidentalPress); }
        }


        /// <summary>
        /// The bound zone list; only CalculateWirelesZoneCount clears and refills it, with one
        /// group per active zone.
        /// </summary>
        public ObservableCollection<WirelesZoneGroupViewModel> WirelesZones
        {
            get { return _wirelesZoneGroup; }
        }

        /// <summary>
        /// Filled in the constructor and read only by the SensorTypeLunAir setter.
        /// </summary>
        private readonly byte[] _sensorTypeLunAir = new byte[8];

        /// <summary>
        /// Counts the leading enabled zones of the edited configuration, stopping at the first
        /// clear bit or after 30, and only when a receiver is selected; with the unused receiver
        /// the count stays 0. The result also sets _enable, which ChangeImagePath reads.
        /// </summary>
        public void GetWirelessZoneCountFromModel()
        {
            if (ConfigProxy == null) return;
            _wrlsZoneCount = 0;
            var conf = ConfigProxy.Configuration;
            if (conf.WirelessZonesRecieverType != (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeUnused)
            {
                for (var i = 0; i < 30; i++)
                {
                    if (conf.EnableWirelesZones != null && conf.EnableWirelesZones.Count() != 0 &&
                        (conf.EnableWirelesZones[i.zoneOffset16()] & 1 << i.zoneIndex16()) > 0)
                        _wrlsZoneCount++;
                    else break;
                }
            }
            _enable = _wrlsZoneCount != 0;
        }

        /// <summary>
        /// Whole minutes from seconds, so 125 gives 2. 0xFFFFFFFF reads as 0 rather than 71582788.
        /// </summary>
        public static uint FromSecondsToMinutes(uint value)
        {
            if (value == 0xFFFFFFFF) return 0;
            return value/60;
        }

        /// <summary>
        /// Minutes to seconds, so 70 gives 4200.
        /// </summary>
        public static uint FromMinutesToSeconds(uint value)
        {
            return value*60;
        }

        public bool ShowAjaxColumns
        {
            get { return ConfigProxy.Configuration.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeAjax; }
        }

        /// <summary>
        /// True for six receiver codes: LunAir, RK, AstraRim, RKNew, AstraRimNew and PIRRLunR.
        /// </summary>
        public bool ShowRieltaRkiСolumn
        {
            get
            {
                var reciever = ConfigProxy.Configuration.WirelessZonesRecieverType;
                return reciever == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeLunAir ||
                       reciever == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRK ||
                       reciever == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeAstraRim ||
                       reciever == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRKNew ||
                       reciever == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeAstraRimNew ||
                       reciever == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypePIRRLunR;
            }
        }

        /// <summary>
        ///     clear Wrls ID
        /// </summary>
        private void ResetWrlsID()
        {
            // Walks only the active zones. Each gets SensorId 0xFFFFFFFF, and a zone whose flag
            // bit 7 is clear gets its low seven bits set, so flags 0x21 become 0x7F; a zone
            // carrying bit 7, such as the 0x81 CalculateWirelesZoneCount writes, keeps its flags.
            var wrlsZoneCount = int.Parse(WirelesZonesCount);
            for (var i = 0; i < wrlsZoneCount; i++)
            {
                ConfigProxy.Configuration.WirelessZones[i].SensorId = 0xFFFFFFFF;
                if ((ConfigProxy.Configuration.WirelessZones[i].ZoneTypeAndSilentAndKeyFob & 0x80) == 0)
                    ConfigProxy.Configuration.WirelessZones[i].ZoneTypeAndSilentAndKeyFob |= 0x7F; //reset
            }
        }

        /// <summary>
        ///     clear zone types not supported by the receiver
        /// </summary>
        private void ResetWrlsZoneTypeToUnused(byte reciverType)
        {
            // Does nothing without an edited configuration. Each active zone is read through a
            // temporary WirelesZoneGroupViewModel over ConfigProxy, and a type the new receiver
            // does not support is changed to NotUsed through that group's Type setter.
            if (ConfigProxy == null) return;
            var wrlsZoneCount = int.Parse(WirelesZonesCount);
            // The RC_60 zone type is kept only for the WirelesRecieverTypeJablotron code.
            if (reciverType != (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeJablotron)
            {
                for (var i = 0; i < wrlsZoneCount; i++)
                {
                    var wrlsZoneGroup = new WirelesZoneGroupViewModel(ConfigProxy, i);
                    if (wrlsZoneGroup.Type == Language.RC_60)
                    {
                        wrlsZoneGroup.Type = Language.NotUsed;
                    }
                }
            }

            // The repeater zone type is kept only for the RK, PIRRLunR and RKNew codes.
            if (
                reciverType != (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRK &&
                reciverType != (byte) WirelesRecieverTypeEnum.WirelesRecieverTypePIRRLunR &&
                reciverType != (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRKNew)
            {
                for (var i = 0; i < wrlsZoneCount; i++)
                {
                    var wrlsZoneGroup = new WirelesZoneGroupViewModel(ConfigProxy, i);
                    if (wrlsZoneGroup.Type == Language.Repeater)
                    {
                        wrlsZoneGroup.Type = Language.NotUsed;
                    }
                }
            }
        }

        public Dictionary<byte, int> MinSensorLossToutRulesDictionary { get; set; }

        /// <summary>
        /// Looks up the stored receiver code on every read and overwrites the field, so a value
        /// given to the setter lasts only until the next read.
        /// </summary>
        public int MinSensorLossTout
        {
            get
            {
                MinSensorLossToutRulesDictionary.TryGetValue(ConfigProxy.Configuration.WirelessZonesRecieverType, out _minSensorLossTout);
                return _minSensorLossTout;
            }
            set { _minSensorLossTout = value; }
        }

        /// <summary>
        /// Reading normalizes the stored network number, writing 1 over 0 and 0x7F over 0xFF, so
        /// the getter can change the configuration. Convert.ToByte in the setter throws for text
        /// that is not a number from 0 to 255.
        /// </summary>
        public string RieltaNetwork
        {
            get
            {
                if (ConfigProxy.Configuration.Rielta_network == 0x00)
                    ConfigProxy.Configuration.Rielta_network = 0x01;
                if (ConfigProxy.Configuration.Rielta_network == 0xFF)
                    ConfigProxy.Configuration.Rielta_network = 0x7F;
                return ConfigProxy.Configuration.Rielta_network.ToString();
            }
            set
            {
                ConfigProxy.Configuration.Rielta_network = (Convert.ToByte(value));
                OnPropertyChanged("IsChangedRieltaNetwork");
            }
        }

        /// <summary>
        /// Applies the same normalization to the original configuration, so both sides are compared
        /// after the same mapping; returns "1" when there is no original.
        /// </summary>
        public string OriginalRieltaNetwork
        {
            get
            {
                if (ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.Rielta_network == 0x00))
                    ConfigProxyOrig.Configuration.Rielta_network = 0x01;
                if (ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.Rielta_network == 0xFF))
                    ConfigProxyOrig.Configuration.Rielta_network = 0x7F;
                return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Rielta_network.ToString() : "1";
            }
        }

        public bool IsChangedRieltaNetwork
        {
            get { return !RieltaNetwork.Equals(OriginalRieltaNetwork); }
        }

        /// <summary>
        /// Shown as uppercase hex without a prefix, so 0x1A2B reads as "1A2B". 0 and 0xFFFF both
        /// show as empty, and writing empty stores 0xFFFF, so a stored 0 becomes 0xFFFF only after
        /// a write.
        /// </summary>
        public string RieltaKey
        {
            get
            {
                var key = ConfigProxy.Configuration.Rielta_key;
                return ((key == ushort.MaxValue) || (key == 0)) ? string.Empty : key.ToString("X");
            }
            set
            {
                // Non-empty text is parsed as hex by uint.Parse with AllowHexSpecifier, which
                // throws on characters outside 0-9 and A-F.
                ConfigProxy.Configuration.Rielta_key = (ushort) (string.IsNullOrEmpty(value) ? ushort.MaxValue : uint.Parse(value, NumberStyles.AllowHexSpecifier));
                OnPropertyChanged("IsChangedRieltaKey");
            }
        }

        public string OriginalRieltaKey
        {
            get
            {
                var key = ConfigProxyOrig.Configuration.Rielta_key;
                return ((key == ushort.MaxValue) || (key == 0)) ? string.Empty : key.ToString("X");
            }
        }

        public bool IsChangedRieltaKey
        {
            get { return !RieltaKey.Equals(OriginalRieltaKey); }
        }

        /// <summary>
        /// Replaces the enable bitmask with a fresh three-word array and sets one bit per active
        /// zone from zone 0 upward. The stored mask then holds exactly _wrlsZoneCount leading bits,
        /// and earlier gaps or higher bits are dropped.
        /// </summary>
        private void EnableWirelesZones()
        {
            if (ConfigProxy != null) ConfigProxy.Configuration.EnableWirelesZones = new ushort[3];
            for (var i = 0; i < _wrlsZoneCount; i++)
            {
                if (ConfigProxy != null) ConfigProxy.Configuration.EnableWirelesZones[i.zoneOffset16()] |= (ushort) (1 << i.zoneIndex16());
            }
        }

        /// <summary>
        /// Compares by display name rather than code, so an unknown code, which falls back to the
        /// unused name, counts as not this receiver.
        /// </summary>
        public bool IfNotAstraReciverType
        {
            get
            {
                var strReceiver = string.Empty;
                if (ConfigProxy != null) _wrlsRecieverType.TryGetValue(ConfigProxy.Configuration.WirelessZonesRecieverType, out strReceiver);
                if (string.IsNullOrEmpty(strReceiver)) strReceiver = Language.WirelesZones_Unused;
                return strReceiver != Language.WirelesReciver_Astra;
            }
        }

        public bool IfAstraReciverType
        {
            get { return !IfNotAstraReciverType; }
        }

        private void UnlinkUnusedTerminalZones()
        {
            // For each active zone with a numeric terminal zone number, the zone ID is cleared
            // when that number minus 18 exceeds the active count. With 5 zones, terminal 24 (24 −
            // 18 = 6) is cleared and 23 is kept, and text that does not parse is left alone.
            var termZnCount = int.Parse(WirelesZonesCount);
            for (var i = 0; i < termZnCount; i++)
            {
                var zone = new WirelesZoneGroupViewModel(_model as Lun25ConfigurationProxy, i);
                if (zone.TerminalZoneNumber != Language.NotUse)
                {
                    int trmZoneNum;
                    if (int.TryParse(zone.TerminalZoneNumber, out trmZoneNum))
                    {
                        if (trmZoneNum - 18 > termZnCount)
                        {
                            zone.WirelesZoneID = string.Empty;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the zone list from _wrlsZoneCount; num is only printed. The order is fixed:
        /// terminal links are pruned, zone bits are cleared from the group masks, one group view
        /// model is added per active zone, and every slot from the count up to 29 is reset.
        /// </summary>
        private void CalculateWirelesZoneCount(int num)
        {
            Debug.Print("CalculateWirelesZoneCount >>>>>>>>>>>{0}", num);
            UnlinkUnusedTerminalZones();

            WirelesZones.Clear();
            // i runs from 18 to 47 and the bit index is i − 1, so bits 17 to 46 of ZonesMask,
            // located by zoneOffset32 and zoneIndex32, are cleared in groups 0 and 1.
            for (var i = 18; i < 48; i++)
            {
                if (ConfigProxy != null)
                    for (var j = 0; j < 2; j++)
                    {
                        var intGroups = i - 1;
                        var offset = intGroups.zoneOffset32();
                        var index = intGroups.zoneIndex32();
                        ConfigProxy.Configuration.Groups[j].ZonesMask[offset] &= ~(uint) (1 << index);
                    }
            }

            for (byte j = 0; j < _wrlsZoneCount; j++)
            {
                AddToWirelesZonesList(j);
            }

            // Unused slots get SensorId 0xFFFFFFFF, group 0 and flags 0x81; bit 7 makes
            // ResetWrlsID leave these flags alone if the count later grows to include the slot.
            for (var i = _wrlsZoneCount; i < 30; i++)
            {
                if (ConfigProxy != null)
                {
                    ConfigProxy.Configuration.WirelessZones[i].SensorId = 0xFFFFFFFF;
                    ConfigProxy.Configuration.WirelessZones[i].Group = 0;
                    ConfigProxy.Configuration.WirelessZones[i].ZoneTypeAndSilentAndKeyFob = 1;
                    ConfigProxy.Configuration.WirelessZones[i].ZoneTypeAndSilentAndKeyFob |= 0x80;
                }
            }
        }

        /// <summary>
        /// LunAir default settings words, indexed by sensor key through _sensorSetLunAirDefault;
        /// several keys share 0xFF02, and tilt and tilt-plus share 0x562.
        /// </summary>
        private const uint PirSetLunAirDefault = 0x0000FF02;
        private const uint MagnetSetLunAirDefault = 0x0000FF02;
        private const uint PirCombiSetLunAirDefault = 0x0000F002;
        private const uint SmokeSetLunAirDefault = 0x00003672;
        private const uint FloodSetLunAirDefault = 0x0000FF02;
        private const uint TiltSetLunAirDefault = 0x0000562;
        private const uint TiltPulsSetLunAirDefault = 0x0000562;
        private const uint AlarmKeyLunAirDefault = 0x0000FF02;

        /// <summary>
        /// Filled in the constructor for sensor keys 0 to 3.
        /// </summary>
        private readonly uint[] _sensorSetDefault = new uint[4];
        /// <summary>
        /// Zone index read by every per-zone property; ListSelectedIndex and the terminal-changed
        /// handler keep it at 0 or above.
        /// </summary>
        private int _index = 0;
        private readonly uint[] _sensorSetLunAirDefault = new uint[8];
        /// <summary>
        /// Reverse of _sensorTypeLunAir, mapping the raw type byte to the LunAir key. 0x30 is
        /// absent, so readers fall back to key 1 for it and for any other unknown byte.
        /// </summary>
        private Dictionary<int, int> _sensorType0x = new Dictionary<int, int>{
        {0x40,0},
        {0x48,2},
        {0x60,3},
        {0x70,4},
        {0x90,5},
        {0xa0,6},
        {0x58,7}
        };
        private Dictionary<byte, string> _wrlsSensorTypeLunAir;
        private Dictionary<byte, string> _keyboardReaderLunAir;
        private Dictionary<uint, string> _pirGainTypeLunAir;
        private Dictionary<uint, string> _pirAudioGainTypeLunAir;
        private Dictionary<uint, string> _tiltSensitivityLunAir;
        private Dictionary<uint, string> _tiltAngleLunAir;
        private Dictionary<uint, string> _tiltPlusSensitivityLunAir;
        private Dictionary<uint, string> _tiltPlusAngleLunAir;

        private bool[] _withoutSensor = new bool[30];
        /// <summary>
        /// Set by GetWirelessZoneCountFromModel when at least one zone is active; ChangeImagePath
        /// picks the icon from it.
        /// </summary>
        private bool _enable = false;
        private readonly ObservableCollection<WirelesZoneGroupViewModel> _wirelesZoneGroup = new ObservableCollection<WirelesZoneGroupViewModel>();
        /// <summary>
        /// Zone cap last applied by CalculateZoneCount. -1 means none, so the next capped receiver
        /// always rebuilds the picker and the zone list.
        /// </summary>
        private int _numOld = -1;


        /// <summary>
        /// Caps the zone picker for receivers whose zones share the 30 slots with outputs and
        /// sirens. Outputs count while bits of WirelessOutDisabledMask stay clear from bit 0
        /// upward, sirens count the same way over WirelessSirens.enabledMask, and the cap is 30
        /// minus both. With 3 outputs and 2 sirens the picker offers 0 to 25.
        /// </summary>
        private void CalculateZoneCount()
        {
            if (ConfigProxy == null) return;
            int numWirelesZones = -1;
            var conf = ConfigProxy.Configuration;
            switch (conf.WirelessZonesRecieverType)
            {
                case (byte) WirelesRecieverTypeEnum.WirelesRecieverTypePIRRLunR:
                case (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeLunAir:
                case (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRK:
                case (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRKNew:
                    var outDeviceCount = 0;
                    var sirenCount = 0;
                    for (var i = 0; i < 16; ++i) //<=15
                    {
                        var wrlsOutMask = 1 << i;
                        if ((conf.WirelessOutDisabledMask & wrlsOutMask) == 0)
                            outDeviceCount++;
                        else
                            break;
                    }
                    for (var i = 0; i < 16; ++i) //<=15
                    {
                        var wrlsOutMask = 1 << i;
                        if ((conf.WirelessSirens.enabledMask & wrlsOutMask) == 0)
                            sirenCount++;
                        else
                            break;
                    }
                    var maxZoneCount = 30 - (outDeviceCount + sirenCount);
                    // A sum above 30, at most 16 + 16 = 32, would give a negative cap, which falls
                    // back to 30; since the cap is 30 minus a non-negative count, it can never
                    // exceed 30.
                    if (maxZoneCount > 30 || maxZoneCount < 0) maxZoneCount = 30;
                    numWirelesZones = maxZoneCount;

                    // Only a changed cap rebuilds the number list and the zone list; the old list
                    // object is cleared before the property points at a new one.
                    if (numWirelesZones != _numOld)
                    {
                        _numOld = numWirelesZones;
                        WirelesZonesNumbers.Clear();
                        WirelesZonesNumbers = new List<string>(Enumerable.Range(0, maxZoneCount + 1).Select(x => x.ToString()));
                        CalculateWirelesZoneCount(4);
                    }
                    break;
                default:
                    // Other receivers reset _numOld, so switching back to a capped receiver
                    // applies its cap again, and the full 0 to 30 list is restored if a cap had
                    // shortened it.
                    _numOld = -1;
                    if (WirelesZonesNumbers.Count < 30)
                    {
                        WirelesZonesNumbers.Clear();
                        WirelesZonesNumbers = new List<string>(Enumerable.Range(0, 30 + 1).Select(x => x.ToString()));
                    }
                    break;
            }
        }

        /// <summary>
        /// Refreshes in dependency order: count zones from the model (which also sets _enable),
        /// apply the receiver's cap, rewrite the enable bitmask to match the count, rebuild the
        /// zone list and pick the icon. It then selects the first group and refreshes bindings;
        /// with no zones the loop does nothing and the previous selection stays.
        /// </summary>
        public override void Update()
        {
            GetWirelessZoneCountFromModel();
            CalculateZoneCount();
            EnableWirelesZones();
            CalculateWirelesZoneCount(3);
            ChangeImagePath();

            foreach (var current in _wirelesZoneGroup)
            {
                _lstSelectedItem = current;
                OnPropertyChanged("lstSelectedItem");
                break;
            }
            UpdateBinding(this);
            base.Update();
        }
    }
}
