/*
 * Backs the additional-settings tab: each editable property reads and writes one field of the
 * working configuration through ConfigProxy, a matching Original property reads the same field
 * from the proxy returned by GetOriginalLunConfigurationProxy, and an IsChanged property compares
 * the two so the view can flag edits. Setters store the value, then raise PropertyChanged for the
 * IsChanged name rather than their own. Selection properties turn stored bytes into display
 * strings through lookup dictionaries and back through KeyByValue. The constructor fills null
 * arrays and runs CloneAdditional before Update, which rebuilds the hex iButton key text and
 * refreshes bindings.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using NorbeRex.Lun25Mod2.Model;
using NorbeRex.Lun25Mod2.Model.Enums;
using NorbeRex.SharedResources.Extensions;

namespace NorbeRex.Lun25Mod2.ViewModel
{
  /// <summary>
  /// Вью модель для вкладки "Прочее"
  /// </summary>
  public class AdditionalViewModel : Lun25m2ViewModelBase
  {
    /// <summary>
    /// Recomputed on every access with an as cast, so it is null whenever the model is not a
    /// Lun25m2ConfigurationProxy; only the delay and battery-type members test for that.
    /// </summary>
    private Lun25m2ConfigurationProxy ConfigProxy => this._model as Lun25m2ConfigurationProxy;

    /// <summary>
    /// Fetched from the model on each access; every Original property reads through it, and only
    /// OriginalSyncTimeCorrection, OriginalEnableBatteryChargeDelay,
    /// OriginalDelayAfterSwitchingOnCount and OriginalBatteryType guard against null.
    /// </summary>
    private Lun25m2ConfigurationProxy ConfigProxyOrig => this._model.GetOriginalLunConfigurationProxy() as Lun25m2ConfigurationProxy;

    #region Инициализация по умолчанию

    /// <summary>
    /// Maps each DST month code to its localized name; the month getters cast the stored byte to
    /// MonthEnum and look it up here, and the setters reverse the lookup with KeyByValue before
    /// casting the key back to a byte.
    /// </summary>
    private Dictionary<MonthEnum, string> _month = new Dictionary<MonthEnum, string>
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

    /// <summary>
    /// Five week choices; DstStart.Week and DstEnd.Week are cast to WeekEnum and resolved here, so
    /// a stored byte that is not one of these keys yields no name.
    /// </summary>
    private Dictionary<WeekEnum, string> _week = new Dictionary<WeekEnum, string>
      {
        { WeekEnum.First,Languages.Language.First },
        { WeekEnum.Second, Languages.Language.Second },
        { WeekEnum.Third, Languages.Language.Third },
        { WeekEnum.Fourth, Languages.Language.Forth },
        { WeekEnum.Last, Languages.Language.Last },
      };

    /// <summary>
    /// Weekday names for the DST Day bytes, resolved the same way as months.
    /// </summary>
    private Dictionary<DaysEnum, string> _days = new Dictionary<DaysEnum, string>
      {
        { DaysEnum.Monday, Languages.Language.Monday },
        { DaysEnum.Tuesday, Languages.Language.Tuesday },
        { DaysEnum.Wednesday, Languages.Language.Wednesday },
        { DaysEnum.Thursday, Languages.Language.Thursday },
        { DaysEnum.Friday, Languages.Language.Friday },
        { DaysEnum.Saturday, Languages.Language.Saturday },
        { DaysEnum.Sunday, Languages.Language.Sunday },
      };

    /// <summary>
    /// Fixed 24-hour labels for the DST Hour bytes; unlike the other tables these are not
    /// localized.
    /// </summary>
    private Dictionary<HourEnum, string> _hour = new Dictionary<HourEnum, string>
      {
        { HourEnum.Zero , "00:00"},
        { HourEnum.One , "01:00"},
        { HourEnum.Two , "02:00"},
        { HourEnum.Three , "03:00"},
        { HourEnum.Four , "04:00"},
        { HourEnum.Five , "05:00"},
        { HourEnum.Six , "06:00"},
        { HourEnum.Seven , "07:00"},
        { HourEnum.Eight , "08:00"},
        { HourEnum.Nine , "09:00"},
        { HourEnum.Ten , "10:00"},
        { HourEnum.Eleven , "11:00"},
        { HourEnum.Twelve , "12:00"},
        { HourEnum.Thirteen , "13:00"},
        { HourEnum.Fourteen , "14:00"},
        { HourEnum.Fifteen , "15:00"},
        { HourEnum.Sixteen , "16:00"},
        { HourEnum.Seventeen , "17:00"},
        { HourEnum.Eighteen , "18:00"},
        { HourEnum.Nineteen , "19:00"},
        { HourEnum.Twenty , "20:00"},
        { HourEnum.TwentyOne , "21:00"},
        { HourEnum.TwentyTwo , "22:00"},
        { HourEnum.TwentyThree , "23:00"},
      };

    /// <summary>
    /// Each label is its key divided by ten, e.g. key 15 gives "1.5" and key 8 gives "0.8"; only
    /// the labels are used here, to fill HoldTimeList.
    /// </summary>
    private Dictionary<byte, string> _timeHold = new Dictionary<byte, string>
      {
        { 8 , "0.8"},
        { 10, "1.0"},
        { 15, "1.5"},
        { 20, "2.0"},
        { 25, "2.5"},
        { 30, "3.0"},
        { 35, "3.5"},
        { 40, "4.0"},
        { 45, "4.5"},
        { 50, "5.0"},
      };


    /// <summary>
    /// Builds every list before CloneAdditional and Update, so the combobox sources exist before
    /// Update refreshes the bindings.
    /// </summary>
    public AdditionalViewModel(BaseLun25m2ConfigurationProxy model)
      : base(model)
    {
      // Enumerable.Range(-12, 25) yields -12 through 12, so the list holds 25 offset strings, all
      // inside the sbyte range that SyncTimeCorrection parses.
      this.TimeZones = new List<string>(Enumerable.Range(-12, 25).Select(x => x.ToString()).ToList());

      // A missing WLSSensorConf becomes WirelessZonesCountConst zero bytes, so the configuration
      // always carries an array of that length.
      if (ConfigProxy.Configuration.WLSSensorConf == null)
      {
        ConfigProxy.Configuration.WLSSensorConf = new byte[Lun25m2Configuration.WirelessZonesCountConst];
      }

      // A missing SNTP server buffer becomes 32 null characters, the same length the SntpIp setter
      // writes.
      if (ConfigProxy.Configuration.SntpServer == null)
      {
        ConfigProxy.Configuration.SntpServer = new char[32];
      }

      // Each list is a separate copy of the dictionary values, so start and end comboboxes never
      // share a list instance.
      this.MonthStartList = new List<string>(this._month.Values);
      this.WeekStartList = new List<string>(this._week.Values);
      this.DayStartList = new List<string>(this._days.Values);
      this.HourStartList = new List<string>(this._hour.Values);
      this.MonthEndList = new List<string>(this._month.Values);
      this.WeekEndList = new List<string>(this._week.Values);
      this.DayEndList = new List<string>(this._days.Values);
      this.HourEndList = new List<string>(this._hour.Values);
      this.HoldTimeList = new List<string>(this._timeHold.Values);

      // Code 0 means no delay, 1 to 5 are minutes and 255 stands for 30 seconds;
      // DelayAfterSwitchingOnCount looks up wireZoneProcessingDelay2 here and its setter maps the
      // chosen label back through the same table.
      this._delayAfterSwitchingOn = new Dictionary<byte, string>
      {
        { 0, "0"},
        { 255, "30 sec"},
        { 1, "1 min"},
        { 2, "2 min"},
        { 3, "3 min"},
        { 4, "4 min"},
        { 5, "5 min"},
      };

      this.DelayAfterSwitchingOnList = new List<string>(this._delayAfterSwitchingOn.Values);

      // Only two battery codes have labels: 255 for lead-acid and 0 for Li-Ion.
      this._batteryTypeDctnr = new Dictionary<byte, string>
      {
        { 255, Languages.Language.LeadAcid},
        { 0, "Li-Ion"},
      };

      this.BatteryTypeList = new List<string>(this._batteryTypeDctnr.Values);

      // Runs on the model before Update reads the configuration.
      this._model.CloneAdditional();

      // Update must run here: it fills _secretIButtonKey, and SecureKeySecret calls ToUpper on
      // that field, which would throw while it is still null.
      Update();
    }

    #endregion

    #region Свойства

    public List<string> TimeZones
    {
      get;

      set;
    }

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
    /// Stored as a 32-bit value; 0 shows as empty, otherwise its four bytes from BitConverter, in
    /// machine order, are read as ASCII. On a little-endian machine 0x34333231 gives bytes 31 32 33
    /// 34 and the text "1234".
    /// </summary>
    public string MasterPassword
    {
      get
      {
        return this.ConfigProxy.Configuration.MasterPassword == 0 ? string.Empty : Encoding.ASCII.GetString(System.BitConverter.GetBytes(this.ConfigProxy.Configuration.MasterPassword));
      }

      set
      {
        // Encoding back to the uint is left to the ToASCIIByteUIntNew extension; the view is told
        // only that IsChangedMasterPassword may have changed.
        this.ConfigProxy.Configuration.MasterPassword = value.ToASCIIByteUIntNew();
        this.OnPropertyChanged("IsChangedMasterPassword");
      }
    }

    public string OriginalMasterPassword
    {
      get
      {
        // Decoded exactly like MasterPassword so that the two strings compare equal when the
        // stored values match.
        return this.ConfigProxyOrig.Configuration.MasterPassword == 0 ? string.Empty : Encoding.ASCII.GetString(System.BitConverter.GetBytes(this.ConfigProxyOrig.Configuration.MasterPassword));
      }
    }

    /// <summary>
    /// Compares the decoded strings; both sides map a stored 0 to the empty string.
    /// </summary>
    public bool IsChangedMasterPassword => !this.MasterPassword.Equals(this.OriginalMasterPassword);

    public bool EnableRemoteConfig
    {
      get
      {
        // Any nonzero byte counts as enabled, while the setter only ever writes 1 or 0.
        return this.ConfigProxy.Configuration.EnableRemoteConfig != 0;
      }

      set
      {
        if (!value)
        {
          this.ConfigProxy.Configuration.EnableRemoteConfig = 0;
        }
        else
        {
          this.ConfigProxy.Configuration.EnableRemoteConfig = 1;
        }

        this.OnPropertyChanged("IsChangedEnableRemoteConfig");
      }
    }

    public bool OriginalEnableRemoteConfig => this.ConfigProxyOrig.Configuration.EnableRemoteConfig != 0;

    public bool IsChangedEnableRemoteConfig => !this.EnableRemoteConfig.Equals(this.OriginalEnableRemoteConfig);

    public bool EnableRemoteConfigUSB
    {
      get
      {
        // Unlike EnableRemoteConfig, this needs exactly 1: a stored 2 reads as false here and in
        // the Original property.
        return this.ConfigProxy.Configuration.Rs232ConfigWithoutPass == 1;
      }

      set
      {
        if (!value)
        {
          this.ConfigProxy.Configuration.Rs232ConfigWithoutPass = 0;
        }
        else
        {
          this.ConfigProxy.Configuration.Rs232ConfigWithoutPass = 1;
        }

        this.OnPropertyChanged("IsChangedEnableRemoteConfigUSB");
      }
    }

    public bool OriginalEnableRemoteConfigUSB => this.ConfigProxyOrig.Configuration.Rs232ConfigWithoutPass == 1;

    public bool IsChangedEnableRemoteConfigUSB => !this.EnableRemoteConfigUSB.Equals(this.OriginalEnableRemoteConfigUSB);

    public bool EnableSyncTimeFromPCN
    {
      get
      {
        // Same exact-1 test as the USB flag; the setter writes 1 or 0.
        return this.ConfigProxy.Configuration.TimeSyncEnable == 1;
      }

      set
      {
        if (value)
        {
          this.ConfigProxy.Configuration.TimeSyncEnable = 1;
        }
        else
        {
          this.ConfigProxy.Configuration.TimeSyncEnable = 0;
        }

        this.OnPropertyChanged("IsChangedEnableSyncTimeFromPCN");
      }
    }
    public bool OriginalEnableSyncTimeFromPCN => this.ConfigProxyOrig.Configuration.TimeSyncEnable == 1;

    public bool IsChangedEnableSyncTimeFromPCN => !this.EnableSyncTimeFromPCN.Equals(this.OriginalEnableSyncTimeFromPCN);

    public string SyncTimeCorrection
    {
      get
      {
        // Shown as the signed byte's decimal text.
        return this.ConfigProxy.Configuration.TimeSyncCorrection.ToString();
      }

      set
      {
        // sbyte.Parse throws FormatException for non-numeric text and OverflowException outside
        // -128 to 127; the values offered by TimeZones, -12 to 12, always parse.
        this.ConfigProxy.Configuration.TimeSyncCorrection = sbyte.Parse(value);
        this.OnPropertyChanged("IsChangedSyncTimeCorrection");
      }
    }

    /// <summary>
    /// Returns the empty string when no original proxy exists, so IsChangedSyncTimeCorrection then
    /// reports a change.
    /// </summary>
    public string OriginalSyncTimeCorrection => this.ConfigProxyOrig != null ? this.ConfigProxyOrig.Configuration.TimeSyncCorrection.ToString() : string.Empty;

    public bool IsChangedSyncTimeCorrection => !this.SyncTimeCorrection.Equals(this.OriginalSyncTimeCorrection);

    public ushort SecureTimeout
    {
      get
      {
        // Raw 16-bit value from SirenTimeouts; no unit conversion happens here.
        return this.ConfigProxy.Configuration.SirenTimeouts.Secure;
      }

      set
      {
        this.ConfigProxy.Configuration.SirenTimeouts.Secure = value;
        this.OnPropertyChanged("IsChangedSecureTimeout");
      }
    }

    public ushort OriginalSecureTimeout => this.ConfigProxyOrig.Configuration.SirenTimeouts.Secure;

    public bool IsChangedSecureTimeout => !this.SecureTimeout.Equals(this.OriginalSecureTimeout);

    public ushort FireTimeout
    {
      get
      {
        return this.ConfigProxy.Configuration.SirenTimeouts.Fire;
      }

      set
      {
        this.ConfigProxy.Configuration.SirenTimeouts.Fire = value;
        this.OnPropertyChanged("IsChangedFireTimeout");
      }
    }

    public ushort OriginalFireTimeout => this.ConfigProxyOrig.Configuration.SirenTimeouts.Fire;

    public bool IsChangedFireTimeout => !this.FireTimeout.Equals(this.OriginalFireTimeout);

    #endregion

    private System.Collections.ObjectModel.ReadOnlyCollection<System.TimeZoneInfo> TimeZonesCollection
    {
      get
      {
        // Queries the system time zone list on every access, so results depend on the machine
        // running the configurator.
        return System.TimeZoneInfo.GetSystemTimeZones();
      }
    }

    /// <summary>
    /// Returns the base UTC offset in minutes of the first system zone whose DisplayName equals the
    /// text, e.g. 180 for a UTC+03:00 zone; empty text or no match gives the sentinel 255.
    /// </summary>
    private short GetMinutesByTimeZoneDisplayName(string value)
    {
      short res = 255;

      if (!string.IsNullOrEmpty(value))
      {
        foreach (var timeZoneInfo in this.TimeZonesCollection.Where(timeZoneInfo => timeZoneInfo.DisplayName == value))
        {
          res = (short)timeZoneInfo.BaseUtcOffset.TotalMinutes;
          break;
        }
      }

      return res;
    }

    /// <summary>
    /// Reverse of GetMinutesByTimeZoneDisplayName: 255 gives empty text, otherwise the first zone
    /// in system order with that offset wins, so for 180 the first listed UTC+03:00 zone is
    /// returned; no match also gives empty text.
    /// </summary>
    private string GetTimeZoneDisplayNameByMinutes(short timeSyncCorrection)
    {
      if (timeSyncCorrection == 255)
      {
        return string.Empty;
      }

      foreach (var timeZoneInfo in this.TimeZonesCollection)
      {
        if ((short)timeZoneInfo.BaseUtcOffset.TotalMinutes == timeSyncCorrection)
        {
          return timeZoneInfo.DisplayName;
        }
      }

      return string.Empty;
    }

    /// <summary>
    /// Флаг выключения отслеживания тампера
    /// </summary>
    public bool TurnOffTamper
    {
      // True only for a stored 1; the setter writes 1 or 0.
      get { return this.ConfigProxy.Configuration.TamperDisable == 1; }
      set
      {
        this.ConfigProxy.Configuration.TamperDisable = (byte)(value ? 1 : 0);
        this.OnPropertyChanged("IsChangedTurnOffTamper");
      }
    }

    public bool OriginalTurnOffTamper
    {
      get { return this.ConfigProxyOrig.Configuration.TamperDisable == 1; }
    }

    public bool IsChangedTurnOffTamper
    {
      get { return !this.TurnOffTamper.Equals(this.OriginalTurnOffTamper); }
    }

    /// <summary>
    /// Флаг выключения сирены при тревоге GSM Jamming
    /// </summary>
    public bool DisableJammingSiren
    {
      // Reads and writes enableJammingSiren directly: true when it holds 1, and true is stored as
      // 1.
      get { return this.ConfigProxy.Configuration.enableJammingSiren == 1; }
      set
      {
        this.ConfigProxy.Configuration.enableJammingSiren = (byte)(value ? 1 : 0);
        this.OnPropertyChanged("IsChangedDisableJammingSiren");
      }
    }

    public bool OriginalDisableJammingSiren
    {
      get { return this.ConfigProxyOrig.Configuration.enableJammingSiren == 1; }
    }

    public bool IsChangedDisableJammingSiren
    {
      get { return !this.DisableJammingSiren.Equals(this.OriginalDisableJammingSiren); }
    }

    /// <summary>
    /// Флаг разрешения детектирования сигналов GSM Jamming
    /// </summary>
    public bool GSMJammingDetEnable
    {
      // Exact-1 test on enableJamming, written back as 1 or 0.
      get { return this.ConfigProxy.Configuration.enableJamming == 1; }
      set
      {
        this.ConfigProxy.Configuration.enableJamming = (byte)(value ? 1 : 0);
        this.OnPropertyChanged("IsChangedGSMJammingDetEnable");
      }
    }

    public bool IsChangedGSMJammingDetEnable
    {
      get { return !this.GSMJammingDetEnable.Equals(this.OriginalGSMJammingDetEnable); }
    }

    public bool OriginalGSMJammingDetEnable
    {
      get {return this.ConfigProxyOrig.Configuration.enableJamming == 1;}
    }

    /// <summary>
    /// Флаг разрешения работы сирены на брелке 
    /// </summary>
    public bool EnableMainSiren
    {
      // Uses only bit 7 (0x80) of KeychainEnableSiren; the setter ORs it in or masks it out with
      // 0x7F, leaving bits 0 to 6 as they were, e.g. 0x05 becomes 0x85 and back.
      get { return (this.ConfigProxy.Configuration.KeychainEnableSiren & 0x80) == 0x80; }
      set
      {
        if (value)
        {
          this.ConfigProxy.Configuration.KeychainEnableSiren |= 0x80;
        }
        else
        {
          this.ConfigProxy.Configuration.KeychainEnableSiren &= 0x7F;
        }

        this.OnPropertyChanged("IsChangedEnableMainSiren");
      }
    }

    public bool IsChangedEnableMainSiren
    {
      get { return !this.EnableMainSiren.Equals(this.OriginalEnableMainSiren); }
    }

    public bool OriginalEnableMainSiren
    {
      get { return (this.ConfigProxyOrig.Configuration.KeychainEnableSiren & 0x80) == 0x80; }
    }

    /// <summary>
    /// Разрешение работы встроенного зуммера.
    /// </summary>
    public bool EnableBuiltBuzzer
    {
      get
      {
        // Any nonzero BuzzerOn counts as on; the setter writes 1 or 0.
        return this.ConfigProxy.Configuration.BuzzerOn != 0;
      }

      set
      {
        this.ConfigProxy.Configuration.BuzzerOn = (byte)(value ? 1 : 0);
        this.OnPropertyChanged("IsChangedEnableBuiltBuzzer");
      }
    }

    public bool IsChangedEnableBuiltBuzzer
    {
      get { return !this.EnableBuiltBuzzer.Equals(this.OriginalEnableBuiltBuzzer); }
    }

    public bool OriginalEnableBuiltBuzzer
    {
      get { return this.ConfigProxyOrig.Configuration.BuzzerOn != 0; }
    }

    /// <summary>
    /// Hex text of the iButton key in display order; set by Update and by the SecureKeySecret
    /// setter, and kept even when it is not a full key.
    /// </summary>
    private string _secretIButtonKey;

    public string SecureKeySecret
    {
      get
      {
        // Upper-casing lets typed lowercase hex compare equal to OriginalSecureKeySecret, which is
        // formatted with X2.
        return this._secretIButtonKey.ToUpper();
      }

      set
      {
        this._secretIButtonKey = value;

        // Only a 16-character string replaces the key bytes; any other length stays in
        // _secretIButtonKey alone and the configuration keeps its previous key.
        if (this._secretIButtonKey.Length == 16)
        {
          // Takes hex pairs at offsets 0, 2, ... 14 into eight bytes and stores a new array;
          // Convert.ToByte with base 16 throws FormatException on a non-hex pair. For
          // "0102030405060708" the array is 01..08 before Transposition reverses it to 08..01.
          this.ConfigProxy.Configuration.secretIButtonKey = Enumerable.Range(0, 16).Where(x => x % 2 == 0).Select(x => System.Convert.ToByte(this._secretIButtonKey.Substring(x, 2), 16)).ToArray();
          this.Transposition(this.ConfigProxy.Configuration.secretIButtonKey);
        }

        this.OnPropertyChanged("IsChangedSecureKeySecret");
      }
    }

    public string OriginalSecureKeySecret
    {
      get
      {
        // Despite its name, this local holds the whole original configuration.
        var secretIButtonKey = this.ConfigProxyOrig.Configuration;

        // Copies the first eight bytes so reversing them for display leaves the original
        // configuration's array untouched; a stored 08..01 is shown as "0102030405060708".
        var newSecretIButtonKey = new byte[8];

        for (var i = 0; i < 8; i++)
          newSecretIButtonKey[i] = secretIButtonKey.secretIButtonKey[i];

        this.Transposition(newSecretIButtonKey);

        return string.Concat(System.Array.ConvertAll(newSecretIButtonKey, x => x.ToString("X2")));
      }
    }

    public bool IsChangedSecureKeySecret
    {
      get { return !this.SecureKeySecret.Equals(this.OriginalSecureKeySecret); }
    }

    /// <summary>
    /// Флаг разрешения задержки заряда АКБ после пропадания внешнего питания + Задержка до включения заряда выхода
    /// </summary>
    public bool EnableBatteryChargeDelay
    {
      get
      {
        // Nonzero means enabled; the setter stores 1 or 0.
        return this.ConfigProxy.Configuration.BatteryChargeDelay != 0;
      }

      set
      {
        if (value)
          this.ConfigProxy.Configuration.BatteryChargeDelay = 1;
        else
        {
          this.ConfigProxy.Configuration.BatteryChargeDelay = 0;
        }

        this.OnPropertyChanged("IsChangedEnableBatteryChargeDelay");
      }
    }

    public bool IsChangedEnableBatteryChargeDelay
    {
      get { return !this.EnableBatteryChargeDelay.Equals(this.OriginalEnableBatteryChargeDelay); }
    }

    /// <summary>
    /// Typed object, so IsChangedEnableBatteryChargeDelay compares through bool.Equals(object),
    /// which is true only for a boxed bool of the same value; a missing original proxy counts as
    /// false.
    /// </summary>
    public object OriginalEnableBatteryChargeDelay
    {
      get {return this.ConfigProxyOrig != null && this.ConfigProxyOrig.Configuration.BatteryChargeDelay != 0;}
    }

    private Dictionary<byte, string> _delayAfterSwitchingOn;

    public List<string> DelayAfterSwitchingOnList { get; set; }

    public Dictionary<byte, string> DelayAfterSwitchingOn
    {
      get
      {
        return this._delayAfterSwitchingOn;
      }

      set
      {
        this._delayAfterSwitchingOn = value;
      }
    }

    /// <summary>
    /// Задержка после включения питания, после которой процессор начинает обрабатывать ШС1, с.
    /// </summary>
    public string DelayAfterSwitchingOnCount
    {
      get
      {
        // Returns the empty string when ConfigProxy is null; when the stored code is not a key,
        // TryGetValue sets str to null instead.
        var str = string.Empty;

        if (this.ConfigProxy != null)
        {
          var count = this.ConfigProxy.Configuration.wireZoneProcessingDelay2;

          this.DelayAfterSwitchingOn.TryGetValue(count, out str);
        }

        return str;
      }

      set
      {
        // The code written to the configuration comes from KeyByValue over the same dictionary the
        // getter reads.
        var count = this.DelayAfterSwitchingOn.KeyByValue(value);

        // With no proxy the value is dropped, but IsChangedDelayAfterSwitchingOnCount is still
        // raised.
        if (this.ConfigProxy != null)
          this.ConfigProxy.Configuration.wireZoneProcessingDelay2 = count;

        this.OnPropertyChanged("IsChangedDelayAfterSwitchingOnCount");
      }
    }

    public string OriginalDelayAfterSwitchingOnCount
    {
      get
      {
        var str = string.Empty;

        if (this.ConfigProxyOrig != null)
        {
          var count = this.ConfigProxyOrig.Configuration.wireZoneProcessingDelay2;

          this.DelayAfterSwitchingOn.TryGetValue(count, out str);
        }

        return str;
      }
    }

    public bool IsChangedDelayAfterSwitchingOnCount => !this.DelayAfterSwitchingOnCount.Equals(this.OriginalDelayAfterSwitchingOnCount);

    private Dictionary<byte, string> _batteryTypeDctnr;

    public List<string> BatteryTypeList { get; set; }

    public Dictionary<byte, string> BatteryTypeDctnr
    {
      get
      {
        return this._batteryTypeDctnr;
      }

      set
      {
        this._batteryTypeDctnr = value;
      }
    }

    /// <summary>
    /// Тип аккумулятора
    /// </summary>
    public string BatteryType
    {
      get
      {
        // Same lookup pattern as DelayAfterSwitchingOnCount: empty with no proxy, null for a code
        // other than 0 or 255.
        var str = string.Empty;

        if (this.ConfigProxy != null)
        {
          var t = this.ConfigProxy.Configuration.batteryType;

          this.BatteryTypeDctnr.TryGetValue(t, out str);
        }

        return str;
      }

      set
      {
        var t = this.BatteryTypeDctnr.KeyByValue(value);

        if (this.ConfigProxy != null)
          this.ConfigProxy.Configuration.batteryType = t;

        this.OnPropertyChanged("IsChangedBatteryType");
      }
    }

    public string OriginalBatteryType
    {
      get
      {
        var str = string.Empty;

        if (this.ConfigProxyOrig != null)
        {
          var t = this.ConfigProxyOrig.Configuration.batteryType;

          // Reads the backing field directly; it is the same dictionary that BatteryTypeDctnr
          // returns.
          this._batteryTypeDctnr.TryGetValue(t, out str);
        }

        return str;
      }
    }

    public bool IsChangedBatteryType => !this.BatteryType.Equals(this.OriginalBatteryType);

    /// <summary>
    /// IP-адрес SNTP сервера
    /// </summary>
    public string SntpIp
    {
      get
      {
        // SntpServer is a fixed char buffer and the string built from it keeps every character, so
        // RemoveNullTeminateCharacters is applied before display and comparison.
        var ip = this.ConfigProxy.Configuration.SntpServer;

        if (ip != null)
        {
          var ipAsString = new string(ip);

          return ipAsString.RemoveNullTeminateCharacters();
        }

        return string.Empty;
      }

      set
      {
        // Converted to a 32-character array, the length the constructor allocates.
        this.ConfigProxy.Configuration.SntpServer = value.ConvertStringToCharArray(32);
        this.OnPropertyChanged("IsChangedSntpIp");
      }
    }

    public string OriginalSntpIp
    {
      get
      {
        // Decoded the same way as SntpIp so equal buffers give equal strings.
        var ip = this.ConfigProxyOrig.Configuration.SntpServer;

        if (ip != null)
        {
          var ipAsString = new string(ip);

          return ipAsString.RemoveNullTeminateCharacters();
        }

        return string.Empty;
      }
    }

    public bool IsChangedSntpIp => !this.SntpIp.Equals(this.OriginalSntpIp);

    /// <summary>
    /// Порт SNTP сервера
    /// </summary>
    public ushort PortSntp
    {
      get { return this.ConfigProxy.Configuration.SntpPort; }
      set
      {
        this.ConfigProxy.Configuration.SntpPort = (string.IsNullOrEmpty(value.ToString()) ? (ushort)123 : value);
        this.OnPropertyChanged("IsChangedPortSntp");
      }
    }

    public ushort OriginalPortSntp => this.ConfigProxyOrig.Configuration.SntpPort;

    public bool IsChangedPortSntp => !this.PortSntp.Equals(this.OriginalPortSntp);

    public bool IsVisibileSurGardTime
    {
      get
      {
        var config = this.ConfigProxy.Configuration;

        // True only when PcnType is 2 and WorkMode is Device.WorkMode.Norm; no setter in this
        // class raises a change for it.
        return config.PcnType == 2 && config.WorkMode == Device.WorkMode.Norm;
      }
    }

    public bool SurGardTime
    {
      // Inverted: true when DisableSurGardTime is 0; the setter stores 0 for true and 1 for false.
      get { return this.ConfigProxy.Configuration.DisableSurGardTime == 0; }
      set
      {
        this.ConfigProxy.Configuration.DisableSurGardTime = (byte)(value ? 0 : 1);
        this.OnPropertyChanged("IsChangedSurGardTime");
      }
    }

    public bool OriginalSurGardTime => this.ConfigProxyOrig.Configuration.DisableSurGardTime == 0;

    public bool IsChangedSurGardTime => !this.SurGardTime.Equals(this.OriginalSurGardTime);

    /// <summary>
    /// Reverses the first eight bytes in place, e.g. 01 02 ... 08 becomes 08 07 ... 01; being its
    /// own inverse, it serves both for storing typed keys and for displaying stored ones. The array
    /// needs at least eight elements or indexing throws IndexOutOfRangeException.
    /// </summary>
    private void Transposition(byte[] inBuf)
    {
      var bTmp = new byte[8];

      // The temporary copy is needed because writing inBuf[7 - i] directly would overwrite bytes
      // not yet read.
      for (var i = 0; i < 8; i++)
      {
        bTmp[i] = inBuf[i];
      }

      for (var i = 0; i < 8; i++)
      {
        inBuf[7 - i] = bTmp[i];
      }
    }

    #region month combobox

    /// <summary>
    /// Месяц перехода на летнее время
    /// </summary>
    public string MonthStartSelect
    {
      get
      {
        var str = string.Empty;
        // Any byte casts to MonthEnum; a value that is not a key leaves str null rather than
        // empty.
        this._month.TryGetValue((MonthEnum)this.ConfigProxy.Configuration.DstStart.Month, out str);
        return str;
      }

      set
      {
        // Writes DstStart.Month in place; the cast back to byte mirrors the getter's cast to
        // MonthEnum.
        this.ConfigProxy.Configuration.DstStart.Month = (byte)this._month.KeyByValue(value);
        this.OnPropertyChanged("IsChangedMonthStartSelect");
      }
    }

    public string OriginalMonthStartSelect
    {
      get
      {
        var str = string.Empty;
        this._month.TryGetValue((MonthEnum)this.ConfigProxyOrig.Configuration.DstStart.Month, out str);
        return str;
      }
    }

    public bool IsChangedMonthStartSelect => !this.MonthStartSelect.Equals(this.OriginalMonthStartSelect);

    /// <summary>
    /// Месяц перехода на зимнее время
    /// </summary>
    public string MonthEndSelect
    {
      get
      {
        var str = string.Empty;
        this._month.TryGetValue((MonthEnum)this.ConfigProxy.Configuration.DstEnd.Month, out str);
        return str;
      }

      set
      {
        this.ConfigProxy.Configuration.DstEnd.Month = (byte)this._month.KeyByValue(value);
        this.OnPropertyChanged("IsChangedMonthEndSelect");
      }
    }

    public string OriginalMonthEndSelect
    {
      get
      {
        var str = string.Empty;
        this._month.TryGetValue((MonthEnum)this.ConfigProxyOrig.Configuration.DstEnd.Month, out str);
        return str;
      }
    }

    public bool IsChangedMonthEndSelect => !this.MonthEndSelect.Equals(this.OriginalMonthEndSelect);
    #endregion

    #region week combobox

    /// <summary>
    /// Неделя перехода на летнее время
    /// </summary>
    public string WeekStartSelect
    {
      get
      {
        var str = string.Empty;
        // Resolved through _week, so only the five listed WeekEnum values have names.
        this._week.TryGetValue((WeekEnum)this.ConfigProxy.Configuration.DstStart.Week, out str);
        return str;
      }

      set
      {
        this.ConfigProxy.Configuration.DstStart.Week = (byte)this._week.KeyByValue(value);
        this.OnPropertyChanged("IsChangedWeekStartSelect");
      }
    }

    public string OriginalWeekStartSelect
    {
      get
      {
        var str = string.Empty;
        this._week.TryGetValue((WeekEnum)this.ConfigProxyOrig.Configuration.DstStart.Week, out str);
        return str;
      }
    }

    public bool IsChangedWeekStartSelect => !this.WeekStartSelect.Equals(this.OriginalWeekStartSelect);

    /// <summary>
    /// Неделя перехода на зимнее время
    /// </summary>
    public string WeekEndSelect
    {
      get
      {
        var str = string.Empty;
        this._week.TryGetValue((WeekEnum)this.ConfigProxy.Configuration.DstEnd.Week, out str);
        return str;
      }

      set
      {
        this.ConfigProxy.Configuration.DstEnd.Week = (byte)this._week.KeyByValue(value);
        this.OnPropertyChanged("IsChangedWeekEndSelect");
      }
    }

    public string OriginalWeekEndSelect
    {
      get
      {
        var str = string.Empty;
        this._week.TryGetValue((WeekEnum)this.ConfigProxyOrig.Configuration.DstEnd.Week, out str);
        return str;
      }
    }

    public bool IsChangedWeekEndSelect => !this.WeekEndSelect.Equals(this.OriginalWeekEndSelect);

    #endregion

    #region day combobox

    /// <summary>
    /// День перехода на летнее время
    /// </summary>
    public string DayStartSelect
    {
      get
      {
        var str = string.Empty;
        // Day byte cast to DaysEnum and resolved through _days, the same pattern as the month
        // getters.
        this._days.TryGetValue((DaysEnum)this.ConfigProxy.Configuration.DstStart.Day, out str);
        return str;
      }

      set
      {
        this.ConfigProxy.Configuration.DstStart.Day = (byte)this._days.KeyByValue(value);
        this.OnPropertyChanged("IsChangedDayStartSelect");
      }
    }

    public string OriginalDayStartSelect
    {
      get
      {
        var str = string.Empty;
        this._days.TryGetValue((DaysEnum)this.ConfigProxyOrig.Configuration.DstStart.Day, out str);
        return str;
      }
    }

    public bool IsChangedDayStartSelect => !this.DayStartSelect.Equals(this.OriginalDayStartSelect);

    /// <summary>
    /// День перехода на зимнее время
    /// </summary>
    public string DayEndSelect
    {
      get
      {
        var str = string.Empty;
        this._days.TryGetValue((DaysEnum)this.ConfigProxy.Configuration.DstEnd.Day, out str);
        return str;
      }

      set
      {
        this.ConfigProxy.Configuration.DstEnd.Day = (byte)this._days.KeyByValue(value);
        this.OnPropertyChanged("IsChangedDayEndSelect");
      }
    }

    public string OriginalDayEndSelect
    {
      get
      {
        var str = string.Empty;
        this._days.TryGetValue((DaysEnum)this.ConfigProxyOrig.Configuration.DstEnd.Day, out str);
        return str;
      }
    }

    public bool IsChangedDayEndSelect => !this.DayEndSelect.Equals(this.OriginalDayEndSelect);

    #endregion

    #region hour combobox

    /// <summary>
    /// Час перехода на летнее время
    /// </summary>
    public string HourStartSelect
    {
      get
      {
        var str = string.Empty;
        // Hour byte cast to HourEnum and shown as a zero-padded hh:00 label from _hour.
        this._hour.TryGetValue((HourEnum)this.ConfigProxy.Configuration.DstStart.Hour, out str);
        return str;
      }

      set
      {
        this.ConfigProxy.Configuration.DstStart.Hour = (byte)this._hour.KeyByValue(value);
        this.OnPropertyChanged("IsChangedHourStartSelect");
      }
    }

    public string OriginalHourStartSelect
    {
      get
      {
        var str = string.Empty;
        this._hour.TryGetValue((HourEnum)this.ConfigProxyOrig.Configuration.DstStart.Hour, out str);
        return str;
      }
    }

    public bool IsChangedHourStartSelect => !this.HourStartSelect.Equals(this.OriginalHourStartSelect);

    /// <summary>
    /// Час перехода на зимнее время
    /// </summary>
    public string HourEndSelect
    {
      get
      {
        var str = string.Empty;
        this._hour.TryGetValue((HourEnum)this.ConfigProxy.Configuration.DstEnd.Hour, out str);
        return str;
      }

      set
      {
        this.ConfigProxy.Configuration.DstEnd.Hour = (byte)this._hour.KeyByValue(value);
        this.OnPropertyChanged("IsChangedHourEndSelect");
      }
    }

    public string OriginalHourEndSelect
    {
      get
      {
        var str = string.Empty;
        this._hour.TryGetValue((HourEnum)this.ConfigProxyOrig.Configuration.DstEnd.Hour, out str);
        return str;
      }
    }

    public bool IsChangedHourEndSelect => !this.HourEndSelect.Equals(this.OriginalHourEndSelect);

    #endregion

    /// <summary>
    /// Переход на Летнее/Зимнее Время - выключен
    /// </summary>
    public bool EnableComboBoxDst => this.ConfigProxy.Configuration.DstEnable == 0;

    /// <summary>
    /// Переход на Летнее/Зимнее Время - включен
    /// </summary>
    public bool EnableDst
    {
      get
      {
        // Inverted: DST counts as enabled when DstEnable is 0, and the setter stores 0 for true
        // and 1 for false.
        return this.ConfigProxy.Configuration.DstEnable == 0;
      }

      set
      {
        if (value)
        {
          this.ConfigProxy.Configuration.DstEnable = 0;
        }
        else
        {
          this.ConfigProxy.Configuration.DstEnable = 1;
        }

        this.OnPropertyChanged("IsChangedEnableDst");
        // EnableComboBoxDst reads the same byte, so it is raised too, keeping the DST comboboxes'
        // enabled state in step.
        this.OnPropertyChanged("EnableComboBoxDst");
      }
    }

    public bool OriginalEnableDst => this.ConfigProxyOrig.Configuration.DstEnable == 0;

    public bool IsChangedEnableDst => !this.EnableDst.Equals(this.OriginalEnableDst);

    /// <summary>
    /// Rebuilds the key text from the working configuration, because _secretIButtonKey is not
    /// derived from the bytes on read, then refreshes the bindings.
    /// </summary>
    public override void Update()
    {
      #region SecureKeySecret

      // Despite its name, this local is the whole working configuration; only its first eight key
      // bytes are copied.
      var secretIButtonKey = this.ConfigProxy.Configuration;

      var newSecretIButtonKey = new byte[8];

      for (var i = 0; i < 8; i++)
        newSecretIButtonKey[i] = secretIButtonKey.secretIButtonKey[i];

      // Reversing the copy gives display order, the same conversion OriginalSecureKeySecret uses,
      // so an unedited key makes IsChangedSecureKeySecret false.
      this.Transposition(newSecretIButtonKey);

      var result = string.Concat(System.Array.ConvertAll(newSecretIButtonKey, x => x.ToString("X2")));
      // Stored as upper-case X2 text, e.g. bytes 08..01 become "0102030405060708".
      this._secretIButtonKey = result;

      #endregion

      // Called last so the key text is already in place when the bindings are refreshed.
      this.UpdateBinding(this);
    }
  }
}
