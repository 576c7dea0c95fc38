/*
 * Keeps one HID device, looked up by vendor and product id, open and reads its input reports on a
 * background task. Start runs ReadLoop, which opens the stream through OpenDevice and raises
 * ReportReceived with a fresh copy of each report. A read failure raises DeviceRemoved and
 * CloseStream clears stream and device. The loop then retries the open once a second. SendCommand
 * writes on the caller's thread under SyncRoot.HidLock.
 */
using HidSharp;
using NorbeRex.SharedResources.Blocking;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace NorbeRex.GtLink;
public class HidDeviceListener : IDisposable
{
  private HidDevice _device;
  private HidStream _stream;
  private bool _running = false;
  private CancellationTokenSource _cts;
  public bool IsAvailable => _device != null;
  public int VendorId { get; }
  public int ProductId { get; }
  public event Action<HidReport> ReportReceived;
  public event Action DeviceRemoved;
  public event Action DeviceReconnected;

  public HidDeviceListener (int vendorId, int productId)
  {
    VendorId = vendorId;
    ProductId = productId;
    _device = DeviceList.Local.GetHidDeviceOrNull (vendorID: vendorId, productID: productId);
  }

  public void Start ()
  {
    if (!IsAvailable)
      return;
    if (_running) return;
    _running = true;
    _cts = new CancellationTokenSource ();
    Task.Run (() => ReadLoop (_cts.Token));
  }
  private async Task ReadLoop (CancellationToken token)
  {
    while (_running && !token.IsCancellationRequested)
    {
      // When the stream is already open this passes straight through; otherwise it waits a second
      // before trying again.
      if (!OpenDevice ()) { await Task.Delay (1000, token); continue; }
      try
      {
        byte [] buffer = new byte [_device.GetMaxInputReportLength ()];
        while (_running && !token.IsCancellationRequested)
        {
          int bytesRead = await _stream.ReadAsync (buffer, 0, buffer.Length, token);
          if (bytesRead > 0)
          {
            byte [] data = new byte [bytesRead];
            Array.Copy (buffer, data, bytesRead);
            // The first byte serves as report id, but Data still holds the whole copy, id byte
            // included.
            ReportReceived?.Invoke (new HidReport (data [0], data));
          }
        }
      }
      catch
      {
        // Any read exception ends the inner loop; clearing _device makes IsAvailable false, so
        // SendCommand does nothing until the outer loop reopens the device.
        OnDeviceRemoved ();
        CloseStream ();
      }
    }
  }

  private bool OpenDevice ()
  {
    if (_device != null && _stream != null) return true;
    _device = DeviceList.Local.GetHidDeviceOrNull (vendorID: VendorId, productID: ProductId);
    if (_device == null) return false;
    try
    {
      _stream = _device.Open ();
      // The constructor only looks the device up, so the first open after Start also raises this
      // event.
      DeviceReconnected?.Invoke ();
      return true;
    }
    catch
    {
      _device = null;
      return false;
    }
  }

  private void OnDeviceRemoved ()
  {
    DeviceRemoved?.Invoke ();
  }

  private void CloseStream ()
  {
    try { _stream?.Dispose (); } catch { }
    _stream = null;
    _device = null;
  }
  public void SendCommand (byte [] buffer)
  {
    if (!IsAvailable)
      return;
    if (_stream == null)
      return;
    try
    {
      lock (SyncRoot.HidLock)
      {
        _stream.Write (buffer);
      }
    }
    catch
    {
      CloseStream ();
    }
  }
  public void Stop ()
  {
    if (!_running) return;
    _running = false;
    // _device is kept, so a later Start can run the loop again.
    _cts.Cancel ();
    _stream?.Dispose ();
    _stream = null;
  }
  public void Dispose ()
  {
    Stop ();
    DeviceRemoved = null;
    DeviceReconnected = null;
    ReportReceived = null;
  }
}
public class HidReport
{
  public byte ReportId { get; }
  public byte [] Data { get; }
  public HidReport (byte reportId, byte [] data)
  {
    ReportId = reportId;
    Data = data;
  }
}
