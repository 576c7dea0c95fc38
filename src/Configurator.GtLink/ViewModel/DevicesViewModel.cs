/*
 * Polls a wireless receiver over HID and keeps a bindable list of the devices it reports. The
 * constructor starts the listener and a one-second timer only if the receiver is present. Each
 * tick resets cnt and sends request index 0, and OnReportReceived answers each report with the
 * next index, so one tick issues indices 0 to 31. Each report's 16-byte block becomes a
 * ReadHidParamGt that, on the UI dispatcher, adds or updates a DeviceViewModel keyed by its wid
 * values.
 */
using Languages;
using NorbeRex.GtLink.Model;
using NorbeRex.SharedResources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Timers;
using System.Windows;

namespace NorbeRex.GtLink.ViewModel;
public class DevicesViewModel : INotifyPropertyChanged
{
  readonly Random _rnd = new ();
  public ObservableCollection<DeviceViewModel> Devices { get; set; }
  public readonly Timer _timer;
  int _cntTimer = 0;
  private Dictionary<string, Dictionary<int, string>> _deviceBitDescriptions;
  public HidDeviceListener listener;
  string _request;
  private string [] _tik;
  byte [] requestBuf;
  int cnt = 0;
  public DevicesViewModel ()
  {
    listener?.Dispose ();
    listener = new HidDeviceListener (0x0483, 0x5753);
    if (listener.IsAvailable)
    {
      // Devices stays null when the receiver is absent at construction.
      Devices = [];
      listener.Start ();
      listener.ReportReceived+= report => OnReportReceived(report);
      _timer = new Timer (1000);
      _timer.Elapsed += UpdateFromHardware;
      _timer.Start ();
      _cntTimer = 0;
    }
    _tik = new string [] { "●", "●●", "●●●", "●●●●" };
      // Outer keys are the names DecodeBits picks from dev_type; inner keys are bit positions in
      // alarms.
      _deviceBitDescriptions = new()
      {
        ["gt_pir_crt"] = new() { { 0, Language.Gtl_tamper }, { 1,Language.Gtl_movement} },
        ["gt_pgb"] = new() { { 0, Language.Gtl_tamper }, { 1,Language.Gtl_movement} ,{ 2, Language.Gtl_breaking } ,  },
        ["gt_mc"] = new() { { 0, Language.Gtl_tamper }, { 1,Language.Gtl_reedSwitch}  },
        ["gt_mc_plus"] = new() { { 0, Language.Gtl_tamper }, {  1, Language.Gtl_reedSwitch } , { 2, Language.Gtl_tilt } ,{ 3, Language.Gtl_blow }  },
        ["gt_smoke"] = new() { { 0, Language.Gtl_tamper } , { 1, Language.Gtl_smoke } },
        ["gt_flood"] = new() { { 0, Language.Gtl_tamper }, { 1,Language.Gtl_flooding } } ,
        ["gt_key_control"] = new() { {  1 , Language.Gtl_keyPress } },
        ["gt_button"] = new() { {  1 , Language.Gtl_keyPress } },
        ["gt_alarm_button"] = new() { {  1 , Language.Gtl_keyPress } },
    };

  }

  public string TikRequest { get => _request;
    set
    {
      _request = value;
      OnPropertyChanged (nameof (TikRequest));
    }
  }
  public event PropertyChangedEventHandler PropertyChanged;

  protected void OnPropertyChanged (string name)
  {
    PropertyChanged?.Invoke (this, new PropertyChangedEventArgs (name));
  }

  private void UpdateFromHardware (object? sender, ElapsedEventArgs e)
  {
    cnt = 0;
    if (listener.IsAvailable)
    {
      requestBuf = new byte [6];
      requestBuf [0] = 0x01; requestBuf [1] = (byte)cnt; requestBuf [2] = 0x00; requestBuf [3] = 0x00; requestBuf [4] = 0x00; requestBuf [5] = 0x0B;
      listener.SendCommand (requestBuf);
    }
    else
      return; // the timer keeps running so polling resumes once the device is available again
  }

  static Stopwatch stopwatch = new();
  private static long lastTimestamp = 0;

  /// <summary>
  /// Returns the milliseconds since the previous call, so calls 250 ms apart give a text starting
  /// with 250; the first call starts the stopwatch and returns a fixed label instead.
  /// </summary>
  static string OnPacketReceived ()
  {
    string str = "";
    if (!stopwatch.IsRunning)
    {
      stopwatch.Start ();
      lastTimestamp = stopwatch.ElapsedMilliseconds;
      str = "Первый пакет";
    }
    else
    {
      long currentTimestamp = stopwatch.ElapsedMilliseconds;
      long delta = currentTimestamp - lastTimestamp;
      str = string.Format ($"{delta} мс");
      lastTimestamp = currentTimestamp;
    }
    return str;
  }

