/*
 * Binds the wireless-receiver part of a Lun11M3 configuration proxy to the UI. Most properties
 * read or write fields of the current configuration, and each has an Original counterpart that
 * reads the original configuration; an IsChanged flag compares the two. Choosing a receiver type
 * in ReciverType rewrites siren, output, zone and sensor data and the connection timeout to match
 * that type. Update recounts the enabled wireless zones, rebuilds the enable mask from that count
 * and reloads the radio-button state, so the constructor calls it last.
 */
using NorbeRex.Lun11Mod3.Helpers;
using NorbeRex.Lun11Mod3.Model;
using WirelessReceiverType = NorbeRex.Lun11Mod5.Model.WirelessReceiverType;
using NorbeRex.SharedResources.Extensions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace NorbeRex.Lun11Mod3.ViewModel
{
    public class WirelessSystemViewModel : SimBaseViewModel
    {
		/// <summary>
		/// Number of enabled wireless zones counted from zone 0 without a gap.
		/// GetWirelessZoneCountFromModel sets it, and ResetWrlsID, ResetWrlsZoneTypeToUnused and
		/// EnableWirelesZones read it.
		/// </summary>
		int _wrlsZoneCount;
		/// <summary>
		/// Receives the lookup result from MinSensorLossToutRulesDictionary. The getter of
		/// MinSensorLossTout overwrites it on every read.
		/// </summary>
		int _minSensorLossTout;
		Dictionary<byte, string> _wrlsRecieverType;
        Dictionary<int, string> _frequencyLetter;
        bool _rdBtModeActive;
        bool _rdBtSensorsModeActive;

        #region Private Properties

        private Lun11M3ConfigurationProxy ConfigProxy
        {
            // Null when the model is not a Lun11M3ConfigurationProxy. Several members guard on
            // this and others do not.
            get { return _model as Lun11M3ConfigurationProxy; }
        }

        

        private Lun11M3ConfigurationProxy ConfigProxyOrig
        {
            get
            {
                return _model.GetOriginalLunConfigurationProxy() as Lun11M3ConfigurationProxy;
            }
        }

     
        #endregion

        #region Constructor

        /// <summary>
        /// Setup order matters here. The receiver-type dictionary must exist before its values fill
        /// WirelesRecieverTypeList, and both lookup tables must exist before Update runs, because
        /// Update reads them through the bound properties.
        /// </summary>
        public WirelessSystemViewModel(BaseLun11M3ConfigurationProxy model, Func<string> onChangedReciverType)
            : base(model)
		{
            OnChangedReciverType = onChangedReciverType;

            InitializeWirelesRecieverType();

            WirelesRecieverTypeList = new List<string>(_wrlsRecieverType.Values);

            // Maps Rielta_network values 1 to 4 to their display text. Any other stored value has
            // no letter.
            _frequencyLetter = new Dictionary<int, string>
            {
                {1, "1"},
                {2, "2"},
                {3, "3"},
                {4, "4"}
            };

            FrequencyLetterList = new List<string>(_frequencyLetter.Values);
            _model.CloneWirelessSystem();

            Update();
        }

		#endregion

		#region Private Methods

		/// <summary>
		/// Minimum sensor-loss timeout in minutes, keyed by receiver type byte. A type with no
		/// entry, such as 0 or 5, gives 0, because TryGetValue sets its out value to default on a
		/// miss.
		/// </summary>
		private Dictionary <byte, int> MinSensorLossToutRulesDictionary { get; set; }

        private bool _enable = false;
		/// <summary>
		/// Get Wireless Zone Count after loading the configuration file
		/// </summary>
		private void GetWirelessZoneCountFromModel()
		{
            if (ConfigProxy == null)
                return;

            // The count starts at 0. If the receiver type is 0, or the mask is null or empty, it
            // stays 0.
            _wrlsZoneCount = 0;
            Lun11M3Configuration config = ConfigProxy.Configuration;
            if (config.WirelessZonesRecieverType != 0)
            {
                // Checks 48 zones in order and stops at the first disabled one. For example, with
                // zones 0, 1, 2 and 5 enabled, the count is 3.
                for (int i = 0; i < 48; ++i)
                {
                    // The word is chosen by zoneOffset16 and the bit by zoneIndex16.
                    // EnableWirelesZones uses the same pair to write the mask back.
                    if (config.EnableWirelesZones != null && config.EnableWirelesZones.Count() != 0 &&
                        ((config.EnableWirelesZones[i.zoneOffset16()] & (1 << i.zoneIndex16())) > 0))
                        ++_wrlsZoneCount;
                    else
                        break; //This is required because the system works such as an array, so it 
                               //cannot contain an undefined value between active wrls zones
                }
            }
        }

        protected override void ChangeImagePath()
        {
            // _enable is refreshed only by Update, so the icon follows the receiver type as of the
            // last Update.
            ImagePath = _enable ? "ok-green.png" : "ko-red.png";
        }

		private void InitializeWirelesRecieverType()
		{
            // Byte keys are the stored WirelessZonesRecieverType values. The ReciverType setter
            // maps a display string back to its key, so each value string must be unique.
            _wrlsRecieverType = new Dictionary<byte, string>
            {
                { 0, Languages.Language.WirelesZones_Unused },  
                { 15, "Lun-Air (Granat)" },
                { 14, Languages.Language.ProtectionAndSecurity },
                { 1, Languages.Language.WirelesReciver_ViSonic },
                
                { 2, Languages.Language.WirelesReciver_Ajax }, 
                { 6, Languages.Language.WirelesReciver_R433Visonic },
                { 7, Languages.Language.WirelesReciver_Crow },
                { 10, Languages.Language.WirelesReciver_AjaxMRR101  }
            };

		    MinSensorLossToutRulesDictionary = new Dictionary<byte, int>();
            MinSensorLossToutRulesDictionary.Add(1,  70);
            MinSensorLossToutRulesDictionary.Add(2,  70);
            MinSensorLossToutRulesDictionary.Add(3,  70);
            MinSensorLossToutRulesDictionary.Add(4,  10);
            MinSensorLossToutRulesDictionary.Add(11, 10);
            MinSensorLossToutRulesDictionary.Add(6,  70);
            MinSensorLossToutRulesDictionary.Add(7,  10);
            MinSensorLossToutRulesDictionary.Add(8,  45);
            MinSensorLossToutRulesDictionary.Add(9,  70);
            MinSensorLossToutRulesDictionary.Add(10, 25);
            MinSensorLossToutRulesDictionary.Add(12, 10);
            MinSensorLossToutRulesDictionary.Add(13, 70);
            MinSensorLossToutRulesDictionary.Add(14, 10);
            MinSensorLossToutRulesDictionary.Add(15, 10);
		}

        /// <summary>
        /// ID of all wireless devices should be resetted in case when
        /// wireless receiver was changed
        /// </summary>
        private void ResetWrlsID()
		{
			// Only the first _wrlsZoneCount zones are reset, so this relies on Update having
			// counted the zones for the current configuration.
			int zoneCount = _wrlsZoneCount;
			for (int zoneI = 0; zoneI < zoneCount; zoneI++)
			{
                ConfigProxy.Configuration.WirelessZones[zoneI].SensorId = 0xffffffff;
				// If bit 0x80 is clear, the low seven bits are all set. If bit 0x80 is set, the
				// field is left unchanged.
				if ((ConfigProxy.Configuration.WirelessZones[zoneI].ZoneTypeAndSilentAndKeyFob & 0x80) == 0)
                    ConfigProxy.Configuration.WirelessZones[zoneI].ZoneTypeAndSilentAndKeyFob |= (127);
			}
            
            // Every siren and every wireless output is reset, whatever the zone count.
            int sireenCount = ConfigProxy.Configuration.WirelessSirens.wid.Length;
			for (int sirenI = 0; sirenI < sireenCount; sirenI++)
			{
                ConfigProxy.Configuration.WirelessSirens.wid[sirenI] = 0xffffffff;
			}

			int outputCount = ConfigProxy.Configuration.WrlsOuts.Length;
			for (int outI = 0; outI < outputCount; outI++)
			{
                ConfigProxy.Configuration.WrlsOuts[outI].wid = 0xffffffff;
			}
		}

        private void ResetWrlsZoneTypeToUnused(byte type)
        {
            var zoneCount = _wrlsZoneCount;
            // Each check turns zones of one kind into NotUsed unless the new receiver type keeps
            // that kind: RC_60 unless type 8, Repeater1 unless type 11, 12 or 14, and ZoneKeyboard
            // unless Crow.
            if (type != 8)
            {
                for (int i = 0; i < zoneCount; i++)
                {
                    if (ConfigProxy == null)
                        continue;
                    // The zone view model is built on the proxy and a zone index, and its Type
                    // setter writes to that zone, so nothing else is needed to store the change.
                    var zone = new WirelesZoneViewModel(ConfigProxy, i);
                    if (zone.Type == Languages.Language.RC_60)
                    {
                        zone.Type = Languages.Language.NotUsed;
                    }
                }
            }
            if (type != 11 && type != 14 && type != 12)
            {
                for (int i = 0; i < zoneCount; i++)
                {
                    var zone = new WirelesZoneViewModel(_model as Lun11M3ConfigurationProxy, i);
                    if (zone.Type == Languages.Language.Repeater1)
                    {
                        zone.Type = Languages.Language.NotUsed;
                    }
                }
            }

            if (type != (byte) WirelessReceiverType.CROW)
            {
                for (int i = 0; i < zoneCount; i++)
                {
                    var zone = new WirelesZoneViewModel(_model as Lun11M3ConfigurationProxy, i);
                    if (zone.Type == Languages.Language.ZoneKeyboard)
                    {
                        zone.Type = Languages.Language.NotUsed;
                    }
                }
            }
        }
        #endregion

        #region Public Properties

        public bool IsToUseRadioSystem
	    {
            get
            {
                var config = ConfigProxy.Configuration;
                // True only when WifiConfig.Enable is 1 and Uart is 0. The ReciverType setter
                // clears both when DozorEnable is 1.
                if (config.WifiConfig.Enable == 1 && config.WifiConfig.Uart == 0)
                {
                    return true;
                }

                return false;
            }
	    }

        public bool IsWifiOff
        {
            get
            {
                return !IsToUseRadioSystem;
            }
        }

        public Dictionary<byte, string> WirelesRecieverType
        {
            get { return _wrlsRecieverType; }
            set
            {
                _wrlsRecieverType = value;
            }
        }

        /// <summary>
        /// Built once in the constructor. Replacing WirelesRecieverType later does not rebuild this
        /// list.
        /// </summary>
        public List<string> WirelesRecieverTypeList { get; set; }

        public List<string> FrequencyLetterList { get; set; }

        public bool IfAstraRimNew
        {
            get
            {
                var v = ConfigProxy.Configuration.WirelessZonesRecieverType;
                return v == 9 || v == 13;
            }
        }

        public string FrequencyLetter
        {
            get
            {
                var frequencyLetter = string.Empty;
                if (ConfigProxy != null)
                {
                    // On a miss, TryGetValue sets frequencyLetter to null, not to the empty
                    // string. A stored 0x7F therefore reads as null, and string.Equals in
                    // IsChangedFrequencyLetter still compares it correctly.
                    _frequencyLetter.TryGetValue(ConfigProxy.Configuration.Rielta_network, out frequencyLetter);
                }
                return frequencyLetter;
            }
            set
            {
                var key = _frequencyLetter.KeyByValue(value);
                if (ConfigProxy != null)
                {
                    // Writes the key of the chosen letter, for example "3" gives 3.
                    ConfigProxy.Configuration.Rielta_network = (byte)key;
                }
                OnPropertyChanged("IsChangedFrequencyLetter");
            }
        }

        public string OriginalFrequencyLetter
        {
            get
            {
                var frequencyLetter = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    _frequencyLetter.TryGetValue(ConfigProxyOrig.Configuration.Rielta_network, out frequencyLetter);
                }
                return frequencyLetter;
            }
        }

        public bool IsChangedFrequencyLetter
        {
            get
            {
                return !string.Equals(FrequencyLetter, OriginalFrequencyLetter);
            }
        }

        private uint FromSecondsToMinutes(uint value)
        {
            // UInt32.MaxValue reads as 0 minutes. Other values are divided by 60 and rounded down,
            // so 150 seconds shows as 2 minutes.
            if (value == UInt32.MaxValue)
                return 0;
            return value / 60;
        }

        private uint FromMinutesToSeconds(uint value)
        {
            return value * 60;
        }

        /// <summary>
        /// Shown in minutes but stored in seconds. Setting 5 stores 300, and reading it back gives
        /// 5.
        /// </summary>
        public uint TestTimeoutWrlsConnect
        {
            get
            {
                return ConfigProxy != null ? FromSecondsToMinutes(ConfigProxy.Configuration.TestTimeoutWrlsConnect) : 0;
            }
            set
            {
                if (ConfigProxy != null)
                    ConfigProxy.Configuration.TestTimeoutWrlsConnect = FromMinutesToSeconds(value);
                OnPropertyChanged("IsChangedTestTimeoutWrlsConnect");
            }
        }

        public uint OriginalTestTimeoutWrlsConnect
        {
            get
            {
                return ConfigProxyOrig != null ? FromSecondsToMinutes(ConfigProxyOrig.Configuration.TestTimeoutWrlsConnect) : 0;
            }
        }

        public bool IsChangedTestTimeoutWrlsConnect
        {
            get
            {
                return !TestTimeoutWrlsConnect.Equals(OriginalTestTimeoutWrlsConnect);
            }
        }

        public int MinSensorLossTout 
        {
            get
            {
                // Reads the rule for the stored receiver type on every access. The setter's value
                // is therefore replaced on the next read, for example type 8 always reads back as
                // 45.
                MinSensorLossToutRulesDictionary.TryGetValue(
                    ConfigProxy.Configuration.WirelessZonesRecieverType, out _minSensorLossTout);
                return _minSensorLossTout;
            } 

            set { _minSensorLossTout = value; }
        }

        public Func<string> OnChangedReciverType { get; set; }

        private async Task GetChangedReciverType()
	    {
            if (OnChangedReciverType == null)
                return;

            var type = await Task.Run(() => OnChangedReciverType.Invoke());

	    }

        /// <summary>
        /// Wireless receiver type
		/// <para>Wrls. Zones Reciever type: 0</para>
        /// <para>Visonic: 1</para>
        /// <para>Ajax: 2</para>
        /// <para>R433 Visonic: 6</para>
        /// <para>Crow: 7</para>
        /// <para>AJAX_MRR-101/LevierflexTM : 10</para>
        /// <para>ProtectionAndsecurity : 14</para>
        /// <para>LunAir : 15</para>
        /// </summary>        
        public string ReciverType
        {
            get
            {
                var retVal = string.Empty;
                var config = ConfigProxy.Configuration;
                // When the stored type has no name, TryGetValue leaves null, and the next line
                // maps null or empty to the unused text.
                if (ConfigProxy != null)
                {
                    GetChangedReciverType();
                    WirelesRecieverType.TryGetValue(config.WirelessZonesRecieverType, out retVal);
                }
                if (string.IsNullOrEmpty(retVal)) retVal = Languages.Language.WirelesZones_Unused;

                // When the name equals the Astra text, the timeout is set to 70 minutes, stored as
                // 4200 seconds.
                if (retVal == Languages.Language.WirelesReciver_Astra) TestTimeoutWrlsConnect = 70;
                // For any type other than Crow, each read replaces all 16 Crow video entries with
                // new models. Each gets a four-byte zone_num array and a StateMode produced by
                // setBitfield with arguments 1, 6 and 63.
                if (retVal != Languages.Language.WirelesReciver_Crow)
                {
                    for (int i = 0; i < 16; ++i)
                    {
                        config.CrowVideoConfiguration[i] = new Lun11MCrowVideoModel();
                        config.CrowVideoConfiguration[i].cameraEventSettings.zone_num = new byte[4];
                        config.CrowVideoConfiguration[i].StateMode = (byte)(CameraEventSettingsHelper.setBitfield(
                            config.CrowVideoConfiguration[i].StateMode, 1, 6, 63));
                    }
                }
                return retVal;
            }
            set
            {
                try
                {
                    var config = ConfigProxy.Configuration;

                    // A Rielta_network of 0 is moved to 1, so a letter exists for any type chosen
                    // here.
                    if (config.Rielta_network == 0) config.Rielta_network = 1;

                    // The old name must be read before the new type is written. After that point
                    // the getter would return the new name, and ResetWrlsID would never run.
                    var oldType = ReciverType;
                    var type = WirelesRecieverType.KeyByValue(value);
                    if (ConfigProxy != null)
                        config.WirelessZonesRecieverType = type;

                    // Types other than Crow, 11, 12 and 14 get all 16 siren IDs reset and both
                    // siren masks set to 0xffff.
                    if (type != (byte)WirelessReceiverType.CROW && type != 11 &&
                        type != 12 && type != 14)
                    {
                        if (ConfigProxy != null)
                        {
                            for (int i = 0; i < 16; ++i)
                            {
                                config.WirelessSirens.wid[i] = 0xffffffff;
                            }
                            config.WirelessSirens.enabledMask = 0xffff;
                            config.WirelessSirens.armAckEnabled = 0xffff;
                        }
                    }

                    if (type == 4 || type == 14 || type == 11)
                    {
                        if (ConfigProxy != null)
                        {
                            if (config.Rielta_network == 0) config.Rielta_network = 0x1;
                            // For types 4, 11 and 14, a Rielta_network of 0xFF is moved to 0x7F,
                            // and Rielta_user_conf_on is set to 0xFF.
                            if (config.Rielta_network == 0xFF) config.Rielta_network = 0x7F;
                            config.Rielta_user_conf_on = 0xFF;                            
                        }                    
                    }

                    // Zone, siren and output IDs are reset only when the display name changes, so
                    // picking the same type again keeps them.
                    if (value != oldType)
                    {
                        ResetWrlsID();
                    }

                    // Types other than 11, 12 and 14 get all 16 outputs reset: wid is set to all
                    // ones and RetranslatorId to 255. Both output masks are also set to 0xffff.
                    if (type != 11 && type != 14 && type != 12)
                    {
                        if (ConfigProxy != null)
                        {
                            for (int i = 0; i < 16; ++i)
                            {
                                config.WrlsOuts[i].wid = 0xffffffff;
                                config.WrlsOuts[i].RetranslatorId = 255;
                            }
                            config.WirelessOutDisabledMask = 0xffff;
                            config.WirelessOutArmAckDisabled = 0xffff;
                        }
                    }

                    // For type 15 and for Crow, the same sensor settings and type are written into
                    // both the current and the original configuration. The two therefore stay
                    // equal for these fields.
                    if (config.WirelessZonesRecieverType == 15)
                    {
                        Lun11M3Configuration origConfigTmp = ConfigProxyOrig.Configuration;
                        for (int i = 0; i < config.crowWrlsSensors.Length; ++i)
                        {
                            config.crowWrlsSensors[i].settings = 65282;
                            config.crowWrlsSensors[i].type = 64;

                            origConfigTmp.crowWrlsSensors[i].settings = 65282;
                            origConfigTmp.crowWrlsSensors[i].type = 64;
                        }
                        config.WirelessSirens.enabledMask = 0xffff;
                        config.WirelessSirens.armAckEnabled = 0xffff;
                        config.WirelessOutDisabledMask = 0xffff;
                        config.WirelessOutArmAckDisabled = 0xffff;
                    }
                    if (config.WirelessZonesRecieverType == (byte)WirelessReceiverType.CROW)
                    {
                        Lun11M3Configuration origConfigTmp = ConfigProxyOrig.Configuration;
                        for (int i = 0; i < config.crowWrlsSensors.Length; ++i)
                        {
                            config.crowWrlsSensors[i].settings = 8208;
                            config.crowWrlsSensors[i].type = 0;

                            origConfigTmp.crowWrlsSensors[i].settings = 8208;
                            origConfigTmp.crowWrlsSensors[i].type = 0;
                        }
                    }

                    // Zones of kinds the new type does not support are cleared. This runs after
                    // ResetWrlsID and uses the same zone count.
                    ResetWrlsZoneTypeToUnused(type);

                    // When DozorEnable is 1, Wi-Fi is turned off. IsToUseRadioSystem then reads
                    // false.
                    if (ConfigProxy != null && config.DozorEnable == 1)
                    {
                        config.WifiConfig.Enable = 0;          
                        config.WifiConfig.Uart  = 255;  
                    }
                    
                    // The MinSensorLossTout getter looks up the type again from the configuration,
                    // which now holds the new type. For example, type 10 gives 25 minutes, stored
                    // as 1500 seconds, and the minutes property then shows 25.
                    MinSensorLossToutRulesDictionary.TryGetValue(type, out _minSensorLossTout);
                    config.TestTimeoutWrlsConnect = (uint)(MinSensorLossTout * 60);

                    OnPropertyChanged("IsChangedReciverType");
                    // Any exception is printed for debugging and then rethrown, so writes made
                    // before the failure stay in the configuration.
                    RaiseUpdated();
                }
                catch (Exception e)
                {
                    Debug.Print(e.Message);
                    throw;
                }            
            }
        }

        public string OriginalReciverType
        {
            get
            {
                var retVal = string.Empty;
                if (ConfigProxyOrig != null)
                    _wrlsRecieverType.TryGetValue(ConfigProxyOrig.Configuration.WirelessZonesRecieverType, out retVal);
                if (string.IsNullOrEmpty(retVal))
                    retVal = Languages.Language.WirelesZones_Unused;
                return retVal;
            }
        }

        public bool IsChangedReciverType
        {
            get
            {                
                // Reads ReciverType, so this check also runs that getter's side effects.
                return !ReciverType.Equals(OriginalReciverType);
            }
        }

        public bool sendInterferenceCode
        {
            get
            {
                // True only for a stored value of exactly 1. The setter writes only 0 or 1.
                return ConfigProxy.Configuration.SendInterferenceCode == 1;
            }
            set
            {
                if (!value)
                    ConfigProxy.Configuration.SendInterferenceCode = 0;
                else
                {
                    ConfigProxy.Configuration.SendInterferenceCode = 1;
                }
                OnPropertyChanged("IsChangedsendInterferenceCode");
            }
        }

        public bool IsChangedsendInterferenceCode
        {
            get
            {
                // Compares the raw bytes, not the bool view, and returns false when ConfigProxy is
                // null.
                return ConfigProxy != null && !ConfigProxy.Configuration.SendInterferenceCode.Equals(ConfigProxyOrig.Configuration.SendInterferenceCode);
            }
        }

        public string LunAirEnergyModeDisable
        {
            get
            {
                var v = ConfigProxy.Configuration.WirelessZonesRecieverType;
                // Returns a visibility string instead of a bool, and is "Visible" only for
                // receiver type 15.
                return v == 15 ? "Visible" : "Hidden";
            }
        }

        public bool AlarmSecondTrigger 
        {
            get
            {
                // The stored flag is inverted: 0 means the second trigger is on, and the setter
                // writes 1 to turn it off.
                return ConfigProxy.Configuration.LunAirDoubleAlarm == 0;
            }
            set 
            {
                if(value)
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
            get
            {
                return ConfigProxyOrig.Configuration.LunAirDoubleAlarm == 0;
            }
        }

        public bool IsChangedAlarmSecondTrigger
        {
            get
            {
                return !AlarmSecondTrigger.Equals(OriginalAlarmSecondTrigger);
            }
        }

        public bool IfNotAstraReciverType
        {
            get
            {
                var retVal = string.Empty;
                if (ConfigProxy != null)
                    _wrlsRecieverType.TryGetValue(ConfigProxy.Configuration.WirelessZonesRecieverType, out retVal);
                if (string.IsNullOrEmpty(retVal))
                    retVal = Languages.Language.WirelesZones_Unused;

                // Uses the same null-to-unused mapping as ReciverType, but without that getter's
                // side effects.
                return retVal != Languages.Language.WirelesReciver_Astra;
            }
        }

        public bool IfAstraReciverType
        {
            get
            {                
                return !IfNotAstraReciverType;
            }
        }

        #endregion

        #region Private Methods

        private void EnableWirelesZones() 
		{
            // Replaces the mask with three zeroed 16-bit words, giving 48 bits, one per zone
            // checked in the count. Only the first _wrlsZoneCount bits are then set, so zones 0,
            // 1, 2 and 5 become 0, 1 and 2.
            if (ConfigProxy != null) ConfigProxy.Configuration.EnableWirelesZones = new UInt16[3];

            for (int i = 0; i < _wrlsZoneCount; ++i)
			{
                if (ConfigProxy != null) ConfigProxy.Configuration.EnableWirelesZones[i.zoneOffset16()] |= (UInt16)(1 << i.zoneIndex16());
			}
		}
		
		#endregion
       
        public bool RdBtModeStandard
        {
            // The two standard/active pairs act as radio buttons over one field. Setting Standard
            // to true clears Active, and setting it to false does nothing.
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
                _rdBtModeActive = value;
                if (value)
                {
                    // Active mode stores 0 in LunAirOutsEnergySaveModeDisable and standard mode
                    // stores 1. Update reads the value back with the same meaning.
                    ConfigProxy.Configuration.LunAirOutsEnergySaveModeDisable = 0;
                }
                else
                {
                    ConfigProxy.Configuration.LunAirOutsEnergySaveModeDisable = 1;
                }
                // Both names are raised so the pair of radio buttons refresh together.
                OnPropertyChanged(nameof(RdBtModeActive));
                OnPropertyChanged(nameof(RdBtModeStandard));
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
                _rdBtSensorsModeActive = value;
                if (value)
                {
                    // Active stores 1 and standard stores 0. On load, Update treats any nonzero
                    // value as active.
                    ConfigProxy.Configuration.LunAirSensorLedsEnable = 1;
                }
                else
                {
                    ConfigProxy.Configuration.LunAirSensorLedsEnable = 0;
                }
                OnPropertyChanged(nameof(RdBtSensorsModeActive));
                OnPropertyChanged(nameof(RdBtSensorsModeStandard));
            }
        }

        #region Implementation of IUpdateable

        public override void Update()
        {
            // The zone count must be computed before EnableWirelesZones rebuilds the mask from it.
            // Otherwise the mask would be rebuilt from a stale count.
            GetWirelessZoneCountFromModel();

            _enable = ConfigProxy.Configuration.WirelessZonesRecieverType != 0;
            EnableWirelesZones();

            // These backing fields are set directly, without their setters. Loading therefore
            // writes nothing back and raises no per-property change.
            _rdBtModeActive = ConfigProxy.Configuration.LunAirOutsEnergySaveModeDisable == 0;
            _rdBtSensorsModeActive = ConfigProxy.Configuration.LunAirSensorLedsEnable != 0;

            UpdateBinding(this);
            base.Update();
        }
        #endregion
    }
}
