/*
 * Binds the general-options page (tamper, remote and USB configuration, time sync, SNTP, daylight
 * saving, siren, LED power and master password) to the Common block and one arc flag. Each option
 * is a triple: a property on the working proxy, an Original* property reading the same field of
 * the original proxy, and an IsChanged* property comparing the two. The constructor fills the
 * lookup tables and option lists, then calls CloneAdditional before Update. Setters raise only the
 * IsChanged* name, so the view re-reads the change marker.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Resources;
using System.Text;
using NorbeRex.SharedResources.Extensions;
using NorbeRex.Granat2.Model;
using NorbeRex.Granat2.Model.Enums;

namespace NorbeRex.Granat2.ViewModel
{
  public class AdditionalViewModel : Granat2ViewModelBase
  {
    /// <summary>
    /// These tables map the stored enum bytes of DstStart and DstEnd to display names. The setters
    /// turn a chosen name back into a byte through KeyByValue.
    /// </summary>
    private Dictionary<MonthEnum, string> _month;
    private Dictionary<WeekEnum, string> _week;
    private Dictionary<DaysEnum, string> _days;
    private Dictionary<HourEnum, string> _hour;
    /// <summary>
    /// Keys are ten times the displayed value: 8 is "0.8" and 15 is "1.5". Only the Values reach
    /// the view, through HoldTimeList.
    /// </summary>
    private Dictionary<byte, string> _timeHold;

    /// <summary>
    /// The as cast yields null for any other proxy type, and the constructor dereferences the
    /// result at once. The model passed in must therefore be a Granat2ConfigurationProxy.
    /// </summary>
    private Granat2ConfigurationProxy ConfigProxy
    {
      get { return _model as Granat2ConfigurationProxy; }
    }

    /// <summary>
    /// Every Original* property reads this proxy, and each IsChanged* compares the working value
    /// against it.
    /// </summary>
    private Granat2ConfigurationProxy ConfigProxyOrig
    {
      get { return _model.GetOriginalLunConfigurationProxy() as Granat2ConfigurationProxy; }
    }

    public ObservableCollection<RemoteLedViewModel> RemoteLeds { get; private set; }
    public ObservableCollection<BuiltSirenViewModel> BuiltSirens { get; private set; }

    public AdditionalViewModel(BaseGranat2ConfigurationProxy model)
      : base(model)
    {
      BuiltSirens = new ObservableCollection<BuiltSirenViewModel>();
      BuiltSirens.Clear();
      // A single built-in siren entry, number 0, receives the same ConfigProxy instance that this
      // page edits.
      BuiltSirens.Add(new BuiltSirenViewModel(ConfigProxy) { Number = 0 });

      RemoteLeds = new ObservableCollection<RemoteLedViewModel>();
      RemoteLeds.Clear();
      // A single remote LED entry, number 0, is built the same way on the same proxy.
      RemoteLeds.Add(new RemoteLedViewModel(ConfigProxy) { Number = 0 });

      // Range(-12, 25) yields the 25 offsets -12 through 12 as text, for example "-12", "0" and
      // "12".
      TimeZones = new List<string>(Enumerable.Range(-12, 25).Select(x => x.ToString()).ToList());

      // Gives SntpServer a 32-char buffer when it is absent, the same length that SntpIp's setter
      // passes to ConvertStringToCharArray.
      if (ConfigProxy.Configuration.Common.SntpServer == null)
      {
        ConfigProxy.Configuration.Common.SntpServer = new char[32];
      }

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
                   { MonthEnum.December, Languages.Language.December }
                 };

      _week = new Dictionary<WeekEnum, string>
                  {
                    { WeekEnum.First, Languages.Language.First },
                    { WeekEnum.Second, Languages.Language.Second },
                    { WeekEnum.Third, Languages.Language.Third },
                    { WeekEnum.Fourth, Languages.Language.Forth },
                    { WeekEnum.Last, Languages.Language.Last }
                  };

      _days = new Dictionary<DaysEnum, string>
                  {
                   { DaysEnum.Monday, Languages.Language.Monday },
                   { DaysEnum.Tuesday, Languages.Language.Tuesday },
                   { DaysEnum.Wednesday, Languages.Language.Wednesday },
                   { DaysEnum.Thursday, Languages.Language.Thursday },
                   { DaysEnum.Friday, Languages.Language.Friday },
                   { DaysEnum.Saturday, Languages.Language.Saturday },
                   { DaysEnum.Sunday, Languages.Language.Sunday }
                  };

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
                   { HourEnum.TwentyThree, "23:00" }
                  };
      _timeHold = new Dictionary<byte, string>
                  {
                    { 8, "0.8" }, { 10, "1.0" }, { 15, "1.5" }, { 20, "2.0" }, { 25, "2.5" }, { 30, "3.0" }, { 35, "3.5" }, { 40, "4.0" }, { 45, "4.5" }, { 50, "5.0" }
                  };

      // Start and end lists are separate List objects built from the same tables. Each combo box
      // gets its own item collection, while selections still map back through the shared
      // dictionaries.
      MonthStartList = new List<string>(_month.Values);
      WeekStartList = new List<string>(_week.Values);
      DayStartList = new List<string>(_days.Values);
      HourStartList = new List<string>(_hour.Values);

      MonthEndList = new List<string>(_month.Values);
      WeekEndList = new List<string>(_week.Values);
      DayEndList = new List<string>(_days.Values);
      HourEndList = new List<string>(_hour.Values);

      HoldTimeList = new List<string>(_timeHold.Values);

      // CloneAdditional copies the current Common block and surgard_time_enabled into the proxy's
      // original model. Update then refreshes the bindings once that baseline has been set.
      _model.CloneAdditional();
      Update();
    }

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

    /// <summary>
    /// Replace removes every occurrence of "7 - " from the localized label text.
    /// </summary>
    public string StrRemoteLed
    {
      get { return Languages.Language.OutRemoteLED.Replace("7 - ", ""); }
    }

    public bool TurnOffPower
    {
      get
      {
          // Any nonzero byte reads as true. The setter writes only 1 or 0.
          return ConfigProxy.Configuration.Common.extLedPowerOffDisable > 0;
      }
      set
      {
          ConfigProxy.Configuration.Common.extLedPowerOffDisable = (byte)(value ? 1 : 0);
        // Only the change-marker name is raised, not TurnOffPower itself. The other setters on
        // this page follow the same pattern.
        OnPropertyChanged("IsChangedTurnOffPower");
      }
    }

    public bool OriginalTurnOffPower
    {
      get { return ConfigProxyOrig.Configuration.Common.extLedPowerOffDisable > 0; }
    }

    /// <summary>
    /// The comparison is on booleans, so a stored 2 against an original 1 counts as unchanged.
    /// </summary>
    public bool IsChangedTurnOffPower
    {
      get { return !(TurnOffPower.Equals(OriginalTurnOffPower)); }
    }

    public string MasterPassword
    {
      // The stored number's bytes, in BitConverter order, are read as ASCII text, and 0 shows as
      // empty. The original getter uses the same conversion, so IsChangedMasterPassword compares
      // like with like.
      get { return ConfigProxy.Configuration.Common.masterPassword == 0 ? string.Empty : System.Text.Encoding.ASCII.GetString(BitConverter.GetBytes(ConfigProxy.Configuration.Common.masterPassword)); }
      set
      {
        // A null value is treated as empty text before ToASCIIByteUIntNew encodes it.
        ConfigProxy.Configuration.Common.masterPassword = (value ?? string.Empty).ToASCIIByteUIntNew();
        OnPropertyChanged("IsChangedMasterPassword");
      }
    }

    public string OriginalMasterPassword
    {
      get { return ConfigProxyOrig.Configuration.Common.masterPassword == 0 ? string.Empty : System.Text.Encoding.ASCII.GetString(BitConverter.GetBytes(ConfigProxyOrig.Configuration.Common.masterPassword)); }
    }

    public bool IsChangedMasterPassword
    {
      get { return !MasterPassword.Equals(OriginalMasterPassword); }
    }

    public bool EnableRemoteConfig
    {
      // Any nonzero byte counts as enabled, and the setter stores 1 or 0.
      get { return ConfigProxy.Configuration.Common.EnableRemoteConfig != 0; }
      set
      {
        if (!value)
        {
          ConfigProxy.Configuration.Common.EnableRemoteConfig = 0;
        }
        else
        {
          ConfigProxy.Configuration.Common.EnableRemoteConfig = 1;

        }
        OnPropertyChanged("IsChangedEnableRemoteConfig");
      }
    }

    public bool OriginalEnableRemoteConfig
    {
      get
      {
        return ConfigProxyOrig.Configuration.Common.EnableRemoteConfig != 0;
      }
    }

    public bool IsChangedEnableRemoteConfig
    {
      get { return !(EnableRemoteConfig.Equals(OriginalEnableRemoteConfig)); }
    }

    public bool EnableRemoteConfigUSB
    {
      // Only the exact value 1 counts as enabled, so a stored 2 reads as unchecked even though it
      // is nonzero.
      get { return ConfigProxy.Configuration.Common.USBConfigWithoutPass == 1; }
      set
      {
        if (!value)
        {
          ConfigProxy.Configuration.Common.USBConfigWithoutPass = 0;
        }
        else
        {
          ConfigProxy.Configuration.Common.USBConfigWithoutPass = 1;

        }
        OnPropertyChanged("IsChangedEnableRemoteConfigUSB");
      }
    }

    public bool OriginalEnableRemoteConfigUSB
    {
      get
      {
        return ConfigProxyOrig.Configuration.Common.USBConfigWithoutPass == 1;
      }
    }

    public bool IsChangedEnableRemoteConfigUSB
    {
      get { return !(EnableRemoteConfigUSB.Equals(OriginalEnableRemoteConfigUSB)); }
    }

    public bool EnableSyncTimeFromPCN
    {
      // Like the USB flag, only an exact 1 reads as enabled.
      get { return ConfigProxy.Configuration.Common.TimeSyncEnable == 1; }
      set
      {
        if (value)
        {
          ConfigProxy.Configuration.Common.TimeSyncEnable = 1;
        }
        else
        {
          ConfigProxy.Configuration.Common.TimeSyncEnable = 0;
        }
        OnPropertyChanged("IsChangedEnableSyncTimeFromPCN");
      }
    }

    public bool OriginalEnableSyncTimeFromPCN
    {
      get
      {
        return ConfigProxyOrig.Configuration.Common.TimeSyncEnable == 1;
      }
    }

    public bool IsChangedEnableSyncTimeFromPCN
    {
      get { return !(EnableSyncTimeFromPCN.Equals(OriginalEnableSyncTimeFromPCN)); }
    }

    public string SyncTimeCorrection
    {
      // The signed byte is shown as its decimal text, for example "-3".
      get { return ConfigProxy.Configuration.Common.TimeSyncCorrection.ToString(); }
      set
      {
        // SByte.Parse accepts only integers from -128 to 127. Text such as "200" throws
        // OverflowException and "abc" throws FormatException, in both cases before the change
        // notification.
        ConfigProxy.Configuration.Common.TimeSyncCorrection = SByte.Parse(value);
        OnPropertyChanged("IsChangedSyncTimeCorrection");
      }
    }

    public string OriginalSyncTimeCorrection
    {
      // Without an original proxy this returns empty text. IsChangedSyncTimeCorrection then
      // reports a change for every value, since for example "0" differs from "".
      get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Common.TimeSyncCorrection.ToString() : string.Empty; }
    }

    public bool IsChangedSyncTimeCorrection
    {
      get { return !(SyncTimeCorrection.Equals(OriginalSyncTimeCorrection)); }
    }

    public UInt16 SecureTimeout
    {
      // The alarm timeout is read from and written to SirenConfig as a raw UInt16, with no range
      // limits applied here.
      get { return ConfigProxy.Configuration.Common.SirenConfig.alarmTout; }
      set
      {
        ConfigProxy.Configuration.Common.SirenConfig.alarmTout = value;
        OnPropertyChanged("IsChangedSecureTimeout");
      }
    }

    public bool IsChangedSecureTimeout
    {
      get { return !(SecureTimeout.Equals(OriginalSecureTimeout)); }
    }

    public UInt16 OriginalSecureTimeout
    {
      get { return ConfigProxyOrig.Configuration.Common.SirenConfig.alarmTout; }
    }

    public UInt16 FireTimeout
    {
      // The fire timeout is handled the same way, in the same SirenConfig.
      get { return ConfigProxy.Configuration.Common.SirenConfig.fireTout; }
      set
      {
        ConfigProxy.Configuration.Common.SirenConfig.fireTout = value;
        OnPropertyChanged("IsChangedFireTimeout");
      }
    }

    public bool IsChangedFireTimeout
    {
      get { return !(FireTimeout.Equals(OriginalFireTimeout)); }
    }

    public UInt16 OriginalFireTimeout
    {
      get { return ConfigProxyOrig.Configuration.Common.SirenConfig.fireTout; }
    }

    private ReadOnlyCollection<TimeZoneInfo> TimeZonesCollection
    {
      get { return TimeZoneInfo.GetSystemTimeZones(); }
    }

    private Int16 GetMinutesByTimeZoneDisplayName(string value)
    {
      if (string.IsNullOrEmpty(value))
        return 255; 

      foreach (var timeZoneInfo in TimeZonesCollection.Where(timeZoneInfo => timeZoneInfo.DisplayName == value))
        return (Int16)(timeZoneInfo.BaseUtcOffset.TotalMinutes);

      return 255;
    }

    private string GetTimeZoneDisplayNameByMinutes(Int16 timeSyncCorrection)
    {
      if (timeSyncCorrection == 255)
        return string.Empty;

      foreach (var timeZoneInfo in TimeZonesCollection)
      {
        if ((Int16)(timeZoneInfo.BaseUtcOffset.TotalMinutes) == timeSyncCorrection)
        {
          return timeZoneInfo.DisplayName;
        }
      }

      return string.Empty;
    }

    public bool TurnOffTamper
    {
      // Checked means TamperEnabled is exactly 1, and the setter writes 1 for checked and 0
      // otherwise.
      get { return ConfigProxy.Configuration.Common.TamperEnabled == 1; }
      set
      {
        ConfigProxy.Configuration.Common.TamperEnabled = (byte)(value ? 1 : 0);
        OnPropertyChanged("IsChangedTurnOffTamper");
      }
    }

    public bool IsChangedTurnOffTamper
    {
      get { return !(TurnOffTamper.Equals(OriginalTurnOffTamper)); }
    }

    public bool OriginalTurnOffTamper
    {
      get { return ConfigProxyOrig.Configuration.Common.TamperEnabled == 1; }
    }

    public bool SirenConfirmAck
    {
      // Only an exact 1 in SirenConfig.armAck reads as checked.
      get { return (ConfigProxy.Configuration.Common.SirenConfig.armAck == 1); }
      set
      {
        if (value)
        {
          ConfigProxy.Configuration.Common.SirenConfig.armAck = 1;
        }
        else
        {
          ConfigProxy.Configuration.Common.SirenConfig.armAck = 0;
        }
        OnPropertyChanged("IsChangedSirenConfirmAck");
      }
    }

    public bool OriginSirenConfirmAck
    {
      get
      {
        return (ConfigProxyOrig.Configuration.Common.SirenConfig.armAck == 1);
      }
    }

    public bool IsChangedSirenConfirmAck
    {
      get { return !(SirenConfirmAck.Equals(OriginSirenConfirmAck)); }
    }

    public bool EnableMainSiren
    {
      // Only an exact 1 in main_siren_keychain_arm_ack reads as checked.
      get { return (ConfigProxy.Configuration.Common.main_siren_keychain_arm_ack == 1); }
      set
      {
        if (value)
        {
          ConfigProxy.Configuration.Common.main_siren_keychain_arm_ack = 1;
        }
        else
        {
          ConfigProxy.Configuration.Common.main_siren_keychain_arm_ack = 0;
        }
        OnPropertyChanged("IsChangedEnableMainSiren");
      }
    }

    public bool IsChangedEnableMainSiren
    {
      get { return !(EnableMainSiren.Equals(OriginalEnableMainSiren)); }
    }

    public bool OriginalEnableMainSiren
    {
      get
      {
        return (ConfigProxyOrig.Configuration.Common.main_siren_keychain_arm_ack == 1);
      }
    }

    public string SntpIp
    {
      get
      {
        // The fixed 32-char SntpServer buffer becomes a string and passes through
        // RemoveNullTeminateCharacters. A null buffer reads as empty text.
        var sntpChar = ConfigProxy.Configuration.Common.SntpServer;
        if (sntpChar != null)
        {
          string sntpStr = new string(sntpChar);
          return StringExtensions.RemoveNullTeminateCharacters(sntpStr);
        }
        else
          return string.Empty;
      }
      set
      {
        // The setter replaces the whole array with the result of ConvertStringToCharArray(value,
        // 32) instead of writing into the existing buffer.
        ConfigProxy.Configuration.Common.SntpServer = StringExtensions.ConvertStringToCharArray(value, 32);
        OnPropertyChanged("IsChangedSntpIp");
      }
    }

    public string OriginalSntpIp
    {
      get
      {
        // Reads the original's buffer exactly as SntpIp does, so IsChangedSntpIp compares equally
        // processed text.
        var sntpChar = ConfigProxyOrig.Configuration.Common.SntpServer;
        if (sntpChar != null)
        {
          string sntpStr = new string(sntpChar);
          return StringExtensions.RemoveNullTeminateCharacters(sntpStr);
        }
        else
          return string.Empty;
      }
    }

    public bool IsChangedSntpIp
    {
      get { return !(SntpIp.Equals(OriginalSntpIp)); }
    }

    public UInt16 PortSntp
    {
      get { return ConfigProxy.Configuration.Common.SntpPort; }
      set
      {
        ConfigProxy.Configuration.Common.SntpPort = (string.IsNullOrEmpty(value.ToString()) ? (UInt16)123 : value);
        OnPropertyChanged("IsChangedPortSntp");
      }
    }

    public UInt16 OriginalPortSntp
    {
      get { return ConfigProxyOrig.Configuration.Common.SntpPort; }
    }

    public bool IsChangedPortSntp
    {
      get { return !(PortSntp.Equals(OriginalPortSntp)); }
    }

    public bool IsVisibileSurGardTime
    {
      get 
      { 
        var config = ConfigProxy.Configuration;
        // Visibility depends only on the working arc.PcnType being 3. The original value is not
        // consulted.
        return config.arc.PcnType == 3; 
      }
    }

    public bool SurGardTime
    {
      // The storage is inverted: checked means surgard_time_enabled is 0, and the setter writes 0
      // for true and 1 for false. This is the one arc field CloneAdditional baselines.
      get { return ConfigProxy.Configuration.arc.surgard_time_enabled == 0; }
      set
      {
        ConfigProxy.Configuration.arc.surgard_time_enabled = (byte)(value == true ? 0 : 1);
        OnPropertyChanged("IsChangedSurGardTime");
      }
    }

    public bool OriginalSurGardTime
    {
      get { return ConfigProxyOrig.Configuration.arc.surgard_time_enabled == 0; }
    }

    public bool IsChangedSurGardTime
    {
      get { return !(SurGardTime.Equals(OriginalSurGardTime)); }
    }

    public string MonthStartSelect
    {
      get
      {
        string value;
        // A stored byte that is not a MonthEnum key leaves value null. The setter stores the key
        // KeyByValue returns for the chosen name, for example (byte)MonthEnum.March for March's
        // text.
        _month.TryGetValue((MonthEnum)ConfigProxy.Configuration.Common.DstStart.Month, out value);
        return value;
      }

      set
      {
        ConfigProxy.Configuration.Common.DstStart.Month = (byte)_month.KeyByValue(value);
        OnPropertyChanged("IsChangedMonthStartSelect");
      }
    }

    public string OriginalMonthStartSelect
    {
      get
      {
        string value;
        _month.TryGetValue((MonthEnum)ConfigProxyOrig.Configuration.Common.DstStart.Month, out value);
        return value;
      }
    }

    public bool IsChangedMonthStartSelect
    {
      get { return !(MonthStartSelect.Equals(OriginalMonthStartSelect)); }
    }

    public string MonthEndSelect
    {
      get
      {
        string value;
        _month.TryGetValue((MonthEnum)ConfigProxy.Configuration.Common.DstEnd.Month, out value);
        return value;
      }

      set
      {
        ConfigProxy.Configuration.Common.DstEnd.Month = (byte)_month.KeyByValue(value);
        OnPropertyChanged("IsChangedMonthEndSelect");
      }
    }

    public string OriginalMonthEndSelect
    {
      get
      {
        string value;
        _month.TryGetValue((MonthEnum)ConfigProxyOrig.Configuration.Common.DstEnd.Month, out value);
        return value;
      }
    }

    public bool IsChangedMonthEndSelect
    {
      get { return !(MonthEndSelect.Equals(OriginalMonthEndSelect)); }
    }
      
    /// <summary>
    /// The week, day and hour selectors follow the same pattern on DstStart and DstEnd, using
    /// _week, _days and _hour.
    /// </summary>
    public string WeekStartSelect
    {
      get
      {
        string value;
        _week.TryGetValue((WeekEnum)ConfigProxy.Configuration.Common.DstStart.Week, out value);
        return value;
      }

      set
      {
        ConfigProxy.Configuration.Common.DstStart.Week = (byte)_week.KeyByValue(value);
        OnPropertyChanged("IsChangedWeekStartSelect");
      }
    }

    public string OriginalWeekStartSelect
    {
      get
      {
        string value;
        _week.TryGetValue((WeekEnum)ConfigProxyOrig.Configuration.Common.DstStart.Week, out value);
        return value;
      }
    }

    public bool IsChangedWeekStartSelect
    {
      get { return !(WeekStartSelect.Equals(OriginalWeekStartSelect)); }
    }

    public string WeekEndSelect
    {
      get
      {
        string value;
        _week.TryGetValue((WeekEnum)ConfigProxy.Configuration.Common.DstEnd.Week, out value);
        return value;
      }

      set
      {
        ConfigProxy.Configuration.Common.DstEnd.Week = (byte)_week.KeyByValue(value);
        OnPropertyChanged("IsChangedWeekEndSelect");
      }
    }

    public string OriginalWeekEndSelect
    {
      get
      {
        string value;
        _week.TryGetValue((WeekEnum)ConfigProxyOrig.Configuration.Common.DstEnd.Week, out value);
        return value;
      }
    }

    public bool IsChangedWeekEndSelect
    {
      get { return !(WeekEndSelect.Equals(OriginalWeekEndSelect)); }
    }

    public string DayStartSelect
    {
      get
      {
        string value;
        _days.TryGetValue((DaysEnum)ConfigProxy.Configuration.Common.DstStart.Day, out value);
        return value;
      }

      set
      {
        ConfigProxy.Configuration.Common.DstStart.Day = (byte)_days.KeyByValue(value);
        OnPropertyChanged("IsChangedDayStartSelect");
      }
    }

    public string OriginalDayStartSelect
    {
      get
      {
        string value;
        _days.TryGetValue((DaysEnum)ConfigProxyOrig.Configuration.Common.DstStart.Day, out value);
        return value;
      }
    }

    public bool IsChangedDayStartSelect
    {
      get { return !(DayStartSelect.Equals(OriginalDayStartSelect)); }
    }

    public string DayEndSelect
    {
      get
      {
        string value;
        _days.TryGetValue((DaysEnum)ConfigProxy.Configuration.Common.DstEnd.Day, out value);
        return value;
      }

      set
      {
        ConfigProxy.Configuration.Common.DstEnd.Day = (byte)_days.KeyByValue(value);
        OnPropertyChanged("IsChangedDayEndSelect");
      }
    }

    public string OriginalDayEndSelect
    {
      get
      {
        string value;
        _days.TryGetValue((DaysEnum)ConfigProxyOrig.Configuration.Common.DstEnd.Day, out value);
        return value;
      }
    }

    public bool IsChangedDayEndSelect
    {
      get { return !(DayEndSelect.Equals(OriginalDayEndSelect)); }
    }

    public string HourStartSelect
    {
      get
      {
        string value;
        // _hour offers only whole-hour labels "00:00" through "23:00", so DST can switch only on
        // the hour.
        _hour.TryGetValue((HourEnum)ConfigProxy.Configuration.Common.DstStart.Hour, out value);
        return value;
      }

      set
      {
        ConfigProxy.Configuration.Common.DstStart.Hour = (byte)_hour.KeyByValue(value);
        OnPropertyChanged("IsChangedHourStartSelect");
      }
    }

    public string OriginalHourStartSelect
    {
      get
      {
        string value;
        _hour.TryGetValue((HourEnum)ConfigProxyOrig.Configuration.Common.DstStart.Hour, out value);
        return value;
      }
    }

    public bool IsChangedHourStartSelect
    {
      get { return !(HourStartSelect.Equals(OriginalHourStartSelect)); }
    }

    public string HourEndSelect
    {
      get
      {
        string value;
        _hour.TryGetValue((HourEnum)ConfigProxy.Configuration.Common.DstEnd.Hour, out value);
        return value;
      }

      set
      {
        ConfigProxy.Configuration.Common.DstEnd.Hour = (byte)_hour.KeyByValue(value);
        OnPropertyChanged("IsChangedHourEndSelect");
      }
    }

    public string OriginalHourEndSelect
    {
      get
      {
        string value;
        _hour.TryGetValue((HourEnum)ConfigProxyOrig.Configuration.Common.DstEnd.Hour, out value);
        return value;
      }
    }

    public bool IsChangedHourEndSelect
    {
      get { return !(HourEndSelect.Equals(OriginalHourEndSelect)); }
    }

    public bool EnableComboBoxDst
    {
      // Uses the same test as EnableDst. EnableDst's setter raises this name, so the DST combo
      // boxes follow the checkbox.
      get { return ConfigProxy.Configuration.Common.DstEnable == 0; }
    }

    public bool EnableDst
    {
      // The storage is inverted as with SurGardTime: checked means DstEnable is 0, so true writes
      // 0 and false writes 1.
      get { return ConfigProxy.Configuration.Common.DstEnable == 0; }
      set
      {
        if (value)
        {
          ConfigProxy.Configuration.Common.DstEnable = 0;
        }
        else
        {
          ConfigProxy.Configuration.Common.DstEnable = 1;
        }
        OnPropertyChanged("IsChangedEnableDst");
        OnPropertyChanged("EnableComboBoxDst");
      }
    }

    public bool OriginalEnableDst
    {
      get
      {
        return ConfigProxyOrig.Configuration.Common.DstEnable == 0;
      }
    }

    public bool IsChangedEnableDst
    {
      get { return !(EnableDst.Equals(OriginalEnableDst)); }
    }

    public bool ConfirmationRequired
    {
      // Any nonzero byte reads as required, and the setter stores 1 or 0.
      get { return (ConfigProxy.Configuration.Common.ArmWithTroubleConfirmation > 0); }
      set
      {
        if (value)
        {
          ConfigProxy.Configuration.Common.ArmWithTroubleConfirmation = 1;
        }
        else
        {
          ConfigProxy.Configuration.Common.ArmWithTroubleConfirmation = 0;
        }
        OnPropertyChanged("IsChangedConfirmationRequired");
      }
    }

    public bool OriginalConfirmationRequired
    {
      get
      {
        return ConfigProxyOrig.Configuration.Common.ArmWithTroubleConfirmation > 0;
      }
    }

    public bool IsChangedConfirmationRequired
    {
      get { return !(ConfirmationRequired.Equals(OriginalConfirmationRequired)); }
    }

    /// <summary>
    /// Passes this view model to UpdateBinding. The constructor calls it last, after
    /// CloneAdditional has set the baseline.
    /// </summary>
    public override void Update()
    {
      UpdateBinding(this);
    }
  }
}
