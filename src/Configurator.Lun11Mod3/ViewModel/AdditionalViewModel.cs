/*
 * Binds the additional-settings page to the device configuration. Each setting is a trio of
 * properties: the editable one reads and writes the working configuration, the Original one reads
 * the same field from the original copy that the model returns, and the IsChanged one compares the
 * two. Setters raise PropertyChanged for the IsChanged name and for dependent names, not for their
 * own name. Choice settings go through dictionaries, built once in the constructor, that map
 * stored byte codes to display strings and back.
 */
using NorbeRex.SharedResources.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NorbeRex.Lun11Mod3.Model;
using NorbeRex.Lun11Mod5.Model.Enums;
using NorbeRex.Lun11Mod3.Helpers;

namespace NorbeRex.Lun11Mod3.ViewModel
{
    /// <summary>
    /// Most flags are bytes with their own encodings. Some read true on any nonzero value, some
    /// only on exactly 1 or 2, and several are inverted so that a stored 0 reads as true. Each
    /// getter and its setter share one encoding, so check both before changing either.
    /// </summary>
    public class AdditionalViewModel : Lun11M3ViewModelBase
    {
        /// <summary>
        /// Keys are enums over the stored byte. Getters cast the raw byte to the enum and look it
        /// up, so a byte displays only if its number equals one of these enum values.
        /// </summary>
        private Dictionary<MonthEnum, string> _month;
        private Dictionary<WeekEnum, string> _week;
        private Dictionary<DaysEnum, string> _days;
        private Dictionary<HourEnum, string> _hour;
        /// <summary>
        /// Keys are ten times the displayed number: key 25 displays as "2.5".
        /// </summary>
        private Dictionary<byte, string> _timeHold;
        /// <summary>
        /// Key 255 is the 30-second choice and keys 1 to 5 are minute choices, so the stored byte
        /// is not a uniform count.
        /// </summary>
        private Dictionary<byte, string> _delayAfterSwitchingOn;
        /// <summary>
        /// Battery codes 0, 1 and 2; the getters fold 255 into 0 before the lookup.
        /// </summary>
        private Dictionary<byte, string> _batteryTypeDctnr;

