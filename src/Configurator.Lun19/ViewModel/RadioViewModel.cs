/*
 * Backs the radio-channel tab. It shows the wireless receiver type, the sensor-loss and
 * auto-restore timeouts, the frequency letter and network number, thirty wireless zone view
 * models, and the CROW sensor settings of the selected zone. All of these are read from and
 * written straight into the Lun19 configuration reached through ConfigProxy. Each editable value
 * has an Original* twin read from ConfigProxyOrig and an IsChanged* flag that compares the two as
 * displayed strings or booleans. CROW sensor settings are packed into one uint per zone,
 * crowWrlsSensors[_index].settings, and each sensor type reads its own bit fields from that word,
 * so _index must point at the selected zone first. Changing the receiver type cascades into zone
 * types, radio IDs, terminal zones, sirens and the loss timeout, and then rebuilds the zone list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Configurator.Lun19.Model;
using Configurator.Lun19.Model.Consts;
using Configurator.Lun19.Model.Enum;
using NorbeRex.Lun11.Extensions;
using NorbeRex.Lun11.Model;
using NorbeRex.SharedResources.Extensions;
using Languages;

namespace NorbeRex.Lun19.ViewModel
{
    /// <summary>
    /// Вью модель для вкладки "Радиоканал"
    /// </summary>
    public class RadioViewModel : SimBaseViewModel
    {
        /// <summary>
        /// The 30 zone view models. The collection instance is created once and is only cleared and
        /// refilled by AddZones, so a view bound to Zones learns of every rebuild through the
        /// collection's change notifications.
        /// </summary>
        private readonly ObservableCollection<ZoneViewModel> _zones;        

        /// <summary>
        /// Сопоставление имен и значений для типа извещателей
        /// </summary>
        public static Dictionary<WirelesRecieverTypeEnum, string> WrlsTypeDictionary =
            new Dictionary<WirelesRecieverTypeEnum, string>
            {
                { WirelesRecieverTypeEnum.ProtectionAndSecurity, Language.ProtectionAndSecurity},
                { WirelesRecieverTypeEnum.Crow, Language.WirelesReciver_Crow },                
                { WirelesRecieverTypeEnum.ViSonic, Language.WirelesReciver_ViSonic },
                { WirelesRecieverTypeEnum.R433M_Jablotron, Language.WirelesReciver_Р433МJablotron }, // Jablotron              
                { WirelesRecieverTypeEnum.Ajax, "Ajax"}
            };



        /// <summary>
        /// Сопоставление имен и значений по умолчанию для минимально возможного времени потери сигнала
        /// </summary>
        public static Dictionary<WirelesRecieverTypeEnum, int> MinSensorLossToutRulesDictionary =
            new Dictionary<WirelesRecieverTypeEnum, int>
            {
                { WirelesRecieverTypeEnum.Crow, 10 },
                { WirelesRecieverTypeEnum.R433M_Jablotron, 45 },
                { WirelesRecieverTypeEnum.ViSonic, 70 },
                { WirelesRecieverTypeEnum.R433M_Rielta, 10 },
                { WirelesRecieverTypeEnum.Astra, 70 },
                { WirelesRecieverTypeEnum.Ajax, 45 },               
                { WirelesRecieverTypeEnum.AstraRimNew, 70 },
                { WirelesRecieverTypeEnum.RieltaRk, 10 },
                { WirelesRecieverTypeEnum.RieltaRkAxsem, 10 },
                { WirelesRecieverTypeEnum.ProtectionAndSecurity, 10 }                
            };


        /// <summary>
        /// Receiver names between which a type change keeps the zones' radio IDs; the Type setter
        /// resets the IDs unless both the old and the new name are in this list.
        /// </summary>
        public static List<string> SameWrlsReceivertype = new List<string>
            {
                "Rielta",
                "Р433 Rielta"
            };


        /// <summary>
        /// Scratch field filled by TryGetValue in MinSensorLossTout and in the Type setter; a
        /// receiver type missing from MinSensorLossToutRulesDictionary (for example RieltaRk433 or
        /// RIM_Sawan) leaves it at 0.
        /// </summary>
        private int _MinSensorLossTout;

        /// <summary>
        /// True when at least one of the first 30 zones is in use; computed by
        /// GetWirelessZoneEnable and turned into the tab's status icon by ChangeImagePath.
        /// </summary>
        private bool _enable;
        /// <summary>
        /// Result of the last zone scan in GetWirelessZoneEnable, copied into _enable.
        /// </summary>
        private bool _wirelessZoneUse;

        /// <summary>
        /// Тип извещателей
        /// </summary>
        public string StrReceiverType
        {
            // Builds the label "<TransmitterType>: <name>" from the receiver type byte in the
            // configuration, mapped through WrlsTypeDictionary.
            get
            {
                // Stays empty when ConfigProxy is null, so the label then falls back to the
                // "unused" text.
                var type = string.Empty;

                // The stored byte is cast to the enum without a range check; a byte with no entry
                // in the dictionary makes TryGetValue output null rather than throw.
                if (ConfigProxy != null)
                    WrlsTypeDictionary.TryGetValue((WirelesRecieverTypeEnum)ConfigProxy.Configuration.Radio.WirelessZonesRecieverType, out type);

                // Covers both an unmapped receiver type (null) and a missing proxy (empty): either
                // way the label shows WirelesZones_Unused.
                if (String.IsNullOrEmpty(type))
                    type = Language.WirelesZones_Unused;


                return Language.TransmitterType + ": " + type;
            }
        }

        /// <summary>
        /// Список типов для комбобокса
        /// </summary>
        public List<string> WrlsTypesList { get; set; }

        /// <summary>
        /// Минимально возможное время потери сигнала
        /// </summary>

        public int MinSensorLossTout
        {
            // Recomputes the minimum from the current receiver type on every read. For example, an
            // Ajax receiver gives 45 and Crow gives 10, while an unlisted type gives 0.
            get
            {
                MinSensorLossToutRulesDictionary.TryGetValue((WirelesRecieverTypeEnum)ConfigProxy.Configuration.Radio.WirelessZonesRecieverType,
                                                             out _MinSensorLossTout);
                return _MinSensorLossTout;
            }
            // The stored value lasts only until the next read, because the getter always
            // overwrites the same field from the rules dictionary.
            set
            {
                _MinSensorLossTout = value;
            }
        }



        /// <summary>
        /// Вью модель для вкладки "Радиоканал"
        /// </summary>
        /// <param name="model">Model</param>
        public RadioViewModel(BaseLun11ConfigurationProxy model)
            : base(model)
        {
            // Must exist before AddZones runs below, since AddZones clears and fills this
            // collection.
            _zones = new ObservableCollection<ZoneViewModel>();

            // Combobox items are the display names held in WrlsTypeDictionary, and the Type setter
            // maps a chosen name back to its enum key.
            WrlsTypesList = new List<string>(WrlsTypeDictionary.Values);

            // Reading the getter loads _MinSensorLossTout from the rules dictionary for the
            // configured receiver type, and the assignment stores that same value back.
            MinSensorLossTout = MinSensorLossTout;
            
            // Builds the zone view models before any CROW property is read; Update rebuilds them
            // again at the end of the constructor.
            AddZones();

			// A configuration without wireless sensor entries gets a 32-entry array whose terminal
			// zone numbers and WlsConfig values are then all set to 0xff.
			if (ConfigProxy.Configuration.WLSSensorConfig == null)
			{
				ConfigProxy.Configuration.WLSSensorConfig = new WLSSensorConfig[32];
				ResetTerminalZones();
			}
			
            // Default settings words indexed by sensor type byte (0 PIR, 1 Magnet, 2 Smoke, 3
            // Glass), matching the keys of _wrlsSensorType. The SensorType setter writes the
            // matching word whenever the type changes.
            _sensorSetDefault[0] = PirSetDefault;
            _sensorSetDefault[1] = MagnetSetDefault;
            _sensorSetDefault[2] = SmokeSetDefault;
            _sensorSetDefault[3] = GlassSetDefault;

            // Sensor type byte to display name; the keys are the values stored in
            // crowWrlsSensors[].type and used as indexes into _sensorSetDefault.
            _wrlsSensorType = new Dictionary<byte, string>
                {
                    { 0, "PIR" },
                    { 1, "Magnet" },
                    { 2, "Smoke" },
                    { 3, "Glass" }
                };

            WrlsSensorTypeList = new List<string>(_wrlsSensorType.Values);


            // PIR gain levels keyed by the 3-bit field in bits 0–2 of the settings word; only keys
            // 0–4 are named, so stored values 5–7 read as null.
            _pirGainType = new Dictionary<uint, string>
                {
                    { 0, "1 (" + Language.Low + ")" },
                    { 1, "2" },
                    { 2, "3" },
                    { 3, "4" },
                    { 4, "5 (" + Language.High + ")" }
                };

            // PIR pulse modes keyed by the 2-bit field in bits 4–5 of the settings word; all four
            // values 0–3 are named.
            _pirPulseType = new Dictionary<uint, string>
                {
                    { 0, "1 (+" + Language.TimeFilter + ")" },
                    { 1, "2 (+" + Language.TimeFilter + ")" },
                    { 2, "3 (+" + Language.TimeFilter + ")" },
                    { 3, "1 (" + Language.Instant + ")" }
                };

            PirGainList = new List<string>(_pirGainType.Values);
            PirPulseList = new List<string>(_pirPulseType.Values);

            // Magnet logic keyed by bit 0 of the settings word.
            _magnetLogicType = new Dictionary<uint, string>
                {
                    { 0, Language.LogicOr },
                    { 1, Language.LogicAnd },
                };

            MagnetLogicList = new List<string>(_magnetLogicType.Values);

            // Glass vibration levels for bits 7–8 of the settings word; the fall (bits 5–6) and
            // break (bits 1–2) tables that follow use the same four labels.
            _glassVibrationType = new Dictionary<uint, string>
                {
                    { 0, "0 (" + Language.NotUse + ")" },
                    { 1, "1 (" + Language.Low + ")" },
                    { 2, "2" },
                    { 3, "3 (" + Language.High + ")" }
                };

            _glassFallType = new Dictionary<uint, string>
                {
                    { 0, "0 (" + Language.NotUse + ")" },
                    { 1, "1 (" + Language.Low + ")" },
                    { 2, "2" },
                    { 3, "3 (" + Language.High + ")" }
                };

            _glassBreakType = new Dictionary<uint, string>
                {
                    { 0, "0 (" + Language.NotUse + ")" },
                    { 1, "1 (" + Language.Low + ")" },
                    { 2, "2" },
                    { 3, "3 (" + Language.High + ")" }
                };

            // Glass logic keyed by bit 0, the same bit that magnet logic uses for a magnet sensor.
            _glassLogicType = new Dictionary<uint, string>
                {
                    { 0, Language.LogicOr },
                    { 1, Language.LogicAnd },
                };

            GlassVibrationList = new List<string>(_glassVibrationType.Values);
            GlassFallList = new List<string>(_glassFallType.Values);
            GlassBreakList = new List<string>(_glassBreakType.Values);
            GlassLogicList = new List<string>(_glassLogicType.Values);

            // RieltaNetwork values 1–4 mapped to their letters; any other stored value shows as
            // null in FrequencyLetter.
            _frequencyLetter = new Dictionary<int, string>
                {
                    { 1, "1" },
                    { 2, "2" },
                    { 3, "3" },
                    { 4, "4"  }
                };

            FrequencyLetterList = new List<string>(_frequencyLetter.Values);

            // Called on the model before Update, which rebuilds the zones and refreshes the
            // bindings.
            _model.CloneZone();
            _model.CloneWireless();

            Update();
        }

        /// <summary>
        /// Обновляет путь к картинке состояния вкладки
        /// </summary>
        protected override void ChangeImagePath()
        {
            // Green icon when at least one zone is in use and red otherwise, based on _enable as
            // last computed by GetWirelessZoneEnable.
            ImagePath = _enable ? "ok-green.png" : "ko-red.png";
        }

        /// <summary>
        /// Проверяет, используется ли хотя бы одна радиозона
        /// </summary>
        private void GetWirelessZoneEnable()
        {
            // Without a Lun19 proxy the previous _enable value is kept unchanged.
            if (ConfigProxy == null)
                return;

            _wirelessZoneUse = false;
            // Scans only zones 0–29 and stops at the first zone whose type is not Unused. For
            // example, a configuration whose only used zone is zone 7 yields true after eight
            // checks.
            for (var i = 0; i < 30; i++)
            {
                if (ConfigProxy.Configuration.Zones[i].ZoneType != (byte)ZoneType.Unused)
                {
                    _wirelessZoneUse = true;
                    break;
                }
            }
            _enable = _wirelessZoneUse;
        }

        /// <summary>
        /// Вью модели для вкладок "Зона X"
        /// </summary>
        public ObservableCollection<ZoneViewModel> Zones
        {
            get { return _zones; }
        }

        /// <summary>
        /// Создание вью модели
        /// </summary>
        /// <param name="i">Индекс создаваемой зоны</param>
        /// <returns>Вью модели зоны Х</returns>
        protected virtual ZoneViewModel CreateZone(int i)
        {
            // Zone numbers passed to the zone view model are 1-based, so list index 0 becomes zone
            // 1.
            var zone = new WirelesZoneViewModel(ConfigProxy, i + 1);
            // Each new zone reports terminal changes back through this handler, which rebuilds the
            // list and reselects the zone index carried in the event.
            zone.EventTerminalChanged += OnCurrentWrlsZoneOnOnTerminalChanged;
            return zone;
        }

        /// <summary>
        /// Перезапускает выбранную зону
        /// </summary>
        /// <param name="sender">Объект отпраивший событие</param>
        /// <param name="e">Данные события</param>
        private void OnCurrentWrlsZoneOnOnTerminalChanged(object sender, SharedResources.GenericEventArgs<int> e)
        {
            // Rebuilds all 30 zone view models so they reflect the changed terminal assignment.
            AddZones();
            var zoneIndex = 0;
            // Raises lstSelectedItem once for each rebuilt zone, leaving _lstSelectedItem on the
            // last zone; the Update call at the end moves it back to the first zone.
            foreach (var zone in Zones)
            {
                _selectedIndex = zoneIndex;
                _lstSelectedItem = (WirelesZoneViewModel)zone;
                OnPropertyChanged("lstSelectedItem");
                ++zoneIndex;
            }

            OnPropertyChanged("ShowAjaxColumns");

            // The event value becomes the list selection; -1 means nothing is selected and is
            // mapped to index 0 for the sensor lookups below.
            _selectedIndex = e.Value;
            OnPropertyChanged("ListSelectedIndex");

            _index = e.Value == -1 ? 0 : e.Value;
            OnPropertyChanged("SensorType");
            OnPropertyChanged("IsChangedSensorType");
            OnPropertyChanged("IsCrowSettings");
            OnPropertyChanged("IsPirSensorType");
            OnPropertyChanged("IsMagnetSensorType");
            OnPropertyChanged("IsSmokeSensorType");
            OnPropertyChanged("IsGlassSensorType");

            // Sensor type flags and every CROW field are re-raised because _index may now point at
            // a different zone's settings word.
            OnCrowPropertyChanged();
            OnPropertyChanged("IsExternalCrowVisibility");
            // Update rebuilds the zones again, recomputes _enable and refreshes all bindings.
            Update();
        }

        /// <summary>
        /// Raw ListView selection, which may be -1; the clamped copy used for array access is
        /// _index.
        /// </summary>
        private int _selectedIndex;

        /// <summary>
        /// Индекс выбранного в ListView элемента
        /// </summary>
        public int ListSelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                // Setting the selection retargets every CROW sensor property to the new zone, so
                // each one is re-raised before the bindings are refreshed.
                _selectedIndex = value;
                // -1 (no selection) is mapped to 0 so that Zones[_index] and
                // crowWrlsSensors[_index] stay in range.
                _index = value == -1 ? 0 : value;
                OnPropertyChanged("SensorType");
                OnPropertyChanged("IsChangedSensorType");
                OnPropertyChanged("IsCrowSettings");
                OnPropertyChanged("IsPirSensorType");
                OnPropertyChanged("IsMagnetSensorType");
                OnPropertyChanged("IsSmokeSensorType");
                OnPropertyChanged("IsGlassSensorType");

                OnCrowPropertyChanged();
                OnPropertyChanged("IsExternalCrowVisibility");
                UpdateBinding(this);
            }
        }

        /// <summary>
        /// Current zone item for the ListView; it is assigned directly (without a notification) by
        /// Update and the terminal-change handler, which raise lstSelectedItem themselves.
        /// </summary>
        private WirelesZoneViewModel _lstSelectedItem;
        /// <summary>
        /// Вью модель типа зоны
        /// </summary>
        public WirelesZoneViewModel lstSelectedItem
        {
            get
            {
                return _lstSelectedItem;
            }
            set
            {
                _lstSelectedItem = value;
            }
        }

        /// <summary>
        /// Raises every value and IsChanged flag of all four sensor kinds, since all of them are
        /// views of the same settings word and any of them may change when the type or the zone
        /// changes.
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


        /// <summary>
        /// Settings words written by the SensorType setter when a sensor's type is changed, so
        /// fields of the previous type do not carry over.
        /// </summary>
        const uint PirSetDefault = 0x2010;
        const uint MagnetSetDefault = 0x2004;
        const uint SmokeSetDefault = 0x2004;
        const uint GlassSetDefault = 0x20A5;

        /// <summary>
        /// Indexed by sensor type byte 0–3, and filled in the constructor.
        /// </summary>
        private readonly uint[] _sensorSetDefault = new uint[4];

        /// <summary>
        /// Список типов датчиков
        /// </summary>
        public List<string> WrlsSensorTypeList { get; set; }

        /// <summary>
        /// Backing map for WrlsSensorTypes, built in the constructor; SensorType and
        /// OriginalSensorType look types up in it.
        /// </summary>
        private Dictionary<byte, string> _wrlsSensorType;

        /// <summary>
        /// Типы беспроводных датчиков
        /// </summary>
        public Dictionary<byte, string> WrlsSensorTypes
        {
            get
            {
                return _wrlsSensorType;
            }
            set
            {
                _wrlsSensorType = value;
            }
        }

        /// <summary>
        /// Zone and sensor slot that every CROW property reads; kept at 0 or above by
        /// ListSelectedIndex and the terminal-change handler.
        /// </summary>
        private int _index = 0;
        /// <summary>
        /// Radio-button pair for internal versus external CROW settings; both getters derive their
        /// value from crowWrlsSensorsExtSettingsEnable (0 internal, 1 external).
        /// </summary>
        private bool _btnInCrow;
        private bool _btnOutCrow;

        /// <summary>
        /// Внутренний крау
        /// </summary>
        public bool BtnInCrow
        {
            get
            {
                // The getter re-reads the configuration flag on every call and raises
                // IsExternalCrowVisibility each time it is read.
                _btnInCrow = (ConfigProxy.Configuration.crowWirelessSensorsExtSettingsEnable == 0);
                OnPropertyChanged("IsExternalCrowVisibility");
                return _btnInCrow;
            }
            set
            {
                _btnInCrow = value;

                // Only a true value changes the configuration: it clears the other button and
                // stores 0. Setting false leaves the flag as it is.
                if (_btnInCrow)
                {
                    // BtnOutCrow = false does not call back into this setter, because its setter
                    // acts only on true.
                    BtnOutCrow = false;
                    ConfigProxy.Configuration.crowWirelessSensorsExtSettingsEnable  = 0;
                    OnPropertyChanged("IsCrowSettings");
                }
            }
        }

        /// <summary>
        /// Внешний крау
        /// </summary>
        public bool BtnOutCrow
        {
            get
            {
                // True only when the flag is exactly 1, so a flag value of 2 would leave both
                // buttons unchecked.
                _btnOutCrow = (ConfigProxy.Configuration.crowWirelessSensorsExtSettingsEnable == 1);
                OnPropertyChanged("IsExternalCrowVisibility");
                return _btnOutCrow;
            }
            set
            {
                _btnOutCrow = value;

                // Selecting external CROW stores 1 and re-raises IsCrowSettings, which depends on
                // this flag.
                if (_btnOutCrow)
                {
                    BtnInCrow = false;
                    ConfigProxy.Configuration.crowWirelessSensorsExtSettingsEnable = 1;
                    OnPropertyChanged("IsCrowSettings");
                }
            }
        }

        /// <summary>
        /// Возвращает True если выбран пункт "Внешний CROW" и выбранный приемник имеет тип приемника работающего с КРОУ
        /// В настройах устройства КРОУ, для зон всех типов кроме отключенной и 24.
        /// В настройках КРОУ для Pir датчика, Magnet датчика, Smoke и Heat датчиков, датчика разбития стекла.
        /// </summary>
        public bool IsCrowSettings
        {
            // Combines the external-CROW flag, the receiver type, and the type of the zone at
            // _index.
            get
            {
                var config = ConfigProxy.Configuration;
                var isCrow = config.crowWirelessSensorsExtSettingsEnable == 1; // Радиоканал -> Крау -> Внешний крау
                var isRs232 = config.Radio.WirelessZonesRecieverType == (byte)WirelesRecieverTypeEnum.Crow; // Тип приемника
                // A zone of type Keychain makes this false and so disables the CROW settings, just
                // as Unused and Repeater zones do.
                var zone24 = config.Zones[_index].ZoneType != (byte)ZoneType.Keychain;
                var notUnused = config.Zones[_index].ZoneType != (byte)ZoneType.Unused;
                var notRepeater = config.Zones[_index].ZoneType != (byte)ZoneType.Repeater;

                // All five conditions must hold. For example, with a Crow receiver and external
                // CROW selected, a zone of type Repeater still returns false.
                return notUnused && zone24 && isRs232 && notRepeater && isCrow;
            }
        }

        /// <summary>
        /// Ширина элементов настроек КРОУ: "96" если они доступны, иначе "0"
        /// </summary>
        public string IsExternalCrowVisibility
        {
            get
            {
                // Returned as a string width for the settings elements: "96" shows them and "0"
                // collapses them.
                return IsCrowSettings ? "96" : "0";
            }
        }

        /// <summary>
        /// Тип датчика
        /// </summary>
        public string SensorType
        {
            // Maps the type byte of the selected sensor through WrlsSensorTypes; a byte outside
            // 0–3 gives null.
            get
            {
                string type = string.Empty;
                
                if (ConfigProxy != null)
                {
                    var bit = ConfigProxy.Configuration.crowWrlsSensors[_index].type;
                    WrlsSensorTypes.TryGetValue(bit, out type);
                }
                
                return type;
            }
            set
            {
                // The chosen display name is mapped back to its type byte, which also indexes the
                // default settings table.
                var bit = WrlsSensorTypes.FindKeyByValue(value);

                if (ConfigProxy != null)
                {
                    // The settings word is replaced with that type's default before the type byte
                    // is stored. For example, choosing "Magnet" stores MagnetSetDefault and then
                    // type 1, and the old PIR bits are discarded.
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = _sensorSetDefault[bit];
                    ConfigProxy.Configuration.crowWrlsSensors[_index].type = bit;

                    // Raised inside the null check so the bound fields re-read the new defaults;
                    // the type flags below are raised in every case.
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
        /// Исходный тип датчика
        /// </summary>
        public string OriginalSensorType
        {
            // Same lookup as SensorType, but on the original configuration; it stays empty when
            // there is none.
            get
            {
                string type = string.Empty;

                if (ConfigProxyOrig != null)
                {
                    var bit = ConfigProxyOrig.Configuration.crowWrlsSensors[_index].type;
                    _wrlsSensorType.TryGetValue(bit, out type);
                }
                return type;
            }
        }

        /// <summary>
        /// Был ли изменен тип датчика
        /// </summary>
        public bool IsChangedSensorType
        {
            get 
            { 
                // Compares display names, so two type bytes that map to the same name count as
                // unchanged.
                return !SensorType.Equals(OriginalSensorType);
            }
        }

        /// <summary>
        /// Является ли PIR
        /// </summary>
        public bool IsPirSensorType 
        {
            // The four Is*SensorType flags test the raw type byte of the selected sensor (0–3) and
            // decide which group of settings the view shows.
            get { return ConfigProxy.Configuration.crowWrlsSensors[_index].type == 0; }
        }

        /// <summary>
        /// Является ли MAGNET
        /// </summary>
        public bool IsMagnetSensorType 
        {
            get { return ConfigProxy.Configuration.crowWrlsSensors[_index].type == 1; }
        }

        /// <summary>
        /// Является ли SMOKE
        /// </summary>
        public bool IsSmokeSensorType 
        {
            get { return ConfigProxy.Configuration.crowWrlsSensors[_index].type == 2; }
        }


        /// <summary>
        /// Является ли GLASS
        /// </summary>
        public bool IsGlassSensorType 
        {
            get { return ConfigProxy.Configuration.crowWrlsSensors[_index].type == 3; }
        }


        /// <summary>
        /// Список режимов пульса
        /// </summary>
        public List<string> PirPulseList { get; set; }

        /// <summary>
        /// Backing map for PirPulseTypes, keyed by the value of bits 4–5.
        /// </summary>
        private Dictionary<uint, string> _pirPulseType;

        /// <summary>
        /// Режимы пульса
        /// </summary>
        public Dictionary<uint, string> PirPulseTypes
        {
            get
            {
                return _pirPulseType;
            }
            set
            {
                _pirPulseType = value;
            }
        }

        /// <summary>
        /// Пульс
        /// </summary>
        public string PirPulse
        {
            get
            {
                string type = string.Empty;
                
                if (ConfigProxy != null)
                {
                    // Extracts bits 4–5. For example, settings 0x35 gives (0x35 & 0x30) >> 4 = 3,
                    // which is the instant mode.
                    var bit = (ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0x30) >> 4;
                    PirPulseTypes.TryGetValue(bit, out type);
                }
                return type;
            }
            set
            {
                var bit = PirPulseTypes.FindKeyByValue(value);

                if (ConfigProxy != null)
                {
                    // Clears bits 4–5 and inserts the new key. For example, 0x35 with key 1
                    // becomes 0x05 | 0x10 = 0x15. The mixed uint and int operands widen the
                    // result, so it is cast back to uint.
                    var temp = ConfigProxy.Configuration.crowWrlsSensors[_index].settings & ~0x30 | (bit << 4);
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = (uint)temp;
                }

                OnPropertyChanged("IsChangedPirPulse");
            }
        }

        /// <summary>
        /// Исходный пульс
        /// </summary>
        public string OriginalPirPulse
        {
            get
            {
                string type = string.Empty;

                if (ConfigProxyOrig != null)
                {
                    // Reads the same bits 4–5 from the original configuration, so it stays
                    // comparable with PirPulse.
                    var bit = (ConfigProxyOrig.Configuration.crowWrlsSensors[_index]
                                              .settings & 0x30) >> 4;
                    _pirPulseType.TryGetValue(bit, out type);
                }
                return type;
            }
        }


        /// <summary>
        /// Менялся ли пульс
        /// </summary>
        public bool IsChangedPirPulse
        {
            get
            {
                // Uses the instance Equals on the current display string, which is null when the
                // stored field has no label.
                return !PirPulse.Equals(OriginalPirPulse);
            }
        }

        /// <summary>
        /// Список режимов чувствительности
        /// </summary>
        public List<string> PirGainList { get; set; }

        private Dictionary<uint, string> _pirGainType;

        /// <summary>
        /// Режимы чувствительности
        /// </summary>
        public Dictionary<uint, string> PirGainTypes
        {
            get
            {
                return _pirGainType;
            }
            set
            {
                _pirGainType = value;
            }
        }

        /// <summary>
        /// Чувствительность
        /// </summary>
        public string PirGain
        {
            get
            {
                string type = string.Empty;

                if (ConfigProxy != null)
                {
                    // Gain is bits 0–2. For example, settings 0x2B gives 0x2B & 7 = 3, which is
                    // the fourth level.
                    var bit = ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 7;
                    PirGainTypes.TryGetValue(bit, out type);
                }
                return type;
            }
            set
            {
                var bit = PirGainTypes.FindKeyByValue(value);

                if (ConfigProxy != null)
                {
                    // Clears bits 0–2 and inserts the new key; bit 3 (pet immunity) and the higher
                    // fields are kept.
                    var temp = ConfigProxy.Configuration
                                          .crowWrlsSensors[_index].settings & ~7 | bit;
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = (uint)temp;
                }

                OnPropertyChanged("IsChangedPirGain");
            }
        }

        /// <summary>
        /// Исходная чувствительность
        /// </summary>
        public string OriginalPirGain
        {
            get
            {
                string type = string.Empty;

                if (ConfigProxyOrig != null)
                {
                    var bit = ConfigProxyOrig.Configuration
                                             .crowWrlsSensors[_index].settings & 7;
                    _pirGainType.TryGetValue(bit, out type);
                }
                return type;
            }
        }

        /// <summary>
        /// Менялась ли чувствительность
        /// </summary>
        public bool IsChangedPirGain
        {
            get 
            { 
                // The static string.Equals accepts null on both sides, so an unlabelled gain value
                // (5–7) compares without throwing.
                return !string.Equals(PirGain, OriginalPirGain);
            }
        }

        /// <summary>
        /// Иммунитет к мелким животным
        /// </summary>
        public bool PirPetImmune
        {
            get
            {
                // Pet immunity is bit 3 of the settings word, the bit just above the gain field.
                return (ConfigProxy.Configuration.crowWrlsSensors[_index].settings & (1 << 3)) != 0;
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings |= 1 << 3;
                else
                {
                    // Masks out bit 3 only; the & uint.MaxValue keeps the operand a uint.
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings &= ~(1u << 3) & uint.MaxValue;
                }

                OnPropertyChanged("IsChangedPirPetImmune");
            }
        }

        /// <summary>
        /// Исходный иммунитет  мелким животным
        /// </summary>
        public bool OriginalPirPetImmune
        {
            get
            {
                // Reads the original configuration without a null check, unlike the string-valued
                // Original* properties.
                return (ConfigProxyOrig.Configuration
                          .crowWrlsSensors[_index].settings & (1 << 3)) != 0;
            }
        }

        /// <summary>
        /// Менялся ли иммунитет
        /// </summary>
        public bool IsChangedPirPetImmune
        {
            get 
            { 
                return !PirPetImmune.Equals(OriginalPirPetImmune);
            }
        }

        /// <summary>
        /// Список логики датчика
        /// </summary>
        public List<string> MagnetLogicList { get; set; }

        private Dictionary<uint, string> _magnetLogicType;

        /// <summary>
        /// Логика датчика
        /// </summary>
        public Dictionary<uint, string> MagnetLogicTypes
        {
            get
            {
                return _magnetLogicType;
            }
            set
            {
                _magnetLogicType = value;
            }
        }

        /// <summary>
        /// Логика
        /// </summary>
        public string MagnetLogic
        {
            get
            {
                string type = string.Empty;

                if (ConfigProxy != null)
                {
                    // Magnet logic is bit 0. Glass logic reads the same bit, and which meaning
                    // applies depends on the sensor type byte.
                    var bit = ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 1;
                    MagnetLogicTypes.TryGetValue(bit, out type);
                }
                return type;
            }
            set
            {
                var bit = MagnetLogicTypes.FindKeyByValue(value);

                if (ConfigProxy != null)
                {
                    // Replaces bit 0 with the chosen key (0 OR, 1 AND) and keeps every other bit.
                    var temp = ConfigProxy.Configuration
                                          .crowWrlsSensors[_index].settings & ~1 | bit;
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = (uint)temp;
                }

                OnPropertyChanged("IsChangedMagnetLogic");
            }
        }

        /// <summary>
        /// Исходная логика
        /// </summary>
        public string OriginalMagnetLogic
        {
            get
            {
                string type = string.Empty;

                if (ConfigProxyOrig != null)
                {
                    var bit = ConfigProxyOrig.Configuration
                                             .crowWrlsSensors[_index].settings & 1;
                    _magnetLogicType.TryGetValue(bit, out type);
                }
                return type;
            }
        }

        /// <summary>
        /// Менялась ли логика
        /// </summary>
        public bool IsChangedMagnetLogic
        {
            get
            {
                return !MagnetLogic.Equals(OriginalMagnetLogic);
            }
        }

        /// <summary>
        /// Внутренний контакт
        /// </summary>
        public bool MagnetInternal
        {
            get
            {
                // Reading either contact raises IsEnableMagnetLogic, whose value depends on both
                // contact bits.
                OnPropertyChanged("IsEnableMagnetLogic");
                // Internal contact is bit 2, the same bit SmokeCheck uses for smoke sensors.
                return (ConfigProxy.Configuration.crowWrlsSensors[_index].settings & (1 << 2)) != 0;
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings |= 1 << 2;
                else
                {
                    // Clears only bit 2; the external contact (bit 1) and the logic (bit 0) are
                    // kept.
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings &= ~(1u << 2) & uint.MaxValue;
                }

                OnPropertyChanged("IsChangedMagnetInternal");
            }
        }

        /// <summary>
        /// Исходный внутренний контакт
        /// </summary>
        public bool OriginalMagnetInternal
        {
            get
            {
                return (ConfigProxyOrig.Configuration
                          .crowWrlsSensors[_index].settings & (1 << 2)) != 0;
            }
        }

        /// <summary>
        /// Менялся ли внутренний контакт
        /// </summary>
        public bool IsChangedMagnetInternal
        {
            get 
            { 
                return !MagnetInternal.Equals(OriginalMagnetInternal);
            }
        }

        /// <summary>
        /// Внешний контакт
        /// </summary>
        public bool MagnetExternal
        {
            get 
            { 
                OnPropertyChanged("IsEnableMagnetLogic");
                // External contact is bit 1, the same bit HeatCheck uses for heat detection.
                return (ConfigProxy.Configuration
                          .crowWrlsSensors[_index].settings & (1 << 1)) != 0; 
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings |= 1 << 1;
                else
                {
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings &= ~(1u << 1) & uint.MaxValue;
                }

                OnPropertyChanged("IsChangedMagnetExternal");
            }
        }

        /// <summary>
        /// Исходный внешний контакт
        /// </summary>
        public bool OriginalMagnetExternal
        {
            get
            {
                return (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & (1 << 1)) != 0;
            }
        }

        /// <summary>
        /// Менялся ли внешний контакт
        /// </summary>
        public bool IsChangedMagnetExternal
        {
            get 
            { 
                return !MagnetExternal.Equals(OriginalMagnetExternal);
            }
        }

        /// <summary>
        /// Активны ли ли LogicList, MagnetInternal, MagnetExternal
        /// </summary>
        public bool IsEnableMagnetLogic
        {
            get 
            {
                // True only when bits 1 and 2 are both set (mask 6). For example, settings 0x04
                // gives false and 0x06 gives true, so the logic choice is enabled only with both
                // contacts on.
                if ((ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 6) == 6)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Дым
        /// </summary>
        public bool SmokeCheck
        {
            get
            {
                // Smoke check is bit 2 and heat check is bit 1, read from the same word that holds
                // the magnet contacts for magnet sensors.
                return (ConfigProxy.Configuration.crowWrlsSensors[_index].settings & (1 << 2)) != 0;
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings |= 1 << 2;
                else
                {
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings &= ~(1u << 2) & uint.MaxValue;
                }

                OnPropertyChanged("IsChangedSmokeCheck");
            }
        }

        /// <summary>
        /// Исходный дым
        /// </summary>
        public bool OriginalSmokeCheck
        {
            get
            {
                return (ConfigProxyOrig.Configuration
                          .crowWrlsSensors[_index].settings & (1 << 2)) != 0;
            }
        }

        /// <summary>
        /// Менялось ли дым
        /// </summary>
        public bool IsChangedSmokeCheck
        {
            get 
            { 
                return !SmokeCheck.Equals(OriginalSmokeCheck);
            }
        }

        /// <summary>
        /// Тепло
        /// </summary>
        public bool HeatCheck
        {
            get
            {
                return (ConfigProxy.Configuration.crowWrlsSensors[_index].settings & (1 << 1)) != 0;
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings |= 1 << 1;
                else
                {
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings &= ~(1u << 1) & uint.MaxValue;
                }

                OnPropertyChanged("IsChangedHeatCheck");
            }
        }

        /// <summary>
        /// Исходное тепло
        /// </summary>
        public bool OriginalHeatCheck
        {
            get
            {
                return (ConfigProxyOrig.Configuration.crowWrlsSensors[_index].settings & (1 << 1)) != 0;
            }
        }

        /// <summary>
        /// Менялось ли тепло
        /// </summary>
        public bool IsChangedHeatCheck
        {
            get 
            { 
                return !HeatCheck.Equals(OriginalHeatCheck);
            }
        }

        /// <summary>
        /// Список Вибростойкости
        /// </summary>
        public List<string> GlassVibrationList { get; set; }

        private Dictionary<uint, string> _glassVibrationType;

        /// <summary>
        /// Вибростойкость
        /// </summary>
        public Dictionary<uint, string> GlassVibrationTypes
        {
            get
            {
                return _glassVibrationType;
            }
            set
            {
                _glassVibrationType = value;
            }
        }

        /// <summary>
        /// Вибростойкость
        /// </summary>
        public string GlassVibration
        {
            get
            {
                string type = string.Empty;

                if (ConfigProxy != null)
                {
                    // Vibration is bits 7–8. For example, settings 0x100 gives (0x100 & 0x180) >>
                    // 7 = 2.
                    var bit = (ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0x180) >> 7;
                    GlassVibrationTypes.TryGetValue(bit, out type);
                }
                return type;
            }
            set
            {
                var bit = GlassVibrationTypes.FindKeyByValue(value);

                if (ConfigProxy != null)
                {
                    // Clears bits 7–8 and inserts the key shifted left by 7; keys run 0–3, so the
                    // result stays within those two bits.
                    var temp = ConfigProxy.Configuration.crowWrlsSensors[_index]
                                          .settings & ~0x180 | (bit << 7);
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = (uint)temp;
                }

                OnPropertyChanged("IsChangedGlassVibration");
            }
        }

        /// <summary>
        /// Исходная вибростойкость
        /// </summary>
        public string OriginalGlassVibration
        {
            get
            {
                string type = string.Empty;

                if (ConfigProxyOrig != null)
                {
                    var bit = (ConfigProxyOrig.Configuration
                                              .crowWrlsSensors[_index].settings & 0x180) >> 7;
                    _glassVibrationType.TryGetValue(bit, out type);
                }
                return type;
            }
        }

        /// <summary>
        /// Менялась ли вибростойкость
        /// </summary>
        public bool IsChangedGlassVibration
        {
            get
            {
                return !GlassVibration.Equals(OriginalGlassVibration);
            }
        }

        /// <summary>
        /// Список Падения
        /// </summary>
        public List<string> GlassFallList { get; set; }

        private Dictionary<uint, string> _glassFallType;

        /// <summary>
        /// Падение
        /// </summary>
        public Dictionary<uint, string> GlassFallTypes
        {
            get
            {
                return _glassFallType;
            }
            set
            {
                _glassFallType = value;
            }
        }

        /// <summary>
        /// Падение
        /// </summary>
        public string GlassFall
        {
            get
            {
                string type = string.Empty;

                if (ConfigProxy != null)
                {
                    // Fall is bits 5–6. For example, settings 0x60 gives 3, the high level.
                    var bit = (ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0x60) >> 5;
                    GlassFallTypes.TryGetValue(bit, out type);
                }
                return type;
            }
            set
            {
                var bit = GlassFallTypes.FindKeyByValue(value);

                if (ConfigProxy != null)
                {
                    // Clears bits 5–6 and inserts the new key shifted left by 5.
                    var temp = ConfigProxy.Configuration
                                          .crowWrlsSensors[_index].settings & ~0x60 | (bit << 5);
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = (uint)temp;
                }

                OnPropertyChanged("IsChangedGlassFall");
            }
        }

        /// <summary>
        /// Исходное падение
        /// </summary>
        public string OriginalGlassFall
        {
            get
            {
                string type = string.Empty;

                if (ConfigProxyOrig != null)
                {
                    var bit = (ConfigProxyOrig.Configuration
                                              .crowWrlsSensors[_index].settings & 0x60) >> 5;
                    _glassFallType.TryGetValue(bit, out type);
                }
                return type;
            }
        }

        /// <summary>
        /// Менялась ли падение
        /// </summary>
        public bool IsChangedGlassFall
        {
            get
            {
                return !GlassFall.Equals(OriginalGlassFall);
            }
        }

        /// <summary>
        /// Список Бить
        /// </summary>
        public List<string> GlassBreakList { get; set; }

        private Dictionary<uint, string> _glassBreakType;

        /// <summary>
        /// Бить
        /// </summary>
        public Dictionary<uint, string> GlassBreakTypes
        {
            get
            {
                return _glassBreakType;
            }
            set
            {
                _glassBreakType = value;
            }
        }

        /// <summary>
        /// Бить
        /// </summary>
        public string GlassBreak
        {
            get
            {
                string type = string.Empty;

                if (ConfigProxy != null)
                {
                    // Break is bits 1–2. For example, settings 0x04 gives (0x04 & 0x6) >> 1 = 2.
                    var bit = (ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 0x6) >> 1;
                    GlassBreakTypes.TryGetValue(bit, out type);
                }
                return type;
                
            }
            set
            {
                var bit = GlassBreakTypes.FindKeyByValue(value);

                if (ConfigProxy != null)
                {
                    // Clears bits 1–2 and inserts the new key shifted left by 1; bit 0 (glass
                    // logic) is untouched.
                    var temp = ConfigProxy.Configuration
                                          .crowWrlsSensors[_index].settings & ~0x6 | (bit << 1);
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = (uint)temp;
                }

                OnPropertyChanged("IsChangedGlassBreak");
            }
        }

        /// <summary>
        /// Исходное бить
        /// </summary>
        public string OriginalGlassBreak
        {
            get
            {
                string type = string.Empty;

                if (ConfigProxyOrig != null)
                {
                    var bit = (ConfigProxyOrig.Configuration
                                              .crowWrlsSensors[_index].settings & 0x6) >> 1;
                    _glassBreakType.TryGetValue(bit, out type);

                }
                return type;
            }
        }

        /// <summary>
        /// Менялась ли бить
        /// </summary>
        public bool IsChangedGlassBreak
        {
            get 
            { 
                return !GlassBreak.Equals(OriginalGlassBreak);
            }
        }

        /// <summary>
        /// Список Логики
        /// </summary>
        public List<string> GlassLogicList { get; set; }

        private Dictionary<uint, string> _glassLogicType;

        /// <summary>
        /// Логика
        /// </summary>
        public Dictionary<uint, string> GlassLogicTypes
        {
            get
            {
                return _glassLogicType;
            }
            set
            {
                _glassLogicType = value;
            }
        }

        /// <summary>
        /// Логика
        /// </summary>
        public string GlassLogic
        {
            get
            {
                string type = string.Empty;

                if (ConfigProxy != null)
                {
                    // Glass logic shares bit 0 with magnet logic; the same word is read according
                    // to the sensor's type.
                    var bit = ConfigProxy.Configuration.crowWrlsSensors[_index].settings & 1;
                    GlassLogicTypes.TryGetValue(bit, out type);
                }
                return type;
            }
            set
            {
                var bit = GlassLogicTypes.FindKeyByValue(value);

                if (ConfigProxy != null)
                {
                    var temp = ConfigProxy.Configuration
                                          .crowWrlsSensors[_index].settings & ~1 | bit;
                    ConfigProxy.Configuration.crowWrlsSensors[_index].settings = (uint)temp;
                }

                OnPropertyChanged("IsChangedGlassLogic");
            }
        }

        /// <summary>
        /// Исходная Логика
        /// </summary>
        public string OriginalGlassLogic
        {
            get
            {
                string type = string.Empty;

                if (ConfigProxyOrig != null)
                {
                    var bit = ConfigProxyOrig.Configuration
                                             .crowWrlsSensors[_index].settings & 1;
                    _glassLogicType.TryGetValue(bit, out type);

                }
                return type;
            }
        }

        /// <summary>
        /// Менялась ли логика
        /// </summary>
        public bool IsChangedGlassLogic
        {
            get 
            { 
                return !GlassLogic.Equals(OriginalGlassLogic);
            }
        }

        [Browsable(false)] 
        private Lun19ConfigurationProxy ConfigProxy
        {
            // Null when the model is not a Lun19 proxy; several getters check for this, but others
            // dereference it directly.
            get { return _model as Lun19ConfigurationProxy; }
        }
        [Browsable(false)]
        private Lun19ConfigurationProxy ConfigProxyOrig
        {
            // Configuration that every Original* property reads and that every IsChanged* flag
            // compares against.
            get { return _model.GetOriginalLunConfigurationProxy() as Lun19ConfigurationProxy; }
        }

        /// <summary>
        /// При обновлении перезаполняет вкладки зон
        /// </summary>
        public override void Update()
        {
            // Recreates the zone view models, then selects the first one; the loop exits after its
            // first pass.
            AddZones();
            foreach (var zone in Zones)
            {
                _lstSelectedItem = (WirelesZoneViewModel)zone;
                OnPropertyChanged("lstSelectedItem");
                break;
            }
            // Recomputes _enable from the zones before the bindings are refreshed, so the status
            // icon reflects the current zone types.
            GetWirelessZoneEnable();
            UpdateBinding(this);
            base.Update();
        }


        private void ResetTerminalZones()
        {
            // Writes 0xff into the terminal zone number and the WlsConfig of all 32 entries; it
            // requires WLSSensorConfig to already hold an array of at least 32 entries.
            for (int i = 0; i < 32; i++)
            {
                ConfigProxy.Configuration.WLSSensorConfig[i].TerminalZoneNumber = 0xff;
                ConfigProxy.Configuration.WLSSensorConfig[i].WlsConfig = 0xff;
            }
        }

        /// <summary>
        /// Перезаполняет вкладки зон
        /// </summary>
        private void AddZones()
        {
            // Clears first, so each call produces exactly 30 new zone view models (zones 1–30)
            // through the overridable CreateZone.
            _zones.Clear();

            for (var i = 0; i < 30; i++)
            {
                _zones.Add(CreateZone(i));
            }
        }


        /// <summary>
        /// Свойство тип приемника
        /// </summary>
        public string Type
        {
            get {
                // Display name of the current receiver type, or "Rielta" when the stored byte has
                // no entry in WrlsTypeDictionary.
                return GetWrlsReceiverType();
            }
            set
            {
                // The old name is captured before the configuration changes, so the radio-ID rule
                // below can compare the old and new names.
                var oldType = GetWrlsReceiverType();
                var newType = WrlsTypeDictionary.FindKeyByValue(value);

                // Runs before the new type is stored; every receiver type except R433M_Jablotron
                // turns RC60 zones into Unused.
                ResetWrlsZoneTypeToUnused(newType);
                MinSensorLossToutRulesDictionary.TryGetValue(newType, out _MinSensorLossTout);
                // Resets the loss timeout to the new type's minimum (0 for types without a rule),
                // through the property so that IsChangedSensorLossTout is raised.
                SensorLossTout = (ushort)_MinSensorLossTout;

                // From here on, every getter that reads the receiver type sees the new value.
                ConfigProxy.Configuration.Radio.WirelessZonesRecieverType = (byte)newType;


                // Radio IDs are cleared unless both names are in SameWrlsReceivertype. For
                // example, switching from Crow to ViSonic clears all 30 IDs.
                if (!SameWrlsReceivertype.Contains(oldType) || !SameWrlsReceivertype.Contains(value))
                    ResetWrlsSensorID();

                // Zone view models are rebuilt after the new type is stored, so they are created
                // against it.
                AddZones();

                // Terminal zone assignments are kept only when switching to Ajax; every other type
                // resets all 32 entries to 0xff.
                if (newType != WirelesRecieverTypeEnum.Ajax)
                    ResetTerminalZones();
                
                // For every receiver type other than Crow, RieltaRk, RieltaRkAxsem and
                // ProtectionAndSecurity, all siren IDs are set to uint.MaxValue and both siren
                // masks to 0xffff.
                if (newType != WirelesRecieverTypeEnum.Crow &&
                    newType != WirelesRecieverTypeEnum.RieltaRk &&
                    newType != WirelesRecieverTypeEnum.RieltaRkAxsem &&
                    newType != WirelesRecieverTypeEnum.ProtectionAndSecurity)
                {
                    if (ConfigProxy != null)
                    {
                        for (int i = 0; i < Lun19Consts.MaxWirelessSirens; i++)
                        {
                            ConfigProxy.Configuration.WirelessSirens.wid[i] = uint.MaxValue;
                        }

                        ConfigProxy.Configuration.WirelessSirens.enabledMask = 0xffff;
                        ConfigProxy.Configuration.WirelessSirens.armAckEnabled = 0xffff;
                    }
                }

                OnPropertyChanged("IsChangedType");
                // MinSensorLossTout is raised again here, after the new type is stored; the
                // earlier raise in the SensorLossTout setter happened while the old type was still
                // in the configuration.
                OnPropertyChanged("MinSensorLossTout");
                OnPropertyChanged("ShowAjaxColumns");

                RaiseUpdated();
            }
        }

        /// <summary>
        /// Исходный тип приемника
        /// </summary>
        public string OriginalType
        {
            get
            {
                string type = string.Empty;

                // Mirrors GetWrlsReceiverType on the original configuration: unmapped gives
                // "Rielta", and a missing original proxy gives an empty string.
                if (ConfigProxyOrig != null &&  
                        !WrlsTypeDictionary.TryGetValue(
                            (WirelesRecieverTypeEnum) ConfigProxyOrig.Configuration.Radio.WirelessZonesRecieverType, out type))
                {
                    return "Rielta";
                }
                    return type;
            }
        }

        /// <summary>
        /// Менялся ли тип приемника
        /// </summary>
        public Boolean IsChangedType
        {
            get 
            { 
                // Compares names, so two unmapped type bytes both read as "Rielta" and count as
                // unchanged.
                return !Type.Equals(OriginalType);
            }
        }

        /// <summary>
        /// Сброс RadioId сенсоров
        /// </summary>
        private void ResetWrlsSensorID()
        {
            for (var i = 0; i < 30; i++)
            {
                // Clears each zone's radio ID through the RadioId property of a temporary zone
                // view model for zones 1–30.
                new WirelesZoneViewModel(ConfigProxy, i + 1).RadioId = String.Empty;
            }

        }

        public bool IsCrowReciver
        {
            // IsCrowReciver and its negation are raised from GetWrlsReceiverType, so they refresh
            // whenever Type is read for a mapped receiver.
            get { return ConfigProxy.Configuration.Radio.WirelessZonesRecieverType == (byte)WirelesRecieverTypeEnum.Crow; }
        }

        public bool IsNotCrowReciver
        {
            get { return !IsCrowReciver; }
        }

        private string GetWrlsReceiverType()
        {            
            var type = string.Empty;

            // An unmapped type returns "Rielta" early, skipping the two notifications below; a
            // null proxy returns an empty string after raising them.
            if (ConfigProxy != null && 
                    !WrlsTypeDictionary.TryGetValue((WirelesRecieverTypeEnum) ConfigProxy.Configuration.Radio.WirelessZonesRecieverType,
                        out type))
            {
                return "Rielta";
            }
            
            OnPropertyChanged("IsCrowReciver");
            OnPropertyChanged("IsNotCrowReciver");

            return type;
        }

        /// <summary>
        /// Сбрасывает типы зон на только те которые можно выставлять при текущем типе приемника
        /// </summary>
        /// <param name="type">Выбранный тип извещателя</param>
        private void ResetWrlsZoneTypeToUnused(WirelesRecieverTypeEnum type)
        {
            // RC60 zones are kept only for the Jablotron receiver; for any other type, RC60 zones
            // among zones 0–29 become Unused.
            if (type != WirelesRecieverTypeEnum.R433M_Jablotron)
            {
                for (var i = 0; i < 30; i++)
                {
                    if (ConfigProxy.Configuration.Zones[i].ZoneType == (byte)ZoneType.RC60)
                        ConfigProxy.Configuration.Zones[i].ZoneType = (byte)ZoneType.Unused;
                }
            }

        }


        /// <summary>
        /// Signal-loss timeout stored in Radio.SensorLostTout; the setter also raises
        /// MinSensorLossTout so a view comparing the two re-reads both.
        /// </summary>
        public ushort SensorLossTout
        {
            get
            {
                return ConfigProxy.Configuration.Radio.SensorLostTout;
            }
            set
            {
                ConfigProxy.Configuration.Radio.SensorLostTout = value;
                OnPropertyChanged("IsChangedSensorLossTout");
                OnPropertyChanged("MinSensorLossTout");
            }
        }


        /// <summary>
        /// Auto-restore timeout is a single byte in the radio section, so values range from 0 to
        /// 255.
        /// </summary>
        public byte SensorAutoRestoreTout
        {
            get
            {
                return ConfigProxy.Configuration.Radio.SensorAutoRestoreTout;
            }
            set
            {
                ConfigProxy.Configuration.Radio.SensorAutoRestoreTout = value;
                OnPropertyChanged("IsChangedSensorAutoRestoreTout");
            }
        }

        /// <summary>
        /// IsChangedSensorLossTout and IsChangedSensorAutoRestoreTout compare the numbers directly,
        /// and their Original* getters read ConfigProxyOrig without a null check.
        /// </summary>
        public bool IsChangedSensorLossTout
        {
            get
            { 
                return  !SensorLossTout.Equals(OriginalSensorLossTout); 
            }
        }

        public ushort OriginalSensorLossTout
        {
            get
            { 
                return  ConfigProxyOrig.Configuration.Radio.SensorLostTout ;
            }
        }

        public bool IsChangedSensorAutoRestoreTout
        {
            get
            {
                return  !SensorAutoRestoreTout.Equals(OriginalSensorAutoRestoreTout); 
            }
        }

        public byte OriginalSensorAutoRestoreTout
        {
            get
            { 
                return  ConfigProxyOrig.Configuration.Radio.SensorAutoRestoreTout; 
            }
        }

        /// <summary>
        /// Ajax-specific zone columns are shown only for an Ajax receiver; the Type setter and the
        /// terminal-change handler raise this property.
        /// </summary>
        public bool ShowAjaxColumns
        {
            get
            {
                return ConfigProxy.Configuration.Radio.WirelessZonesRecieverType == (byte)WirelesRecieverTypeEnum.Ajax;
            }
        }


        public bool ShowRieltaRkiСolumn
        {
            get
            {
                var type = ConfigProxy.Configuration.Radio.WirelessZonesRecieverType;

                // True for RieltaRk, RieltaRk433, AstraRimNew, AstraRim433 and ROSTELEKOM
                // receivers, and false for every other type.
                return type == (byte)WirelesRecieverTypeEnum.RieltaRk ||
                       type == (byte)WirelesRecieverTypeEnum.RieltaRk433 || 
                       type == (byte)WirelesRecieverTypeEnum.AstraRimNew ||
                       type == (byte)WirelesRecieverTypeEnum.AstraRim433 ||
                       type == (byte)WirelesRecieverTypeEnum.ROSTELEKOM;

            }
        }
        /// <summary>
        /// Letter choices for the combobox, taken from the values of _frequencyLetter ("1" to "4").
        /// </summary>
        private List<string> _FrequencyLetterList;
        /// <summary>
        /// Список букв частот
        /// </summary>
        public List<string> FrequencyLetterList
        {
            get { return _FrequencyLetterList; }
            set { _FrequencyLetterList = value; }
        }

        public bool IfAstraRimNew
        {
            get
            {
                byte RecieverType = ConfigProxy.Configuration.Radio.WirelessZonesRecieverType;

                // True for the AstraRimNew and RIM_Sawan receiver types only.
                if (RecieverType == (byte)WirelesRecieverTypeEnum.AstraRimNew ||
                    RecieverType == (byte)WirelesRecieverTypeEnum.RIM_Sawan)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// RieltaNetwork value to letter; only keys 1–4 exist.
        /// </summary>
        private Dictionary<int, string> _frequencyLetter;

        /// <summary>
        /// Буква частоты
        /// </summary>
        public string FrequencyLetter
        {
            get
            {
                var letter = String.Empty;
                if (ConfigProxy != null)
                {
                    // The byte RieltaNetwork widens to the int key; values 0 or 5–255 leave the
                    // letter null.
                    _frequencyLetter.TryGetValue(ConfigProxy.Configuration.RieltaNetwork, out letter);
                }
                return letter;

            }
            set
            {
                // The chosen letter is mapped back to its key with KeyByValue and stored as a
                // byte, overwriting whatever network number was there.
                var temp = _frequencyLetter.KeyByValue(value);

                if (ConfigProxy != null)
                {
                    ConfigProxy.Configuration.RieltaNetwork = (byte)temp;
                }

                OnPropertyChanged("IsChangedFrequencyLetter");

            }
        }

        /// <summary>
        /// Исходная буква частоты
        /// </summary>
        public string OriginalFrequencyLetter
        {
            get
            {
                var letter = string.Empty;

                if (ConfigProxyOrig != null)
                {
                    _frequencyLetter.TryGetValue(ConfigProxyOrig.Configuration.RieltaNetwork, out letter);
                }
                return letter;

            }
        }

        /// <summary>
        /// Была ли изменена буква частоты
        /// </summary>
        public bool IsChangedFrequencyLetter
        {
            get
            {
                // The static string.Equals handles the null letter that out-of-range values
                // produce.
                return !string.Equals(FrequencyLetter, OriginalFrequencyLetter);
            }
        }


        public string RieltaNetwork
        {
            get
            {
                // Reading normalizes the stored value: 0 becomes 1 and 255 becomes 127, and both
                // are written back into the configuration. For example, a stored 255 displays as
                // "127".
                if (ConfigProxy.Configuration.RieltaNetwork == 0)
                    ConfigProxy.Configuration.RieltaNetwork = 1;
                if (ConfigProxy.Configuration.RieltaNetwork == 255)
                    ConfigProxy.Configuration.RieltaNetwork = 127;

                // After the normalization above the stored value cannot be 0, so the result is the
                // decimal text of the stored byte.
                return ConfigProxy != null ?
                    ConfigProxy.Configuration.RieltaNetwork == 0 ? "1" : ConfigProxy.Configuration.RieltaNetwork.ToString()
                    : "1";

            }
            set
            {

                // Convert.ToByte throws on text that is not a number or is outside 0–255; for
                // example, "300" raises an OverflowException.
                ConfigProxy.Configuration.RieltaNetwork = Convert.ToByte(value);
                OnPropertyChanged("IsChangedRieltaNetwork");
            }
        }

        public string OriginalRieltaNetwork
        {
            get
            {
                // Applies the same 0→1 and 255→127 normalization to the original configuration, so
                // a stored 0 on both sides compares equal as "1".
                if (ConfigProxyOrig != null && ConfigProxyOrig.Configuration.RieltaNetwork == 0)
                    ConfigProxyOrig.Configuration.RieltaNetwork = 1;
                if (ConfigProxyOrig != null && ConfigProxyOrig.Configuration.RieltaNetwork == 255)
                    ConfigProxyOrig.Configuration.RieltaNetwork = 127;

                return ConfigProxyOrig != null ?
                    ConfigProxyOrig.Configuration.RieltaNetwork == 0 ? "1" : ConfigProxyOrig.Configuration.RieltaNetwork.ToString()
                    : "1";

            }
        }

        public bool IsChangedRieltaNetwork
        {
            get
            {
                // Compares the normalized decimal strings. For example, a current 1 against an
                // original 0 reads "1" against "1" and counts as unchanged.
                return !RieltaNetwork.Equals(OriginalRieltaNetwork);
            }
        }
    }
}
