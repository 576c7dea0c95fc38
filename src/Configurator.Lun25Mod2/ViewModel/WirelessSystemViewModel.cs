/*
 * Presents the wireless receiver settings of a configuration as bindable properties: receiver
 * type, network frequency, connection-loss timeout, interference-code flag and the Lun-Air alarm,
 * energy-save and sensor-LED options. Each setting reads and writes the current configuration and
 * is compared with the original one to drive an IsChanged flag. Setting ReciverType is the central
 * path. It clears device IDs when the type changes, clears sirens, outputs and some zone types for
 * receiver types outside fixed lists, presets sensor records for two types and sets the timeout
 * from MinSensorLossToutRulesDictionary. Update recounts enabled zones, compacts their mask and
 * reloads the radio-button state; the reset helpers rely on the zone count it leaves.
 */
using NorbeRex.Lun25Mod2.Model;
using NorbeRex.SharedResources.Extensions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using NorbeRex.Lun25Mod2.Model.Enums;

namespace NorbeRex.Lun25Mod2.ViewModel
{
    public class WirelessSystemViewModel : SimBaseViewModel
    {
        private int _wrlsZoneCount;
        private int _minSensorLossTout;
        /// <summary>
        /// Minimum connection-loss timeout in minutes, keyed by receiver type byte. A type with no
        /// entry yields 0.
        /// </summary>
        private Dictionary<byte, int> _minSensorLossToutRulesDictionary;
        private Dictionary<byte, string> _wrlsRecieverType;
        private Dictionary<int, string> _frequencyLetter;

        /// <summary>
        /// Backing fields for two radio-button pairs. Update loads them from the configuration and
        /// the Active setters write them back.
        /// </summary>
        private bool _rdBtModeActive;
        private bool _rdBtSensorsModeActive;

        #region Init Data

