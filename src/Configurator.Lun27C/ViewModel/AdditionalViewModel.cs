namespace NorbeRex.Lun27C.ViewModel
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Languages;
    using Model;
    using Model.Enums;
    using SharedResources.Extensions;

    /// <summary>
    /// This class describes ViewModel for tab Additional
    /// </summary>
    public class AdditionalViewModel : Lun27CViewModelBase
    {
        #region Properties

        /// <summary>
        /// The _month
        /// </summary>
        private Dictionary<MonthEnum, string> _month;

        /// <summary>
        /// The _week
        /// </summary>
        private Dictionary<WeekEnum, string> _week;

        /// <summary>
        /// The _days
        /// </summary>
        private Dictionary<DaysEnum, string> _days;

        /// <summary>
        /// The _hour
        /// </summary>
        private Dictionary<HourEnum, string> _hour;

        /// <summary>
        /// The hold time
        /// </summary>
        private Dictionary<byte, string> _timeHold;
        #endregion Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="AdditionalViewModel"/> class
        /// </summary>
        /// <param name="model">The model</param>
        public AdditionalViewModel(BaseLun27CConfigurationProxy model) : base(model)
        {
            TimeZones = new List<string>(Enumerable.Range(-12, 25).Select(x => x.ToString()).ToList());
            this._month = new Dictionary<MonthEnum, string>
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
            this._week = new Dictionary<WeekEnum, string>
                {
                    { WeekEnum.First, Language.First },
                    { WeekEnum.Second, Language.Second },
                    { WeekEnum.Third, Language.Third },
                    { WeekEnum.Fourth, Language.Forth },
                    { WeekEnum.Last, Language.Last }
                };
            this._days = new Dictionary<DaysEnum, string>
                {
                    { DaysEnum.Monday, Language.Monday },
                    { DaysEnum.Tuesday, Language.Tuesday },
                    { DaysEnum.Wednesday, Language.Wednesday },
                    { DaysEnum.Thursday, Language.Thursday },
                    { DaysEnum.Friday, Language.Friday },
                    { DaysEnum.Saturday, Language.Saturday },
                    { DaysEnum.Sunday, Language.Sunday }
                };
            this._hour = new Dictionary<HourEnum, string>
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
                    { HourEnum.TwentyThree, "23:00" }
                };
            this._timeHold = new Dictionary<byte, string>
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

            this.MonthStartList = new List<string>(this._month.Values);
            this.WeekStartList = new List<string>(this._week.Values);
            this.DayStartList = new List<string>(this._days.Values);
            this.HourStartList = new List<string>(this._hour.Values);
            this.MonthEndList = new List<string>(this._month.Values);
            this.WeekEndList = new List<string>(this._week.Values);
            this.DayEndList = new List<string>(this._days.Values);
            this.HourEndList = new List<string>(this._hour.Values);
            this.HoldTimeList = new List<string>(this._timeHold.Values);

            model.CloneAdditional();
        }

        #endregion Constructor

        #region Config properties

        /// <summary>
        /// Gets the configuration proxy.
        /// </summary>
        /// <value>
        /// The configuration proxy.
        /// </value>
        private Lun27CConfigurationProxy ConfigProxy
        {
            get
            {
                return this._model as Lun27CConfigurationProxy;
            }
        }

        /// <summary>
        /// Gets the configuration proxy orig.
        /// </summary>
        /// <value>
        /// The configuration proxy orig.
        /// </value>
        private Lun27CConfigurationProxy ConfigProxyOrig
        {
            get
            {
                return this._model.GetOriginalLunConfigurationProxy() as Lun27CConfigurationProxy;
            }
        }

        #endregion Config properties

        #region Public properties

        /// <summary>
        /// Gets or sets the time zones.
        /// </summary>
        /// <value>
        /// The time zones.
        /// </value>
        public List<string> TimeZones { get; set; }

        /// <summary>
        /// Gets or sets the month start list.
        /// </summary>
        /// <value>
        /// The month start list.
        /// </value>
        public List<string> MonthStartList { get; set; }

        /// <summary>
        /// Gets or sets the week start list.
        /// </summary>
        /// <value>
        /// The week start list.
        /// </value>
        public List<string> WeekStartList { get; set; }

        /// <summary>
        /// Gets or sets the day start list.
        /// </summary>
        /// <value>
        /// The day start list.
        /// </value>
        public List<string> DayStartList { get; set; }

        /// <summary>
        /// Gets or sets the hour start list.
        /// </summary>
        /// <value>
        /// The hour start list.
        /// </value>
        public List<string> HourStartList { get; set; }

        /// <summary>
        /// Gets or sets the month end list.
        /// </summary>
        /// <value>
        /// The month end list.
        /// </value>
        public List<string> MonthEndList { get; set; }

        /// <summary>
        /// Gets or sets the week end list.
        /// </summary>
        /// <value>
        /// The week end list.
        /// </value>
        public List<string> WeekEndList { get; set; }

        /// <summary>
        /// Gets or sets the day end list.
        /// </summary>
        /// <value>
        /// The day end list.
        /// </value>
        public List<string> DayEndList { get; set; }

        /// <summary>
        /// Gets or sets the hour end list.
        /// </summary>
        /// <value>
        /// The hour end list.
        /// </value>
        public List<string> HourEndList { get; set; }

        /// <summary>
        /// Gets or sets the hold time list.
        /// </summary>
        /// <value>
        /// The hold time list.
        /// </value>
        public List<string> HoldTimeList { get; set; }

        /// <summary>
        /// Gets or sets the master password.
        /// </summary>
        /// <value>
        /// The master password.
        /// </value>
        public string MasterPassword
        {
            get
            {
                return this.ConfigProxy.Configuration.MasterPassword == 0 ? string.Empty : Encoding.ASCII.GetString(System.BitConverter.GetBytes(this.ConfigProxy.Configuration.MasterPassword));
            }

            set
            {
                byte[] passwordBytes = new byte[4];
                byte[] valueBytes = Encoding.ASCII.GetBytes(value ?? string.Empty);
                System.Array.Copy(valueBytes, passwordBytes, System.Math.Min(valueBytes.Length, passwordBytes.Length));
                this.ConfigProxy.Configuration.MasterPassword = System.BitConverter.ToUInt32(passwordBytes, 0);
                this.OnPropertyChanged("IsChangedMasterPassword");
            }
        }

        /// <summary>
        /// Gets the original master password.
        /// </summary>
        /// <value>
        /// The original master password.
        /// </value>
        public string OriginalMasterPassword
        {
            get
            {
                return this.ConfigProxyOrig.Configuration.MasterPassword ==0 ? string.Empty : Encoding.ASCII.GetString(System.BitConverter.GetBytes(this.ConfigProxyOrig.Configuration.MasterPassword));
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is changed master password.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is changed master password; otherwise, <c>false</c>.
        /// </value>
        public bool IsChangedMasterPassword
        {
            get
            {
                return !this.MasterPassword.Equals(this.OriginalMasterPassword);
            }
        }

        /// <summary>
        /// Gets or sets the enable remote configuration.
        /// </summary>
        /// <value>
        /// The enable remote configuration.
        /// </value>
        public bool EnableRemoteConfig
        {
           get
            {
                return this.ConfigProxy.Configuration.EnableRemoteConfig != 0;
            }

            set
            {
                if(value == false)
                    this.ConfigProxy.Configuration.EnableRemoteConfig = 0;
                else 
                    this.ConfigProxy.Configuration.EnableRemoteConfig = 1;

                this.OnPropertyChanged("IsChangedEnableRemoteConfig");
            }
        }

        /// <summary>
        /// Gets the original enable remote config.
        /// </summary>
        /// <value>
        /// The original enable remote config.
        /// </value>
        public bool OriginalEnableRemoteConfig
        {
            get
            {
                return this.ConfigProxyOrig.Configuration.EnableRemoteConfig != 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is changed enable remote configuration.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is changed enable remote configuration; otherwise, <c>false</c>.
        /// </value>
        public bool IsChangedEnableRemoteConfig
        {
            get
            {
                return !this.EnableRemoteConfig.Equals(this.OriginalEnableRemoteConfig);
            }
        }

        /// <summary>
        /// Gets or sets the enable remote configuration USB.
        /// </summary>
        /// <value>
        /// The enable remote configuration USB.
        /// </value>
        public bool EnableRemoteConfigUSB
        {
            get
            {
                return this.ConfigProxy.Configuration.UsbConfigWithoutPass == 1;
            }

            set
            {
                if (value == false)
                    this.ConfigProxy.Configuration.UsbConfigWithoutPass = 0;
                else
                    this.ConfigProxy.Configuration.UsbConfigWithoutPass = 1;

                this.OnPropertyChanged("IsChangedEnableRemoteConfigUSB");
            }
        }

        /// <summary>
        /// Gets the original enable remote config USB.
        /// </summary>
        /// <value>
        /// The original enable remote config USB.
        /// </value>
        public bool OriginalEnableRemoteConfigUSB
        {
            get
            {
                return this.ConfigProxyOrig.Configuration.UsbConfigWithoutPass == 1;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is changed enable remote configuration USB.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is changed enable remote configuration USB; otherwise, <c>false</c>.
        /// </value>
        public bool IsChangedEnableRemoteConfigUSB
        {
            get
            {
                return !this.EnableRemoteConfigUSB.Equals(this.OriginalEnableRemoteConfigUSB);
            }
        }


        /// <summary>
        /// Gets or sets a value indicating whether [GSM jamming det enable].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [GSM jamming det enable]; otherwise, <c>false</c>.
        /// </value>
        public bool GSMJammingDetEnable
        {
            get
            {
                return this.ConfigProxy.Configuration.enableJamming != 0;
            }

            set
            {
                this.ConfigProxy.Configuration.enableJamming = (byte)(value ? 1 : 0);
                this.OnPropertyChanged("IsChangedGSMJammingDetEnable");
            }
        }

        /// <summary>
        /// Gets the original GSM jamming det enable.
        /// </summary>
        /// <value>
        /// The original GSM jamming det enable.
        /// </value>
        public bool OriginalGSMJammingDetEnable
        {
            get
            {
                return this.ConfigProxyOrig.Configuration.enableJamming != 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is changed GSM jamming det enable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is changed GSM jamming det enable; otherwise, <c>false</c>.
        /// </value>
        public bool IsChangedGSMJammingDetEnable
        {
            get
            {
                return !this.GSMJammingDetEnable.Equals(this.OriginalGSMJammingDetEnable);
            }
        }

        /// <summary>
        /// Gets or sets the time sync correction.
        /// </summary>
        /// <value>
        /// The time sync correction.
        /// </value>
        public string SyncTimeCorrection
        {
            get
            {
                return this.ConfigProxy.Configuration.TimeSyncCorrection.ToString();
            }

            set
            {
                this.ConfigProxy.Configuration.TimeSyncCorrection = sbyte.Parse(value);
                this.OnPropertyChanged("IsChangedSyncTimeCorrection");
            }
        }

        /// <summary>
        /// Gets the original time sync correction.
        /// </summary>
        /// <value>
        /// The original time sync correction.
        /// </value>
        public string OriginalSyncTimeCorrection
        {
            get
            {
                return this.ConfigProxyOrig != null ? this.ConfigProxyOrig.Configuration.TimeSyncCorrection.ToString() : string.Empty;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is changed time sync.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is changed time sync; otherwise, <c>false</c>.
        /// </value>
        public bool IsChangedSyncTimeCorrection
        {
            get
            {
                return !this.SyncTimeCorrection.Equals(this.OriginalSyncTimeCorrection);
            }
        }

        /// <summary>
        /// Gets or sets the SNTP ip.
        /// </summary>
        /// <value>
        /// The SNTP ip.
        /// </value>
        public string SntpIp
        {
            get
            {
                char[] ip = this.ConfigProxy.Configuration.SntpServer;
                if (ip != null)
                {
                    string sntpIp = new string(ip);
                    return sntpIp.RemoveNullTeminateCharacters();
                }
                else
                {
                    return string.Empty;
                }
            }

            set
            {
                this.ConfigProxy.Configuration.SntpServer = value.ConvertStringToCharArray(32);
                this.OnPropertyChanged("IsChangedSntpIp");
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is changed SNTP ip.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is changed SNTP ip; otherwise, <c>false</c>.
        /// </value>
        public bool IsChangedSntpIp
        {
            get
            {
                return !this.SntpIp.Equals(this.OriginalSntpIp);
            }
        }

        /// <summary>
        /// Gets the original SNTP ip.
        /// </summary>
        /// <value>
        /// The original SNTP ip.
        /// </value>
        public string OriginalSntpIp
        {
            get
            {
                char[] ip = this.ConfigProxyOrig.Configuration.SntpServer;
                if (ip != null)
                {
                    string sntpIp = new string(ip);
                    return sntpIp.RemoveNullTeminateCharacters();
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        /// <summary>
        /// Gets or sets the port SNTP.
        /// </summary>
        /// <value>
        /// The port SNTP.
        /// </value>
        public ushort PortSntp
        {
            get
            {
                return this.ConfigProxy.Configuration.SntpPort;
            }

            set
            {
                this.ConfigProxy.Configuration.SntpPort = string.IsNullOrEmpty(value.ToString()) ? (ushort)123 : value;
                this.OnPropertyChanged("IsChangedPortSntp");
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is changed port SNTP.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is changed port SNTP; otherwise, <c>false</c>.
        /// </value>
        public bool IsChangedPortSntp
        {
            get
            {
                return !this.PortSntp.Equals(this.OriginalPortSntp);
            }
        }

        /// <summary>
        /// Gets the original port SNTP.
        /// </summary>
        /// <value>
        /// The original port SNTP.
        /// </value>
        public ushort OriginalPortSntp
        {
            get
            {
                return this.ConfigProxyOrig.Configuration.SntpPort;
            }
        }

        /// <summary>
        /// Gets or sets the month start select.
        /// </summary>
        /// <value>
        /// The month start select.
        /// </value>
        public string MonthStartSelect
        {
            get
            {
                string month = string.Empty;
                this._month.TryGetValue((MonthEnum)this.ConfigProxy.Configuration.DstStart.Month, out month);
                return month;
            }

            set
            {
                this.ConfigProxy.Configuration.DstStart.Month = (byte)this._month.KeyByValue(value);
                this.OnPropertyChanged("IsChangedMonthStartSelect");
            }
        }

        /// <summary>
        /// Gets the original month start select.
        /// </summary>
        /// <value>
        /// The original month start select.
        /// </value>
        public string OriginalMonthStartSelect
        {
            get
            {
                string month = string.Empty;
                this._month.TryGetValue((MonthEnum)this.ConfigProxyOrig.Configuration.DstStart.Month, out month);
                return month;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is changed month start select.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is changed month start select; otherwise, <c>false</c>.
        /// </value>
        public bool IsChangedMonthStartSelect
        {
            get
            {
                return !this.MonthStartSelect.Equals(this.OriginalMonthStartSelect);
            }
        }

        /// <summary>
        /// Gets or sets the month end select.
        /// </summary>
        /// <value>
        /// The month end select.
        /// </value>
        public string MonthEndSelect
        {
            get
            {
                string month = string.Empty;
                this._month.TryGetValue((MonthEnum)this.ConfigProxy.Configuration.DstEnd.Month, out month);
                return month;
            }

            set
            {
                this.ConfigProxy.Configuration.DstEnd.Month = (byte)this._month.KeyByValue(value);
                this.OnPropertyChanged("IsChangedMonthEndSelect");
            }
        }

        /// <summary>
        /// Gets the original month end select.
        /// </summary>
        /// <value>
        /// The original month end select.
        /// </value>
        public string OriginalMonthEndSelect
        {
            get
            {
                string month = string.Empty;
                this._month.TryGetValue((MonthEnum)this.ConfigProxyOrig.Configuration.DstEnd.Month, out month);
                return month;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is changed month end select.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is changed month end select; otherwise, <c>false</c>.
        /// </value>
        public bool IsChangedMonthEndSelect
        {
            get
            {
                return !this.MonthEndSelect.Equals(this.OriginalMonthEndSelect);
            }
        }

        /// <summary>
        /// Gets or sets the week start select.
        /// </summary>
        /// <value>
        /// The week start select.
        /// </value>
        public string WeekStartSelect
        {
            get
            {
                string week = string.Empty;
                this._week.TryGetValue((WeekEnum)this.ConfigProxy.Configuration.DstStart.Week, out week);
                return week;
            }

            set
            {
                this.ConfigProxy.Configuration.DstStart.Week = (byte)this._week.KeyByValue(value);
                this.OnPropertyChanged("IsChangedWeekStartSelect");
            }
        }

        /// <summary>
        /// Gets the original week start select.
        /// </summary>
        /// <value>
        /// The original week start select.
        /// </value>
        public string OriginalWeekStartSelect
        {
            get
            {
                string week = string.Empty;
                this._week.TryGetValue((WeekEnum)this.ConfigProxyOrig.Configuration.DstStart.Week, out week);
                return week;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is changed week start select.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is changed week start select; otherwise, <c>false</c>.
        /// </value>
        public bool IsChangedWeekStartSelect
        {
            get
            {
                return !this.WeekStartSelect.Equals(this.OriginalWeekStartSelect);
            }
        }

        /// <summary>
        /// Gets or sets the week end select.
        /// </summary>
        /// <value>
        /// The week end select.
        /// </value>
        public string WeekEndSelect
        {
            get
            {
                string week = string.Empty;
                this._week.TryGetValue((WeekEnum)this.ConfigProxy.Configuration.DstEnd.Week, out week);
                return week;
            }

            set
            {
                this.ConfigProxy.Configuration.DstEnd.Week = (byte)this._week.KeyByValue(value);
                this.OnPropertyChanged("IsChangedWeekEndSelect");
            }
        }

        /// <summary>
        /// Gets the original week end select.
        /// </summary>
        /// <value>
        /// The original week end select.
        /// </value>
        public string OriginalWeekEndSelect
        {
            get
            {
                string week = string.Empty;
                this._week.TryGetValue((WeekEnum)this.ConfigProxyOrig.Configuration.DstEnd.Week, out week);
                return week;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is changed week end select.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is changed week end select; otherwise, <c>false</c>.
        /// </value>
        public bool IsChangedWeekEndSelect
        {
            get
            {
                return !this.WeekEndSelect.Equals(this.OriginalWeekEndSelect);
            }
        }

        /// <summary>
        /// Gets or sets the day start select.
        /// </summary>
        /// <value>
        /// The day start select.
        /// </value>
        public string DayStartSelect
        {
            get
            {
                string day = string.Empty;
                this._days.TryGetValue((DaysEnum)this.ConfigProxy.Configuration.DstStart.Day, out day);
                return day;
            }

            set
            {
                this.ConfigProxy.Configuration.DstStart.Day = (byte)this._days.KeyByValue(value);
                this.OnPropertyChanged("IsChangedDayStartSelect");
            }
        }

        /// <summary>
        /// Gets the original day start select.
        /// </summary>
        /// <value>
        /// The original day start select.
        /// </value>
        public string OriginalDayStartSelect
        {
            get
            {
                string day = string.Empty;
                this._days.TryGetValue((DaysEnum)this.ConfigProxyOrig.Configuration.DstStart.Day, out day);
                return day;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is changed day start select.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is changed day start select; otherwise, <c>false</c>.
        /// </value>
        public bool IsChangedDayStartSelect
        {
            get
            {
                return !this.DayStartSelect.Equals(this.OriginalDayStartSelect);
            }
        }

        /// <summary>
        /// Gets or sets the day end select.
        /// </summary>
        /// <value>
        /// The day end select.
        /// </value>
        public string DayEndSelect
        {
            get
            {
                string day = string.Empty;
                this._days.TryGetValue((DaysEnum)this.ConfigProxy.Configuration.DstEnd.Day, out day);
                return day;
            }

            set
            {
                this.ConfigProxy.Configuration.DstEnd.Day = (byte)this._days.KeyByValue(value);
                this.OnPropertyChanged("IsChangedDayEndSelect");
            }
        }

        /// <summary>
        /// Gets the original day end select.
        /// </summary>
        /// <value>
        /// The original day end select.
        /// </value>
        public string OriginalDayEndSelect
        {
            get
            {
                string day = string.Empty;
                this._days.TryGetValue((DaysEnum)this.ConfigProxyOrig.Configuration.DstEnd.Day, out day);
                return day;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is changed day end select.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is changed day end select; otherwise, <c>false</c>.
        /// </value>
        public bool IsChangedDayEndSelect
        {
            get
            {
                return !this.DayEndSelect.Equals(this.OriginalDayEndSelect);
            }
        }

        /// <summary>
        /// Gets or sets the hour start select.
        /// </summary>
        /// <value>
        /// The hour start select.
        /// </value>
        public string HourStartSelect
        {
            get
            {
                string hour = string.Empty;
                this._hour.TryGetValue((HourEnum)this.ConfigProxy.Configuration.DstStart.Hour, out hour);
                return hour;
            }

            set
            {
                this.ConfigProxy.Configuration.DstStart.Hour = (byte)this._hour.KeyByValue(value);
                this.OnPropertyChanged("IsChangedHourStartSelect");
            }
        }

        /// <summary>
        /// Gets the original hour start select.
        /// </summary>
        /// <value>
        /// The original hour start select.
        /// </value>
        public string OriginalHourStartSelect
        {
            get
            {
                string hour = string.Empty;
                this._hour.TryGetValue((HourEnum)this.ConfigProxyOrig.Configuration.DstStart.Hour, out hour);
                return hour;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is changed hour start select.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is changed hour start select; otherwise, <c>false</c>.
        /// </value>
        public bool IsChangedHourStartSelect
        {
            get
            {
                return !this.HourStartSelect.Equals(this.OriginalHourStartSelect);
            }
        }

        /// <summary>
        /// Gets or sets the hour end select.
        /// </summary>
        /// <value>
        /// The hour end select.
        /// </value>
        public string HourEndSelect
        {
            get
            {
                string hour = string.Empty;
                this._hour.TryGetValue((HourEnum)this.ConfigProxy.Configuration.DstEnd.Hour, out hour);
                return hour;
            }

            set
            {
                this.ConfigProxy.Configuration.DstEnd.Hour = (byte)this._hour.KeyByValue(value);
                this.OnPropertyChanged("IsChangedHourEndSelect");
            }
        }

        /// <summary>
        /// Gets the original hour end select.
        /// </summary>
        /// <value>
        /// The original hour end select.
        /// </value>
        public string OriginalHourEndSelect
        {
            get
            {
                string hour = string.Empty;
                this._hour.TryGetValue((HourEnum)this.ConfigProxyOrig.Configuration.DstEnd.Hour, out hour);
                return hour;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is changed hour end select.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is changed hour end select; otherwise, <c>false</c>.
        /// </value>
        public bool IsChangedHourEndSelect
        {
            get
            {
                return !this.HourEndSelect.Equals(this.OriginalHourEndSelect);
            }
        }

        /// <summary>
        /// Gets a value indicating whether [enable combo box DST].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [enable combo box DST]; otherwise, <c>false</c>.
        /// </value>
        public bool EnableComboBoxDst
        {
            get
            {
                return this.ConfigProxy.Configuration.DstEnable == 0;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [enable DST].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [enable DST]; otherwise, <c>false</c>.
        /// </value>
        public bool EnableDst
        {
            get
            {
                return this.ConfigProxy.Configuration.DstEnable == 0;
            }

            set
            {
                if (value == true)
                {
                    this.ConfigProxy.Configuration.DstEnable = 0;
                }
                else
                {
                    this.ConfigProxy.Configuration.DstEnable = 1;
                }

                this.OnPropertyChanged("IsChangedEnableDst");
                this.OnPropertyChanged("EnableComboBoxDst");
            }
        }

        /// <summary>
        /// Gets the original enable DST.
        /// </summary>
        /// <value>
        /// The original enable DST.
        /// </value>
        public bool OriginalEnableDst
        {
            get
            {
                return this.ConfigProxyOrig.Configuration.DstEnable == 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is changed enable DST.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is changed enable DST; otherwise, <c>false</c>.
        /// </value>
        public bool IsChangedEnableDst
        {
            get
            {
                return !this.EnableDst.Equals(this.OriginalEnableDst);
            }
        }

        #endregion Public properties
    }
}
