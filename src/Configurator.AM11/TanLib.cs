/*
 * Talks to devices on a serial line by sending each bit as a whole UART byte (0xFE for a one, 0xF0
 * for a zero) and counting the bytes that come back, expecting one received byte per byte written.
 * ReadAddres scans address indexes 1 to 31 until one answers. WriteAddress sends a write command
 * to the index found by that scan, rescans, reads the value back under a CRC check and then sends
 * a final command. All progress runs on the serial receive thread: received chunks pass through a
 * queue into OnComPortDataRecived, a state machine keyed by UStateAvt that counts bytes in
 * UCntBytes and writes the next frame once the expected count arrives. OpenPort must succeed
 * before either entry point, results arrive only through the event fields, and a 10-second timer
 * reports a sequence that never finishes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Ports;
using System.Threading;
using System.Timers;
using Languages;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Exceptions;
using Timer = System.Timers.Timer;

namespace Configurator.AM11 {
    public class TanLib : IDisposable {
        /// <summary>
        /// Exposed so callers can inspect the port, but its line settings are rewritten by
        /// SetParamComPort before every reset frame.
        /// </summary>
        public readonly SerialPort Comport;
        public string PortName { get; set; }
        public StopBits BStopbits { get; set; }
        public int BBitSize { get; set; }
        public Parity BParity { get; set; }
        public int BBaudRate { get; set; }
        /// <summary>
        /// Current state of the receive state machine: 0 for scanning, 1 to 4 for verifying, 5 for
        /// rescanning, 20 to 22 for writing and 30 to 32 for finishing.
        /// </summary>
        public byte UStateAvt { get; set; }
        /// <summary>
        /// Number of received bytes counted since the last frame was written; each state compares
        /// it with the length of the frame it expects to see echoed.
        /// </summary>
        public byte UCntBytes { get; set; }
        /// <summary>
        /// Address index currently being probed during a scan, from 1 up to 31.
        /// </summary>
        public byte UCntAddrs { get; set; }
        /// <summary>
        /// Index of the last address that answered a scan; WriteAddress and the verify states
        /// select the device through it.
        /// </summary>
        public byte USelectAddr { get; set; }
        /// <summary>
        /// Byte sent by the write command in state 20 and compared with the value read back in
        /// state 3.
        /// </summary>
        public byte AddressToWrite { get; set; }
        /// <summary>
        /// The read and write events are raised only when both handlers are assigned, and the flag
        /// set by ReadAddres picks which one fires.
        /// </summary>
        public EventHandler<GenericEventArgs<int>> OnEventAddressRead;
        public EventHandler<GenericEventArgs<int>> OnEventAddressWrite;
        public EventHandler<GenericEventArgs<string>> OnEventProgressChange;
        /// <summary>
        /// Raised from the timer thread when a sequence has not finished within the timer interval.
        /// </summary>
        public EventHandler<GenericEventArgs<string>> OnEventTimer;
        private Timer _timer;
        private bool _rdwr;
        /// <summary>
        /// Lets the receive handler hand off each chunk it reads before the state machine consumes
        /// it in arrival order.
        /// </summary>
        private readonly ConcurrentQueue<byte[]> _serialDataQueue;
        /// <summary>
        /// Two bytes read back in state 3: the value at index 0 and its CRC at index 1.
        /// </summary>
        private readonly byte[] _byteEepromCrc = new byte[2];
        /// <summary>
        /// Frames are at most 48 slot bytes, written by the command sent in state 20.
        /// </summary>
        private readonly byte[] _outBuf = new byte[256];
        /// <summary>
        /// Holds one response byte per scanned address index, so it is indexed by UCntAddrs and not
        /// from zero.
        /// </summary>
        private readonly byte[] _rxAddrBuff = new byte[32];
        /// <summary>
        /// ResetSelect sends the low 16 bits of the entry chosen by the address index, least
        /// significant bit first.
        /// </summary>
        private readonly ushort[] _wDeviceAddr = {
            0xFF00, 0xFF01, 0xFF02, 0xFF83, 0xFF04, 0xFF85, 0xFF86, 0xFF07, 0xFF08, 0xFF89, 0xFF8A, 0xFF0B, 0xFF8C, 0xFF0D,
            0xFF0E, 0xFF8F, 0xFF10, 0xFF91, 0xFF92, 0xFF13, 0xFF94, 0xFF15, 0xFF16, 0xFF97, 0xFF98, 0xFF19, 0xFF1A, 0xFF9B,
            0xFF1C, 0xFF9D, 0xFF9E, 0xFF1F
        };

        public TanLib() {
            _serialDataQueue = new ConcurrentQueue<byte[]>();
            Comport = new SerialPort();
            // Interval in milliseconds; it is started by ReadAddres and WriteAddress and stopped
            // either when an address is found or in state 32.
            _timer = new Timer(10000);
            _timer.Elapsed += _timerElapsed;
        }

        /// <summary>
        /// The timer is stopped first so that the failure is reported once per started sequence.
        /// </summary>
        private void _timerElapsed(object sender, ElapsedEventArgs e) {
            _timer.Stop();
            if (OnEventTimer != null) {
                OnEventTimer(this, new GenericEventArgs<string>(Language.IncorrectCOMPort));
            }
        }

        /// <summary>
        /// Runs on the thread that raises SerialPort events and feeds the state machine directly
        /// from there.
        /// </summary>
        private void DataReceivedHandler(object sender, SerialDataReceivedEventArgs e) {
            var sp = sender as SerialPort;
            if (sp == null) return;
            // Reads only what is buffered now, so one frame's echo can arrive split over several
            // calls; the state machine counts bytes across calls for that reason.
            var len = sp.BytesToRead;
            var resBuffer = new byte[len];
            try {
                sp.Read(resBuffer, 0, len);
                _serialDataQueue.Enqueue(resBuffer);
                ReadSearialDataQueue();
            }
            catch (TimeoutException) {
            }
        }

        /// <summary>
        /// Drains every queued chunk in order; any exception from the state machine is swallowed
        /// here, leaving the state as it was at the failing byte.
        /// </summary>
        private void ReadSearialDataQueue() {
            try {
                byte[] rxBuffer;
                while (_serialDataQueue.TryDequeue(out rxBuffer)) {
                    OnComPortDataRecived(rxBuffer, rxBuffer.Length);
                }
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// Any failure, including a bad or busy port name, is rethrown as OpenComportException
        /// carrying the port name.
        /// </summary>
        public void OpenPort() {
            try {
                // Returns early only when the port is already open and no name is set; an open
                // port with a name goes on to set PortName, which SerialPort rejects while open,
                // so the call ends in the wrapped exception.
                if (Comport.IsOpen &&
                    string.IsNullOrEmpty(PortName))
                    return;
                Comport.PortName = PortName;
                Comport.Open();
                // Subscribing only after Open succeeds means a failed open leaves no handler
                // attached.
                Comport.DataReceived += DataReceivedHandler;
            }
            catch (Exception ex) {
                Debug.Print(ex.Message);
                throw new OpenComportException(string.Format(Language.ErrorAccessToPort, PortName));
            }
        }

        /// <summary>
        /// Sends a reset byte followed by 16 slots selecting one address; the scan and write states
        /// expect 17 bytes back before sending anything more.
        /// </summary>
        private void ResetSelect(byte addr) {
            var byteBuff = new byte[2];
            // Slot i carries bit i of the table entry; for index 3 the entry 0xFF83 gives FE, FE,
            // then five F0 bytes, then nine FE bytes.
            for (var i = 0; i < 16; i++) {
                if (((_wDeviceAddr[addr & 31] >> i) & 1) != 0)
                    _outBuf[i] = 0xFE;
                else
                    _outBuf[i] = 0xF0;
            }
            // The reset byte is sent with even parity and two stop bits, which lengthens that one
            // character compared with the 8N1 slot bytes.
            BBaudRate = 115200;
            BParity = Parity.Even;
            BBitSize = 8;
            BStopbits = StopBits.Two;
            SetParamComPort(BBaudRate, BParity, BBitSize, BStopbits);
            // A zero byte keeps the line low for most of the character; state 0 clears the
            // address's response byte when a received byte equals 0.
            byteBuff[0] = 0;
            Comport.Write(byteBuff, 0, 1);
            // Back to 8N1 so each following slot byte is the same length as the frames the state
            // machine writes.
            BBaudRate = 115200;
            BParity = Parity.None;
            BBitSize = 8;
            BStopbits = StopBits.One;
            SetParamComPort(BBaudRate, BParity, BBitSize, BStopbits);
            Comport.Write(_outBuf, 0, 16);
        }

        /// <summary>
        /// Rewrites the line settings of the open port; PortName is set only while closed because
        /// SerialPort refuses to change it on an open port.
        /// </summary>
        private void SetParamComPort(int baudRate, Parity parity, int bitSize, StopBits stopBits) {
            Comport.BaudRate = baudRate;
            Comport.Parity = parity;
            Comport.StopBits = stopBits;
            Comport.DataBits = bitSize;
            if (!Comport.IsOpen)
                Comport.PortName = PortName;
        }

        /// <summary>
        /// Starts a scan from index 1 in state 0; the flag decides whether OnEventAddressRead or
        /// OnEventAddressWrite reports the found index.
        /// </summary>
        public void ReadAddres(bool read) {
            _rdwr = read;
            _timer.Start();
            UCntAddrs = 1;
            UCntBytes = 0;
            UStateAvt = 0;
            ResetSelect(UCntAddrs);
        }

        /// <summary>
        /// Each received byte advances UCntBytes and is handled according to UStateAvt, so writes
        /// happen only once the echo of the previous frame has been counted in full.
        /// </summary>
        private void OnComPortDataRecived(IList<byte> buffer, int countBytes) {
            for (var i = 0; i < countBytes; i++) {
                byte j;
                UCntBytes++;
                switch (UStateAvt) {
                    // Scan state: bytes 10 to 17 of the echo build the response byte for the
                    // current index, bit j set when byte 10+j read back as 0xFE.
                    case 0:
                        if (buffer[i] == 0)
                            _rxAddrBuff[UCntAddrs] = 0;
                        if (UCntBytes > 9) {
                            j = (byte) (UCntBytes - 10);
                            if (buffer[i] == 0xFE) _rxAddrBuff[UCntAddrs] |= (byte) (1 << j);
                        }
                        // After the 17th byte a response other than 0xff means the echoed upper
                        // slots differed from the all-ones sent, so this index is taken as
                        // present.
                        if (UCntBytes > 16) {
                            if (_rxAddrBuff[UCntAddrs] != 0xff) {
                                USelectAddr = UCntAddrs;
                                if (OnEventAddressRead != null &&
                                    OnEventAddressWrite != null) {
                                    _timer.Stop();
                                    if (_rdwr)
                                        OnEventAddressRead(this, new GenericEventArgs<int>(UCntAddrs));
                                    else
                                        OnEventAddressWrite(this, new GenericEventArgs<int>(UCntAddrs));
                                }
                                // Leaves the switch without resetting the count or state, so the
                                // scan sends nothing more.
                                break;
                            }
                            UCntBytes = 0;
                            UCntAddrs++;
                            // Indexes run up to 31; past that the scan writes nothing more and
                            // just stops.
                            if (UCntAddrs < 32)
                                ResetSelect(UCntAddrs);
                        }
                        break;
                    // Verify, step 1: after the reset and select echo, sends the five-byte read
                    // command with its CRC as 40 slots.
                    case 1:
                        if (UCntBytes > 16) {
                            UCntBytes = 0;
                            var ftxCmd = new byte[5];
                            ftxCmd[0] = 0x13;
                            ftxCmd[1] = 0x00;
                            ftxCmd[2] = 0x00;
                            ftxCmd[3] = 1;
                            ftxCmd[4] = CalcCrc(ftxCmd, 4);
                            for (var ix = 0; ix < 5; ix++) {
                                for (var iy = 0; iy < 8; iy++) {
                                    if (((ftxCmd[ix] >> iy) & 1) != 0)
                                        _outBuf[ix * 8 + iy] = 0xFE;
                                    else
                                        _outBuf[ix * 8 + iy] = 0xF0;
                                }
                            }
                            Comport.Write(_outBuf, 0, 40);
                            UStateAvt = 2;
                        }
                        break;
                    // Verify, step 2: after the 40-byte echo, sends 16 one-slots for the two bytes
                    // the device returns and clears the read buffer.
                    case 2:
                        if (UCntBytes > 39) {
                            UCntBytes = 0;
                            for (var ix = 0; ix < 16; ix++) {
                                _outBuf[ix] = 0xFE;
                            }
                            Comport.Write(_outBuf, 0, 16);
                            _byteEepromCrc[0] = _byteEepromCrc[1] = 0;
                            UStateAvt = 3;
                        }
                        break;
                    case 3:
                        // Bytes 1 to 8 fill the value bits 0 to 7 and bytes 9 to 16 fill the CRC
                        // bits 0 to 7, a bit being set when its byte read back as 0xFE.
                        if (UCntBytes < 9) {
                            j = (byte) (UCntBytes - 1);
                            if (buffer[i] == 0xFE) _byteEepromCrc[0] |= (byte) (1 << j);
                        }
                        else {
                            j = (byte) (UCntBytes - 9);
                            if (buffer[i] == 0xFE) _byteEepromCrc[1] |= (byte) (1 << j);
                        }
                        if (UCntBytes > 15) {
                            // The CRC is computed over the value byte only; a value of 0x01 must
                            // arrive with CRC 0x5E to pass.
                            byte wCrcHi = CalcCrc(_byteEepromCrc, 1);
                            UCntBytes = 0;
                            // A CRC mismatch or a value different from AddressToWrite both lead to
                            // state 4.
                            if (wCrcHi == _byteEepromCrc[1]) {
                                if (_byteEepromCrc[0] == AddressToWrite)
                                {
                                    Debug.Print("Address recorded successfully[" + AddressToWrite + "]");
                                }
                                else {
                                    UStateAvt = 4;
                                    break;
                                }
                                
                                // Sends 0xC3 as eight slots, least significant bit first; its echo
                                // is not counted before the reset that follows.
                                for (var ix = 0; ix < 8; ix++) {
                                    if (((0xC3 >> ix) & 1) != 0)
                                        _outBuf[ix] = 0xFE;
                                    else
                                        _outBuf[ix] = 0xF0;
                                }
                                Comport.Write(_outBuf, 0, 8);
                                // The pause and count reset come before the reset frame so that
                                // state 30 counts only the new 17-byte echo.
                                Thread.Sleep(20);
                                UCntBytes = 0;
                                UStateAvt = 30;
                                ResetSelect(USelectAddr);
                            }
                            else
                                UStateAvt = 4;
                        }
                        break;
                    // Once more than seven bytes are counted, each further byte raises the
                    // progress event with the port error message, as the count is not reset here.
                    case 4:
                        if (UCntBytes > 7) {
                            if (OnEventProgressChange != null) {
                                OnEventProgressChange(this, new GenericEventArgs<string>(Language.IncorrectCOMPort));
                            }
                        }
                        break;
                    // Rescan after a write: runs like state 0 but probes all indexes, keeping the
                    // last one that answered in USelectAddr.
                    case 5:
                        if (buffer[i] == 0)
                            _rxAddrBuff[UCntAddrs] = 0;
                        if (UCntBytes > 9) {
                            j = (byte) (UCntBytes - 10);
                            if (buffer[i] == 0xFE) _rxAddrBuff[UCntAddrs] |= (byte) (1 << j);
                        }
                        if (UCntBytes > 16) {
                            if (_rxAddrBuff[UCntAddrs] != 0xff) {
                                USelectAddr = UCntAddrs;
                            }
                            UCntBytes = 0;
                            UCntAddrs++;
                            if (UCntAddrs < 32)
                                ResetSelect(UCntAddrs);
                            else {
                                // After index 31, selects the remembered index again and moves to
                                // state 1 to read back what was written.
                                ResetSelect(USelectAddr);
                                UStateAvt = 1;
                            }
                        }
                        break;
                    // Write, step 1: after the select echo, sends command 0x14 with AddressToWrite
                    // and a CRC over the first five bytes as 48 slots.
                    case 20:
                        if (UCntBytes > 16) {
                            UStateAvt = 21;
                            UCntBytes = 0;
                            var ftxCmd = new byte[6];
                            ftxCmd[0] = 0x14;
                            ftxCmd[1] = 0x00;
                            ftxCmd[2] = 0x00;
                            ftxCmd[3] = 0x01;
                            ftxCmd[4] = AddressToWrite;
                            Debug.Print("AddressToWrite:[" + AddressToWrite + "]");
                            ftxCmd[5] = CalcCrc(ftxCmd, 5);
                            for (var ix = 0; ix < 6; ix++) {
                                for (var iy = 0; iy < 8; iy++) {
                                    if (((ftxCmd[ix] >> iy) & 1) != 0)
                                        _outBuf[ix * 8 + iy] = 0xFE;
                                    else
                                        _outBuf[ix * 8 + iy] = 0xF0;
                                }
                            }
                            Comport.Write(_outBuf, 0, 48);
                        }
                        break;
                    // Write, step 2: after the 48-byte echo, waits 20 ms and sends eight
                    // one-slots.
                    case 21:
                        if (UCntBytes > 47) {
                            Thread.Sleep(20);
                            UCntBytes = 0;
                            for (var ix = 0; ix < 8; ix++) {
                                _outBuf[ix] = 0xFE;
                            }
                            Comport.Write(_outBuf, 0, 8);
                            UStateAvt = 22;
                        }
                        break;
                    // Write, step 3: after those eight bytes, starts the rescan from index 1 in
                    // state 5.
                    case 22:
                        if (UCntBytes > 7) {
                            UCntAddrs = 1;
                            UCntBytes = 0;
                            UStateAvt = 5;
                            ResetSelect(UCntAddrs);
                        }
                        break;
                    // Final step: after the select echo, sends a four-byte command with its CRC as
                    // 32 slots, then eight one-slots in state 31.
                    case 30:
                        if (UCntBytes > 16) {
                            UStateAvt = 31;
                            UCntBytes = 0;
                            var ucCmd = new byte[4];
                            ucCmd[0] = 0x18;
                            ucCmd[1] = 0x01;
                            ucCmd[2] = 0x0B;
                            ucCmd[3] = CalcCrc(ucCmd, 3);
                            for (var ix = 0; ix < 4; ix++) {
                                for (var iy = 0; iy < 8; iy++) {
                                    if (((ucCmd[ix] >> iy) & 1) != 0)
                                        _outBuf[ix * 8 + iy] = 0xFE;
                                    else
                                        _outBuf[ix * 8 + iy] = 0xF0;
                                }
                            }
                            Comport.Write(_outBuf, 0, 32);
                        }
                        break;
                    case 31:
                        if (UCntBytes > 31) {
                            UCntBytes = 0;
                            for (var ix = 0; ix < 8; ix++) {
                                _outBuf[ix] = 0xFE;
                            }
                            Comport.Write(_outBuf, 0, 8);
                            UStateAvt = 32;
                        }
                        break;
                    // Sequence complete: the state returns to 0, the timer stops and success is
                    // reported.
                    case 32:
                        if (UCntBytes > 7) {
                            UCntBytes = 0;
                            UStateAvt = 0;
                            _timer.Stop();
                            if (OnEventProgressChange != null) {
                                OnEventProgressChange(this,
                                    new GenericEventArgs<string>(Language.WriteWasSuccessful + "!"));
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Bitwise CRC-8 over the first size bytes, least significant bit first; the update equals
        /// shifting right and XORing 0x8C, the reflected form of x^8+x^5+x^4+1, so CRC(0x01) is
        /// 0x5E.
        /// </summary>
        private static byte CalcCrc(IList<byte> data, int size) {
            byte wCrc = 0;
            for (byte i = 0; i < size; i++) {
                var data1 = data[i];
                for (var j = 8; j > 0; j--) {
                    if (((data1 ^ wCrc) & 1) != 0)
                        wCrc = (byte) (((wCrc ^ 0x18) >> 1) | 0x80);
                    else
                        wCrc >>= 1;
                    data1 >>= 1;
                }
            }
            return wCrc;
        }

        /// <summary>
        /// Relies on USelectAddr from an earlier scan and starts the write at state 20 with the
        /// current AddressToWrite.
        /// </summary>
        public void WriteAddress() {
            _timer.Start();
            UCntBytes = 0;
            UStateAvt = 20;
            Debug.Print("W>>>>>>>>>>["+ USelectAddr + "]");
            ResetSelect(USelectAddr);
        }

        /// <summary>
        /// Removes the handler before closing so no receive callback runs on a closed port.
        /// </summary>
        public void ClosePort() {
            if (!Comport.IsOpen) return;
            Comport.DataReceived -= DataReceivedHandler;
            Comport.Close();
        }
        public void Dispose() {
            OnDispose();
        }

        /// <summary>
        /// Disposes the port and timer; after this the instance cannot be opened again.
        /// </summary>
        protected virtual void OnDispose() {
            Comport.Dispose();
            _timer.Dispose();
            GC.Collect();
        }

        ~TanLib() {
        }
    }
}