        private Lun25m2ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun25m2ConfigurationProxy; }
        }

        private Lun25m2ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun25m2ConfigurationProxy; }
        }

        public Dictionary<byte, int> MinSensorLossToutRulesDictionary
        {
            get { return _minSensorLossToutRulesDictionary; }
            set { _minSensorLossToutRulesDictionary = value; }
        }

        public List<string> WirelesRecieverTypeList { get; set; }

        public Dictionary<byte, string> WirelesRecieverType
        {
            get { return _wrlsRecieverType; }
            set { _wrlsRecieverType = value; }
        }

        private void InitializeWirelesRecieverType()
        {
            const byte zeroKey = 0;
            const byte astraKey = 1;
            const byte rimKey = 5;
            const byte r433VisonicKey = 6;
            const byte crowKey = 7;

            // Only these eight types are offered. WirelesRecieverTypeList is built from the
            // Values, and the ReciverType setter maps a chosen name back with KeyByValue, so names
            // must stay distinct. A stored type byte outside these keys is shown as the unused
            // label.
            _wrlsRecieverType = new Dictionary<byte, string>
            {
                { zeroKey,  Languages.Language.WirelesZones_Unused},
                { 15,  "Lun-Air (Granat)"},
                { 14,  Languages.Language.ProtectionAndSecurity},
                { astraKey,  Languages.Language.WirelesReciver_ViSonic},
                { rimKey,  Languages.Language.WirelesReciver_Roiscok},
                { r433VisonicKey,  Languages.Language.WirelesReciver_R433Visonic},
                { crowKey,  Languages.Language.WirelesReciver_Crow},
                { 10,  Languages.Language.WirelesReciver_AjaxMRR101}

            };
            // Values are minutes; the ReciverType setter stores them as seconds, so type 10 gives
            // 25 minutes, written as 1500 seconds.
            _minSensorLossToutRulesDictionary = new Dictionary<byte, int>()
            {
                { 1, 70 },
                { 3, 70 },
                { 4, 10 },
                { 5, 70 },
                { 6, 70 },
                { 7, 10 },
                { 8, 45 },
                { 9, 70 },
                { 10, 25 },
                { 11, 10 },
                { 12, 10 },
                {13, 70},
                { 14, 10 },
                { 15, 10 }

            };
        }

        #endregion Init Data

        /// <summary>
        /// The callback is invoked on a background thread on every read of ReciverType. The lookup
        /// tables are built before Update because Update and the bindings read them.
        /// </summary>
        public WirelessSystemViewModel(BaseLun25m2ConfigurationProxy model, Func<string> onChangedReciverType) : base(model)
        {
            OnChangedReciverType = onChangedReciverType;
            InitializeWirelesRecieverType();
            WirelesRecieverTypeList = new List<string>(_wrlsRecieverType.Values);


            // Rielta_network values 1 to 4 are shown as the same digits; any other value has no
            // entry.
            _frequencyLetter = new Dictionary<int, string>
            {
                { 1,  "1"},
                { 2,  "2"},
                { 3,  "3"},
                { 4,  "4"}
            };
            FrequencyLetterList = new List<string>(_frequencyLetter.Values);

            _model.CloneWirelessSystem();

            Update();
        }


        private bool _enable = false;

        protected override void ChangeImagePath()
        {
            ImagePath = _enable ? "ok-green.png" : "ko-red.png";
        }

        private void ResetWrlsID()
        {
            // Uses _wrlsZoneCount from the last Update, so only zones in the enabled prefix lose
            // their SensorId. Every siren and output ID is reset regardless of masks.
            var maxZone = _wrlsZoneCount;
            for (var i = 0; i < maxZone; i++)
            {
                ConfigProxy.Configuration.WirelessZones[i].SensorId = uint.MaxValue;
                // When bit 0x80 is clear, the low seven bits are set to all ones; a byte with 0x80
                // set is left as it is.
                if ((ConfigProxy.Configuration.WirelessZones[i].ZoneTypeAndSilentAndKeyFob & 0x80) == 0)
                    ConfigProxy.Configuration.WirelessZones[i].ZoneTypeAndSilentAndKeyFob |= 0x7F;
            }

            var maxSirene = ConfigProxy.Configuration.WirelessSirens.wid.Length;
            for (int i = 0; i < maxSirene; i++)
            {
                ConfigProxy.Configuration.WirelessSirens.wid[i] = uint.MaxValue;
            }

            var maxOut = ConfigProxy.Configuration.WrlsOuts.Length;
            for (int i = 0; i < maxOut; i++)
            {
                ConfigProxy.Configuration.WrlsOuts[i].wid = uint.MaxValue;
            }
        }

        public int MinSensorLossTout
        {
            get
            {
                // For a type without an entry, TryGetValue stores 0 in the field, so the getter
                // returns 0 and anything assigned through the setter is replaced on the next read.
                _minSensorLossToutRulesDictionary.TryGetValue(ConfigProxy.Configuration.WirelessZonesRecieverType,
                    out _minSensorLossTout);
                return _minSensorLossTout;
            }
            set { _minSensorLossTout = value; }
        }

#pragma warning disable 1591

        public Func<string> OnChangedReciverType { get; set; }