  private void OnReportReceived (HidReport report)
  {
    if(!listener.IsAvailable)
      return;
    if (!(report != null && report.Data.Length > 0))
      return;   
    // A report shorter than 37 bytes is dropped before the next request is sent, so the chain for
    // this tick stops until the timer starts a new one.
    if (!(report.Data.Length >= 37))
      return;
    byte [] datas = new byte [16];
    byte [] src = report.Data;
    Array.Copy (src, 5, datas, 0, 16);
    cnt++;
    // Reports 1 to 31 send indices 1 to 31; the 32nd advances the tick indicator, e.g. _cntTimer 5
    // selects _tik[1].
    if (cnt < 32)
    {
      requestBuf [1] = (byte)cnt;
      listener.SendCommand (requestBuf);     
    }
    else
    {
      TikRequest = string.Format($"{_tik[_cntTimer & 3]}");
      _cntTimer++;
    }
    // A zero second byte marks an empty slot; the next request has already gone out, so the chain
    // continues either way.
    if (datas [1] == 0)
      return;
    var prm = datas.MyByteArrayToStruct<ReadHidParamGt> ();
    // e.g. wid_hi 0x00010502 and wid_lo 0xABCD give "00010502 0000ABCD".
    string id = $"{prm.wid_hi:X8} {prm.wid_lo:X8}";
    // 1. Если устройство уже есть — находим его
    Application.Current.Dispatcher.Invoke (() =>
    {
      // Devices is changed only on the UI thread; Invoke blocks the read task until the update
      // finishes.
      var dev = Devices.FirstOrDefault (d => d.ID == id);
      // 2. Если не найдено, создаём новое
      if (dev == null)
      {
        // The type text comes from wid_hi, not from the dev_type used for alerts; N shows num as
        // one-based.
        dev = new DeviceViewModel
        {
          ID = id,
          N = prm.num+1,
          DeviceType = GetTypeGtDev(prm.wid_hi),
          Version = prm.ver
        };
        Devices.Add (dev);
      }
      // 3. Обновляем параметры
      dev.Version = prm.ver;
      dev.Signal = prm.sig;
      var wbat = prm.bat;
      // bat is in thousandths, e.g. 3045 gives 3 and a zero-padded "045", shown as 3.045.
      var wMin = (ushort)(wbat / 1000);
      var wMax = string.Format ($"{(ushort)(wbat % 1000):D3}");
      dev.Battery = string.Format ($"{wMin}.{wMax}");
      // Bit 0 of status is the connection flag.
      dev.Connected = (prm.status & 1) == 1;
      dev.Alerts = DecodeBits (prm, _deviceBitDescriptions);
    });
  }
  private string DecodeBits (ReadHidParamGt prm, Dictionary<string, Dictionary<int, string>> map)
  {
    var type = prm.dev_type;
    var value = prm.alarms;
    string device = "???";
    // Type codes outside 1 to 9 keep "???", which has no map entry and is returned as the alert
    // text.
    switch (prm.dev_type)
    {
      case 1:
        device = "gt_pir_crt";
        break;
      case 2:
        device = "gt_pgb";
        break;
      case 3:
        device = "gt_mc";
        break;
      case 4:
        device = "gt_mc_plus";
        break;
      case 5:
        device = "gt_smoke";
        break;
      case 6:
        device = "gt_flood";
        break;
      case 7:
        device = "gt_key_control";
        break;
      case 8:
        device = "gt_button";
        break;
      case 9:
        device = "gt_alarm_button";
        break;
      default:
        break;
    }
    if (!map.ContainsKey (device))
      return device ?? "";

    var fieldMap = map [device];
    // Keeps entries whose bit is set in alarms, e.g. gt_mc_plus with alarms 0b1010 lists bits 1
    // and 3, joined by a comma and space.
    return string.Join (", ", fieldMap
        .Where (kv => (value & (1 << kv.Key)) != 0)
        .Select (kv => kv.Value));
  }
  private string GetTypeGtDev (uint type)
  {
    // Only the low 16 bits are matched, as four upper-case hex digits, e.g. 0x12340502 gives
    // "0502", GT PGB; unmatched codes give "????".
    uint hi16 = type & 0x0000FFFF;
    string str = hi16.ToString ("X4");
    string t = "????";
    switch (str)
    {
      case "0102": t = "GT RPT"; break;
      case "0202": t = "GT MC"; break;
      case "0302": t = "GT PIR\\CRT"; break;
      case "0402": t = "GT KeyControl"; break;
      case "0502": t = "GT PGB"; break;
      case "0607":t = "GT Smoke"; break;
      case "0702": t = "GT Flood"; break;
      case "0902": t = "GT MC+"; break;
      case "0A02": t = "GT AlarmButton"; break;
      case "0B02": t = "GT Button"; break;
    }
    return t;
  }
}
