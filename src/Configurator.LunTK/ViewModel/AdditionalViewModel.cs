/*
 * Exposes the Additional tab's settings as bindable properties that read and write fields of the
 * configuration held by the model's LunTKConfigurationProxy. Editable properties come with an
 * IsChanged companion that compares the current value with the configuration from
 * GetOriginalLunConfigurationProxy. Setters raise a notification for that companion; EnableDst
 * also raises one for EnableComboBoxDst. Raw device fields are converted on the way in and out:
 * byte flags to bool, the password to four ASCII bytes, DST parts and hold time to text through
 * lookup dictionaries built in the constructor, and zone descriptions to big-endian UTF-16.
 * Contact ID codes are not rejected by their setters; IDataErrorInfo reports out-of-range values
 * instead.
 */
namespace NorbeRex.LunTK.ViewModel
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Text;
    using Languages;
    using Model;
    using Model.Enums;
    using SharedResources.Extensions;
    using DaysEnum = NorbeRex.Lun27C.Model.Enums.DaysEnum;
    using HourEnum = NorbeRex.Lun27C.Model.Enums.HourEnum;
    using MonthEnum = NorbeRex.Lun27C.Model.Enums.MonthEnum;

    /// <summary>
    /// This class describes ViewModel for tab Additional: master password, remote configuration, time
    /// synchronisation (SNTP, DST), sound/vibro notifications, power and battery control,
    /// alarm button hold time, Contact ID codes and descriptions of the internal and external zone
    /// </summary>
    public class AdditionalViewModel : LunTKViewModelBase, IDataErrorInfo
    {
        #region Properties

        /// <summary>
        /// Допустимые коды Contact ID зон
        /// </summary>
        public const ushort MinCid = 100;
        /// <summary>
        /// Both limits are inclusive. IsCidValid and the IDataErrorInfo indexer use them, and they
        /// also appear in the range error message.
        /// </summary>
        public const ushort MaxCid = 999;

        /// <summary>
        /// Maps each raw byte value, cast to the enum, to its display text. Get&lt;T&gt; uses the
        /// mapping forward, and the DST setters use it in reverse through KeyByValue. The combo box
        /// lists are built from its values.
        /// </summary>
        private readonly Dictionary<MonthEnum, string> _month;
        private readonly Dictionary<WeekEnum, string> _week;
        private readonly Dictionary<DaysEnum, string> _days;
        private readonly Dictionary<HourEnum, string> _hour;

        /// <summary>
        /// Время удержания тревожной кнопки (в десятых долях секунды)
        /// </summary>
        private readonly Dictionary<byte, string> _timeHold;

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Every lookup table is filled before the lists that copy its values.
        /// model.CloneAdditional() is the last step, after all lists exist.
        /// </summary>
        public AdditionalViewModel(BaseLunTKConfigurationProxy model) : base(model)
        {
            // Range(-12, 25) yields the 25 values -12..12, kept as strings. They match
            // SyncTimeCorrection, which parses its text back into an sbyte.
            TimeZones = new List<string>(Enumerable.Range(-12, 25).Select(x => x.ToString()).ToList());
            _month = new Dictionary<MonthEnum, string>
                {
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
            // Keys are WeekEnum values from this module's Model.Enums. The month, day and hour
            // enums come from the Lun27C model through the aliases above.
            _week = new Dictionary<WeekEnum, string>
                {
                    { WeekEnum.First, Language.First },
                    { WeekEnum.Second, Language.Second },
                    { WeekEnum.Third, Language.Third },
                    { WeekEnum.Fourth, Language.Forth },
                    { WeekEnum.Last, Language.Last }
                };
            _days = new Dictionary<DaysEnum, string>
                {
                    { DaysEnum.Monday, Language.Monday },
                    { DaysEnum.Tuesday, Language.Tuesday },
                    { DaysEnum.Wednesday, Language.Wednesday },
                    { DaysEnum.Thursday, Language.Thursday },
                    { DaysEnum.Friday, Language.Friday },
                    { DaysEnum.Saturday, Language.Saturday },
                    { DaysEnum.Sunday, Language.Sunday }
                };
            // Keys 0..23 are cast straight to HourEnum, and the text is the hour padded to two
            // digits. For example, 7 becomes "07:00".
            _hour = Enumerable.Range(0, 24).ToDictionary(h => (HourEnum)h, h => string.Format("{0:00}:00", h));
            // Keys are the raw TimeButtonToAlarm values in tenths of a second, and the texts are
            // seconds. For example, key 15 shows as "1.5". A stored byte missing from this table,
            // such as 12, displays as empty.
            _timeHold = new Dictionary<byte, string>
                {
                    { 8, "0.8" },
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

            // Start and end lists are separate List instances with the same texts, so each pair of
            // combo boxes binds to its own collection.
            MonthStartList = new List<string>(_month.Values);
            WeekStartList = new List<string>(_week.Values);
            DayStartList = new List<string>(_days.Values);
            HourStartList = new List<string>(_hour.Values);
            MonthEndList = new List<string>(_month.Values);
            WeekEndList = new List<string>(_week.Values);
            DayEndList = new List<string>(_days.Values);
            HourEndList = new List<string>(_hour.Values);
            HoldTimeList = new List<string>(_timeHold.Values);

            // Runs after the lists above are assigned. The model is passed to the base constructor
            // first.
            model.CloneAdditional();
        }

        #endregion Constructor

        #region Config properties

        /// <summary>
        /// The model passed to the constructor must be a LunTKConfigurationProxy. Otherwise the
        /// as-cast gives null, and every property that goes through Conf throws
        /// NullReferenceException.
        /// </summary>
        private LunTKConfigurationProxy ConfigProxy
        {
            get { return _model as LunTKConfigurationProxy; }
        }

        private LunTKConfigurationProxy ConfigProxyOrig
        {
            // The as-cast gives null when there is no original proxy, or when it is not a
            // LunTKConfigurationProxy. OrigConf handles that null.
            get { return _model.GetOriginalLunConfigurationProxy() as LunTKConfigurationProxy; }
        }

        private LunTKConfiguration Conf
        {
            get { return ConfigProxy.Configuration; }
        }

        private LunTKConfiguration OrigConf
        {
            // Without an original proxy, the current configuration is used as the baseline, so
            // every IsChanged property compares a value with itself and returns false.
            get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration : Conf; }
        }

        /// <summary>
        /// Writes only 0 or 1. Most getters below test != 0, so any nonzero byte already on the
        /// device reads as true.
        /// </summary>
        private static byte ToByte(bool value)
        {
            return (byte)(value ? 1 : 0);
        }

        #endregion Config properties

        #region Lists

        public List<string> TimeZones { get; set; }
        public List<string> MonthStartList { get; set; }
        public List<string> WeekStartList { get; set; }
        public List<string> DayStartList { get; set; }
        public List<string> HourStartList { get; set; }
        public List<string> MonthEndList { get; set; }
        public List<string> WeekEndList { get; set; }
        public List<string> DayEndList { get; set; }
        public List<string> HourEndList { get; set; }
        public List<string> HoldTimeList { get; set; }

        #endregion Lists

        #region Master password and remote configuration

        public string MasterPassword
        {
            // Decodes the packed uint on every read, so the text always reflects the stored four
            // bytes rather than what was typed.
            get { return GetMasterPassword(Conf.MasterPassword); }
            set
            {
                // The buffer starts zeroed, so a password shorter than four characters is padded
                // with zero bytes. Characters beyond the fourth are dropped.
                byte[] passwordBytes = new byte[4];
                // A null value is treated as empty, which stores 0 and then reads back as an empty
                // password. Encoding.ASCII turns non-ASCII characters into '?'.
                byte[] valueBytes = Encoding.ASCII.GetBytes(value ?? string.Empty);
                System.Array.Copy(valueBytes, passwordBytes, System.Math.Min(valueBytes.Length, passwordBytes.Length));
                // Bytes are packed in the machine's byte order. On little-endian hardware "12"
                // gives bytes 31 32 00 00 and the value 0x00003231.
                Conf.MasterPassword = System.BitConverter.ToUInt32(passwordBytes, 0);
                OnPropertyChanged("IsChangedMasterPassword");
            }
        }

        /// <summary>
        /// Zero means no password and gives an empty string. Any other value decodes all four
        /// bytes, so "12" reads back as "12" followed by two null characters. Both sides of
        /// IsChangedMasterPassword go through this same decoding, so the comparison stays
        /// consistent.
        /// </summary>
        private static string GetMasterPassword(uint password)
        {
            return password == 0 ? string.Empty : Encoding.ASCII.GetString(System.BitConverter.GetBytes(password));
        }

        public string OriginalMasterPassword
        {
            get { return GetMasterPassword(OrigConf.MasterPassword); }
        }

        public bool IsChangedMasterPassword
        {
            // Compares decoded strings rather than raw uints. Both come from GetMasterPassword, so
            // the effect is the same.
            get { return !MasterPassword.Equals(OriginalMasterPassword); }
        }

        /// <summary>
        /// Setters in this class raise a notification only for the matching IsChanged property, so
        /// the view can refresh its change marker.
        /// </summary>
        public bool EnableRemoteConfig
        {
            get { return Conf.EnableRemoteConfig != 0; }
            set
            {
                Conf.EnableRemoteConfig = ToByte(value);
                OnPropertyChanged("IsChangedEnableRemoteConfig");
            }
        }

        public bool IsChangedEnableRemoteConfig
        {
            // Compares normalised booleans, not raw bytes. If the original byte is 2 and the
            // current one is 1, both read as true, so the value counts as unchanged.
            get { return EnableRemoteConfig != (OrigConf.EnableRemoteConfig != 0); }
        }

        /// <summary>
        /// Конфигурирование по USB без пароля
        /// </summary>
        public bool EnableRemoteConfigUSB
        {
            // Unlike the other flags, this one is true only for exactly 1. A stored 2 reads as
            // false here.
            get { return Conf.EnableRemoteConfigUSB == 1; }
            set
            {
                Conf.EnableRemoteConfigUSB = ToByte(value);
                OnPropertyChanged("IsChangedEnableRemoteConfigUSB");
            }
        }

        public bool IsChangedEnableRemoteConfigUSB
        {
            get { return EnableRemoteConfigUSB != (OrigConf.EnableRemoteConfigUSB == 1); }
        }

        #endregion

        #region Time synchronisation

        /// <summary>
        /// Синхронизация времени с пультом
        /// </summary>
        public bool TimeSyncEnable
        {
            get { return Conf.TimeSyncEnable != 0; }
            set
            {
                Conf.TimeSyncEnable = ToByte(value);
                OnPropertyChanged("IsChangedTimeSyncEnable");
            }
        }

        public bool IsChangedTimeSyncEnable
        {
            get { return TimeSyncEnable != (OrigConf.TimeSyncEnable != 0); }
        }

        /// <summary>
        /// Часовой пояс (коррекция времени в часах)
        /// </summary>
        public string SyncTimeCorrection
        {
            get { return Conf.TimeSyncCorrection.ToString(); }
            set
            {
                sbyte correction;
                // A failed parse, such as "abc" or "200" (outside sbyte's -128..127), leaves the
                // stored correction unchanged. The notification is still raised.
                if (sbyte.TryParse(value, out correction)) Conf.TimeSyncCorrection = correction;
                OnPropertyChanged("IsChangedSyncTimeCorrection");
            }
        }

        public bool IsChangedSyncTimeCorrection
        {
            // Compares the raw sbyte values, not their string forms.
            get { return Conf.TimeSyncCorrection != OrigConf.TimeSyncCorrection; }
        }

        /// <summary>
        /// Синхронизация по SNTP выключена
        /// </summary>
        public bool SntpDisable
        {
            get { return Conf.SntpDisable != 0; }
            set
            {
                Conf.SntpDisable = ToByte(value);
                OnPropertyChanged("IsChangedSntpDisable");
            }
        }

        public bool IsChangedSntpDisable
        {
            get { return SntpDisable != (OrigConf.SntpDisable != 0); }
        }

        public string SntpIp
        {
            get { return GetSntpIp(Conf.SntpServer); }
            set
            {
                // Null is stored as an empty server. The text is turned into a char array by the
                // extension, with 32 as its length argument. GetSntpIp reverses this.
                Conf.SntpServer = (value ?? string.Empty).ConvertStringToCharArray(32);
                OnPropertyChanged("IsChangedSntpIp");
            }
        }

        private static string GetSntpIp(char[] ip)
        {
            // A null array reads as empty. Otherwise the whole array becomes a string, and
            // RemoveNullTeminateCharacters strips the null characters before the text is shown or
            // compared.
            return ip == null ? string.Empty : new string(ip).RemoveNullTeminateCharacters();
        }

        public string OriginalSntpIp
        {
            get { return GetSntpIp(OrigConf.SntpServer); }
        }

        public bool IsChangedSntpIp
        {
            // Both sides are decoded by GetSntpIp, so null arrays and differences only in trailing
            // null characters compare the same way.
            get { return !SntpIp.Equals(OriginalSntpIp); }
        }

        public ushort PortSntp
        {
            get { return Conf.SntpPort; }
            set
            {
                Conf.SntpPort = value;
                OnPropertyChanged("IsChangedPortSntp");
            }
        }

        public bool IsChangedPortSntp
        {
            get { return PortSntp != OrigConf.SntpPort; }
        }

        #endregion

        #region DST

        /// <summary>
        /// Turns a raw byte into enum type T with Enum.ToObject and looks it up. Any value without
        /// an entry, such as month 0 or 13, gives an empty string, so the combo box shows no
        /// selection.
        /// </summary>
        private static string Get<T>(Dictionary<T, string> dic, byte value)
        {
            string text;
            dic.TryGetValue((T)System.Enum.ToObject(typeof(T), value), out text);
            return text ?? string.Empty;
        }

        public string MonthStartSelect
        {
            get { return Get(_month, Conf.DstStart.Month); }
            set
            {
                // Reverse lookup: the selected display text goes back to its enum key through
                // KeyByValue, and that key is stored as the raw byte. For example, the text for
                // MonthEnum.March is stored as that enum member's numeric value.
                Conf.DstStart.Month = (byte)_month.KeyByValue(value);
                OnPropertyChanged("IsChangedMonthStartSelect");
            }
        }

        public bool IsChangedMonthStartSelect
        {
            // The IsChanged properties in this region compare raw bytes of DstStart and DstEnd. An
            // unmapped byte that shows as empty still counts as a value.
            get { return Conf.DstStart.Month != OrigConf.DstStart.Month; }
        }

        public string MonthEndSelect
        {
            get { return Get(_month, Conf.DstEnd.Month); }
            set
            {
                Conf.DstEnd.Month = (byte)_month.KeyByValue(value);
                OnPropertyChanged("IsChangedMonthEndSelect");
            }
        }

        public bool IsChangedMonthEndSelect
        {
            get { return Conf.DstEnd.Month != OrigConf.DstEnd.Month; }
        }

        public string WeekStartSelect
        {
            get { return Get(_week, Conf.DstStart.Week); }
            set
            {
                Conf.DstStart.Week = (byte)_week.KeyByValue(value);
                OnPropertyChanged("IsChangedWeekStartSelect");
            }
        }

        public bool IsChangedWeekStartSelect
        {
            get { return Conf.DstStart.Week != OrigConf.DstStart.Week; }
        }

        public string WeekEndSelect
        {
            get { return Get(_week, Conf.DstEnd.Week); }
            set
            {
                Conf.DstEnd.Week = (byte)_week.KeyByValue(value);
                OnPropertyChanged("IsChangedWeekEndSelect");
            }
        }

        public bool IsChangedWeekEndSelect
        {
            get { return Conf.DstEnd.Week != OrigConf.DstEnd.Week; }
        }

        public string DayStartSelect
        {
            get { return Get(_days, Conf.DstStart.Day); }
            set
            {
                Conf.DstStart.Day = (byte)_days.KeyByValue(value);
                OnPropertyChanged("IsChangedDayStartSelect");
            }
        }

        public bool IsChangedDayStartSelect
        {
            get { return Conf.DstStart.Day != OrigConf.DstStart.Day; }
        }

        public string DayEndSelect
        {
            get { return Get(_days, Conf.DstEnd.Day); }
            set
            {
                Conf.DstEnd.Day = (byte)_days.KeyByValue(value);
                OnPropertyChanged("IsChangedDayEndSelect");
            }
        }

        public bool IsChangedDayEndSelect
        {
            get { return Conf.DstEnd.Day != OrigConf.DstEnd.Day; }
        }

        public string HourStartSelect
        {
            get { return Get(_hour, Conf.DstStart.Hour); }
            set
            {
                Conf.DstStart.Hour = (byte)_hour.KeyByValue(value);
                OnPropertyChanged("IsChangedHourStartSelect");
            }
        }

        public bool IsChangedHourStartSelect
        {
            get { return Conf.DstStart.Hour != OrigConf.DstStart.Hour; }
        }

        public string HourEndSelect
        {
            get { return Get(_hour, Conf.DstEnd.Hour); }
            set
            {
                Conf.DstEnd.Hour = (byte)_hour.KeyByValue(value);
                OnPropertyChanged("IsChangedHourEndSelect");
            }
        }

        public bool IsChangedHourEndSelect
        {
            get { return Conf.DstEnd.Hour != OrigConf.DstEnd.Hour; }
        }

        /// <summary>
        /// True exactly when EnableDst is true. It is raised from the EnableDst setter so the DST
        /// combo boxes enable and disable together with the checkbox.
        /// </summary>
        public bool EnableComboBoxDst
        {
            get { return Conf.DstEnable == 0; }
        }

        /// <summary>
        /// Переход на летнее время (как у LUN-27C: 0 в DstEnable - переход включён)
        /// </summary>
        public bool EnableDst
        {
            get { return Conf.DstEnable == 0; }
            set
            {
                // Inverted storage: true is written as 0 and false as 1. Any nonzero original
                // byte, such as 5, reads as false, and unchecking then stores 1 without being
                // reported as a change.
                Conf.DstEnable = (byte)(value ? 0 : 1);
                OnPropertyChanged("IsChangedEnableDst");
                // Without this second notification, the combo boxes bound to EnableComboBoxDst
                // would keep their old enabled state.
                OnPropertyChanged("EnableComboBoxDst");
            }
        }

        public bool IsChangedEnableDst
        {
            get { return EnableDst != (OrigConf.DstEnable == 0); }
        }

        #endregion

        #region Notifications, power and buttons

        /// <summary>
        /// Режим сна (энергосбережение)
        /// </summary>
        public bool WorkModeSleep
        {
            get { return Conf.WorkModeSleep != 0; }
            // These flags and the ones below follow the same pattern: write 0 or 1, then flag the
            // IsChanged companion. Each companion compares normalised booleans.
            set { Conf.WorkModeSleep = ToByte(value); OnPropertyChanged("IsChangedWorkModeSleep"); }
        }

        public bool IsChangedWorkModeSleep
        {
            get { return WorkModeSleep != (OrigConf.WorkModeSleep != 0); }
        }

        /// <summary>
        /// Звуковое уведомление о нажатии кнопки
        /// </summary>
        public bool KeyNotificationSound
        {
            get { return Conf.KeyNotificationSound != 0; }
            set { Conf.KeyNotificationSound = ToByte(value); OnPropertyChanged("IsChangedKeyNotificationSound"); }
        }

        public bool IsChangedKeyNotificationSound
        {
            get { return KeyNotificationSound != (OrigConf.KeyNotificationSound != 0); }
        }

        /// <summary>
        /// Вибро уведомление о нажатии кнопки
        /// </summary>
        public bool KeyNotificationVibro
        {
            get { return Conf.KeyNotificationVibro != 0; }
            set { Conf.KeyNotificationVibro = ToByte(value); OnPropertyChanged("IsChangedKeyNotificationVibro"); }
        }

        public bool IsChangedKeyNotificationVibro
        {
            get { return KeyNotificationVibro != (OrigConf.KeyNotificationVibro != 0); }
        }

        /// <summary>
        /// Звуковое уведомление о состоянии аккумулятора
        /// </summary>
        public bool AkbNotificationSound
        {
            get { return Conf.AKB_NotificationSound != 0; }
            set { Conf.AKB_NotificationSound = ToByte(value); OnPropertyChanged("IsChangedAkbNotificationSound"); }
        }

        public bool IsChangedAkbNotificationSound
        {
            get { return AkbNotificationSound != (OrigConf.AKB_NotificationSound != 0); }
        }

        /// <summary>
        /// Вибро уведомление о состоянии аккумулятора
        /// </summary>
        public bool AkbNotificationVibro
        {
            get { return Conf.AKB_NotificationVibro != 0; }
            set { Conf.AKB_NotificationVibro = ToByte(value); OnPropertyChanged("IsChangedAkbNotificationVibro"); }
        }

        public bool IsChangedAkbNotificationVibro
        {
            get { return AkbNotificationVibro != (OrigConf.AKB_NotificationVibro != 0); }
        }

        /// <summary>
        /// Звуковое уведомление о доставке кода на пульт
        /// </summary>
        public bool CodeNotificationSound
        {
            get { return Conf.CodeNotificationSound != 0; }
            set { Conf.CodeNotificationSound = ToByte(value); OnPropertyChanged("IsChangedCodeNotificationSound"); }
        }

        public bool IsChangedCodeNotificationSound
        {
            get { return CodeNotificationSound != (OrigConf.CodeNotificationSound != 0); }
        }

        /// <summary>
        /// Вибро уведомление о доставке кода на пульт
        /// </summary>
        public bool CodeNotificationVibro
        {
            get { return Conf.CodeNotificationVibro != 0; }
            set { Conf.CodeNotificationVibro = ToByte(value); OnPropertyChanged("IsChangedCodeNotificationVibro"); }
        }

        public bool IsChangedCodeNotificationVibro
        {
            get { return CodeNotificationVibro != (OrigConf.CodeNotificationVibro != 0); }
        }

        /// <summary>
        /// Внешняя тревожная кнопка
        /// </summary>
        public bool EnableExternalButton
        {
            get { return Conf.EnableExternalButton != 0; }
            set { Conf.EnableExternalButton = ToByte(value); OnPropertyChanged("IsChangedEnableExternalButton"); }
        }

        public bool IsChangedEnableExternalButton
        {
            get { return EnableExternalButton != (OrigConf.EnableExternalButton != 0); }
        }

        /// <summary>
        /// Контроль внешнего питания
        /// </summary>
        public bool EnablePowerCtrl
        {
            get { return Conf.EnablePowerCtrl != 0; }
            set { Conf.EnablePowerCtrl = ToByte(value); OnPropertyChanged("IsChangedEnablePowerCtrl"); }
        }

        public bool IsChangedEnablePowerCtrl
        {
            get { return EnablePowerCtrl != (OrigConf.EnablePowerCtrl != 0); }
        }

        /// <summary>
        /// Контроль аккумулятора
        /// </summary>
        public bool EnableAkbCtrl
        {
            get { return Conf.EnableAkbCtrl != 0; }
            set { Conf.EnableAkbCtrl = ToByte(value); OnPropertyChanged("IsChangedEnableAkbCtrl"); }
        }

        public bool IsChangedEnableAkbCtrl
        {
            get { return EnableAkbCtrl != (OrigConf.EnableAkbCtrl != 0); }
        }

        /// <summary>
        /// Не передавать время в протоколе SurGard
        /// </summary>
        public bool DisableSurGardTime
        {
            get { return Conf.DisableSurGardTime != 0; }
            set { Conf.DisableSurGardTime = ToByte(value); OnPropertyChanged("IsChangedDisableSurGardTime"); }
        }

        public bool IsChangedDisableSurGardTime
        {
            get { return DisableSurGardTime != (OrigConf.DisableSurGardTime != 0); }
        }

        /// <summary>
        /// Время удержания тревожной кнопки (секунды)
        /// </summary>
        public string HoldTime
        {
            get
            {
                string time;
                // A stored tenths value that is not in the table gives an empty string rather than
                // a formatted number.
                return _timeHold.TryGetValue(Conf.TimeButtonToAlarm, out time) ? time : string.Empty;
            }
            set
            {
                // Null or unknown text is ignored with no notification. Checking ContainsValue
                // first means KeyByValue only ever receives a text present in the table. For
                // example, "2.5" stores 25.
                if (value == null || !_timeHold.ContainsValue(value)) return;
                Conf.TimeButtonToAlarm = _timeHold.KeyByValue(value);
                OnPropertyChanged("IsChangedHoldTime");
            }
        }

        public bool IsChangedHoldTime
        {
            // Compares the raw tenths values, so an unmapped original such as 12 still counts as
            // different from 15.
            get { return Conf.TimeButtonToAlarm != OrigConf.TimeButtonToAlarm; }
        }

        #endregion

        #region Contact ID codes and zone descriptions

        /// <summary>
        /// Код Contact ID внутренней кнопки (100..999)
        /// </summary>
        public ushort InternalCid
        {
            get { return Conf.InternalCid; }
            set
            {
                // Any ushort is stored, even outside 100..999. Out-of-range values are only
                // reported through the IDataErrorInfo indexer. For example, 50 is written and then
                // flagged.
                Conf.InternalCid = value;
                OnPropertyChanged("IsChangedInternalCid");
            }
        }

        public bool IsChangedInternalCid
        {
            get { return InternalCid != OrigConf.InternalCid; }
        }

        /// <summary>
        /// Код Contact ID внешней кнопки (100..999)
        /// </summary>
        public ushort ExternalCid
        {
            get { return Conf.ExternalCid; }
            set
            {
                // Same rule as InternalCid: stored without checking and validated only by the
                // indexer.
                Conf.ExternalCid = value;
                OnPropertyChanged("IsChangedExternalCid");
            }
        }

        public bool IsChangedExternalCid
        {
            get { return ExternalCid != OrigConf.ExternalCid; }
        }

        public static bool IsCidValid(ushort cid)
        {
            // Inclusive check: 100 and 999 pass, 99 and 1000 fail.
            return cid >= MinCid && cid <= MaxCid;
        }

        /// <summary>
        /// Описание внутренней зоны (20 символов)
        /// </summary>
        public string InternalZoneDescription
        {
            // Index 0 of DescriptionZone holds the internal zone, and index 1 holds the external
            // zone.
            get { return GetDescription(Conf.DescriptionZone, 0); }
            set
            {
                SetDescription(0, value);
                OnPropertyChanged("IsChangedInternalZoneDescription");
            }
        }

        public bool IsChangedInternalZoneDescription
        {
            // Both sides are decoded by GetDescription, so bytes after the first null character do
            // not affect the comparison.
            get { return !InternalZoneDescription.Equals(GetDescription(OrigConf.DescriptionZone, 0)); }
        }

        /// <summary>
        /// Описание внешней зоны (20 символов)
        /// </summary>
        public string ExternalZoneDescription
        {
            get { return GetDescription(Conf.DescriptionZone, 1); }
            set
            {
                SetDescription(1, value);
                OnPropertyChanged("IsChangedExternalZoneDescription");
            }
        }

        public bool IsChangedExternalZoneDescription
        {
            get { return !ExternalZoneDescription.Equals(GetDescription(OrigConf.DescriptionZone, 1)); }
        }

        private static string GetDescription(TextDescriptionZone[] descriptions, int index)
        {
            // A missing array, a slot past its end or a null buffer all give an empty string
            // instead of throwing.
            if (descriptions == null || descriptions.Length <= index || descriptions[index].txt == null) return string.Empty;
            var arr = descriptions[index].txt;
            // The whole buffer is decoded only to find where the text ends. The result is built
            // afterwards from the byte prefix.
            var chars = Encoding.BigEndianUnicode.GetChars(arr);
            int len;
            // Counts characters up to the first null, at most 20. For example, a buffer holding 00
            // 41 00 42 00 00 stops at 2. A full 20 characters with no null stops at the cap.
            for (len = 0; len < 20 && len < chars.Length; len++) if (chars[len] == 0) break;
            // len * 2 converts the character count back into bytes. For len 2 that is 4 bytes,
            // which decode to "AB".
            return len > 0 ? Encoding.BigEndianUnicode.GetString(arr, 0, len * 2) : string.Empty;
        }

        private void SetDescription(int index, string value)
        {
            // Null is treated as empty, which stores an all-zero buffer and reads back as empty.
            var bytes = Encoding.BigEndianUnicode.GetBytes(value ?? string.Empty);
            // Text over 20 UTF-16 code units (40 bytes) is dropped silently and the old
            // description stays. The caller still raises its notification.
            if (bytes.Length > 40) return;
            // A fresh zeroed buffer clears any longer previous text. Its trailing zero bytes are
            // the terminator GetDescription looks for.
            var txt = new byte[40];
            System.Array.Copy(bytes, txt, bytes.Length);
            // Assigning through the array index writes into the stored struct element itself; a
            // local copy of the struct would not change the configuration. DescriptionZone must
            // hold at least index + 1 entries.
            Conf.DescriptionZone[index].txt = txt;
        }

        #endregion

        #region IDataErrorInfo

        public string this[string columnName]
        {
            get
            {
                // Only the two Contact ID properties are validated. Every other column name, and
                // every valid value, returns null, meaning no error.
                if (columnName == "InternalCid" && !IsCidValid(InternalCid))
                    return string.Format("{0} {1}..{2}", Language.ValueMustBeInTheRange, MinCid, MaxCid);
                if (columnName == "ExternalCid" && !IsCidValid(ExternalCid))
                    return string.Format("{0} {1}..{2}", Language.ValueMustBeInTheRange, MinCid, MaxCid);
                return null;
            }
        }

        public string Error
        {
            // An empty column name matches neither branch of the indexer, so this always returns
            // null.
            get { return this[string.Empty]; }
        }

        #endregion
    }
}