#pragma warning restore 1591

        private async Task GetChangedReciverType()
        {
            if (OnChangedReciverType == null)
                return;
                

            // The string result is discarded. The ReciverType getter does not await this method,
            // so the callback runs while the getter continues, and an exception thrown by the
            // callback never reaches the getter.
            var result = await Task.Run(() => OnChangedReciverType.Invoke());
        }

        public string ReciverType
        {
            get
            {
                var reciverType = string.Empty;


                if (ConfigProxy != null)
                {
                    GetChangedReciverType();

                    _wrlsRecieverType.TryGetValue(ConfigProxy.Configuration.WirelessZonesRecieverType, out reciverType);
                }
                if (string.IsNullOrEmpty(reciverType))
                    reciverType = Languages.Language.WirelesZones_Unused;
                // Matching the Astra label writes 70 minutes through TestTimeoutWrlsConnect,
                // stored as 4200 seconds, and raises that property's change notification.
                if (reciverType == Languages.Language.WirelesReciver_Astra)
                    TestTimeoutWrlsConnect = 70;

                OnPropertyChanged("IfAstraRimNew");
           
                return reciverType;
            }
            set
            {
                try
                {
                    var conf = ConfigProxy.Configuration;
                    if (conf.Rielta_network == 0) conf.Rielta_network = 1;
                    // Read through the getter before the type is written, so the callback runs
                    // here too and the old name is kept for the change check below.
                    var oldReceiverType = ReciverType;

                    var newReceiverType = _wrlsRecieverType.KeyByValue(value);

                    if (ConfigProxy != null)
                        conf.WirelessZonesRecieverType = newReceiverType;

                    // For Rielta the network value is kept in range, 0 becoming 1 and 0xFF
                    // becoming 0x7F, and Rielta_user_conf_on is set to 0xFF.
                    if (newReceiverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRielta)
                    {
                        if (ConfigProxy != null)
                        {
                            if (conf.Rielta_network == 0)
                                conf.Rielta_network = 1;
                            if (conf.Rielta_network == 0xff)
                                conf.Rielta_network = 0x7f;
                            conf.Rielta_user_conf_on = 0xff;
                        }
                    }

                    // Display names are compared, so choosing the current type again keeps all
                    // IDs.
                    if (value != oldReceiverType)
                    {
                        ResetWrlsID();
                    }

                    // Sirens are kept only for Crow, RK, RKNew and PIRRLunR. Any other type clears
                    // all 16 siren IDs and sets both siren masks to 0xFFFF.
                    switch (newReceiverType)
                    {
                        case (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeCrow:
                        case (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRK:
                        case (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRKNew:
                        case (byte) WirelesRecieverTypeEnum.WirelesRecieverTypePIRRLunR:
                            break;
                        default:
                            if (ConfigProxy != null)
                            {
                                for (int i = 0; i < 16; i++)
                                {
                                    conf.WirelessSirens.wid[i] = uint.MaxValue;
                                }
                                conf.WirelessSirens.enabledMask = 0xffff;
                                conf.WirelessSirens.armAckEnabled = 0xffff;
                            }
                            break;
                    }

                    // Output IDs survive only for RK, RKNew and PIRRLunR. Others get 16 cleared
                    // IDs and retranslator 255, and Unused, Ajax and AstraRimNew also have every
                    // output disabled.
                    switch (newReceiverType)
                    {
                        case (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRK:
                        case (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRKNew:
                        case (byte) WirelesRecieverTypeEnum.WirelesRecieverTypePIRRLunR:
                            break;
                        default:
                            if (ConfigProxy != null)
                            {
                                for (int i = 0; i < 16; i++)
                                {
                                    conf.WrlsOuts[i].wid = uint.MaxValue;
                                    conf.WrlsOuts[i].RetranslatorId = 255;
                                }
                                switch (conf.WirelessZonesRecieverType)
                                {
                                    case (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeUnused:
                                    case (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeAjax:
                                    case (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeAstraRimNew:
                                        conf.WirelessOutDisabledMask = 0xffff;
                                        conf.WirelessOutArmAckDisabled = 0xffff;
                                        break;
                                }

                            }
                            break;
                    }

                    // The Lun-Air preset is written into both the current and the original
                    // configuration, so the two hold the same sensor record values afterwards.
                    if (conf.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeLunAir)
                    {
                        var proxyOrig = ConfigProxyOrig.Configuration;
                        for (int i = 0; i < conf.crowWrlsSensors.Length; i++)
                        {
                            conf.crowWrlsSensors[i].settings = 0x0000FF02;
                            conf.crowWrlsSensors[i].type = 64;

                            proxyOrig.crowWrlsSensors[i].settings = 0x0000FF02;
                            proxyOrig.crowWrlsSensors[i].type = 64;
                        }

                    }

                    // Crow gets its own sensor preset in both configurations and has every output
                    // disabled, although its sirens were kept above.
                    if (conf.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeCrow)
                    {
                        var proxyOrig = ConfigProxyOrig.Configuration;
                        for (int i = 0; i < conf.crowWrlsSensors.Length; i++)
                        {
                            conf.crowWrlsSensors[i].settings = 0x00002010;
                            conf.crowWrlsSensors[i].type = 0;

                            proxyOrig.crowWrlsSensors[i].settings = 0x00002010;
                            proxyOrig.crowWrlsSensors[i].type = 0;
                        }
                        conf.WirelessOutDisabledMask = 0xffff;
                        conf.WirelessOutArmAckDisabled = 0xffff;

                    }

                    // Runs after the new type is stored and IDs are reset; it touches only the
                    // first _wrlsZoneCount zones.
                    ResetWrlsZoneTypeToUnused(newReceiverType);

                    _minSensorLossToutRulesDictionary.TryGetValue(newReceiverType, out _minSensorLossTout);
                    // Timeout in seconds is minutes times 60. MinSensorLossTout rereads the type
                    // just written, so Crow (7) gives 10 minutes, stored as 600 seconds.
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.TestTimeoutWrlsConnect = (uint)(MinSensorLossTout * 60);




                    OnPropertyChanged("IsChangedReciverType");
                    RaiseUpdated();
                }
                catch (Exception ex)
                {
                    // The message is logged and the exception rethrown, so the binding caller
                    // still sees the failure.
                    Debug.Print(ex.Message);
                    throw;
                }
            }
        }

        public string OriginalReciverType
        {
            get
            {
                var reciverType = string.Empty;
                if (ConfigProxyOrig != null)
                    _wrlsRecieverType.TryGetValue(ConfigProxyOrig.Configuration.WirelessZonesRecieverType, out reciverType);
                if (string.IsNullOrEmpty(reciverType))
                    reciverType = Languages.Language.WirelesZones_Unused;
                return reciverType;
            }
        }

        public bool IsChangedReciverType
        {
            // Reading ReciverType here carries its usual side effects: the callback starts and the
            // Astra timeout may be written.
            get { return !ReciverType.Equals(OriginalReciverType); }
        }

        public List<string> FrequencyLetterList { get; set; }

        public bool IfAstraRimNew
        {
            get
            {
                var reciverType = ConfigProxy.Configuration.WirelessZonesRecieverType;
                return (reciverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeAstraRim) || (reciverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeAstraRimNew);
            }
        }

        public string FrequencyLetter
        {
            get
            {
                var frequencyLetter = string.Empty;
                if (ConfigProxy != null)
                {
                    // A network value with no entry, such as 0x7F, leaves the result null.
                    _frequencyLetter.TryGetValue(ConfigProxy.Configuration.Rielta_network, out frequencyLetter);
                }
                return frequencyLetter;
            }
            set
            {
                // The key from the four-entry table is 1 to 4, so the byte cast cannot overflow.
                var key = _frequencyLetter.KeyByValue(value);
                if (ConfigProxy != null)
                {
                    ConfigProxy.Configuration.Rielta_network = (byte)key;
                }
                OnPropertyChanged("IsChangedFrequencyLetter");
            }
        }

        public string OriginalFrequencyLetter
        {
            get
            {
                var channelRIM = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    _frequencyLetter.TryGetValue(ConfigProxyOrig.Configuration.Rielta_network, out channelRIM);
                }
                return channelRIM;
            }
        }
        public bool IsChangedFrequencyLetter
        {
            get { return !string.Equals(FrequencyLetter, OriginalFrequencyLetter); }
        }

        private uint FromSecondsToMinutes(uint value)
        {
            // uint.MaxValue counts as no timeout and shows as 0. Otherwise integer division
            // truncates: 150 seconds shows as 2 minutes and is saved back through the setter as
            // 120.
            if (value == uint.MaxValue)
                return 0;
            return value / 60u;
        }

        private void ResetWrlsZoneTypeToUnused(byte reciverType)
        {
            if (ConfigProxy == null)
                return;

            var wrlsZonesCount = _wrlsZoneCount;

            // RC_60 zones become NotUsed for every type except Jablotron. Each zone is read and
            // written through the Type property of a WirelesZoneGroupViewModel built for its
            // index.
            if (reciverType != (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeJablotron)
            {
                for (int i = 0; i < wrlsZonesCount; i++)
                {
                    var wrlsZone = new WirelesZoneGroupViewModel(ConfigProxy, i);
                    if (wrlsZone.Type == Languages.Language.RC_60)
                    {
                        wrlsZone.Type = Languages.Language.NotUsed;
                    }
                }
            }

            // Repeater zones become NotUsed for every type except RK, RKNew and PIRRLunR.
            switch (reciverType)
            {
                case (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRK:
                case (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRKNew:
                case (byte) WirelesRecieverTypeEnum.WirelesRecieverTypePIRRLunR:
                    break;
                default:
                    for (int i = 0; i < wrlsZonesCount; i++)
                    {
                        var wrlsZone = new WirelesZoneGroupViewModel(ConfigProxy, i);

                        if (wrlsZone.Type == Languages.Language.Repeater)
                        {
                            wrlsZone.Type = Languages.Language.NotUsed;
                        }
                    }
                    break;
            }
        }

        public static uint FromMinutesToSeconds(uint value)
        {
            return value * 60;
        }

        public uint TestTimeoutWrlsConnect
        {
            get { return ConfigProxy != null ? FromSecondsToMinutes(ConfigProxy.Configuration.TestTimeoutWrlsConnect) : 0; }
            set
            {
                if (ConfigProxy != null)
                    ConfigProxy.Configuration.TestTimeoutWrlsConnect = FromMinutesToSeconds(value);
                OnPropertyChanged("IsChangedTestTimeoutWrlsConnect");
            }
        }

        public uint OriginalTestTimeoutWrlsConnect
        {
            get { return ConfigProxyOrig != null ? FromSecondsToMinutes(ConfigProxyOrig.Configuration.TestTimeoutWrlsConnect) : 0; }
        }

        public bool IsChangedTestTimeoutWrlsConnect
        {
            get { return !TestTimeoutWrlsConnect.Equals(OriginalTestTimeoutWrlsConnect); }
        }

        private void GetWirelessZoneCountFromModel()
        {
            _wrlsZoneCount = 0;
            // Looks at up to 30 zones, taking word and bit from the zoneOffset16 and zoneIndex16
            // extensions, and stops at the first disabled one. A null proxy or a null or empty
            // array gives 0.
            for (var i = 0; i < 30; i++)
            {
                if (ConfigProxy != null && ConfigProxy.Configuration.EnableWirelesZones != null && ConfigProxy.Configuration.EnableWirelesZones.Count() != 0 && (ConfigProxy.Configuration.EnableWirelesZones[i.zoneOffset16()] & 1 << i.zoneIndex16()) > 0)
                    _wrlsZoneCount++;
                else
                    break;
            }
        }

        private void EnableWirelesZones()
        {
            // A new three-word array replaces the old one and only the first _wrlsZoneCount bits
            // are set. Zones enabled after a gap are therefore cleared: zones 0, 1, 2 and 5
            // enabled give a count of 3, and zone 5 ends disabled.
            if (ConfigProxy != null)
                ConfigProxy.Configuration.EnableWirelesZones = new ushort[3];
            for (var i = 0; i < _wrlsZoneCount; i++)
            {
                if (ConfigProxy != null)
                    ConfigProxy.Configuration.EnableWirelesZones[i.zoneOffset16()] |= (ushort)(1 << i.zoneIndex16());
            }
        }

        public bool sendInterferenceCode
        {
            // Only a stored 1 reads as true; the setter writes 1 or 0.
            get { return ConfigProxy.Configuration.SendInterferenceCode == 1 ? true : false; }
            set
            {
                ConfigProxy.Configuration.SendInterferenceCode = (byte)(value ? 1 : 0);
                OnPropertyChanged("IsChangedsendInterferenceCode");
            }
        }

        public bool IsChangedsendInterferenceCode
        {
            get
            {
                // A null proxy reports no change.
                return ConfigProxy != null && !ConfigProxy.Configuration.SendInterferenceCode.Equals(ConfigProxyOrig.Configuration.SendInterferenceCode);
            }
        }

        public string LunAirEnergyModeDisable
        {
            get
            {
                var reciverType = ConfigProxy.Configuration.WirelessZonesRecieverType;
                // Returns a visibility name as a string: the Lun-Air options are shown only for
                // that receiver.
                return (reciverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeLunAir) ? "Visible" : "Hidden";
            }
        }
        public bool AlarmSecondTrigger
        {
            // Inverted flag: a stored 0 means the second trigger is on.
            get { return ConfigProxy.Configuration.LunAirDoubleAlarm == 0 ? true : false; }
            set
            {
                if (value == true)
                {
                    ConfigProxy.Configuration.LunAirDoubleAlarm = 0;
                }
                else
                {
                    ConfigProxy.Configuration.LunAirDoubleAlarm = 1;
                }
                OnPropertyChanged("IsChangedAlarmSecondTrigger");
            }
        }

        public bool OriginalAlarmSecondTrigger
        {
            get { return ConfigProxyOrig.Configuration.LunAirDoubleAlarm == 0 ? true : false; }
        }

        public bool IsChangedAlarmSecondTrigger
        {
            get { return !AlarmSecondTrigger.Equals(OriginalAlarmSecondTrigger); }
        }

        public bool RdBtModeStandard
        {
            // Standard is the inverse of Active. Setting it to true clears Active; setting it to
            // false does nothing, because the other button of the pair sets Active.
            get => !_rdBtModeActive;
            set
            {
                if (value)
                    RdBtModeActive = false;
            }
        }

        public bool RdBtModeActive
        {
            get => _rdBtModeActive;
            set
            {
                // Inverted mapping: Active writes 0 to LunAirOutsEnergySaveModeDisable and
                // Standard writes 1. Both radio properties are notified so the pair stays
                // consistent.
                _rdBtModeActive = value;
                if (value == true)
                {
                    ConfigProxy.Configuration.LunAirOutsEnergySaveModeDisable = 0;
                }
                else
                {
                    ConfigProxy.Configuration.LunAirOutsEnergySaveModeDisable = 1;
                }
                OnPropertyChanged("RdBtModeActive");
                OnPropertyChanged("RdBtModeStandard");
            }
        }

        public bool RdBtSensorsModeStandard
        {
            get => !_rdBtSensorsModeActive;
            set
            {
                if (value)
                    RdBtSensorsModeActive = false;
            }
        }

        public bool RdBtSensorsModeActive
        {
            get => _rdBtSensorsModeActive;
            set
            {
                // Active writes 1 to LunAirSensorLedsEnable and Standard writes 0; both radio
                // properties are notified.
                _rdBtSensorsModeActive = value;
                if (value == true)
                {
                    ConfigProxy.Configuration.LunAirSensorLedsEnable = 1;
                }
                else
                {
                    ConfigProxy.Configuration.LunAirSensorLedsEnable = 0;
                }
                OnPropertyChanged("RdBtSensorsModeActive");
                OnPropertyChanged("RdBtSensorsModeStandard");
            }
        }

        public override void Update()
        {
            // The zone count must be taken before EnableWirelesZones, which rebuilds the mask from
            // it.
            GetWirelessZoneCountFromModel();
            EnableWirelesZones();

            // The status is green for any receiver type other than Unused.
            _enable = ConfigProxy.Configuration.WirelessZonesRecieverType != (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeUnused;

            // Backing fields are set directly rather than through the setters, so loading the
            // radio state writes nothing back to the configuration.
            _rdBtModeActive = ConfigProxy.Configuration.LunAirOutsEnergySaveModeDisable == 0;
            _rdBtSensorsModeActive = ConfigProxy.Configuration.LunAirSensorLedsEnable != 0;

            UpdateBinding(this);
            base.Update();
        }
    }
}