        /// <summary>
        /// The working configuration, taken by an as cast of _model on each access. It is null when
        /// _model is not a Lun11M3ConfigurationProxy.
        /// </summary>
        private Lun11M3ConfigurationProxy ConfigProxy
        {
            get { return _model as Model.Lun11M3ConfigurationProxy; }
        }
        /// <summary>
        /// Calls GetOriginalLunConfigurationProxy on every access instead of holding a reference,
        /// so each Original and IsChanged read sees whatever copy the model reports at that moment.
        /// Some getters check it for null and fall back to an empty string or false.
        /// </summary>
        private Lun11M3ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Model.Lun11M3ConfigurationProxy; }
        }

        /// <summary>
        /// Fills in missing arrays, forces AKBControlEnable to 255, builds the lookup tables and
        /// the combo lists derived from them, and calls CloneAdditional as the last step.
        /// </summary>
        public AdditionalViewModel(BaseLun11M3ConfigurationProxy model)
            : base(model)
        {
            // A null sensor block becomes a 48-byte zero-filled array; an existing array is kept
            // as it is, whatever its length.
            if (ConfigProxy.Configuration.WLSSensorConfig == null)
            {
                ConfigProxy.Configuration.WLSSensorConfig = new byte[48];
            }

            // Runs only when the whole camera array is missing; an existing array is kept even if
            // some of its entries are null.
            if (ConfigProxy.Configuration.CrowVideoConfiguration == null)
            {
                ConfigProxy.Configuration.CrowVideoConfiguration = new Lun11MCrowVideoModel[16];
                for(int i = 0; i < 16; i ++)
                {
                    // Each of the 16 entries gets its own event settings object with a 4-byte zone
                    // number array, so no two entries share an array.
                    ConfigProxy.Configuration.CrowVideoConfiguration[i] = new Lun11MCrowVideoModel
                    {
						cameraEventSettings = new CameraEventSettings
						{
							zone_num = new byte[4]
						}
                    };
                    // Passes the entry's current StateMode to setBitfield with 1, 6 and 0x3F and
                    // stores the result narrowed to a byte. This runs only for the newly created
                    // entries.
                    ConfigProxy.Configuration.CrowVideoConfiguration[i].StateMode = (byte) CameraEventSettingsHelper.setBitfield(ConfigProxy.Configuration.CrowVideoConfiguration[i].StateMode, 1, 6, 0x3F);
                }
            }

            // Range(-12, 25) yields -12 through 12, 25 offsets in all, as strings such as "-12",
            // "0" and "12".
            TimeZones = new List<string>(Enumerable.Range(-12, 25).Select(x => x.ToString()).ToList());
            // Written on every construction, before CloneAdditional runs. The AKBControlEnable
            // property below reads and writes ExtenderAKBControlEnable, not this field.
            ConfigProxy.Configuration.AKBControlEnable = 255;
            // Names come from the localized resources, so the month list follows the current UI
            // language.
            _month = new Dictionary<MonthEnum, string>
            {
                { MonthEnum.January, Languages.Language.January },
                { MonthEnum.February, Languages.Language.February },
                { MonthEnum.March, Languages.Language.March },
                { MonthEnum.April, Languages.Language.April },
                { MonthEnum.May, Languages.Language.May },
                { MonthEnum.June, Languages.Language.June },
                { MonthEnum.July, Languages.Language.July },
                { MonthEnum.August, Languages.Language.August },
                { MonthEnum.September, Languages.Language.September },
                { MonthEnum.October, Languages.Language.October },
                { MonthEnum.November, Languages.Language.November },
                { MonthEnum.December, Languages.Language.December },
            };

            // There are five week choices, and the fifth is Last rather than a fifth week.
            _week = new Dictionary<WeekEnum, string>
            {
                { WeekEnum.First,   Languages.Language.First },
                { WeekEnum.Second, Languages.Language.Second },
                { WeekEnum.Third, Languages.Language.Third },
                { WeekEnum.Fourth,  Languages.Language.Forth},
                { WeekEnum.Last, Languages.Language.Last }
            };

            _days = new Dictionary<DaysEnum, string>
            {
                { DaysEnum.Monday, Languages.Language.Monday },
                { DaysEnum.Tuesday, Languages.Language.Tuesday },
                { DaysEnum.Wednesday, Languages.Language.Wednesday },
                { DaysEnum.Thursday, Languages.Language.Thursday },
                { DaysEnum.Friday, Languages.Language.Friday },
                { DaysEnum.Saturday, Languages.Language.Saturday},
                { DaysEnum.Sunday, Languages.Language.Sunday},
            };

            // 24 entries, one for each whole hour, shown as HH:00; code 13 displays "13:00".
            _hour = new Dictionary<HourEnum, string>
            {
                { HourEnum.Zero, "00:00" },
                { HourEnum.One, "01:00" },
                { HourEnum.Two, "02:00" },
                { HourEnum.Three, "03:00" },
                { HourEnum.Four, "04:00" },
                { HourEnum.Five, "05:00" },
                { HourEnum.Six, "06:00" },
                { HourEnum.Seven, "07:00" },
                { HourEnum.Eight, "08:00" },
                { HourEnum.Nine, "09:00" },
                { HourEnum.Ten, "10:00" },
                { HourEnum.Eleven, "11:00" },
                { HourEnum.Twelve, "12:00" },
                { HourEnum.Thirteen, "13:00" },
                { HourEnum.Fourteen, "14:00" },
                { HourEnum.Fifteen, "15:00" },
                { HourEnum.Sixteen, "16:00" },
                { HourEnum.Seventeen, "17:00" },
                { HourEnum.Eighteen, "18:00" },
                { HourEnum.Nineteen, "19:00" },
                { HourEnum.Twenty, "20:00" },
                { HourEnum.TwentyOne, "21:00" },
                { HourEnum.TwentyTwo, "22:00" },
                { HourEnum.TwentyThree, "23:00" },

            };

            // Ten choices from 0.8 to 5.0; all keys except 8 are multiples of 5.
            _timeHold = new Dictionary<byte, string>
            {
                {8, "0.8" },
                {10, "1.0" },
                {15, "1.5" },
                {20, "2.0" },
                {25, "2.5" },
                {30, "3.0" },
                {35, "3.5" },
                {40, "4.0" },
                {45, "4.5" },
                {50, "5.0" },
            };

            // The start and end lists are separate List instances with the same contents, built
            // from the dictionary values. A combo therefore offers exactly the strings that the
            // setters can map back through KeyByValue.
            MonthStartList = new List<string>(_month.Values);
            WeekStartList = new List<string>(_week.Values);
            DayStartList = new List<string>(_days.Values);
            HourStartList = new List<string>(_hour.Values);
            MonthEndList = new List<string>(_month.Values);
            WeekEndList = new List<string>(_week.Values);
            DayEndList = new List<string>(_days.Values);
            HourEndList = new List<string>(_hour.Values);
            HoldTimeList = new List<string>(_timeHold.Values);

            // The 30-second entry uses key 255 and is placed between 0 and the minute entries.
            _delayAfterSwitchingOn = new Dictionary<byte, string>
            {
                { 0, "0" },
                { 255, "30 sec" },
                { 1, "1 min" },
                { 2, "2 min" },
                { 3, "3 min" },
                { 4, "4 min" },
                { 5, "5 min" },
            };

            // DelayAfterSwitchingOnCount looks codes up in the same dictionary, and its setter
            // maps the chosen string back to a key.
            DelayAfterSwitchingOnList = new List<string>(_delayAfterSwitchingOn.Values);

            // Only the lead-acid name is localized; the two lithium names are fixed strings.
            _batteryTypeDctnr = new Dictionary<byte, string>
            {
               { 0, Languages.Language.LeadAcid },
               { 1, "LiFePO4 (LFP)" },
               { 2, "Li-Ion" }
            };

            BatteryTypeList = new List<string>(_batteryTypeDctnr.Values);

            // Called after the defaults above have been written to the working configuration,
            // including the AKBControlEnable value of 255.
            model.CloneAdditional();
        }

        public List<string> TimeZones { get; set; }

        /// <summary>
        /// Item lists whose strings MonthStartSelect, WeekStartSelect, DayStartSelect and
        /// HourStartSelect return and accept.
        /// </summary>
        public List<string> MonthStartList { get; set; }
        public List<string> WeekStartList { get; set; }
        public List<string> DayStartList { get; set; }
        public List<string> HourStartList { get; set; }

        public List<string> MonthEndList { get; set; }
        public List<string> WeekEndList { get; set; }
        public List<string> DayEndList { get; set; }
        public List<string> HourEndList { get; set; }

        public List<string> HoldTimeList { get; set; }
        #region MasterPassword

        /// <summary>
        /// Stored as a 32-bit number that holds up to four ASCII bytes; the value 0 reads as an
        /// empty string.
        /// </summary>
        public string MasterPassword
        {
            // BitConverter uses the machine byte order, so on a little-endian machine 0x34333231
            // gives the bytes 31 32 33 34 and the text "1234". Zero bytes are decoded as well, so
            // 0x00003231 gives "12" followed by two NUL characters.
            get { return ConfigProxy.Configuration.MasterPassword == 0 ? string.Empty 
                : Encoding.ASCII.GetString(BitConverter.GetBytes(ConfigProxy.Configuration.MasterPassword)); }
            set 
            {
                // A null value is stored as the encoding of an empty string; ToASCIIByteUIntNew
                // does the packing.
                ConfigProxy.Configuration.MasterPassword = (value ?? string.Empty).ToASCIIByteUIntNew();
                OnPropertyChanged("IsChangedMasterPassword");
            }
        }

        public string OriginalMasterPassword
        {
            get { return ConfigProxyOrig.Configuration.MasterPassword == 0? string.Empty
                : Encoding.ASCII.GetString(BitConverter.GetBytes(ConfigProxyOrig.Configuration.MasterPassword)); }
        }

        public bool IsChangedMasterPassword { get { return !MasterPassword.Equals(OriginalMasterPassword); } }

        #endregion

        #region EnableRemoteConfig

        public bool EnableRemoteConfig
        {
            // Any nonzero byte reads as enabled, but the setter writes only 0 or 1, so a stored 2
            // reads true and becomes 1 once it is set.
            get { return ConfigProxy.Configuration.EnableRemoteConfig != 0; }
            set
            {
                if (!value)
                {
                    ConfigProxy.Configuration.EnableRemoteConfig = 0;
                }
                else
                {
                    ConfigProxy.Configuration.EnableRemoteConfig = 1;
                }
                OnPropertyChanged("IsChangedEnableRemoteConfig");
            }
        }

        public bool OriginalEnableRemoteConfig
        {
            get { return ConfigProxyOrig.Configuration.EnableRemoteConfig != 0; }
        }

        public bool IsChangedEnableRemoteConfig { get { return !EnableRemoteConfig.Equals(OriginalEnableRemoteConfig); } }
        #endregion

        #region EnableRemoteConfigUSB
        public bool EnableRemoteConfigUSB
        {
            // Unlike EnableRemoteConfig, only exactly 1 counts as enabled, so a stored 255 reads
            // false here.
            get { return ConfigProxy.Configuration.EnableRemoteConfigUSB == 1; }
            set
            {
                if (!value)
                {
                    ConfigProxy.Configuration.EnableRemoteConfigUSB = 0;
                }
                else
                {
                    ConfigProxy.Configuration.EnableRemoteConfigUSB = 1;
                }
                OnPropertyChanged("IsChangedEnableRemoteConfigUSB");
            }
        }

        public bool OriginalEnableRemoteConfigUSB
        {
            get { return ConfigProxyOrig.Configuration.EnableRemoteConfigUSB == 1; }
        }

        public bool IsChangedEnableRemoteConfigUSB { get { return !EnableRemoteConfigUSB.Equals(OriginalEnableRemoteConfigUSB); } }
        #endregion

        #region DisableJammingSiren

        public bool DisableJammingSiren
        {
            // Inverted: the property is true when the stored byte is 0, and setting it to true
            // writes 0.
            get { return ConfigProxy.Configuration.DisableJammingSiren == 0; }
            set
            {
                ConfigProxy.Configuration.DisableJammingSiren = (byte)(value ? 0 : 1);
                OnPropertyChanged("IsChangedDisableJammingSiren");
            }
        }

        public bool OriginalDisableJammingSiren
        {
            get { return ConfigProxyOrig.Configuration.DisableJammingSiren == 0; }
        }

        public bool IsChangedDisableJammingSiren { get { return !DisableJammingSiren.Equals(OriginalDisableJammingSiren); } }

        #endregion

        #region GSMJammingDetEnable

        public bool GSMJammingDetEnable
        {
            get { return ConfigProxy.Configuration.GSMJammingDetEnable != 0; }
            set
            {
                // Writes 1 or 0. Switching detection off also sets the siren byte to 1, so
                // DisableJammingSiren then reads false, and notifies that property; switching
                // detection on leaves the siren setting as it is.
                ConfigProxy.Configuration.GSMJammingDetEnable = (byte)(value ? 1 : 0);
                if (!value)
                {
                    ConfigProxy.Configuration.DisableJammingSiren = 1;
                    OnPropertyChanged("DisableJammingSiren");
                }

                OnPropertyChanged("IsChangedGSMJammingDetEnable");
            }
        }

        public bool OriginalGSMJammingDetEnable
        {
            get { return ConfigProxyOrig.Configuration.GSMJammingDetEnable != 0; }
        }

        public bool IsChangedGSMJammingDetEnable { get { return !GSMJammingDetEnable.Equals(OriginalGSMJammingDetEnable); } }

        #endregion

        #region lun11m3::ExtenderAKBControlEnable

        // lun11m3::ExtenderAKBControlEnable
        public bool AKBControlEnable
        {
            // True only on exactly 1. This maps to ExtenderAKBControlEnable, which is a different
            // field from the AKBControlEnable that the constructor sets to 255.
            get { return ConfigProxy.Configuration.ExtenderAKBControlEnable == 1; }
            set
            {
                ConfigProxy.Configuration.ExtenderAKBControlEnable = value ? (byte)1 : (byte)0;
                OnPropertyChanged("IsChangedAKBControlEnable");
            }
        }

        public bool OriginalAKBControlEnable
        {
            get { return ConfigProxyOrig.Configuration.ExtenderAKBControlEnable == 1; }
        }

        public bool IsChangedAKBControlEnable
        {
            get { return !AKBControlEnable.Equals(OriginalAKBControlEnable); }
        }
        #endregion

        #region lun11m3::EnableRemotePhoto
        public bool EnableRemotePhoto
        {
            get { return ConfigProxy.Configuration.EnableRemotePhoto == 1; }
            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.EnableRemotePhoto = 1;
                }
                else
                {
                    ConfigProxy.Configuration.EnableRemotePhoto = 0;
                }
                OnPropertyChanged("IsChangedEnableRemotePhoto");
            }
        }

        /// <summary>
        /// Returned as object, a boxed bool, and false when no original proxy is available.
        /// </summary>
        public object OriginalEnableRemotePhoto
        {
            get { return ConfigProxyOrig != null? ConfigProxyOrig.Configuration.EnableRemotePhoto == 1: false; }
        }

        /// <summary>
        /// bool.Equals(object) is true only for a boxed bool with the same value, so comparing
        /// against the boxed original works as a plain bool comparison.
        /// </summary>
        public bool IsChangedEnableRemotePhoto { get { return !EnableRemotePhoto.Equals(OriginalEnableRemotePhoto); } }
        #endregion

        #region lun11m3::SendImageOnAlarmButton
        public bool SendImageOnAlarmButton
        {
            get { return ConfigProxy.Configuration.SendImageOnAlarmButton == 1; }
            set
            {
                if (value)
                    ConfigProxy.Configuration.SendImageOnAlarmButton = 1;
                else
                {
                    ConfigProxy.Configuration.SendImageOnAlarmButton = 0;
                }
                OnPropertyChanged("IsChangedSendImageOnAlarmButton");
            }
        }

        public object OriginalSendImageOnAlarmButton
        {
            get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.SendImageOnAlarmButton == 1 : false; }
        }

        public bool IsChangedSendImageOnAlarmButton { get { return !SendImageOnAlarmButton.Equals(OriginalSendImageOnAlarmButton); } }

        #endregion

        #region lun11m3::TimeSyncCorrection

        // lun11m3::TimeSyncCorrection
        public string SyncTimeCorrection
        {
            // The signed byte is shown as decimal text, for example "-5".
            get { return ConfigProxy.Configuration.TimeSyncCorrection.ToString(); }
            set
            {
                // sbyte.Parse throws on text that is not a whole number or that lies outside -128
                // to 127; the stored value then stays as it was and no change is signalled.
                ConfigProxy.Configuration.TimeSyncCorrection = sbyte.Parse(value);
                OnPropertyChanged("IsChangedSyncTimeCorrection");
            }
        }

        public string OriginalSyncTimeCorrection
        {
            // Empty when there is no original copy, so IsChangedSyncTimeCorrection then reports a
            // change for any current value.
            get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.TimeSyncCorrection.ToString() : string.Empty; }
        }

        public bool IsChangedSyncTimeCorrection { get { return !SyncTimeCorrection.Equals(OriginalSyncTimeCorrection); } }

        #endregion

        #region lun11m3::ZoneNextAlarmDelay

        // lun11m3::ZoneNextAlarmDelay
        public byte ReactivateZonesDelay
        {
            // Raw byte with no range check and no unit conversion.
            get { return ConfigProxy.Configuration.ZoneNextAlarmDelay; }
            set
            {
                ConfigProxy.Configuration.ZoneNextAlarmDelay = value;
                OnPropertyChanged("IsChangedReactivateZonesDelay");
            }
        }

        public byte OriginalReactivateZonesDelay
        {
            get { return ConfigProxyOrig.Configuration.ZoneNextAlarmDelay; }
        }

        public bool IsChangedReactivateZonesDelay
        {
            get { return !ReactivateZonesDelay.Equals(OriginalReactivateZonesDelay); }
        }

        #endregion

        #region lun11m3::AlarmFilterDisable

        // lun11m3::AlarmFilterDisable
        public bool UseAlarmLimit
        {
            // True only when the stored byte is exactly 2, so 0, 1 and any other code read false.
            // The setter writes 2 or 0.
            get { return ConfigProxy.Configuration.alarms_filter_disable == 2; }
            set
            {
                if (value)
                    ConfigProxy.Configuration.alarms_filter_disable = 2;
                else
                {
                    ConfigProxy.Configuration.alarms_filter_disable = 0;
                }

                // Also refreshes IsUseAlarmLimit and IsShadingText, which are derived from this
                // value and have no setters of their own.
                OnPropertyChanged("IsChangedUseAlarmLimit");
                OnPropertyChanged("IsUseAlarmLimit");
                OnPropertyChanged("IsShadingText");
            }
        }

        public object OriginalUseAlarmLimit
        {
            get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.alarms_filter_disable == 2 : false; }
        }

        public bool IsChangedUseAlarmLimit { get { return !UseAlarmLimit.Equals(OriginalUseAlarmLimit); } }
        /// <summary>
        /// Returns a color name as text: "Black" while the limit is on, "DarkGray" while it is off.
        /// </summary>
        public string IsShadingText { get { return UseAlarmLimit ? "Black" : "DarkGray"; } }

        public bool IsUseAlarmLimit { get { return UseAlarmLimit; } }
        #endregion

        #region lun11m3::alarms_amount

        // lun11m3::alarms_amount
        public ushort AlarmNumber
        {
            // Raw 16-bit count from 0 to 65535, stored without checks.
            get { return ConfigProxy.Configuration.alarms_amount; }
            set
            {
                ConfigProxy.Configuration.alarms_amount = value;
                OnPropertyChanged("IsChangedAlarmNumber");
            }
        }

        public ushort OriginalAlarmNumber
        {
            get { return ConfigProxyOrig.Configuration.alarms_amount; }
        }

        public bool IsChangedAlarmNumber
        {
            get { return !AlarmNumber.Equals(OriginalAlarmNumber); }
        }

        #endregion

        #region lun11m3::wireZoneProcessingDelay2

        // lun11m3::wireZoneProcessingDelay2
        public List<string> DelayAfterSwitchingOnList { get; set; }

        public Dictionary<byte, string> DelayAfterSwitchingOn
        {
            get { return _delayAfterSwitchingOn; }
            set { _delayAfterSwitchingOn = value; }
        }

        /// <summary>
        /// Shows the text for wireZoneProcessingDelay2: 255 gives "30 sec" and 3 gives "3 min". The
        /// result is empty when there is no working proxy.
        /// </summary>
        public string DelayAfterSwitchingOnCount
        {
            get
            {
                string count = string.Empty;
                if (ConfigProxy != null)
                {
                    byte delAftOn = ConfigProxy.Configuration.wireZoneProcessingDelay2;
                    // TryGetValue sets count to null when the code has no entry, such as 6, so the
                    // getter then returns null instead of the empty string.
                    DelayAfterSwitchingOn.TryGetValue(delAftOn, out count);
                }

                return count;
            }

            set 
            {
                // KeyByValue runs even when ConfigProxy is null; only the store is skipped.
                var key = DelayAfterSwitchingOn.KeyByValue(value);
                if (ConfigProxy != null)
                   ConfigProxy.Configuration.wireZoneProcessingDelay2 = key;

                OnPropertyChanged("IsChangedDelayAfterSwitchingOnCount");
            }
        }

        public string OriginalDelayAfterSwitchingOnCount
        {
            get
            {
                string count = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    byte delAftOn = ConfigProxyOrig.Configuration.wireZoneProcessingDelay2;
                    DelayAfterSwitchingOn.TryGetValue(delAftOn, out count);
                }

                return count;
            }
        }

        public bool IsChangedDelayAfterSwitchingOnCount
        {
            // Compares the two display strings, not the raw codes.
            get { return !DelayAfterSwitchingOnCount.Equals(OriginalDelayAfterSwitchingOnCount); }
        }

        #endregion

        #region lun11m3::chargeBoost

        public bool FastBatteryCharging
        {
            // Inverted: chargeBoost 0 reads as fast charging on. Setting true writes 0 and setting
            // false writes 1.
            get { return ConfigProxy.Configuration.chargeBoost == 0; }
            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.chargeBoost = 0;
                }
                else
                {
                    ConfigProxy.Configuration.chargeBoost = 1;
                }

                OnPropertyChanged("IsChangedFastBatteryCharging");
            }
        }

        public bool OriginalFastBatteryCharging
        {
            get { return ConfigProxyOrig.Configuration.chargeBoost == 0; }
        }

        public bool IsChangedFastBatteryCharging
        {
            get { return !FastBatteryCharging.Equals(OriginalFastBatteryCharging); }
        }

        #endregion

        #region lun11m3::batteryType

        public List<string> BatteryTypeList { get; set; }

        public Dictionary<byte, string> BatteryTypeDctnr
        {
            get { return _batteryTypeDctnr; }
            set { _batteryTypeDctnr = value; }
        }

        public string BatteryType
        {
            get
            {
                string bType = string.Empty;
                if (ConfigProxy != null)
                {
                    byte batType = ConfigProxy.Configuration.batteryType;
                    // 255 is folded to 0 before the lookup, so such a value shows the lead-acid
                    // entry. The stored byte stays 255 until the setter runs.
                    batType = batType == 255 ? (byte)0 : batType;
                    BatteryTypeDctnr.TryGetValue(batType, out bType);
                }

                return bType;
            }

            set
            {
                // Selecting "Li-Ion" stores 2 and selecting "LiFePO4 (LFP)" stores 1.
                var key = BatteryTypeDctnr.KeyByValue(value);
                if (ConfigProxy != null)
                    ConfigProxy.Configuration.batteryType = key;
                OnPropertyChanged("IsChangedBatteryType");
                // Refreshes IsVisibleLifePo because it is derived from the same byte.
                OnPropertyChanged("IsVisibleLifePo");
            }
        }

        public string OriginalBatteryType
        {
            get
            {
                string bType = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    byte batType = ConfigProxyOrig.Configuration.batteryType;
                    batType = batType == 255 ? (byte) 0 : batType;
                    _batteryTypeDctnr.TryGetValue(batType, out bType);
                }

                return bType;
            }
        }

        public bool IsChangedBatteryType
        {
            get { return !BatteryType.Equals(OriginalBatteryType); }
        }

        public bool IsVisibleLifePo
        {
            get
            {
                var configProxy = ConfigProxy.Configuration;
                // Checks the raw byte, so it is true only for code 1, the LiFePO4 entry, and the
                // 255 folding does not affect it.
                return configProxy.batteryType == 1;
            }
        }


        #endregion

        #region lun11m3::SntpServer

        // lun11m3::SntpServer
        public string SntpIp
        {
            get
            {
                // SntpServer is a char array; a null array reads as an empty string.
                var sntpIp = ConfigProxy.Configuration.SntpServer;
                if (sntpIp != null)
                {
                    string ip = new string(sntpIp);
                    // Building a string from the whole array keeps its padding characters, so they
                    // are stripped before the text is returned or compared.
                    return ip.RemoveNullTeminateCharacters();
                }

                return string.Empty;
            }
            set
            {
                // Converted to a 32-character array to match the fixed field.
                ConfigProxy.Configuration.SntpServer = value.ConvertStringToCharArray(32);
                OnPropertyChanged("IsChangedSntpIp");
            }
        }

        public string OriginalSntpIp
        {
            get
            {
                var sntpIp = ConfigProxyOrig.Configuration.SntpServer;
                if (sntpIp != null)
                {
                    string ip = new string(sntpIp);
                    return ip.RemoveNullTeminateCharacters();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Both sides are stripped the same way, so a difference in padding alone does not count as
        /// a change.
        /// </summary>
        public bool IsChangedSntpIp { get { return !(SntpIp.Equals(OriginalSntpIp)); } }

        #endregion

        #region lun11m3::SntpPort

        // lun11m3::SntpPort
        public ushort PortSntp
        {
            // Raw 16-bit port number stored directly in the configuration.
            get { return ConfigProxy.Configuration.SntpPort; }
            set
            {
                ConfigProxy.Configuration.SntpPort = string.IsNullOrEmpty(value.ToString())? (ushort) 123 : value;
                OnPropertyChanged("IsChangedPortSntp");
            }
        }

        public ushort OriginalPortSntp
        {
            get { return ConfigProxyOrig.Configuration.SntpPort; }
        }

        public bool IsChangedPortSntp { get { return !(PortSntp.Equals(OriginalPortSntp)); } }

        #endregion

        #region lun11m3::DstStart.Month

        // lun11m3::DstStart.Month
        public string MonthStartSelect
        {
            get
            {
                string strMonth = string.Empty;
                // The stored byte is cast to MonthEnum. A code with no entry leaves strMonth null,
                // because TryGetValue overwrites the empty-string initializer.
                _month.TryGetValue((MonthEnum)ConfigProxy.Configuration.DstStart.Month, out strMonth);
                return strMonth;
            }
            set
            {
                // KeyByValue maps the chosen name back to its enum key, which is narrowed to the
                // byte that DstStart.Month holds.
                ConfigProxy.Configuration.DstStart.Month = (byte)_month.KeyByValue(value);
                OnPropertyChanged("IsChangedMonthStartSelect");
            }
        }

        public string OriginalMonthStartSelect
        {
            get
            {
                string strMonth = string.Empty;
                _month.TryGetValue((MonthEnum)ConfigProxyOrig.Configuration.DstStart.Month, out strMonth);
                return strMonth;
            }
        }

        /// <summary>
        /// Both sides go through the same month table, so the check compares names, not bytes.
        /// </summary>
        public bool IsChangedMonthStartSelect { get { return !MonthStartSelect.Equals(OriginalMonthStartSelect); } }

        #endregion

        #region lun11m3::DstEnd.Month

        // lun11m3::DstEnd.Month
        public string MonthEndSelect
        {
            get
            {
                string strMonth = string.Empty;
                // Same mapping as the start month, applied to the end-of-DST moment.
                _month.TryGetValue((MonthEnum)ConfigProxy.Configuration.DstEnd.Month, out strMonth);
                return strMonth;
            }
            set
            {
                ConfigProxy.Configuration.DstEnd.Month = (byte)_month.KeyByValue(value);
                OnPropertyChanged("IsChangedMonthEndSelect");
            }
        }

        public string OriginalMonthEndSelect
        {
            get
            {
                string strMonth = string.Empty;
                _month.TryGetValue((MonthEnum)ConfigProxyOrig.Configuration.DstEnd.Month, out strMonth);
                return strMonth;
            }
        }

        public bool IsChangedMonthEndSelect { get { return !MonthEndSelect.Equals(OriginalMonthEndSelect); } }
        #endregion

        #region lun11m3::DstStart.Week

        // lun11m3::DstStart.Week
        public string WeekStartSelect
        {
            get
            {
                string strWeek = string.Empty;
                // Week bytes are cast to WeekEnum; the fifth choice is Last.
                _week.TryGetValue((WeekEnum)ConfigProxy.Configuration.DstStart.Week, out strWeek);
                return strWeek;
            }
            set
            {
                ConfigProxy.Configuration.DstStart.Week = (byte)_week.KeyByValue(value);
                OnPropertyChanged("IsChangedWeekStartSelect");
            }
        }

        public string OriginalWeekStartSelect
        {
            get
            {
                string strWeek = string.Empty;
                _week.TryGetValue((WeekEnum)ConfigProxyOrig.Configuration.DstStart.Week, out strWeek);
                return strWeek;
            }
        }

        public bool IsChangedWeekStartSelect { get { return !WeekStartSelect.Equals(OriginalWeekStartSelect); } }
        #endregion

        #region lun11m3::DstEnd.Week

        // lun11m3::DstEnd.Week
        public string WeekEndSelect
        {
            get
            {
                string strWeek = string.Empty;
                // Same week mapping as the start week, applied to DstEnd.
                _week.TryGetValue((WeekEnum)ConfigProxy.Configuration.DstEnd.Week, out strWeek);
                return strWeek;
            }
            set
            {
                ConfigProxy.Configuration.DstEnd.Week = (byte)_week.KeyByValue(value);
                OnPropertyChanged("IsChangedWeekEndSelect");
            }
        }

        public string OriginalWeekEndSelect
        {
            get
            {
                string strWeek = string.Empty;
                _week.TryGetValue((WeekEnum)ConfigProxyOrig.Configuration.DstEnd.Week, out strWeek);
                return strWeek;
            }
        }

        public bool IsChangedWeekEndSelect { get { return !WeekEndSelect.Equals(OriginalWeekEndSelect); } }
        #endregion

        #region lun11m3::DstStart.Day

        // lun11m3::DstStart.Day
        public string DayStartSelect
        {
            get
            {
                string strDay = string.Empty;
                // Day bytes are cast to DaysEnum and shown as localized weekday names.
                _days.TryGetValue((DaysEnum)ConfigProxy.Configuration.DstStart.Day, out strDay);
                return strDay;
            }
            set
            {
                ConfigProxy.Configuration.DstStart.Day = (byte)_days.KeyByValue(value);
                OnPropertyChanged("IsChangedDayStartSelect");
            }
        }


        public string OriginalDayStartSelect
        {
            get
            {
                string strDay = string.Empty;
                _days.TryGetValue((DaysEnum)ConfigProxyOrig.Configuration.DstStart.Day, out strDay);
                return strDay;
            }
        }

        public bool IsChangedDayStartSelect { get { return !DayStartSelect.Equals(OriginalDayStartSelect); } }
        #endregion

        #region lun11m3::DstEnd.Day

        // lun11m3::DstEnd.Day
        public string DayEndSelect
        {
            get
            {
                string strDay = string.Empty;
                // Same weekday mapping as the start day, applied to DstEnd.
                _days.TryGetValue((DaysEnum)ConfigProxy.Configuration.DstEnd.Day, out strDay);
                return strDay;
            }
            set
            {
                ConfigProxy.Configuration.DstEnd.Day = (byte)_days.KeyByValue(value);
                OnPropertyChanged("IsChangedDayEndSelect");
            }
        }

        public string OriginalDayEndSelect
        {
            get
            {
                string strDay = string.Empty;
                _days.TryGetValue((DaysEnum)ConfigProxyOrig.Configuration.DstEnd.Day, out strDay);
                return strDay;
            }
        }

        public bool IsChangedDayEndSelect { get { return !DayEndSelect.Equals(OriginalDayEndSelect); } }
        #endregion

        #region lun11m3::DstStart.Hour

        // lun11m3::DstStart.Hour
        public string HourStartSelect
        {
            get
            {
                string strHour = string.Empty;
                // Hour bytes are cast to HourEnum, so a stored 13 shows "13:00".
                _hour.TryGetValue((HourEnum)ConfigProxy.Configuration.DstStart.Hour, out strHour);
                return strHour;
            }
            set
            {
                ConfigProxy.Configuration.DstStart.Hour = (byte)_hour.KeyByValue(value);
                OnPropertyChanged("IsChangedHourStartSelect");
            }
        }

        public string OriginalHourStartSelect
        {
            get
            {
                string strHour = string.Empty;
                _hour.TryGetValue((HourEnum)ConfigProxyOrig.Configuration.DstStart.Hour, out strHour);
                return strHour;
            }
        }

        public bool IsChangedHourStartSelect { get { return !HourStartSelect.Equals(OriginalHourStartSelect); } }
        #endregion

        #region lun11m3::DstEnd.Hour

        // lun11m3::DstEnd.Hour
        public string HourEndSelect
        {
            get
            {
                string strHour = string.Empty;
                // Same hour mapping as the start hour, applied to DstEnd.
                _hour.TryGetValue((HourEnum)ConfigProxy.Configuration.DstEnd.Hour, out strHour);
                return strHour;
            }
            set
            {
                ConfigProxy.Configuration.DstEnd.Hour = (byte)_hour.KeyByValue(value);
                OnPropertyChanged("IsChangedHourEndSelect");
            }
        }

        public string OriginalHourEndSelect
        {
            get
            {
                string strHour = string.Empty;
                _hour.TryGetValue((HourEnum)ConfigProxyOrig.Configuration.DstEnd.Hour, out strHour);
                return strHour;
            }
        }

        public bool IsChangedHourEndSelect { get { return !HourEndSelect.Equals(OriginalHourEndSelect); } }
        #endregion

        #region lun11m3::EnableDst

        public bool EnableComboBoxDst
        {
            // Same test as EnableDst, but read-only; the setter of EnableDst raises its
            // notification so the DST selectors follow the checkbox.
            get{ return ConfigProxy.Configuration.DstEnable == 0; }
        }

        // lun11m3::EnableDst
        public bool EnableDst
        {
            // Inverted: DstEnable 0 reads as enabled. Setting true writes 0 and setting false
            // writes 1.
            get { return ConfigProxy.Configuration.DstEnable == 0; }
            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.DstEnable = 0;
                }
                else
                {
                    ConfigProxy.Configuration.DstEnable = 1;
                }

                OnPropertyChanged("IsChangedEnableDst");
                OnPropertyChanged("EnableComboBoxDst");
            }
        }

        public bool OriginalEnableDst
        {
            get { return ConfigProxyOrig.Configuration.DstEnable == 0; }
        }

        public bool IsChangedEnableDst { get { return !EnableDst.Equals(OriginalEnableDst); } }

        #endregion

        #region lun11m3::DisableArmWithTroubleConfirmation

        // DisableArmWithTroubleConfirmation
        public bool ConfirmationRequired
        {
            // Inverted: a stored 0 means confirmation is required. Setting true writes 0 and
            // setting false writes 1.
            get { return ConfigProxy.Configuration.DisableArmWithTroubleConfirmation == 0; }
            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.DisableArmWithTroubleConfirmation = 0;
                }
                else
                {
                    ConfigProxy.Configuration.DisableArmWithTroubleConfirmation = 1;
                }

                OnPropertyChanged("IsChangedConfirmationRequired");
            }
        }

        public bool OriginalConfirmationRequired
        {
            get { return ConfigProxyOrig.Configuration.DisableArmWithTroubleConfirmation == 0; }
        }

        public bool IsChangedConfirmationRequired { get { return !ConfirmationRequired.Equals(OriginalConfirmationRequired); } }

        #endregion

    }
}
