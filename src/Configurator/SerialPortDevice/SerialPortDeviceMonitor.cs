/*
 * Finds a USB virtual COM port by vendor and product id, opens it and talks to the board in
 * request/answer frames. A poll timer calls Poll until Connect opens a stream and reads the device
 * info, then raises OnConnected and OnGetDeviceInfo. The heartbeat must be started separately with
 * StartHeartBeat, and a failed beat runs Disconnect, after which polling can connect again. Every
 * exchange goes through Request under _sync, so timer threads and callers never interleave frames
 * on the one stream. ReadConfig uses the configuration size kept from the last device info answer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;
using NorbeRex.SharedResources.Model;

namespace SerialPortDevice
{
    /// <summary>
    /// Devices on a USB virtual COM port (boards such as LUN1_2_BOARD_RevA4, MSIU-KS), found by the USB vendor and
    /// product id of their port, with a heartbeat while connected.
    /// Frames both ways: 0x7E, command, payload length (uint16 LE), payload, checksum (sum of command, length and
    /// payload bytes, modulo 256). The answer has the command of the request, or command | 0x80 and an error code.
    /// Commands: 0x01 device info (answer: app id u16, app version u16, boot id u16, boot version u16,
    /// configurator compatibility u8, locked u8, PCN lock u8, configuration size u32); 0x02 read (address u32,
    /// length u16; answer: the data); 0x03 write (address u32, data); 0x04 heartbeat; 0x05 reset; 0x06 IMEI (ASCII).
    /// </summary>
    public class SerialPortDeviceMonitor : IMonitor, IDisposable
    {
        /// <summary>
        /// This is the first byte of every frame in both directions; Request rejects an answer that
        /// starts with anything else.
        /// </summary>
        public const byte FrameStart = 0x7E;
        /// <summary>
        /// A request carries the command byte; the answer repeats it, or carries it with bit 7 set
        /// on a device error.
        /// </summary>
        public const byte CmdInfo = 0x01;
        public const byte CmdRead = 0x02;
        public const byte CmdWrite = 0x03;
        public const byte CmdHeartBeat = 0x04;
        public const byte CmdReset = 0x05;
        public const byte CmdImei = 0x06;

        /// <summary>Largest data block of one read or write frame.</summary>
        public const int BlockSize = 256;

        private readonly int _vendorId;
        private readonly int _productId;
        /// <summary>
        /// Guards _stream and the device state, and is held for a whole request and its answer so
        /// that frames from the heartbeat timer and from callers cannot mix.
        /// </summary>
        private readonly object _sync = new object();
        /// <summary>
        /// Port search and opening are injected, so the second constructor can run the protocol
        /// over any Stream; the first constructor uses the registry/sysfs search and a real serial
        /// port.
        /// </summary>
        private readonly Func<int, int, IEnumerable<string>> _findPorts;
        private readonly Func<string, Stream> _openPort;
        private Timer _pollTimer;
        private Timer _heartBeatTimer;
        private Stream _stream;
        private string _portName;
        private DeviceInfo _deviceInfo;
        /// <summary>
        /// Configuration length from the last device info answer; it is 0 until one has been read.
        /// </summary>
        private uint _configSize;

        public SerialPortDeviceMonitor(int vendorId, int productId)
            : this(vendorId, productId, FindPorts, OpenSerialPort)
        {
        }

        public SerialPortDeviceMonitor(int vendorId, int productId, Func<int, int, IEnumerable<string>> findPorts, Func<string, Stream> openPort)
        {
            _vendorId = vendorId;
            _productId = productId;
            _findPorts = findPorts;
            _openPort = openPort;
        }

        public event EventHandler OnConnected;
        public event EventHandler OnDisconnected;
        public event EventHandler<GenericEventArgs<IDeviceInfo>> OnGetDeviceInfo;

        /// <summary>
        /// Both intervals are read when their timers are created, so changes made after Start or
        /// StartHeartBeat have no effect.
        /// </summary>
        public int PollIntervalMs { get; set; } = 1000;
        public int HeartBeatIntervalMs { get; set; } = 2000;
        /// <summary>
        /// This is the total time ReadExactly allows for one part of an answer; it is read on each
        /// call, so it can be changed at any time.
        /// </summary>
        public int TimeoutMs { get; set; } = 2000;

        /// <summary>
        /// The device counts as connected while a stream is open; Poll skips the port search while
        /// this holds.
        /// </summary>
        public bool IsDeviceConnected => _stream != null;

        public string PortName => _portName;

        /// <summary>
        /// Starts looking for the device every PollIntervalMs.
        /// </summary>
        public void Start()
        {
            // A due time of 0 runs the first Poll at once; calling Start again keeps the existing
            // timer.
            if (_pollTimer == null)
                _pollTimer = new Timer(_ => Poll(), null, 0, PollIntervalMs);
        }

        /// <summary>
        /// Checks the ports once: connects the device when its port appears.
        /// </summary>
        public void Poll()
        {
            if (IsDeviceConnected)
                return;
            string port;
            try
            {
                // Only the first matching port is used; a failed search is ignored and tried again
                // on the next tick.
                port = _findPorts(_vendorId, _productId).FirstOrDefault();
            }
            catch (Exception)
            {
                return;
            }
            if (port == null)
                return;
            Connect(port);
        }

        private void Connect(string port)
        {
            IDeviceInfo info;
            // The port is opened and the device info read under the lock, so no request from
            // another thread reaches the stream before the info answer.
            lock (_sync)
            {
                try
                {
                    _stream = _openPort(port);
                    _portName = port;
                    info = ReadDeviceInfo();
                }
                catch (Exception)
                {
                    // A port that opens but gives no valid info answer is closed again, and Poll
                    // will try it on the next tick.
                    CloseStream();
                    return;
                }
            }
            // Events are raised outside the lock; OnGetDeviceInfo carries the same object that
            // GetDeviceInfo returns until disconnect.
            OnConnected?.Invoke(this, EventArgs.Empty);
            OnGetDeviceInfo?.Invoke(this, new GenericEventArgs<IDeviceInfo>(info));
        }

        /// <summary>
        /// Sends a heartbeat every HeartBeatIntervalMs; a device that does not answer is disconnected.
        /// </summary>
        public void StartHeartBeat()
        {
            // The first beat comes one interval after this call, not at once.
            if (_heartBeatTimer == null)
                _heartBeatTimer = new Timer(_ => HeartBeat(), null, HeartBeatIntervalMs, HeartBeatIntervalMs);
        }

        /// <summary>
        /// One heartbeat; false (and OnDisconnected) when the device did not answer.
        /// </summary>
        public bool HeartBeat()
        {
            if (!IsDeviceConnected)
                return false;
            try
            {
                // Any failure counts as a lost device: timeout, bad checksum, error answer or
                // closed port.
                Request(CmdHeartBeat, new byte[0]);
                return true;
            }
            catch (Exception)
            {
                Disconnect();
                return false;
            }
        }

        public void Disconnect()
        {
            bool was;
            lock (_sync)
            {
                // Records whether a stream was open, so OnDisconnected is raised only when
                // something was connected, not on repeated calls.
                was = _stream != null;
                CloseStream();
            }
            // The heartbeat timer is dropped, so StartHeartBeat must be called again after the
            // next connect; the poll timer keeps running and can reconnect.
            _heartBeatTimer?.Dispose();
            _heartBeatTimer = null;
            if (was)
                OnDisconnected?.Invoke(this, EventArgs.Empty);
        }

        private void CloseStream()
        {
            try
            {
                // Errors from Dispose are swallowed so that the fields below are always reset.
                _stream?.Dispose();
            }
            catch (Exception)
            {
            }
            _stream = null;
            _portName = null;
            // With _deviceInfo cleared, GetDeviceInfo returns null and ReadConfig and
            // WriteNewConfig pass device type 0.
            _deviceInfo = null;
        }

        public void Dispose()
        {
            // Polling is stopped first, then the device is disconnected.
            _pollTimer?.Dispose();
            _pollTimer = null;
            Disconnect();
        }

        #region Configuration

        /// <summary>
        /// Reads the whole configuration (its size comes with the device info).
        /// </summary>
        public byte[] ReadConfig(Action<int> progress)
        {
            // With a size of 0 the result is an empty array and no request is sent.
            return Read(0, (int)_configSize, progress, _deviceInfo?.AppDeviceId ?? 0);
        }

        public void WriteNewConfig(byte[] configuration, Action<int> progress)
        {
            Write(0, configuration, progress, BlockSize, _deviceInfo?.AppDeviceId ?? 0);
        }

        public byte[] Read(int addrFrom, int configurationLength, Action<int> progress, DeviceType ID)
        {
            var result = new byte[configurationLength];
            for (int done = 0; done < configurationLength;)
            {
                // Example: 600 bytes from address 0 are read as 256 at 0, 256 at 256 and 88 at
                // 512, with progress reports of 256, 512 and 600.
                var len = Math.Min(BlockSize, configurationLength - done);
                var request = new byte[6];
                // The request payload is the address in 4 bytes followed by the length in 2 bytes,
                // both in BitConverter's byte order.
                BitConverter.GetBytes(addrFrom + done).CopyTo(request, 0);
                BitConverter.GetBytes((ushort)len).CopyTo(request, 4);
                var data = Request(CmdRead, request);
                // An answer of the wrong length stops the whole read with an IOException, and no
                // partial data is returned.
                if (data.Length != len)
                    throw new IOException(string.Format("Read at {0}: {1} bytes instead of {2}", addrFrom + done, data.Length, len));
                Array.Copy(data, 0, result, done, len);
                done += len;
                progress?.Invoke(done);
            }
            return result;
        }

        public void Write(int addrFrom, byte[] configuration, Action<int> progress, int flashPageSize, DeviceType ID)
        {
            // Frames use the flash page size capped at BlockSize: a page size of 128 gives
            // 128-byte frames, while 1024 or 0 gives 256.
            var block = flashPageSize > 0 ? Math.Min(flashPageSize, BlockSize) : BlockSize;
            for (int done = 0; done < configuration.Length;)
            {
                var len = Math.Min(block, configuration.Length - done);
                // The payload is 4 address bytes followed by the data; the answer payload is not
                // used, and only its command and checksum are checked.
                var request = new byte[4 + len];
                BitConverter.GetBytes(addrFrom + done).CopyTo(request, 0);
                Array.Copy(configuration, done, request, 4, len);
                Request(CmdWrite, request);
                done += len;
                progress?.Invoke(done);
            }
        }

        #endregion

        #region IMonitor

        public IDeviceInfo GetDeviceInfo()
        {
            return _deviceInfo;
        }

        /// <summary>
        /// These boards have no key reader.
        /// </summary>
        public uint ReadKey()
        {
            // Always returns uint.MaxValue; no frame is sent.
            return uint.MaxValue;
        }

        /// <summary>
        /// These boards have no AM-11 bus.
        /// </summary>
        public uint WriteAddrAm11(int addr)
        {
            return 0;
        }

        public InfoData ReadZone()
        {
            // Returns an empty InfoData without sending a frame; GetZone likewise does nothing.
            return new InfoData();
        }

        public void GetZone()
        {
        }

        public string ReadIMEI()
        {
            // The answer payload is decoded as ASCII, one character per byte, so 15 bytes give a
            // 15-character string.
            return System.Text.Encoding.ASCII.GetString(Request(CmdImei, new byte[0]));
        }

        public string ReadIMEI(DeviceType id)
        {
            // The device type is ignored; this sends the same request as ReadIMEI().
            return ReadIMEI();
        }

        public void SendResetCommand(DeviceType ID)
        {
            // This waits for an answer like any other command, so a device that resets before
            // answering makes the call throw.
            Request(CmdReset, new byte[0]);
        }

        #endregion

        #region Protocol

        private IDeviceInfo ReadDeviceInfo()
        {
            var p = Request(CmdInfo, new byte[0]);
            // Fifteen bytes are needed: app id at 0–1, app version 2–3, boot id 4–5, boot version
            // 6–7, configurator 8, locked 9, PCN lock 10 and configuration size 11–14.
            if (p.Length < 15)
                throw new IOException("Short device info");
            var header = new DeviceHeader
            {
                BootId = BitConverter.ToUInt16(p, 4),
                BootVersion = BitConverter.ToUInt16(p, 6),
                DeviceId = BitConverter.ToUInt16(p, 0)
            };
            // The app version is kept as the decimal text of the uint16; on a little-endian
            // machine the bytes 0x2C 0x01 give "300".
            _deviceInfo = new DeviceInfo
            {
                AppDeviceId = (DeviceType)BitConverter.ToUInt16(p, 0),
                AppVersion = BitConverter.ToUInt16(p, 2).ToString(),
                BootParameters = header,
                AppConfigurator = p[8],
                Locked = p[9],
                PcnLock = p[10]
            };
            _configSize = BitConverter.ToUInt32(p, 11);
            return _deviceInfo;
        }

        public static byte[] BuildFrame(byte command, byte[] payload)
        {
            // Five framing bytes surround the payload: start, command, two length bytes and
            // checksum. For example, command 0x04 with no payload gives 7E 04 00 00 04.
            var frame = new byte[5 + payload.Length];
            frame[0] = FrameStart;
            frame[1] = command;
            // The length is written low byte first, then high byte.
            frame[2] = (byte)payload.Length;
            frame[3] = (byte)(payload.Length >> 8);
            Array.Copy(payload, 0, frame, 4, payload.Length);
            // The sum covers bytes 1 to length-2, that is command, length and payload, but not the
            // start byte.
            frame[frame.Length - 1] = Checksum(frame, 1, frame.Length - 2);
            return frame;
        }

        private static byte Checksum(byte[] buffer, int offset, int count)
        {
            int sum = 0;
            for (int i = offset; i < offset + count; i++)
                sum += buffer[i];
            // The cast keeps the low 8 bits, the sum modulo 256; for example, 0x80 + 0x90 = 0x110
            // gives 0x10.
            return (byte)sum;
        }

        private byte[] Request(byte command, byte[] payload)
        {
            lock (_sync)
            {
                if (_stream == null)
                    throw new IOException("Device not connected");
                var frame = BuildFrame(command, payload);
                _stream.Write(frame, 0, frame.Length);
                _stream.Flush();

                // The header is start, command, length low and length high; after it come length
                // payload bytes and one checksum byte.
                var head = ReadExactly(4);
                if (head[0] != FrameStart)
                    throw new IOException("Bad frame start");
                var length = head[2] | (head[3] << 8);
                var rest = ReadExactly(length + 1);
                var all = head.Concat(rest).ToArray();
                if (Checksum(all, 1, all.Length - 2) != all[all.Length - 1])
                    throw new IOException("Bad checksum");
                var answer = new byte[length];
                Array.Copy(all, 4, answer, 0, length);
                // An error answer is checked before the command match; its first payload byte is
                // the reported code, or 0 when the payload is empty.
                if (head[1] == (command | 0x80))
                    throw new IOException(string.Format("Device error {0} on command {1}", length > 0 ? answer[0] : 0, command));
                // Any other command byte means the answer does not belong to this request, and it
                // is rejected.
                if (head[1] != command)
                    throw new IOException("Answer to another command");
                return answer;
            }
        }

        private byte[] ReadExactly(int count)
        {
            var buffer = new byte[count];
            // The deadline is checked only between reads; a single blocking Read is bounded by the
            // stream's own timeout, which is 2000 ms for ports from OpenSerialPort.
            var deadline = DateTime.UtcNow.AddMilliseconds(TimeoutMs);
            for (int done = 0; done < count;)
            {
                if (DateTime.UtcNow > deadline)
                    throw new TimeoutException();
                var read = _stream.Read(buffer, done, count - done);
                // A Read that returns 0 means end of stream and is treated as a closed port.
                if (read <= 0)
                    throw new IOException("Port closed");
                done += read;
            }
            return buffer;
        }

        #endregion

        #region Ports

        private static Stream OpenSerialPort(string portName)
        {
            // The port runs at 115200 baud, 8 data bits, no parity, one stop bit; the 2000 ms
            // timeouts make a blocked read or write fail when the device is silent.
            var port = new SerialPort(portName, 115200, Parity.None, 8, StopBits.One)
            {
                ReadTimeout = 2000,
                WriteTimeout = 2000
            };
            port.Open();
            // Only the base stream is returned; the SerialPort object itself is not stored.
            return port.BaseStream;
        }

        /// <summary>
        /// Serial ports of the USB device VID/PID: the Windows registry (Enum\USB\VID_xxxx&amp;PID_xxxx\...\PortName)
        /// or, elsewhere, /sys/class/tty/*/device/../idVendor and idProduct.
        /// </summary>
        public static IEnumerable<string> FindPorts(int vendorId, int productId)
        {
            var result = new List<string>();
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                // Example: vendor 0x1234 and product 0x00AB give ...\VID_1234&PID_00AB, because X4
                // writes upper-case hex padded to 4 digits.
                var key = string.Format(@"SYSTEM\CurrentControlSet\Enum\USB\VID_{0:X4}&PID_{1:X4}", vendorId, productId);
                using (var usb = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(key))
                {
                    if (usb == null)
                        return result;
                    // Each instance subkey names the port that instance used, and only names
                    // present now are returned, so a board that is unplugged but still listed is
                    // skipped.
                    var present = SerialPort.GetPortNames();
                    foreach (var instance in usb.GetSubKeyNames())
                    {
                        using (var parameters = usb.OpenSubKey(instance + @"\Device Parameters"))
                        {
                            var name = parameters?.GetValue("PortName") as string;
                            if (name != null && present.Contains(name))
                                result.Add(name);
                        }
                    }
                }
                return result;
            }

            // On other platforms sysfs is read: the parent of a tty's device directory is taken as
            // the USB device that holds idVendor and idProduct.
            const string ttyRoot = "/sys/class/tty";
            if (!Directory.Exists(ttyRoot))
                return result;
            foreach (var tty in Directory.GetDirectories(ttyRoot))
            {
                var usbDir = Path.Combine(tty, "device", "..");
                var vid = Path.Combine(usbDir, "idVendor");
                var pid = Path.Combine(usbDir, "idProduct");
                // ttys without these files, such as non-USB ports, are skipped.
                if (!File.Exists(vid) || !File.Exists(pid))
                    continue;
                // The files hold hex text, so "1234" parses to 0x1234; a match adds the device
                // node, for example /dev/ttyACM0.
                if (Convert.ToInt32(File.ReadAllText(vid).Trim(), 16) == vendorId &&
                    Convert.ToInt32(File.ReadAllText(pid).Trim(), 16) == productId)
                    result.Add("/dev/" + Path.GetFileName(tty));
            }
            return result;
        }

        #endregion
    }
}
