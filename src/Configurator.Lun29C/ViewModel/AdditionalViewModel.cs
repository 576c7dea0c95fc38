/*
 * Exposes the device's additional settings (master password, remote and USB configuration, jamming
 * detection, audio options, time sync and daylight-saving rules) as bindable string and bool
 * properties over a live configuration and an untouched original. Each setting comes as a trio:
 * the main property reads and writes ConfigProxy.Configuration, an Original twin reads the same
 * field from ConfigProxyOrig, and an IsChanged property compares the two. Setters write the raw
 * byte, then raise a notification for their IsChanged property so the view can mark edited fields.
 * Daylight-saving fields pass through enum-to-text dictionaries built in the constructor, which
 * must exist before any of those properties are read.
 */
namespace NorbeRex.Lun29C.ViewModel
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Languages;
    using Model;
    using Model.Enums;
    using SharedResources.Extensions;

    /// <summary>
    ///     The additional view model.
    /// </summary>
    public class AdditionalViewModel : Lun29CViewModelBase
    {
        /// <summary>
        /// Live configuration being edited. The as cast gives null when the model is another proxy
        /// type, and the getters below dereference it directly, so they need a
        /// Lun29CConfigurationProxy model.
        /// </summary>
        private Lun29CConfigurationProxy ConfigProxy
        {
            get { return _model as Lun29CConfigurationProxy; }
        }

        /// <summary>
        /// Baseline configuration that every Original property reads, so that the IsChanged
        /// properties compare edits against it; it is fetched from the model again on each access.
        /// </summary>
        private Lun29CConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun29CConfigurationProxy; }
        }

        /// <summary>
        /// Month, week, weekday and hour tables pair each enum value stored in the DST bytes with
        /// its display text; getters map byte to text, and setters map the chosen text back to a
        /// byte.
        /// </summary>
        private Dictionary<MonthEnum, string> _month;

        private Dictionary<WeekEnum, string> _week;

        private Dictionary<DaysEnum, string> _days;

        private Dictionary<HourEnum, string> _hour;

        /// <summary>
        /// Hold-time choices keyed by a byte that is ten times the shown number, e.g. 15 maps to
        /// "1.5" and 8 to "0.8"; only the values reach the view, through HoldTimeList.
        /// </summary>
        private Dictionary<byte, string> _timeHold;
     
        /// <summary>
        /// TimeZones
        /// </summary>
        public List<string> TimeZones { get; set; }

        /// <summary>
        /// MonthStartList
        /// </summary>
        public List<string> MonthStartList { get; set; }

        /// <summary>
        /// WeekStartList
        /// </summary>
        public List<string> WeekStartList { get; set; }

        /// <summary>
        /// DayStartList
        /// </summary>
        public List<string> DayStartList { get; set; }

        /// <summary>
        /// HourStartList
        /// </summary>
        public List<string> HourStartList { get; set; }

        /// <summary>
        /// MonthEndList
        /// </summary>
        public List<string> MonthEndList { get; set; }

        /// <summary>
        /// WeekEndList
        /// </summary>
        public List<string> WeekEndList { get; set; }

        /// <summary>
        /// DayEndList
        /// </summary>
        public List<string> DayEndList { get; set; }

        /// <summary>
        /// HourEndList
        /// </summary>
        public List<string> HourEndList { get; set; }

        /// <summary>
        /// HoldTimeList
        /// </summary>
        public List<string> HoldTimeList { get; set; }

        /// <summary>
        /// The master password.
        /// </summary>
        public string MasterPassword
        {
            get
            {
                // Unpacks the 32-bit field into its four bytes in machine order and decodes them
                // as ASCII, one character per byte; a stored 0 shows as an empty box instead of
                // four zero characters.
                return ConfigProxy.Configuration.MasterPassword == 0
                           ? string.Empty
                           : Encoding.ASCII.GetString(System.BitConverter.GetBytes(ConfigProxy.Configuration.MasterPassword));
            }

            set
            {
                // Packs the text into the uint with ToASCIIByteUIntNew and raises only
                // IsChangedMasterPassword, not MasterPassword itself.
                ConfigProxy.Configuration.MasterPassword = value.ToASCIIByteUIntNew();
                OnPropertyChanged("IsChangedMasterPassword");
            }
        }

        /// <summary>
        /// The original master password.
        /// </summary>
        public string OriginalMasterPassword
        {
            get
            {
                // Decoded exactly as MasterPassword is, so the two strings compare like for like.
                return ConfigProxyOrig.Configuration.MasterPassword == 0
                           ? string.Empty
                           : Encoding.ASCII.GetString(System.BitConverter.GetBytes(ConfigProxyOrig.Configuration.MasterPassword));
            }
        }

        /// <summary>
        /// The is changed master password.
        /// </summary>
        public bool IsChangedMasterPassword
        {
            get
            {
                // Compares decoded text rather than raw uints.
                return !MasterPassword.Equals(OriginalMasterPassword);
            }
        }

        /// <summary>
        /// The enable remote config.
        /// </summary>
        public bool EnableRemoteConfig
        {
            get
            {
                // Any nonzero byte reads as enabled, while the setter only ever writes 0 or 1.
                return ConfigProxy.Configuration.EnableRemoteConfig != 0;
            }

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

        /// <summary>
        /// The original enable remote config.
        /// </summary>
        public bool OriginalEnableRemoteConfig
        {
            get
            {
                return ConfigProxyOrig.Configuration.EnableRemoteConfig != 0;
            }
        }

        /// <summary>
        /// The is changed enable remote config.
        /// </summary>
        public bool IsChangedEnableRemoteConfig
        {
            get
            {
                return !EnableRemoteConfig.Equals(OriginalEnableRemoteConfig);
            }
        }

        /// <summary>
        /// The enable remote config usb.
        /// </summary>
        public bool EnableRemoteConfigUSB
        {
            get
            {
                // Unlike the other flags, only exactly 1 reads as true; a stored 2 or 255 shows as
                // unchecked.
                return ConfigProxy.Configuration.UsbConfigWithoutPass == 1; 
            }

            set
            {
                if (!value)
                {
                    ConfigProxy.Configuration.UsbConfigWithoutPass = 0;
                }
                else
                {
                    ConfigProxy.Configuration.UsbConfigWithoutPass = 1;
                }

                OnPropertyChanged("IsChangedEnableRemoteConfigUSB");
            }
        }

        /// <summary>
        /// The original enable remote config usb.
        /// </summary>
        public bool OriginalEnableRemoteConfigUSB
        {
            get
            {
                return ConfigProxyOrig.Configuration.UsbConfigWithoutPass == 1;
            }
        }

        /// <summary>
        /// The is changed enable remote config usb.
        /// </summary>
        public bool IsChangedEnableRemoteConfigUSB
        {
            get
            {
                return !EnableRemoteConfigUSB.Equals(OriginalEnableRemoteConfigUSB);
            }
        }

        /// <summary>
        /// The gsm jamming det enable.
        /// </summary>
        public bool GSMJammingDetEnable
        {
            get
            {
                // Any nonzero byte reads as on; the setter writes 1 or 0.
                return ConfigProxy.Configuration.enableJamming != 0;
            }

            set
            {
                ConfigProxy.Configuration.enableJamming = (byte)(value ? 1 : 0);
                OnPropertyChanged("IsChangedGSMJammingDetEnable");
            }
        }

        /// <summary>
        /// The original gsm jamming det enable.
        /// </summary>
        public bool OriginalGSMJammingDetEnable
        {
            get
            {
                return ConfigProxyOrig.Configuration.enableJamming != 0;
            }
        }

        /// <summary>
        /// The is changed gsm jamming det enable.
        /// </summary>
        public bool IsChangedGSMJammingDetEnable
        {
            get
            {
                return !GSMJammingDetEnable.Equals(OriginalGSMJammingDetEnable);
            }
        }

        /// <summary>
        /// The use codec.
        /// </summary>
        public bool UseCodec
        {
            get
            {
                // Inverted flag: audioCodecOn of 0 means the codec is used.
                return ConfigProxy.Configuration.audioCodecOn == 0;
            }

            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.audioCodecOn = 0;
                }
                else
                {
                    // Turning the codec off also forces audioTest and audioEntryNumOn to 1, which
                    // makes SoundTest and TurnOnSpeakerphone read false and DeviceChecking return
                    // "Hidden".
                    ConfigProxy.Configuration.audioCodecOn = 1;
                    ConfigProxy.Configuration.audioTest = 1;
                    ConfigProxy.Configuration.audioEntryNumOn = 1;
                }

                // Three fields can change at once, so UpdateBinding is given the whole view model
                // instead of a single property name.
                UpdateBinding(this);
            }
        }

        /// <summary>
        /// The original use codec.
        /// </summary>
        public bool OriginalUseCodec
        {
            get
            {
                return ConfigProxyOrig.Configuration.audioCodecOn == 0;
            }
        }

        /// <summary>
        /// The is changed use codec.
        /// </summary>
        public bool IsChangedUseCodec
        {
            get
            {
                return !UseCodec.Equals(OriginalUseCodec);
            }
        }

        /// <summary>
        /// The device checking.
        /// </summary>
        public string DeviceChecking
        {
            get
            {
                // Visibility text for the device-check controls: "Visible" while the sound test is
                // on (audioTest 0), "Hidden" for any other byte.
                var result = ConfigProxy.Configuration.audioTest == 0 ? "Visible" : "Hidden";
                return result;
            }
        }

        /// <summary>
        /// The sound test.
        /// </summary>
        public bool SoundTest
        {
            get
            {
                // Inverted like UseCodec: audioTest of 0 means the sound test is on.
                return ConfigProxy.Configuration.audioTest == 0;
            }

            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.audioTest = 0;
                }
                else
                {
                    ConfigProxy.Configuration.audioTest = 1;
                }

                // DeviceChecking derives from the same byte, so it is notified together with the
                // change flag.
                OnPropertyChanged("DeviceChecking");
                OnPropertyChanged("IsChangedSoundTest");
            }
        }

        /// <summary>
        /// The original sound test.
        /// </summary>
        public bool OriginalSoundTest
        {
            get
            {
                return ConfigProxyOrig.Configuration.audioTest == 0;
            }
        }

        /// <summary>
        /// The is changed sound test.
        /// </summary>
        public bool IsChangedSoundTest
        {
            get
            {
                return !SoundTest.Equals(OriginalSoundTest);
            }
        }

        /// <summary>
        /// Gets or sets the num test attempts list.
        /// </summary>
        public List<string> NumTestAttemptslList { get;  set; }

        /// <summary>
        /// The num test attempts.
        /// </summary>
        public string NumTestAttempts
        {
            get
            {
                var cfg = ConfigProxy.Configuration;
                // A stored 255 is rewritten to 0 on the configuration object itself before
                // display, so it shows as "1"; reading this property can therefore change the data
                // being edited.
                if (cfg.audioCntTest == 255)
                    cfg.audioCntTest = 0;

                // Stored 0-based and shown 1-based: audioCntTest 2 shows as "3", which matches the
                // NumTestAttemptslList entries "1" to "5".
                return (cfg.audioCntTest + 1).ToString();
            }

            set
            {
                // Reverses the offset, so choosing "3" stores 2; byte.Parse throws on text that is
                // not a number from 0 to 255, and then nothing is stored or notified.
                ConfigProxy.Configuration.audioCntTest = (byte)(byte.Parse(value) - 1);
                OnPropertyChanged("IsChangedNumTestAttempts");
            }
        }

        /// <summary>
        /// The original num test attempts.
        /// </summary>
        public string OriginalNumTestAttempts
        {
            get
            {
                var cfg = ConfigProxyOrig.Configuration;
                // A null original configuration yields an empty string, which differs from any
                // live value, so the field reads as changed.
                if (cfg == null)
                    return string.Empty;

                // Same 255-to-0 rewrite as NumTestAttempts, applied here to the original
                // configuration.
                if (cfg.audioCntTest == 255)
                    cfg.audioCntTest = 0;

                return (cfg.audioCntTest + 1).ToString();
            }
        }

        /// <summary>
        /// The is changed num test attempts.
        /// </summary>
        public bool IsChangedNumTestAttempts
        {
            get
            {
                return !NumTestAttempts.Equals(OriginalNumTestAttempts);
            }
        }

        /// <summary>
        /// The turn on speakerphone.
        /// </summary>
        public bool TurnOnSpeakerphone
        {
            get
            {
                // Inverted: audioEntryNumOn of 0 means on; setting UseCodec to false forces this
                // byte to 1.
                return ConfigProxy.Configuration.audioEntryNumOn == 0;
            }

            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.audioEntryNumOn = 0;
                }
                else
                {
                    ConfigProxy.Configuration.audioEntryNumOn = 1;
                }

                OnPropertyChanged("IsChangedTurnOnSpeakerphone");
            }
        }

        /// <summary>
        /// The original turn on speakerphone.
        /// </summary>
        public bool OriginalTurnOnSpeakerphone
        {
            get
            {
                return ConfigProxyOrig.Configuration.audioEntryNumOn == 0;
            }
        }

        /// <summary>
        /// The is changed turn on speakerphone.
        /// </summary>
        public bool IsChangedTurnOnSpeakerphone
        {
            get
            {
                return !TurnOnSpeakerphone.Equals(OriginalTurnOnSpeakerphone);
            }
        }

        /// <summary>
        /// Gets or sets the sound level list.
        /// </summary>
        public List<string> SoundLevelList { get; set; }

        /// <summary>
        /// The sound level count.
        /// </summary>
        public string SoundLevelCount
        {
            get
            {
                var cfg = ConfigProxy.Configuration;
                // Same 255-to-0 rewrite and 1-based display as NumTestAttempts: audioVol 5 shows
                // as "6", the top of SoundLevelList.
                if (cfg.audioVol == 255)
                    cfg.audioVol = 0;

                return (cfg.audioVol + 1).ToString();
            }

            set
            {
                // Choosing "1" stores 0 and choosing "6" stores 5.
                ConfigProxy.Configuration.audioVol = (byte)(byte.Parse(value) - 1);
                OnPropertyChanged("IsChangedSoundLevelCount");
            }
        }

        /// <summary>
        /// The original sound level count.
        /// </summary>
        public string OriginalSoundLevelCount
        {
            get
            {
                var cfg = ConfigProxyOrig.Configuration;
                if (cfg == null)
                    return string.Empty;

                if (cfg.audioVol == 255)
                    cfg.audioVol = 0;

                return (cfg.audioVol + 1).ToString();
            }
        }

        /// <summary>
        /// The is changed sound level count.
        /// </summary>
        public bool IsChangedSoundLevelCount
        {
            get
            {
                return !SoundLevelCount.Equals(OriginalSoundLevelCount);
            }
        }

        /// <summary>
        /// SyncTimeCorrection
        /// </summary>
        public string SyncTimeCorrection
        {
            get
            {
                // Signed byte shown as text, so the range is -128 to 127; e.g. -5 displays as
                // "-5".
                return ConfigProxy.Configuration.TimeSyncCorrection.ToString();
            }

            set
            {
                // sbyte.Parse throws on non-numeric text or on values outside -128..127, and then
                // the stored byte and the notification are both left untouched.
                ConfigProxy.Configuration.TimeSyncCorrection = sbyte.Parse(value);
                OnPropertyChanged("IsChangedSyncTimeCorrection");
            }
        }

        /// <summary>
        /// OriginalSyncTimeCorrection
        /// </summary>
        public string OriginalSyncTimeCorrection
        {
            get
            {
                // Falls back to empty when there is no original proxy; the other Original
                // properties dereference it directly.
                return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.TimeSyncCorrection.ToString() : string.Empty;
            }
        }

        /// <summary>
        /// IsChangedSyncTimeCorrection
        /// </summary>
        public bool IsChangedSyncTimeCorrection
        {
            get
            {
                return !SyncTimeCorrection.Equals(OriginalSyncTimeCorrection);
            }
        }

        /// <summary>
        /// SntpIp
        /// </summary>
        public string SntpIp
        {
            get
            {
                // A null char array reads as empty; otherwise the chars become a string that goes
                // through RemoveNullTeminateCharacters before it is bound and compared.
                var sntpIp = ConfigProxy.Configuration.SntpServer;
                if (sntpIp != null)
                {
                    var result = new string(sntpIp);
                    return StringExtensions.RemoveNullTeminateCharacters(result);
                }

                return string.Empty;
            }

            set
            {
                // Converted with a length of 32 by ConvertStringToCharArray before it is stored.
                ConfigProxy.Configuration.SntpServer = StringExtensions.ConvertStringToCharArray(value, 32);
                OnPropertyChanged("IsChangedSntpIp");
            }
        }

        /// <summary>
        /// IsChangedSntpIp
        /// </summary>
        public bool IsChangedSntpIp
        {
            get
            {
                // Both sides pass through the same array-to-string conversion, so the comparison
                // is on converted strings.
                return !SntpIp.Equals(OriginalSntpIp);
            }
        }

        /// <summary>
        /// OriginalSntpIp
        /// </summary>
        public string OriginalSntpIp
        {
            get
            {
                var sntpIp = ConfigProxyOrig.Configuration.SntpServer;
                if (sntpIp != null)
                {
                    var result = new string(sntpIp);
                    return StringExtensions.RemoveNullTeminateCharacters(result);
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// PortSntp
        /// </summary>
        public ushort PortSntp
        {
            get
            {
                // Bound as a plain ushort, so the accepted range is 0 to 65535.
                return ConfigProxy.Configuration.SntpPort;
            }

            set
            {
                ConfigProxy.Configuration.SntpPort = string.IsNullOrEmpty(value.ToString()) ? (ushort)123 : value;
                OnPropertyChanged("IsChangedPortSntp");
            }
        }

        /// <summary>
        /// IsChangedPortSntp
        /// </summary>
        public bool IsChangedPortSntp
        {
            get
            {
                return !PortSntp.Equals(OriginalPortSntp);
            }
        }

        /// <summary>
        /// OriginalPortSntp
        /// </summary>
        public ushort OriginalPortSntp
        {
            get
            {
                return ConfigProxyOrig.Configuration.SntpPort;
            }
        }

        /// <summary>
        /// The month start select.
        /// </summary>
        public string MonthStartSelect
        {
            get
            {
                var result = string.Empty;
                // Casts the stored byte to MonthEnum and looks up its text; when the byte is not a
                // key, TryGetValue sets result to null, not to the empty initial value.
                _month.TryGetValue((MonthEnum)ConfigProxy.Configuration.DstStart.Month, out result);
                return result;
            }

            set
            {
                // Reverse lookup from the chosen text to its MonthEnum through KeyByValue, then
                // narrowed through int to the byte field.
                ConfigProxy.Configuration.DstStart.Month = (byte)(int)_month.KeyByValue(value);
                OnPropertyChanged("IsChangedMonthStartSelect");
            }
        }

        /// <summary>
        /// The original mont start select.
        /// </summary>
        public string OriginalMonthStartSelect
        {
            get
            {
                var result = string.Empty;
                // Reads the original start month through the same _month table, so the texts are
                // comparable.
                _month.TryGetValue((MonthEnum)ConfigProxyOrig.Configuration.DstStart.Month, out result);
                return result;
            }
        }

        /// <summary>
        /// The is changed month start select.
        /// </summary>
        public bool IsChangedMonthStartSelect
        {
            get
            {
                return !MonthStartSelect.Equals(OriginalMonthStartSelect);
            }
        }

        /// <summary>
        /// The month end select.
        /// </summary>
        public string MonthEndSelect
        {
            get
            {
                var result = string.Empty;
                // The end of the DST period reads DstEnd but shares the _month table with the
                // start.
                _month.TryGetValue((MonthEnum)ConfigProxy.Configuration.DstEnd.Month, out result);
                return result;
            }

            set
            {
                ConfigProxy.Configuration.DstEnd.Month = (byte)(int)_month.KeyByValue(value);
                OnPropertyChanged("IsChangedMonthEndSelect");
            }
        }

        /// <summary>
        /// The original month end select.
        /// </summary>
        public string OriginalMonthEndSelect
        {
            get
            {
                var result = string.Empty;
                _month.TryGetValue((MonthEnum)ConfigProxyOrig.Configuration.DstEnd.Month, out result);
                return result;
            }
        }

        /// <summary>
        /// The is changed month end select.
        /// </summary>
        public bool IsChangedMonthEndSelect
        {
            get
            {
                return !MonthEndSelect.Equals(OriginalMonthEndSelect);
            }
        }

        /// <summary>
        /// The week start select.
        /// </summary>
        public string WeekStartSelect
        {
            get
            {
                var result = string.Empty;
                // Week ordinal of the DST start; _week holds First through Fourth plus Last.
                _week.TryGetValue((WeekEnum)ConfigProxy.Configuration.DstStart.Week, out result);
                return result;
            }

            set
            {
                // Chosen text is mapped back to its WeekEnum and stored as a byte in
                // DstStart.Week.
                ConfigProxy.Configuration.DstStart.Week = (byte)(int)_week.KeyByValue(value);
                OnPropertyChanged("IsChangedWeekStartSelect");
            }
        }

        /// <summary>
        /// The original week start select.
        /// </summary>
        public string OriginalWeekStartSelect
        {
            get
            {
                var result = string.Empty;
                _week.TryGetValue((WeekEnum)ConfigProxyOrig.Configuration.DstStart.Week, out result);
                return result;
            }
        }

        /// <summary>
        /// The is changed week start select.
        /// </summary>
        public bool IsChangedWeekStartSelect
        {
            get
            {
                return !WeekStartSelect.Equals(OriginalWeekStartSelect);
            }
        }

        /// <summary>
        /// The week end select.
        /// </summary>
        public string WeekEndSelect
        {
            get
            {
                var result = string.Empty;
                // Same _week lookup as the start, applied to DstEnd.Week.
                _week.TryGetValue((WeekEnum)ConfigProxy.Configuration.DstEnd.Week, out result);
                return result;
            }

            set
            {
                ConfigProxy.Configuration.DstEnd.Week = (byte)(int)_week.KeyByValue(value);
                OnPropertyChanged("IsChangedWeekEndSelect");
            }
        }

        /// <summary>
        /// The original week end select.
        /// </summary>
        public string OriginalWeekEndSelect
        {
            get
            {
                var result = string.Empty;
                _week.TryGetValue((WeekEnum)ConfigProxyOrig.Configuration.DstEnd.Week, out result);
                return result;
            }
        }

        /// <summary>
        /// The is changed week end select.
        /// </summary>
        public bool IsChangedWeekEndSelect
        {
            get
            {
                return !WeekEndSelect.Equals(OriginalWeekEndSelect);
            }
        }

        /// <summary>
        /// The day start select.
        /// </summary>
        public string DayStartSelect
        {
            get
            {
                var result = string.Empty;
                // Weekday of the DST start, looked up in _days.
                _days.TryGetValue((DaysEnum)ConfigProxy.Configuration.DstStart.Day, out result);
                return result;
            }

            set
            {
                ConfigProxy.Configuration.DstStart.Day = (byte)(int)_days.KeyByValue(value);
                OnPropertyChanged("IsChangedDayStartSelect");
            }
        }

        /// <summary>
        /// The original day start select.
        /// </summary>
        public string OriginalDayStartSelect
        {
            get
            {
                var result = string.Empty;
                _days.TryGetValue((DaysEnum)ConfigProxyOrig.Configuration.DstStart.Day, out result);
                return result;
            }
        }

        /// <summary>
        /// The is changed day start select.
        /// </summary>
        public bool IsChangedDayStartSelect
        {
            get
            {
                return !DayStartSelect.Equals(OriginalDayStartSelect);
            }
        }

        /// <summary>
        /// The day end select.
        /// </summary>
        public string DayEndSelect
        {
            get
            {
                var result = string.Empty;
                // Same _days lookup, applied to DstEnd.Day.
                _days.TryGetValue((DaysEnum)ConfigProxy.Configuration.DstEnd.Day, out result);
                return result;
            }
            set
            {
                ConfigProxy.Configuration.DstEnd.Day = (byte)(int)_days.KeyByValue(value);
                OnPropertyChanged("IsChangedDayEndSelect");
            }
        }

        /// <summary>
        /// The original day end select.
        /// </summary>
        public string OriginalDayEndSelect
        {
            get
            {
                var result = string.Empty;
                _days.TryGetValue((DaysEnum)ConfigProxyOrig.Configuration.DstEnd.Day, out result);
                return result;
            }
        }

        /// <summary>
        /// The is changed day end select.
        /// </summary>
        public bool IsChangedDayEndSelect
        {
            get
            {
                return !DayEndSelect.Equals(OriginalDayEndSelect);
            }
        }

        /// <summary>
        /// The hour start select.
        /// </summary>
        public string HourStartSelect
        {
            get
            {
                var result = string.Empty;
                // Hour of the DST start shown as "HH:00"; e.g. HourEnum.Two maps to "02:00".
                _hour.TryGetValue((HourEnum)ConfigProxy.Configuration.DstStart.Hour, out result);
                return result;
            }

            set
            {
                // Choosing "14:00" stores the byte of HourEnum.Fourteen.
                ConfigProxy.Configuration.DstStart.Hour = (byte)(int)_hour.KeyByValue(value);
                OnPropertyChanged("IsChangedHourStartSelect");
            }
        }

        /// <summary>
        /// The original hour start select.
        /// </summary>
        public string OriginalHourStartSelect
        {
            get
            {
                var result = string.Empty;
                _hour.TryGetValue((HourEnum)ConfigProxyOrig.Configuration.DstStart.Hour, out result);
                return result;
            }
        }

        /// <summary>
        /// The is changed hour start select.
        /// </summary>
        public bool IsChangedHourStartSelect
        {
            get
            {
                return !HourStartSelect.Equals(OriginalHourStartSelect);
            }
        }

        /// <summary>
        /// The hour end select.
        /// </summary>
        public string HourEndSelect
        {
            get
            {
                var result = string.Empty;
                // Same _hour lookup as the start, applied to DstEnd.Hour.
                _hour.TryGetValue((HourEnum)ConfigProxy.Configuration.DstEnd.Hour, out result);
                return result;
            }

            set
            {
                ConfigProxy.Configuration.DstEnd.Hour = (byte)(int)_hour.KeyByValue(value);
                OnPropertyChanged("IsChangedHourEndSelect");
            }
        }

        /// <summary>
        /// The original hour end select.
        /// </summary>
        public string OriginalHourEndSelect
        {
            get
            {
                var result = string.Empty;
                _hour.TryGetValue((HourEnum)ConfigProxyOrig.Configuration.DstEnd.Hour, out result);
                return result;
            }
        }

        /// <summary>
        /// The is changed hours end select.
        /// </summary>
        public bool IsChangedHourEndSelect
        {
            get
            {
                return !HourEndSelect.Equals(OriginalHourEndSelect);
            }
        }

        /// <summary>
        /// The enable combo box dst.
        /// </summary>
        public bool EnableComboBoxDst
        {
            get
            {
                // Same inverted test as EnableDst, exposed as its own property so that the DST
                // combo boxes can bind their enabled state to it.
                return ConfigProxy.Configuration.DstEnable == 0;
            }
        }

        /// <summary>
        /// The enable dst.
        /// </summary>
        public bool EnableDst
        {
            get
            {
                // Inverted: DstEnable of 0 means daylight saving is on.
                return ConfigProxy.Configuration.DstEnable == 0;
            }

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
                // EnableComboBoxDst reads the same byte, so it is notified here to switch the
                // combos on or off.
                OnPropertyChanged("EnableComboBoxDst");
            }
        }

        /// <summary>
        /// The original enable dst.
        /// </summary>
        public bool OriginalEnableDst
        {
            get
            {
                return ConfigProxyOrig.Configuration.DstEnable == 0;
            }
        }

        /// <summary>
        /// The is changed enable dst.
        /// </summary>
        public bool IsChangedEnableDst
        {
            get
            {
                return !EnableDst.Equals(OriginalEnableDst);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdditionalViewModel"/> class.
        /// </summary>
        /// <param name="model">
        /// The model.
        /// </param>
        public AdditionalViewModel(BaseLun29CConfigurationProxy model)
            : base(model)
        {
            // Time-zone offsets as text: Range(-12, 25) yields 25 values, from "-12" to "12".
            TimeZones = new List<string>(Enumerable.Range(-12, 25).Select(x => x.ToString()).ToList());
            // Sound levels "1" to "6", stored as audioVol 0 to 5 through SoundLevelCount.
            SoundLevelList = new List<string>(Enumerable.Range(1, 6).Select(x => x.ToString()).ToList());
            // Test attempt counts "1" to "5", stored as audioCntTest 0 to 4 through
            // NumTestAttempts.
            NumTestAttemptslList = new List<string>(Enumerable.Range(1, 5).Select(x => x.ToString()).ToList());

            // Month names come from Language resources, so the combo texts and the reverse lookups
            // in the setters use the same localized strings.
            _month = new Dictionary<MonthEnum, string> {
                                                            { MonthEnum.January, Language.January }, 
                                                            { MonthEnum.February, Language.February }, 
                                                            { MonthEnum.March, Language.March },
                                                            { MonthEnum.April, Language.April }, 
                                                            { MonthEnum.May, Language.May }, 
                                                            { MonthEnum.June, Language.June },
                                                            { MonthEnum.July, Language.July }, 
                                                            { MonthEnum.August, Language.August }, 
                                                            { MonthEnum.September, Language.September },
                                                            { MonthEnum.October, Language.October }, 
                                                            { MonthEnum.November, Language.November },
                                                            { MonthEnum.December, Language.December }
                                                           };

            // Five week ordinals, with Last following Fourth.
            _week = new Dictionary<WeekEnum, string> {
                                                            { WeekEnum.First, Language.First }, 
                                                            { WeekEnum.Second, Language.Second }, 
                                                            { WeekEnum.Third, Language.Third },
                                                            { WeekEnum.Fourth, Language.Forth }, 
                                                            { WeekEnum.Last, Language.Last }
                                                        };

            _days =  new Dictionary<DaysEnum, string> {
                                                              { DaysEnum.Monday, Language.Monday }, 
                                                              { DaysEnum.Tuesday, Language.Tuesday }, 
                                                              { DaysEnum.Wednesday, Language.Wednesday },
                                                              { DaysEnum.Thursday, Language.Thursday }, 
                                                              { DaysEnum.Friday, Language.Friday }, 
                                                              { DaysEnum.Saturday, Language.Saturday }, 
                                                              { DaysEnum.Sunday, Language.Sunday }
                                                          };

            // Hour labels are fixed strings rather than Language resources.
            _hour = new Dictionary<HourEnum, string> { { HourEnum.Zero, "00:00" }, 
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
                                                              { HourEnum.TwentyThree, "23:00" }
                                                          };

            // Keys run 8, 10, 15 and so on up to 50, each ten times its label.
            _timeHold = new Dictionary<byte, string> {  { 8, "0.8" }, 
                                                             { 10, "1.0" }, 
                                                             { 15, "1.5" },
                                                             { 20, "2.0" }, 
                                                             { 25, "2.5" }, 
                                                             { 30, "3.0" }, 
                                                             { 35, "3.5" },
                                                             { 40, "4.0" }, 
                                                             { 45, "4.5" }, 
                                                             { 50, "5.0" }
                                                         };

            // Start and end combos get separate list copies built from the same dictionaries, so
            // every entry is text that the getters can return and the setters can look up.
            MonthStartList = new List<string>(_month.Values);
            WeekStartList = new List<string>(_week.Values);
            DayStartList = new List<string>(_days.Values);
            HourStartList = new List<string>(_hour.Values);
            MonthEndList = new List<string>(_month.Values);
            WeekEndList = new List<string>(_week.Values);
            DayEndList = new List<string>(_days.Values);
            HourEndList = new List<string>(_hour.Values);
            HoldTimeList = new List<string>(_timeHold.Values);

            model.CloneAdditional();
        }
    }
}
