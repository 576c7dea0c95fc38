/*
 * Talks to a configurable device over one TcpClient, either as a command/response exchange or as a
 * plain length-prefixed receiver. When DeviceIPorCpId is set, BeginReceive or BeginTransmit picks
 * the ReadConf, ReadKeys, ReadSimParam, WriteConf or WriteKeys callback from TypeRS232. Each
 * callback advances its own _stateAvt machine, sends the next command with Send and posts the
 * receive again. The shared fields _outBuffer, xAddr, xSize and _cntRepeatCommands let OnTimer
 * resend or shrink the last command when a reply is late. Data, progress doubles and error words
 * all go back through the handler stored in _endReceive.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Threading;
using Configurator.Exceptions;
using Configurator.View;
using NorbeRex.CommonLib.Utils;
using NorbeRex.SharedResources.Enums;
using NorbeRex.USBLunDevice;
using Timer = System.Timers.Timer;

namespace Configurator.Infrastructure {
    /// <summary>
    /// Instance fields carry all per-transfer state, so a new BeginReceive or BeginTransmit resets
    /// _stateAvt and overwrites the buffers of any exchange still running on the same instance.
    /// </summary>
    public class RemoteConfigurationSocket : IRemoteConfigurationSocket, IDisposable {
        /// <summary>
        /// Holds the device type, version and configuration size taken from the M reply; id and ver
        /// feed AllowedId and the Lun25M2 check, and configSize is compared with
        /// MainConfigurationLength in ReadConf.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        struct GET_M {
            public DeviceType id;
            public byte ver;
            public uint configSize; // 19-22 размер конфигурации для данного устройства
        }
        /// <summary>
        /// State passed as AsyncState to every receive. Buffer takes each raw read of up to 16384
        /// bytes, while Data, DataSize and DataSizeReceived carry a partly assembled
        /// length-prefixed frame across EndReceive calls; the command handlers use Data only to
        /// turn one read into an array.
        /// </summary>
        public class SocketState : IDisposable {
            public const int BufferSize = 16384;
            public int DataSize;
            public bool DataSizeReceived;
            public MemoryStream Data = new MemoryStream();
            public byte[] Buffer { get; private set; }
            public Socket WorkSocket;

            public SocketState() {
                Buffer = new byte[BufferSize];
            }

            public void Dispose() {
                OnDispose();
            }

            /// <summary>
            /// WorkSocket is the TcpClient's own Socket in every state created in this class, so
            /// disposing a state also ends the shared connection.
            /// </summary>
            protected virtual void OnDispose() {
                WorkSocket.Dispose();
                Data.Dispose();
                GC.Collect();
            }
        }

        /// <summary>
        /// Length of the Int32 prefix in EndReceive, and also the unit for block sizes elsewhere:
        /// times 8 gives the 32-byte W blocks, times 16 the 64-byte w blocks, and times 64 the
        /// 256-byte unit for the legacy read block count.
        /// </summary>
        private const int PrefixSize = 4;

        /// <summary>
        /// Legacy read block count, set in BeginReceive as the configuration length divided by 256
        /// and rounded up; the read callbacks stop posting receives once _cntBlocks reaches it.
        /// </summary>
        private int _amountBlocks;
        private int _cntBlocks;
        /// <summary>
        /// Subscriber that gets every result: data chunks, the raw M reply, progress as 8-byte
        /// doubles, 200.0 on completion, 777.7 for one device status, and ASCII error words such as
        /// 'DeviceNotCompatible'.
        /// </summary>
        private EventHandler<RemoteConfigurationArgs> _endReceive;
        /// <summary>
        /// Write block count for the legacy W and w paths; in WriteConf it first holds mArr[26]
        /// briefly, only to choose the X chunk size.
        /// </summary>
        private int _numberBlocks;
        /// <summary>
        /// Last command frame sent; OnTimer resends it or patches its size field, and the X read
        /// loop rewrites its address and size in place for each chunk.
        /// </summary>
        private byte[] _outBuffer;
        /// <summary>
        /// Write command header whose last bytes are overwritten with a sub-command code, address
        /// and size, or with a block address or block number, before it is copied in front of the
        /// payload.
        /// </summary>
        private byte[] _prefixWriteConfig;
        private GET_M _getM;
        /// <summary>
        /// Step of the reply state machine: 0 waits for the M reply, 1 is the legacy block loop, 2
        /// is the X read loop for reads or the final acknowledgement for writes, and 3 is the X
        /// write loop.
        /// </summary>
        private int _stateAvt;
        /// <summary>
        /// Percentage reported after each legacy write block, grown by _deltaStep, which is 100
        /// divided by the block count; the X write loop reuses _deltaStep for its own percentage.
        /// </summary>
        private double _stepProgresBar;
        private double _deltaStep;

        private TcpClient _tcpClient;
        /// <summary>
        /// Address and length of the current X chunk; xSize starts at 226 or 1024 and OnTimer
        /// halves it on repeated timeouts, with cntUpSize counting those attempts.
        /// </summary>
        private uint xAddr;
        private ushort xSize;
        private int cntUpSize;

        /// <summary>
        /// Command template sent as the M request; every other command is made from it by replacing
        /// ':M', and a null value switches the class to the length-prefixed EndReceive mode.
        /// </summary>
        public string DeviceIPorCpId;
        /// <summary>
        /// Bounds the X chunk loops for configuration reads and writes; BeginTransmit overwrites it
        /// with the buffer length when AllowedId(0) holds for the device type.
        /// </summary>
        public int MainConfigurationLength; // длина конфигурации - ДЛЯ ЧТЕНИЯ И ЗАПИСИ
        public int AdditionalConfigurationLength; // длина дополн.конфигурации - ДЛЯ ЧТЕНИЯ И ЗАПИСИ
        /// <summary>
        /// Added onto AdditionalConfigurationLength by BeginReceive for ReadKeys on Lun11M5,
        /// Lun11M6, Lun11M10_5G and Lun11M9, after the legacy block count has been taken from the
        /// unextended length.
        /// </summary>
        public int TwoAdditionalConfigLength; // длина дополнительной дополн.конфигурации - ТОЛЬКО для ЧТЕНИЯ
        /// <summary>
        /// Selects the operation by exact string: 'Read', 'ReadKeys', 'ReadSimParam', 'Write' or
        /// 'WriteKeys'; with DeviceIPorCpId set, any other value makes BeginReceive and
        /// BeginTransmit return without posting a receive.
        /// </summary>
        public string TypeRS232;
        public DeviceType TypeLunDevId;

        /// <summary>
        /// Raised with null arguments when byte 8 of the M reply exceeds the version from
        /// ConfigCapatibility.GetCapatibility; the callback then returns without posting another
        /// receive, so the exchange stops.
        /// </summary>
        public event EventHandler EventErrorCompatibilityParamM;

        /// <summary>
        /// Captures the dispatcher of the constructing thread so lock warnings raised from socket
        /// callbacks can be shown on it, and fills _bufChar so entry i is the character with code
        /// i+48: 0 gives '0', 9 gives '9' and 10 gives ':'.
        /// </summary>
        public RemoteConfigurationSocket() {
            m_Dispatcher = Dispatcher.CurrentDispatcher;
            _tcpClient = new TcpClient();
            _bufChar = new string[128];
            for (int i = 0; i < 128; i++) _bufChar[i] = Convert.ToChar(i + 48).ToString();
        }

        public void Dispose() {
            OnDispose();
        }

        /// <summary>
        /// Decides whether the device uses the X chunk protocol (true) or the legacy block protocol
        /// (false). With ver 0 it is true for Lun25Mz, Renvetro25Mz, Renvetro60Mz, Lun11M5,
        /// Lun11M6, Lun11M10_5G and Lun11M9. For Lun11M5 and Lun11M6 a nonzero ver must exceed 84,
        /// so 84 gives false and 85 true. For any other nonzero ver it is true for Lun25Mz,
        /// Renvetro25Mz, Renvetro60Mz, Lun11M10_5G and Lun11M9 whatever the version.
        /// </summary>
        bool AllowedId(byte ver) {
            Debug.Print("+++ AllowedId({0})", ver);
            if (ver == 0) return !(TypeLunDevId != DeviceType.Lun25Mz && TypeLunDevId != DeviceType.Renvetro25Mz &&
                   TypeLunDevId != DeviceType.Renvetro60Mz && TypeLunDevId != DeviceType.Lun11M5 && TypeLunDevId != DeviceType.Lun11M6 && TypeLunDevId != DeviceType.Lun11M10_5G) ||
                   TypeLunDevId == DeviceType.Lun11M9;
            if (TypeLunDevId == DeviceType.Lun11M5 || TypeLunDevId == DeviceType.Lun11M6) {
                var bret = ver > 84;
                Debug.Print("+++ {0} = AllowedId({1})", bret, ver);
                return bret;
            }
            return !(TypeLunDevId != DeviceType.Lun25Mz && TypeLunDevId != DeviceType.Renvetro60Mz &&
                   TypeLunDevId != DeviceType.Renvetro25Mz && TypeLunDevId != DeviceType.Lun11M10_5G) ||
                   TypeLunDevId == DeviceType.Lun11M9;
        }

        /// <summary>
        /// Tells whether the M reply's configSize is checked against MainConfigurationLength:
        /// Renvetro25Mz qualifies from version 36, Renvetro60Mz from 11, Lun25Mz and TelnerenV21
        /// from 1, and every other type never.
        /// </summary>
        bool DevicesWithSizeConf(byte ver) {
            switch (TypeLunDevId) {
                case DeviceType.Renvetro25Mz: return ver > 35;
                case DeviceType.Renvetro60Mz: return ver > 10;
                case DeviceType.Lun25Mz: return ver > 0;
                case DeviceType.TelnerenV21: return ver > 0;
                default: return false;
            }
        }

        /// <summary>
        /// Fires 30 s after a ReadSimParam receive is posted; it reports
        /// 'LossCommunicationWithDevice' and stops its timer, and ReadSimParam stops the timer
        /// first when a reply arrives.
        /// </summary>
        void OnTimerReadSimParam(object sender, System.Timers.ElapsedEventArgs e) {
            _endReceive((this), new RemoteConfigurationArgs(Encoding.ASCII.GetBytes("LossCommunicationWithDevice")));
            _timerReadSimParam.Stop();
        }

        /// <summary>
        /// Runs every 15 s while a reply is outstanding; each command callback stops the timer when
        /// a reply arrives and starts it again after posting the next receive. While
        /// _cntRepeatCommands stays above 0 after the decrement it only resends _outBuffer. At 0,
        /// an X command on an AllowedId device is shrunk and retried; anything else is reported as
        /// lost and the timer stops. Example: counter 3 from BeginReceive resends at 15 s and 30 s
        /// and gives up at 45 s.
        /// </summary>
        void OnTimer(object sender, System.Timers.ElapsedEventArgs e) {
            try {
                Debug.Print(">>>>>>>>>>>>>>>>> OnTimer Length[{0}]-[{1}]" , _outBuffer.Length , Encoding.ASCII.GetString(_outBuffer , 0 , _outBuffer.Length));
                // A counter already at 0 skips the countdown, so each tick just resends the last
                // frame.
                if (_cntRepeatCommands > 0) {
                    _cntRepeatCommands--;
                    if (_cntRepeatCommands == 0) {
                        Debug.Print("<><><><><><><><><><><><><><><><><> _cntRepeatCommands == 0");
                        if (TypeRS232 == "Write" || TypeRS232 == "WriteKeys") {
                            if (AllowedId(_getM.ver)) {
                                string tmp = Encoding.ASCII.GetString(_outBuffer);
                                // Only a frame built from the ':X' form of the template can be
                                // shrunk and retried; M, C, c, W and w frames fall through to the
                                // error report.
                                if (tmp.Contains(DeviceIPorCpId.Replace(":M", ":X"))) {
                                    cntUpSize++;
                                    // Halves the chunk before counting the attempt: 1024 becomes
                                    // 512, then 256, then 128, while 226 and 128 stay as they are.
                                    // On the fourth timeout cntUpSize exceeds 3 and the transfer
                                    // is abandoned.
                                    if (xSize > 255) xSize /= 2;
                                    if (cntUpSize > 3) {
                                        cntUpSize = 0;
                                        _endReceive((this), new RemoteConfigurationArgs(Encoding.ASCII.GetBytes(
                                                   "LossCommunicationWithDevice")));
                                        _timerRepeatCommands.Stop();
                                        return;
                                    }
                                    // The write frame is rebuilt whole because its length depends
                                    // on xSize: header with sub-command 2 for 'Write' or 4 for
                                    // 'WriteKeys', the current address and new size, then xSize
                                    // bytes of _outConfigBuf from xAddr, then the 4-byte
                                    // fast_crc32 value over that payload.
                                    var tmpB = BitConverter.GetBytes(xSize);
                                    var tmpBBuffer =
                                        Encoding.GetEncoding(1251).GetBytes(DeviceIPorCpId.Replace(":M", ":XCADDRSZ"));
                                    var indexBBuffer = tmpBBuffer.Length;
                                    Array.Copy(tmpB, 0, tmpBBuffer, indexBBuffer - 2, 2);
                                    tmpB = BitConverter.GetBytes(xAddr);
                                    Array.Copy(tmpB , 0 , tmpBBuffer , indexBBuffer - 6 , 4);
                                    tmpBBuffer[indexBBuffer - 7] = (byte) (TypeRS232 == "Write" ? 2 : 4);
                                    
                                    _outBuffer = new byte[indexBBuffer + xSize + 4];
                                    Array.Copy(tmpBBuffer , 0 , _outBuffer , 0 , indexBBuffer);
                                    Array.Copy(_outConfigBuf , xAddr , _outBuffer , indexBBuffer , xSize );
                                    var crc = new Crc32();
                                    var rCRC32 = crc.fast_crc32(_outBuffer , indexBBuffer , xSize);
                                    Array.Copy(BitConverter.GetBytes(rCRC32) , 0 , _outBuffer , indexBBuffer + xSize, 4);
                                    Debug.Print("<><><> Send_W xSize[{0}][{1}][{2}]" , cntUpSize , xSize , rCRC32);
                                    Send(_outBuffer);
                                    // Counter 1 makes the next silent tick shrink again instead of
                                    // resending the same frame.
                                    _cntRepeatCommands = 1;

                                    return;
                                }
                            }
                            _endReceive((this), new RemoteConfigurationArgs(Encoding.ASCII.GetBytes(
                                                   "LossCommunicationWithDevice")));
                        } else if (TypeRS232 == "Read" || TypeRS232 == "ReadKeys") {
                            if (AllowedId(_getM.ver)) {
                                string tmp = Encoding.ASCII.GetString(_outBuffer);
                                if (tmp.Contains(DeviceIPorCpId.Replace(":M", ":X"))) {
                                    cntUpSize++;
                                    if (xSize > 255) xSize /= 2;
                                    if (cntUpSize > 3) {
                                        _endReceive((this), new RemoteConfigurationArgs(Encoding.ASCII.GetBytes(
                                                   "ErrorSendToDevice")));
                                        _timerRepeatCommands.Stop();
                                        return;
                                    }
                                    // A read request carries no payload, so only its trailing
                                    // two-byte size is patched; the address stays, and the same
                                    // offset is asked for with the smaller size.
                                    var tmpB = BitConverter.GetBytes(xSize);
                                    Array.Copy(tmpB, 0, _outBuffer, _outBuffer.Length - 2, 2);
                                    Send(_outBuffer);
                                    _cntRepeatCommands = 1;

                                    Debug.Print("<><><> Send_R xSize[{0}][{1}]", cntUpSize, xSize);
                                    return;
                                }
                            }
                            _endReceive((this), new RemoteConfigurationArgs(Encoding.ASCII.GetBytes(
                                                   "ErrorSendToDevice")));
                        }
                        // Reached after every error report in the zero branch; the timer stays
                        // stopped until a callback or a new exchange starts it again.
                        _timerRepeatCommands.Stop();
                        return;
                    }
                }
                Send(_outBuffer);
            } catch (Exception ex) {
                _timerRepeatCommands.Stop();
                throw ex;
            }
        }

        #region mainDispatcher

        /// <summary>
        /// Must hold a Dispatcher: the callbacks cast it and call Invoke, which runs the lock
        /// dialog on that dispatcher's thread and blocks the socket callback until the dialog
        /// closes.
        /// </summary>
        public object mainDispatcher {
            get { return m_Dispatcher; }
            set { m_Dispatcher = value; }
        }

        #endregion

        /// <summary>
        /// Completes the one-shot ReadSimParam receive: a successful non-empty read is decoded as
        /// ASCII and re-encoded, so bytes above 127 reach the subscriber as '?', and the 30 s timer
        /// is stopped. No further receive is posted on this path.
        /// </summary>
        private void ReadSimParam(IAsyncResult ar) {
            try {
                // Retrieve the state object and the client socket
                // from the asynchronous state object.
                var state = (SocketState)ar.AsyncState;
                Socket client = state.WorkSocket;
                SocketError errCode;

                // Read data from the remote device.
                int bytesRead = client.EndReceive(ar, out errCode);
                DateTime dd = DateTime.Now;
                Debug.Print(">>> ReadSimParam bytes[{0}][{1}]", dd, bytesRead);
                // On a socket error or an empty read the socket is closed without notifying the
                // subscriber; the 30 s timer keeps running, so the subscriber later gets
                // 'LossCommunicationWithDevice'.
                if (errCode != SocketError.Success) {
                    client.Close();
                    return;
                }
                if (!(bytesRead > 0)) {
                    client.Close();
                    return;
                }
                if (bytesRead > 0) {
                    string tmp = Encoding.ASCII.GetString(state.Buffer, 0, bytesRead);
                    _endReceive((this), new RemoteConfigurationArgs(Encoding.ASCII.GetBytes(tmp)));
                    _timerReadSimParam.Stop();
                }
            } catch (Exception ex) {
                Debug.Print("??? Exception remout ReadSimParam[{0}]", ex.Message);
                Trace.Write(ex);
            }
        }

        /// <summary>
        /// Extracts hex bytes from a reply: prm is replaced by ':', the field between the first and
        /// second ':' is taken, every hex digit run in it is joined, and each pair becomes a byte.
        /// Example: 'Configurator:NEWPACK:M0A FF' with prm ':NEWPACK:M' gives 'Configurator:0A FF',
        /// then '0AFF', then {0x0A, 0xFF}. An odd digit count or a missing field throws, and the
        /// catch returns the eight-byte marker {type,0,0,0,0,0,0,3} whose nonzero byte 7 the
        /// callers test.
        /// </summary>
        private byte[] ConversionReceivedData(string input, string prm, byte type) {
            try {
            string str = input.Replace(prm, ":");

            var arrStr = str.Split(':');
            var myPattern = "[A-Fa-f0-9]+";
            var coll = Regex.Matches(arrStr[1], myPattern);
            var strArr = coll.Cast<Match>().Select(m => m.Value).ToArray();
            string result = string.Join("", strArr);
            return Enumerable.Range(0, result.Length).
                Where(x => x % 2 == 0).
                Select(x => Convert.ToByte(result.Substring(x, 2), 16)).
                ToArray();
            } catch (Exception) {
                Debug.Print("??? Exception remout ConversionReceivedData[{0}]", input);
                return new byte[] {type, 0, 0, 0, 0, 0, 0, 3};
            }
        }

        /// <summary>
        /// Reply callback for 'Read'. State 0 checks the M reply and starts either the X chunk loop
        /// (state 2) or the legacy C block loop (state 1); state 2 delivers each chunk and requests
        /// the next, state 1 requests the next numbered block. After the switch, legacy reads
        /// longer than 500 bytes are delivered whole, and the receive is posted again unless a path
        /// returned or the block count is reached.
        /// </summary>
        void ReadConf(IAsyncResult ar) {
            try {
                // Retrieve the state object and the client socket
                // from the asynchronous state object.
                var state = (SocketState) ar.AsyncState;
                Socket client = state.WorkSocket;
                SocketError errCode;

                // Read data from the remote device.
                int bytesRead = client.EndReceive(ar, out errCode);
                // The retry timer stops as soon as a reply arrives and restarts only after the
                // receive is posted again at the end, so every path that returns early leaves it
                // stopped.
                _timerRepeatCommands.Stop();
                DateTime dd = DateTime.Now;
                Debug.Print(">>> ReadConf bytes[{0}][{1}]", dd, bytesRead);
                if (errCode != SocketError.Success) {
                    client.Close();
                    return;
                }
                if (!(bytesRead > 0)) {
                    client.Close();
                    return;
                }
                if (bytesRead > 0) {
                    string response = Encoding.ASCII.GetString(state.Buffer, 0, bytesRead);
                    switch (_stateAvt) {
                        case 0:
                            // Only the M reply advances state 0; any other text falls through and
                            // the callback waits for the next read.
                            if (response.Contains("Configurator:NEWPACK:M")) {
                                byte flgLock = 0; // признак состояния ВЧ
                                byte telNumber;
                                try {
                                    var tmpData = ConversionReceivedData(response, ":NEWPACK:M",0);
                                    // An eight-byte result with nonzero byte 7 is the
                                    // parse-failure marker from ConversionReceivedData, not device
                                    // data.
                                    if (tmpData.Length == 8 && tmpData[7] != 0) {
                                        var forSend = Encoding.ASCII.GetBytes("Corrupted data on request M");
                                        _cntRepeatCommands = 0;
                                        _endReceive((this),
                                                    new RemoteConfigurationArgs(forSend));
                                        _timerRepeatCommands.Stop();
                                        return;
                                    }
                                    // The first decoded byte is dropped, so mArr[0] is the device
                                    // type, mArr[1] its version, mArr[8] the value checked against
                                    // ConfigCapatibility, mArr[19..22] configSize, mArr[24] the
                                    // lock flag and mArr[26] the value that picks a 226- or
                                    // 1024-byte chunk. A reply too short for these indexes throws
                                    // and is reported as 'DeviceNotCompatible'.
                                    var mArr = tmpData.Skip(1).ToArray();
                                    if ((DeviceType)(mArr[0]) != TypeLunDevId) {
                                        _endReceive((this),
                                                    new RemoteConfigurationArgs(Encoding.ASCII.GetBytes(
                                                        "DeviceNotCompatible")));
                                        _timerRepeatCommands.Stop();
                                        return;
                                    }
                                    var cps = new ConfigCapatibility();
                                    int compVer;
                                    // When GetCapatibility returns true, a larger mArr[8] raises
                                    // EventErrorCompatibilityParamM and ends the exchange; the
                                    // subscriber gets no string in that case.
                                    if (cps.GetCapatibility(TypeLunDevId, out compVer))
                                    {
                                        if (mArr[8] > compVer)
                                        {
                                            if (EventErrorCompatibilityParamM != null) EventErrorCompatibilityParamM.Invoke(this, null);
                                            return;
                                        }
                                    }

                                    _getM.id = (DeviceType) mArr[0];
                                    _getM.ver = mArr[1];
                                    _getM.configSize = BitConverter.ToUInt32(mArr, 19);
                                    // Normalises the lock byte: 0xCC is treated as 0xAA and 0x77
                                    // as 0x55, any other value is kept, and only 0xAA, 0xBB and
                                    // 0x55 lead to a warning below.
                                    flgLock = mArr[24] == 0xCC ? (byte)0xAA : mArr[24] == 0x77 ? (byte)0x55: mArr[24];
                                    telNumber = mArr[26];
                                    if ((DeviceType)mArr[0] == DeviceType.Lun25M2 && _getM.ver < 29) {
                                        _endReceive((this),
                                                    new RemoteConfigurationArgs(Encoding.ASCII.GetBytes("Lun25M2_smaller_v29")));
                                        _timerRepeatCommands.Stop();
                                        return;
                                    }
                                    int tmpMainConfLength = MainConfigurationLength;
                                    // The cast to long compares the unsigned configSize with the
                                    // int length without wrapping, so a size above int.MaxValue
                                    // still counts as too large.
                                    if (DevicesWithSizeConf(_getM.ver) &&    (long)_getM.configSize>tmpMainConfLength) {
                                        _endReceive((this),
                                                    new RemoteConfigurationArgs(Encoding.ASCII.GetBytes(
                                                        "errRemoteSize")));
                                        _timerRepeatCommands.Stop();
                                        return;
                                    }
                                } catch (Exception) {
                                    _endReceive((this),
                                                new RemoteConfigurationArgs(Encoding.ASCII.GetBytes(
                                                    "DeviceNotCompatible")));
                                    _timerRepeatCommands.Stop();   
                                    return;
                                }

                                // The read dialog has only OK, so reading continues whatever the
                                // user does; 0x55 selects PcnBanned, 0xAA PcnLocked and 0xBB
                                // PcnLockedVoiceOff.
                                if (flgLock == 0xAA || flgLock == 0xBB || flgLock == 0x55) {
                                    Debug.Print(@"flgLock(0xAA||BB-locked/0x55-banned)[{0}]", flgLock);
                                    string str = flgLock == 85 ? Languages.Language.PcnBanned : flgLock == 170 ? Languages.Language.PcnLocked : Languages.Language.PcnLockedVoiceOff;
                                    Action act = () => {
                                        var messageBox = new MyMessageBox(str, Languages.Language.Warning,
                                            MessageBoxButton.OK, flgLock == 0XAA || flgLock == 0xBB ? 1 : 0);
                                        messageBox.ShowDialog();
                                    };
                                    ((Dispatcher) mainDispatcher).Invoke(DispatcherPriority.Normal, act);
                                }
                                // The raw M reply reaches the subscriber before any configuration
                                // data, so the first callback of a read carries the M reply text.
                                _endReceive((this), new RemoteConfigurationArgs(Encoding.ASCII.GetBytes(response)));
                                // X path: request the first chunk at address 0. After replacing
                                // ':M' the template ends in 'XCADDRSZ', and its last seven bytes
                                // are overwritten: sub-command 1 at length-7, xAddr in four bytes
                                // from length-6 and xSize in two bytes from length-2, in
                                // BitConverter byte order. This needs ':M' to end DeviceIPorCpId.
                                if (AllowedId(_getM.ver)) {
                                    cntUpSize = 0;
                                    xAddr = 0;
                                    xSize = (ushort) (telNumber == 4 ? 226 : 1024);
                                    _outBuffer =
                                        Encoding.GetEncoding(1251).GetBytes(DeviceIPorCpId.Replace(":M", ":XCADDRSZ"));
                                    var tmpB = BitConverter.GetBytes(xSize);
                                    Array.Copy(tmpB, 0, _outBuffer, _outBuffer.Length - 2, 2);
                                    tmpB = BitConverter.GetBytes(xAddr);
                                    Array.Copy(tmpB, 0, _outBuffer, _outBuffer.Length - 6, 4);
                                    _outBuffer[_outBuffer.Length - 7] = 1;
                                    Send(_outBuffer);
                                    _stateAvt = 2;
                                    // Counter 2 means one plain resend at the next silent tick and
                                    // a shrink attempt in OnTimer at the one after.
                                    _cntRepeatCommands = 2;
                                } else {
                                    // Legacy path: ask for block 0 with ':C0'; later blocks take
                                    // their character from _bufChar, so block 10 is requested as
                                    // ':C:'.
                                    _outBuffer =
                                        Encoding.GetEncoding(1251).GetBytes(DeviceIPorCpId.Replace(":M", ":C0"));
                                    Send(_outBuffer);
                                    _stateAvt = 1;
                                    _cntBlocks = 0;
                                }
                            }
                            break;
                        case 1:
                            // The reply must contain the block number just acknowledged as two
                            // uppercase hex digits, block 10 as 'C0A', although the request used
                            // the _bufChar character; only then is the next block requested.
                            var cntBlck = "Configurator:NEWPACK:C" + _cntBlocks.ToString("X2");
                            if (response.Contains(cntBlck)) {
                                _cntBlocks++;
                                _outBuffer =
                                    Encoding.GetEncoding(1251).GetBytes(DeviceIPorCpId.Replace(":M", ":C" + _bufChar[_cntBlocks]));
                                Send(_outBuffer);
                                Debug.Print("[{0}]&&&&&&&[{1}]" , _cntBlocks , Encoding.ASCII.GetString(_outBuffer));
                            }
                            break;
                        case 2:
                            // X read loop: each reply carries one chunk as hex text after
                            // ':NEWPACK:X'.
                            if (response.Contains("Configurator:NEWPACK:X")) {
                                var rData = ConversionReceivedData(response, ":NEWPACK:X" ,1);
                                // A nonzero byte 7 is passed to the subscriber unchanged and ends
                                // the read; for a parse failure that array starts with 1, the type
                                // value given here.
                                if (rData[7] != 0) {
                                    _cntRepeatCommands = 0;
                                    _endReceive((this),
                                                new RemoteConfigurationArgs(rData));
                                    _timerRepeatCommands.Stop();
                                    return;
                                }

                                // A chunk shorter than requested is not delivered; counter 1 makes
                                // the next timer tick halve xSize and ask for the same address
                                // again.
                                if (rData.Length < xSize)
                                {
                                    _cntRepeatCommands = 1 ;
                                    Debug.Print("--->b.LengthRC[" + rData.Length + "][{0}][{1}]" , xAddr , xSize);
                                    break;   
                                }
                                // Example with MainConfigurationLength 2500 and xSize 1024: chunks
                                // 0–1023 and 1024–2047 are requested, then xAddr 2048 with xSize
                                // trimmed to 452; after that reply 2048+452 reaches 2500 and the
                                // method returns without posting a receive, ending the read.
                                _endReceive((this), new RemoteConfigurationArgs(rData));
                                var lenMainConfiguration = MainConfigurationLength;
                                if (xAddr + xSize >= lenMainConfiguration) {
                                    Debug.Print("return[{0}][{1}]" , xAddr + xSize , lenMainConfiguration);
                                    return;
                                }

                                
                                xAddr += xSize;
                                // Trims the last chunk so the request never runs past the
                                // configuration length.
                                if (xAddr + xSize > lenMainConfiguration) {
                                    xSize = (ushort) (lenMainConfiguration - xAddr);
                                }
                                // The _outBuffer built in state 0 is patched in place, since a
                                // read request keeps the same length whatever xSize is.
                                var tmpB = BitConverter.GetBytes(xSize);
                                Array.Copy(tmpB, 0, _outBuffer, _outBuffer.Length - 2, 2);
                                tmpB = BitConverter.GetBytes(xAddr);
                                Array.Copy(tmpB, 0, _outBuffer, _outBuffer.Length - 6, 4);
                                _outBuffer[_outBuffer.Length - 7] = 1;
                                Send(_outBuffer);
                                _cntRepeatCommands = 2;
                            }
                            break;
                    }
                    // Only the legacy block path delivers here: a read over 500 bytes is passed on
                    // as received, reply text included, and shorter reads are only logged.
                    if (AllowedId(_getM.ver)) {
                    } else {
                        if ((_endReceive != null) &&  (bytesRead>500)) {
                            Debug.Print("+++ event[{0}][{1}]" , _cntBlocks - 1 , bytesRead);
                            state.Data.Write(state.Buffer, 0, bytesRead);
                            _endReceive((this),
                                        new RemoteConfigurationArgs(state.Data.ToArray()));
                            state.Data.SetLength(0);
                            state.Data.Position = 0;
                            state.DataSizeReceived = false;
                            state.DataSize = 0;
                            _timerRepeatCommands.Stop();
                        } else {
                            Debug.Print("??? Read Remote[{0}][{1}][{2}]", _cntBlocks, bytesRead, response);
                        }

                        // Once _cntBlocks reaches _amountBlocks the method returns with no receive
                        // posted and the timer stopped. Example: MainConfigurationLength 1000 is 3
                        // times 256 remainder 232, so 4 blocks.
                        if (_cntBlocks >= _amountBlocks) {
                            Debug.Print("@@@ cntBlocks[{0}] amountBlocks[{1}]", _cntBlocks, _amountBlocks);
                            return;
                        }
                    }
                    // Posting the receive before restarting the timer keeps exactly one receive
                    // outstanding, and the 15 s countdown restarts from here.
                    client.BeginReceive(state.Buffer, 0, state.Buffer.Length, SocketFlags.None, ReadConf, state);
                    _timerRepeatCommands.Start();
                }
            } catch (Exception ex) {
                Debug.Print("??? Exception remout ReadConf[{0}]", ex.Message);
                Trace.Write(ex);
            }
        }

        /// <summary>
        /// Reply callback for 'ReadKeys', shaped like ReadConf but for the additional
        /// configuration: X sub-command 3, legacy ':c' blocks addressed by a raw block number, and
        /// no delivery of the M reply.
        /// </summary>
        void ReadKeys(IAsyncResult ar) {
            try {
                // Retrieve the state object and the client socket
                // from the asynchronous state object.
                var state = (SocketState) ar.AsyncState;
                Socket client = state.WorkSocket;
                SocketError errCode;
                // Read data from the remote device.
                int bytesRead = client.EndReceive(ar, out errCode);
                _timerRepeatCommands.Stop();
                Debug.Print(">>>>>>>>>>>>>>>>> ReadKeys bytes[{0}]", bytesRead);
                if (errCode != SocketError.Success) {
                    client.Close();
                    return;
                }
                if (!(bytesRead > 0)) {
                    client.Close();
                    return;
                }
                if (bytesRead > 0) {
                    string response = Encoding.ASCII.GetString(state.Buffer, 0, bytesRead);
                    // A 'Configurator:GA' reply in any state delivers {255, 255} and ends the
                    // exchange without posting another receive.
                    if (response.Contains("Configurator:GA")) { // опрос lunApp
                        _endReceive((this), new RemoteConfigurationArgs(new byte[2] { 255 , 255 }));
                        return;
                    }
                    switch (_stateAvt) {
                        case 0:
                            if (response.Contains("Configurator:NEWPACK:M")) {
                                byte telNumber;
                                try {
                                    var tmpData = ConversionReceivedData(response , ":NEWPACK:M", 0);
                                    if (tmpData.Length == 8 && tmpData[7] != 0) {
                                        var forSend = Encoding.ASCII.GetBytes("Corrupted data on request M");                                        
                                        _cntRepeatCommands = 0;
                                        _endReceive((this),
                                                    new RemoteConfigurationArgs(forSend));
                                        _timerRepeatCommands.Stop();
                                        return;
                                    }
                                    var mArr = tmpData.Skip(1).ToArray();
                                    _getM.id = (DeviceType) mArr[0];
                                    // Lun11M6 is counted as Lun11M5 before the type check, so a
                                    // Lun11M6 reply matches TypeLunDevId Lun11M5, while
                                    // TypeLunDevId Lun11M6 matches no reply.
                                    if (_getM.id == DeviceType.Lun11M6) _getM.id = DeviceType.Lun11M5;
                                    _getM.ver = mArr[1];
                                    if (_getM.id != TypeLunDevId) {
                                        _endReceive((this),
                                                    new RemoteConfigurationArgs(Encoding.ASCII.GetBytes(
                                                        "DeviceNotCompatible")));
                                        _timerRepeatCommands.Stop();
                                        return;
                                    }
                                    var cps = new ConfigCapatibility();
                                    int compVer;
                                    if (cps.GetCapatibility(TypeLunDevId, out compVer))
                                    {
                                        if (mArr[8] > compVer)
                                        {
                                            if (EventErrorCompatibilityParamM != null) EventErrorCompatibilityParamM.Invoke(this, null);
                                            return;
                                        }
                                    }

                                    telNumber = mArr[26];
                                } catch (Exception) {
                                    _endReceive((this),
                                                new RemoteConfigurationArgs(Encoding.ASCII.GetBytes(
                                                    "DeviceNotCompatible")));
                                    _timerRepeatCommands.Stop();
                                    return;
                                }
                                if (AllowedId(_getM.ver)) {
                                    cntUpSize = 0;
                                    xAddr = 0;
                                    // The first chunk is capped at AdditionalConfigurationLength,
                                    // so a 100-byte key area is read with one 100-byte request.
                                    xSize = (ushort) (telNumber == 4 ? 226 : 1024);
                                    if (xSize > AdditionalConfigurationLength) {
                                        xSize = (ushort) AdditionalConfigurationLength;
                                    }
                                    _outBuffer =
                                        Encoding.GetEncoding(1251).GetBytes(DeviceIPorCpId.Replace(":M", ":XCADDRSZ"));
                                    var tmpB = BitConverter.GetBytes(xSize);
                                    Array.Copy(tmpB, 0, _outBuffer, _outBuffer.Length - 2, 2);
                                    tmpB = BitConverter.GetBytes(xAddr);
                                    Array.Copy(tmpB, 0, _outBuffer, _outBuffer.Length - 6, 4);
                                    _outBuffer[_outBuffer.Length - 7] = 3;
                                    Send(_outBuffer);
                                    _stateAvt = 2;
                                    _cntRepeatCommands = 2;
                                } else {
                                    // Legacy path: in ':c0' the final '0' character is replaced by
                                    // a raw block number byte, starting with 0.
                                    _outBuffer =
                                        Encoding.GetEncoding(1251).GetBytes(DeviceIPorCpId.Replace(":M", ":c0"));
                                    _outBuffer[_outBuffer.Length - 1] = 0;
                                    Send(_outBuffer);
                                    _stateAvt = 1;
                                    _cntBlocks = 0;
                                }
                            }
                            break;
                        case 1:
                            // Each 'ConfigurationKeys:c' reply moves to the next block; its number
                            // is written as a raw byte into the last position of the same request,
                            // and nothing is sent once _amountBlocks is reached.
                            if (response.Contains("ConfigurationKeys:c")) {
                                _cntBlocks++;
                                if (_cntBlocks < _amountBlocks) {
                                    _outBuffer[_outBuffer.Length - 1] = (byte)_cntBlocks;
                                    Send(_outBuffer);
                                }
                            }
                            break;
                        case 2:
                            if (response.Contains("Configurator:NEWPACK:X")) {
                                // Same chunk loop as ReadConf state 2, bounded by
                                // AdditionalConfigurationLength and using sub-command 3; a parse
                                // failure gives a marker starting with 3.
                                var rData = ConversionReceivedData(response, ":NEWPACK:X" ,3);
                                if (rData[7] != 0)
                                {
                                    _cntRepeatCommands = 0;
                                    _endReceive((this),
                                                new RemoteConfigurationArgs(rData));
                                    _timerRepeatCommands.Stop();
                                    return;
                                }

                                if (rData.Length < xSize)
                                {
                                    _cntRepeatCommands = 1;
                                    Debug.Print("--->b.LengthRK[" + rData.Length + "][{0}][{1}]", xAddr, xSize);
                                    break;
                                }
                                _endReceive((this), new RemoteConfigurationArgs(rData));
                                if (xAddr + xSize >= AdditionalConfigurationLength) {
                                    Debug.Print("return[{0}][{1}]", xAddr + xSize, AdditionalConfigurationLength);

                                    return;
                                }
                                xAddr += xSize;
                                if (xAddr + xSize > AdditionalConfigurationLength) {
                                    xSize = (ushort) (AdditionalConfigurationLength - xAddr);
                                }
                                var tmpB = BitConverter.GetBytes(xSize);
                                Array.Copy(tmpB, 0, _outBuffer, _outBuffer.Length - 2, 2);
                                tmpB = BitConverter.GetBytes(xAddr);
                                Array.Copy(tmpB, 0, _outBuffer, _outBuffer.Length - 6, 4);
                                _outBuffer[_outBuffer.Length - 7] = 3;
                                Send(_outBuffer);
                                _cntRepeatCommands = 2;
                            }
                            break;
                    }
                    if (AllowedId(_getM.ver)) {
                    } else {
                        // Legacy key reads over 250 bytes are delivered with bytes 0 and 1
                        // replaced by the type and version from the M reply.
                        if ((_endReceive != null) && (bytesRead > 250)) {
                            state.Data.Write(state.Buffer, 0, bytesRead);
                            var received = state.Data.ToArray();
                            received[0] = (byte)_getM.id;
                            received[1] = _getM.ver;
                            _endReceive((this),
                                        new RemoteConfigurationArgs(received));
                            state.Data.SetLength(0);
                            state.Data.Position = 0;
                            state.DataSizeReceived = false;
                            state.DataSize = 0;
                            _timerRepeatCommands.Stop();
                        }

                        // Stops after _amountBlocks blocks; 700 bytes of keys are 2 times 256
                        // remainder 188, so 3 blocks, and the loop ends when _cntBlocks reaches 3.
                        if (_cntBlocks > _amountBlocks - 1) {
                            return;
                        }
                    }
                    client.BeginReceive(state.Buffer, 0, state.Buffer.Length, SocketFlags.None, ReadKeys, state);
                    _timerRepeatCommands.Start();
                }
            } catch (Exception ex) {
                Debug.Print("??? Exception remout ReadKeys[{0}]" , ex.Message);
                Trace.Write(ex);
            }
        }

        /// <summary>
        /// Reply callback for 'Write'. State 0 checks the M reply, may ask the user to confirm for
        /// a locked device, then starts the X chunk write (state 3) or the legacy 32-byte W block
        /// write (state 1, then 2). Progress goes to the subscriber as 8-byte doubles and
        /// completion as 200.0, after which ':I' is sent and no receive is posted.
        /// </summary>
        void WriteConf(IAsyncResult ar) {
            try {
                // Retrieve the state object and the client socket
                // from the asynchronous state object.
                var state = (SocketState) (ar.AsyncState);
                Socket client = state.WorkSocket;
                SocketError errCode;
                // Read data from the remote device.
                int bytesRead = client.EndReceive(ar, out errCode);
                _timerRepeatCommands.Stop();
                if (errCode != SocketError.Success) {
                    client.Close();
                    Debug.Print("client.Close(0)");
                    return;
                }
                if (!(bytesRead > 0)) {
                    client.Close();
                    Debug.Print("client.Close(1)");
                    return;
                }
                if (bytesRead > 0) {
                    string response = Encoding.ASCII.GetString(state.Buffer, 0, bytesRead);
                    switch (_stateAvt) {
                        case 0:
                            if (response.Contains("Configurator:NEWPACK:M")) {
                                byte flgLock = 0; // признак состояния ВЧ
                                try {
                                    
                                    var tmp = ConversionReceivedData(response , ":NEWPACK:M", 0);
                                    if (tmp.Length == 8 && tmp[7] != 0) {
                                        var forSend = Encoding.ASCII.GetBytes("Corrupted data on request M");
                                        _cntRepeatCommands = 0;
                                        _endReceive((this),
                                                    new RemoteConfigurationArgs(forSend));
                                        _timerRepeatCommands.Stop();
                                        return;
                                    }
                                    var mArr = tmp.Skip(1).ToArray();
                                    if ((DeviceType)(mArr[0]) != TypeLunDevId) {
                                        _endReceive((this),
                                                    new RemoteConfigurationArgs(Encoding.ASCII.GetBytes(
                                                        "DeviceNotCompatible")));
                                        _timerRepeatCommands.Stop();
                                        return;
                                    }
                                    var cps = new ConfigCapatibility();
                                    int compVer;
                                    if (cps.GetCapatibility(TypeLunDevId, out compVer))
                                    {
                                        if (mArr[8] > compVer)
                                        {
                                            if (EventErrorCompatibilityParamM != null) EventErrorCompatibilityParamM.Invoke(this, null);
                                            return;
                                        }
                                    }


                                    _getM.id = (DeviceType) mArr[0];
                                    _getM.ver = mArr[1];
                                    flgLock = mArr[24] == 0xCC ? (byte)0xAA : mArr[24] == 0x77 ? (byte)0x55: mArr[24];
                                    // Used here only to pick the X chunk size; the legacy path
                                    // below replaces it with the block count.
                                    _numberBlocks = mArr[26];
                                    if ((DeviceType)mArr[0] == DeviceType.Lun25M2 && _getM.ver < 29) {
                                        _endReceive((this),
                                                    new RemoteConfigurationArgs(Encoding.ASCII.GetBytes("Lun25M2_smaller_v29")));
                                        _timerRepeatCommands.Stop();
                                        return;
                                    }
                                }
                                catch (Exception)
                                {
                                    _endReceive((this),
                                                new RemoteConfigurationArgs(Encoding.ASCII.GetBytes(
                                                    "DeviceNotCompatible")));
                                    _timerRepeatCommands.Stop();
                                    return;
                                }
                                // Starts true so an unlocked device proceeds; for a locked one the
                                // OK/Cancel result decides, and a false result ends the write with
                                // 200.0 sent to the subscriber and nothing written.
                                bool? flg = true;
                                if (flgLock == 0xAA || flgLock == 0xBB || flgLock == 0x55) {
                                    Debug.Print(@"flgLock(0xAA-locked/0x55-banned)[{0}]", flgLock);
                                    string str = flgLock == 85 ? Languages.Language.PcnBanned : flgLock == 170 ? Languages.Language.PcnLocked : Languages.Language.PcnLockedVoiceOff;
                                    Action act = () => {
                                        var messageBox = new MyMessageBox(str, Languages.Language.Warning,
                                            MessageBoxButton.OKCancel, flgLock == 0XAA || flgLock == 0xBB ? 1 : 0);
                                        flg = messageBox.ShowDialog();
                                    };
                                    ((Dispatcher) mainDispatcher).Invoke(DispatcherPriority.Normal, act);
                                }
                                if (flg == false) {
                                    _cntRepeatCommands = 0;
                                    _endReceive((this),
                                                new RemoteConfigurationArgs(BitConverter.GetBytes(200.0)));
                                    return;
                                }
                                if (AllowedId(_getM.ver)) {
                                    // X path: header with sub-command 2, address 0 and the first
                                    // size, then xSize data bytes and the 4-byte fast_crc32 value
                                    // over them. The caller's bytes are copied from _tmpConfigBuf
                                    // into _outConfigBuf only now, over the 0xFF fill made in
                                    // BeginTransmit.
                                    _prefixWriteConfig =
                                        Encoding.GetEncoding(1251).GetBytes(DeviceIPorCpId.Replace(":M", ":XCADDRSZ"));
                                    var indexXAddrXSize = _prefixWriteConfig.Length;
                                    cntUpSize = 0;
                                    xAddr = 0;
                                    xSize = (ushort) (_numberBlocks == 4 ? 226 : 1024);
                                    var tmp = BitConverter.GetBytes(xSize);
                                    Array.Copy(tmp, 0, _prefixWriteConfig, indexXAddrXSize - 2, 2);
                                    tmp = BitConverter.GetBytes(xAddr);
                                    Array.Copy(tmp, 0, _prefixWriteConfig, indexXAddrXSize - 6, 4);
                                    _prefixWriteConfig[indexXAddrXSize - 7] = 2;
                                    
                                    _outBuffer = new byte[indexXAddrXSize + xSize + 4];
                                    Array.Copy(_tmpConfigBuf,_outConfigBuf , _tmpConfigBuf.Length);
                                    Array.Copy(_prefixWriteConfig, 0, _outBuffer, 0, indexXAddrXSize);
                                    Array.Copy(_outConfigBuf, xAddr, _outBuffer, indexXAddrXSize, xSize);
                                    var crc = new Crc32();
                                    var rCRC32 = crc.fast_crc32(_outBuffer , indexXAddrXSize , xSize);
                                    Array.Copy(BitConverter.GetBytes(rCRC32) , 0 , _outBuffer , indexXAddrXSize + xSize, 4);

                                    Send(_outBuffer);
                                    _stateAvt = 3;
                                    _cntRepeatCommands = 2;
                                    _timerRepeatCommands.Stop();
                                } else {
                                    // Legacy path with 32-byte blocks. Example with a 1000-byte
                                    // buffer: _outConfigBuf is 1064 bytes, (1064-32)/32 = 32 and
                                    // 1064 % 32 = 8, so 33 blocks and a progress step of 100/33.
                                    Array.Copy(_tmpConfigBuf,_outConfigBuf, _tmpConfigBuf.Length);
                                    _cntRepeatCommands = 3;
                                    _numberBlocks = (_outConfigBuf.Length - PrefixSize*8)/(PrefixSize*8);
                                    if (_outConfigBuf.Length%(PrefixSize*8) > 0) _numberBlocks++;
                                    _deltaStep = _stepProgresBar = 100.0/_numberBlocks;
                                    // The three characters after 'W' become raw bytes: address low
                                    // byte at length-3, address high byte at length-2, and the
                                    // block length 32 at length-1; block 0 goes to address 0.
                                    _prefixWriteConfig =
                                        Encoding.GetEncoding(1251).GetBytes(DeviceIPorCpId.Replace(":M", ":W000"));
                                    var indexBlockCounter = _prefixWriteConfig.Length;
                                    _prefixWriteConfig[indexBlockCounter - 1] = PrefixSize*8;
                                    _prefixWriteConfig[indexBlockCounter - 2] = 0;
                                    _prefixWriteConfig[indexBlockCounter - 3] = 0; //base addr in config
                                    _outBuffer = new byte[indexBlockCounter + PrefixSize*8];
                                    Array.Copy(_prefixWriteConfig, 0, _outBuffer, 0, indexBlockCounter);
                                    Array.Copy(_outConfigBuf, 0, _outBuffer, indexBlockCounter, PrefixSize*8);
                                    Send(_outBuffer);
                                    _stateAvt = 1;
                                    _cntBlocks = 1;
                                    _timerRepeatCommands.Stop();
                                }
                            }
                            break;
                        case 1:
                            // A 'W' reply carries a status in its last byte, read as state.Buffer
                            // at response.Length-1 because ASCII decoding keeps one character per
                            // byte: 0 continues, 1, 2 and 3 end the write with an error word or
                            // 777.7, and other values continue like 0. An 'OO' reply continues
                            // without a status check.
                            if (response.Contains("Configurator:NEWPACK:OO") || response.Contains("Configurator:NEWPACK:W")) {
                                if (response.Contains("Configurator:NEWPACK:W")) {
                                    var errCd = state.Buffer[response.Length - 1];
                                    Debug.Print("W[{0}]", _cntBlocks);
                                    switch (errCd) {
                                        case 0:
                                            Debug.Print("W - все Ок");
                                            break;
                                        case 1:
                                            _endReceive((this), new RemoteConfigurationArgs(Encoding.ASCII.GetBytes("ErrorWritingToDevice")));
                                            return;
                                        case 2:
                                            _endReceive((this), new RemoteConfigurationArgs(Encoding.ASCII.GetBytes("ForbiddenInConfiguration")));
                                            return;
                                        case 3:
                                            _endReceive((this), new RemoteConfigurationArgs(BitConverter.GetBytes(777.7)));
                                            return;
                                    }
                                }
                                _cntRepeatCommands = 3;
                                var indexBlockCounter = _prefixWriteConfig.Length;
                                // Block n goes to address n*32: block 1 to 32 (low 0x20, high
                                // 0x00), block 8 to 256 (low 0x00, high 0x01). _outBuffer keeps
                                // its size because every block is 32 bytes.
                                var tmpInt = _cntBlocks*PrefixSize*8;
                                _cntBlocks++;
                                _prefixWriteConfig[indexBlockCounter - 2] = (byte)(tmpInt >> 8);
                                _prefixWriteConfig[indexBlockCounter - 3] = (byte)(tmpInt);//base addr in config
                                Array.Copy(_prefixWriteConfig, 0, _outBuffer, 0, indexBlockCounter);
                                
                                Array.Copy(_outConfigBuf, tmpInt, _outBuffer, indexBlockCounter, PrefixSize*8);
                                Send(_outBuffer);
                                _timerRepeatCommands.Stop();
                                if (_endReceive != null) {
                                    // The progress sent is the value before the increment, so the
                                    // subscriber sees 100/33 when block 1 goes out, then 200/33
                                    // and so on; state 2 begins once block 32, the 33rd, has been
                                    // sent.
                                    var bb = BitConverter.GetBytes(_stepProgresBar);
                                    _stepProgresBar += _deltaStep;
                                    _endReceive((this), new RemoteConfigurationArgs(bb));
                                    if (_cntBlocks >= _numberBlocks) {
                                        _stateAvt = 2;
                                    }
                                }
                            }
                            break;
                        // Acknowledgement of the last block: 200.0 is reported, ':I' is sent, and
                        // the method returns without posting a receive, so the exchange ends.
                        case 2:
                            if (response.Contains("Configurator:NEWPACK:OO") || response.Contains("Configurator:NEWPACK:W")) {
                                _endReceive((this),new RemoteConfigurationArgs(BitConverter
                                                                                   .GetBytes(200.0)));
                                Send(Encoding.GetEncoding(1251).GetBytes(DeviceIPorCpId.Replace(":M", ":I")));
                                _cntRepeatCommands = 0;
                                return;
                            }
                            break;

                        // X write loop: byte 7 of each decoded reply is a status. 1 maps to 777.7,
                        // 3 and 4 to 'ForbiddenInConfiguration', 5 to 'ErrorWritingToDevice' and
                        // any other nonzero value to 'UnknownWriteErrorCode'; the parse-failure
                        // marker has byte 7 equal to 3, so it also reports
                        // 'ForbiddenInConfiguration'.
                        case 3:
                            Debug.Print("case 3:" + response);
                            if (response.Contains("Configurator:NEWPACK:X")) {
                                var rData = ConversionReceivedData(response, ":NEWPACK:X",2);

                            if (rData[7] != 0) {
                                    _cntRepeatCommands = 0;
                                    switch (rData[7])
                                    {
                                        case 1:
                                            _endReceive((this), new RemoteConfigurationArgs(BitConverter.GetBytes(777.7)));
                                            return;
                                        case 3:
                                        case 4:
                                            _endReceive((this), new RemoteConfigurationArgs(Encoding.ASCII.GetBytes("ForbiddenInConfiguration")));
                                            return;
                                        case 5:
                                            _endReceive((this), new RemoteConfigurationArgs(Encoding.ASCII.GetBytes("ErrorWritingToDevice")));
                                            return;  
                                        default:
                                            _endReceive((this), new RemoteConfigurationArgs(Encoding.ASCII.GetBytes("UnknownWriteErrorCode")));
                                            return;  
                                    }
                                }
                                // Completion is checked before advancing: once the acknowledged
                                // chunk ends at or past MainConfigurationLength, 200.0 and ':I'
                                // are sent and the loop ends.
                                if (xAddr + xSize >= MainConfigurationLength) {
                                    Debug.Print("return[{0}][{1}]", xAddr + xSize, MainConfigurationLength);
                                    _endReceive((this), new RemoteConfigurationArgs(BitConverter
                                                                                        .GetBytes(200.0)));
                                    _cntRepeatCommands = 0;
                                    Send(Encoding.GetEncoding(1251).GetBytes(DeviceIPorCpId.Replace(":M", ":I")));
                                    return;
                                }
                                // Progress is the acknowledged end as a percentage: with 2500
                                // bytes and the first 1024 acknowledged it is 40.96.
                                _deltaStep = 100*((xAddr + xSize)/(double) MainConfigurationLength);
                                var bb = BitConverter.GetBytes(_deltaStep);
                                _endReceive((this), new RemoteConfigurationArgs(bb));
                                xAddr += xSize;
                                if (xAddr + xSize>MainConfigurationLength) {
                                        xSize = (ushort) (MainConfigurationLength - xAddr);
                                }
                                var tmp = BitConverter.GetBytes(xSize);
                                // The frame is rebuilt from a fresh header because a trimmed last
                                // chunk changes its length; after 0–1023 and 1024–2047 of 2500
                                // bytes, the third frame carries 2048–2499 with xSize 452.
                                _prefixWriteConfig =
                                    Encoding.GetEncoding(1251).GetBytes(DeviceIPorCpId.Replace(":M", ":XCADDRSZ"));
                                var indexXAddrXSize = _prefixWriteConfig.Length;
                                Array.Copy(tmp, 0, _prefixWriteConfig, indexXAddrXSize - 2, 2);
                                tmp = BitConverter.GetBytes(xAddr);
                                Array.Copy(tmp, 0, _prefixWriteConfig, indexXAddrXSize - 6, 4);
                                _prefixWriteConfig[indexXAddrXSize - 7] = 2;
                                _outBuffer = new byte[indexXAddrXSize + xSize + 4];
                                Array.Copy(_prefixWriteConfig, 0, _outBuffer, 0, indexXAddrXSize);
                                Array.Copy(_outConfigBuf, xAddr, _outBuffer, indexXAddrXSize, xSize);
                                var crc = new Crc32();
                                var rCRC32 = crc.fast_crc32(_outBuffer , indexXAddrXSize , xSize);
                                Array.Copy(BitConverter.GetBytes(rCRC32) , 0 , _outBuffer , indexXAddrXSize + xSize, 4);
                                Send(_outBuffer);
                                _stateAvt = 3;
                                _cntRepeatCommands = 2;
                            }
                            break;
                    }
                    client.BeginReceive(state.Buffer , 0 , state.Buffer.Length , SocketFlags.None , WriteConf , state);
                    _timerRepeatCommands.Start();
                } else Debug.Print("------- bytesRead" + bytesRead);
            } catch (Exception ex) {
                Trace.Write(ex);
            }
        }

        /// <summary>
        /// Reply callback for 'WriteKeys', following WriteConf for the additional configuration: X
        /// sub-command 4 bounded by AdditionalConfigurationLength, or legacy 64-byte ':w' blocks
        /// that each carry a block number and a 16-bit checksum.
        /// </summary>
        void WriteKeys(IAsyncResult ar) {
            try {
                // Retrieve the state object and the client socket
                // from the asynchronous state object.
                var state = (SocketState) (ar.AsyncState);
                Socket client = state.WorkSocket;
                SocketError errCode;

                // Read data from the remote device.
                int bytesRead = client.EndReceive(ar, out errCode);
                _timerRepeatCommands.Stop();
                if (errCode != SocketError.Success) {
                    client.Close();
                    Debug.Print("client.Close(0)");
                    return;
                }
                if (!(bytesRead > 0)) {
                    client.Close();
                    Debug.Print("client.Close(1)");
                    return;
                }
                if (bytesRead > 0) {
                    string response = Encoding.ASCII.GetString(state.Buffer, 0, bytesRead);
                    switch (_stateAvt) {
                        case 0:
                            if (response.Contains("Configurator:NEWPACK:M")) {
                                byte telNumber; 
                                try {
                                    var tmp = ConversionReceivedData(response, ":NEWPACK:M" , 0);
                                    if (tmp.Length == 8 && tmp[7] != 0) {
                                        var forSend = Encoding.ASCII.GetBytes("Corrupted data on request M");
                                        _cntRepeatCommands = 0;
                                        _endReceive((this),
                                                    new RemoteConfigurationArgs(forSend));
                                        _timerRepeatCommands.Stop();
                                        return;
                                    }
                                    var mArr = tmp.Skip(1).ToArray();
                                    _getM.id = (DeviceType) mArr[0];
                                    if (_getM.id == DeviceType.Lun11M6) _getM.id = DeviceType.Lun11M5;
                                    _getM.ver = mArr[1];
                                    if (_getM.id != TypeLunDevId) {
                                        _endReceive((this),
                                                    new RemoteConfigurationArgs(Encoding.ASCII.GetBytes(
                                                        "DeviceNotCompatible")));
                                        _timerRepeatCommands.Stop();
                                        return;
                                    }
                                    var cps = new ConfigCapatibility();
                                    int compVer;
                                    if (cps.GetCapatibility(TypeLunDevId, out compVer))
                                    {
                                        if (mArr[8] > compVer)
                                        {
                                            if (EventErrorCompatibilityParamM != null) EventErrorCompatibilityParamM.Invoke(this, null);
                                            return;
                                        }
                                    }

                                    telNumber = mArr[26];
                                } catch (Exception) {
                                    _endReceive((this),
                                                new RemoteConfigurationArgs(Encoding.ASCII.GetBytes(
                                                    "DeviceNotCompatible")));
                                    _timerRepeatCommands.Stop();
                                    return;   
                                }
                                if (AllowedId(_getM.ver)) {
                                    _prefixWriteConfig = Encoding.GetEncoding(1251).GetBytes(DeviceIPorCpId.Replace(":M", ":XCADDRSZ"));
                                    var indexXAddrXSize = _prefixWriteConfig.Length;
                                    cntUpSize = 0;
                                    xAddr = 0;
                                    xSize = (ushort) (telNumber == 4 ? 226 : 1024);
                                    // As in ReadKeys, the first chunk never exceeds
                                    // AdditionalConfigurationLength.
                                    if (xSize > AdditionalConfigurationLength) {
                                        xSize = (ushort) AdditionalConfigurationLength;
                                    }
                                    var tmp = BitConverter.GetBytes(xSize);
                                    Array.Copy(tmp, 0, _prefixWriteConfig , indexXAddrXSize - 2, 2);
                                    tmp = BitConverter.GetBytes(xAddr);
                                    Array.Copy(tmp, 0, _prefixWriteConfig , indexXAddrXSize - 6, 4);
                                    _prefixWriteConfig[indexXAddrXSize - 7] = 4;
                                    
                                    _outBuffer = new byte[indexXAddrXSize + xSize + 4];
                                    Array.Copy(_tmpConfigBuf,_outConfigBuf , _tmpConfigBuf.Length);
                                    Array.Copy(_prefixWriteConfig, 0, _outBuffer, 0, indexXAddrXSize);
                                    Array.Copy(_outConfigBuf, xAddr, _outBuffer, indexXAddrXSize, xSize);
                                    var crc = new Crc32();
                                    var rCRC32 = crc.fast_crc32(_outBuffer, indexXAddrXSize, xSize);
                                    Array.Copy(BitConverter.GetBytes(rCRC32), 0, _outBuffer, indexXAddrXSize + xSize, 4);

                                    Send(_outBuffer);
                                    _stateAvt = 3;
                                    _cntRepeatCommands = 2;
                                    _timerRepeatCommands.Stop();
                                    
                                } else {
                                    int indexBlockCounter;

                                    var tmpBufLen = _outConfigBuf.Length;
                                    var tmpBufLenRw = _tmpConfigBuf.Length;
                                    // For Lun11M5 and Lun11M6 the last 6144 bytes are left out of
                                    // both the block count and the copy into _outConfigBuf.
                                    if(_getM.id == DeviceType.Lun11M6 || _getM.id == DeviceType.Lun11M5) {
                                        tmpBufLen = _outConfigBuf.Length - 6144;
                                        tmpBufLenRw = _tmpConfigBuf.Length - 6144;
                                    }
                                    _cntBlocks = 0;
                                    // Example with a 1000-byte buffer and no reduction:
                                    // _outConfigBuf is 1064 bytes, (1064-64)/64 = 15 and 1064 % 64
                                    // = 40, so 16 blocks numbered 0 to 15.
                                    _numberBlocks = (tmpBufLen - PrefixSize*16)/(PrefixSize*16);
                                    if (tmpBufLen%(PrefixSize*16) > 0) _numberBlocks++;
                                    _deltaStep = _stepProgresBar = 100.0/_numberBlocks;
                                    _prefixWriteConfig =
                                        Encoding.GetEncoding(1251).GetBytes(DeviceIPorCpId.Replace(":M", ":w0"));
                                    indexBlockCounter = _prefixWriteConfig.Length;
                                    _prefixWriteConfig[indexBlockCounter - 1] = (byte) _cntBlocks;
                                    Array.Copy(_tmpConfigBuf,_outConfigBuf , tmpBufLenRw);
                                    // Lun23 below version 18 gets a rearranged image: target
                                    // ranges 0–63, 64–119, 120–183 and 184–239 take source ranges
                                    // 0–63, 64–119, 116–179 and 180–235. Its block number byte is
                                    // (n/2 << 4) | (n & 1), so blocks 0, 1, 2 and 3 are sent as
                                    // 0x00, 0x01, 0x10 and 0x11.
                                    if (_getM.id == DeviceType.Lun23 && _getM.ver < 18) {
                                        Array.Copy(_tmpConfigBuf, 0, _outConfigBuf, 0, PrefixSize*16);
                                        Array.Copy(_tmpConfigBuf, PrefixSize*16, _outConfigBuf, PrefixSize*16, PrefixSize*14);
                                        Array.Copy(_tmpConfigBuf, PrefixSize*15 + PrefixSize*14, _outConfigBuf, PrefixSize*16 + PrefixSize*14, PrefixSize*16);
                                        Array.Copy(_tmpConfigBuf, PrefixSize*15 + PrefixSize*14 + PrefixSize*16, _outConfigBuf, PrefixSize*16 + PrefixSize*14 + PrefixSize*16, PrefixSize*14);

                                        _prefixWriteConfig[indexBlockCounter - 1] = (byte) ((_cntBlocks/2 << 4) | (_cntBlocks & 1));
                                    }
                                    // Frame layout: header ending in 'w' and the block number
                                    // byte, 64 data bytes, then two checksum bytes.
                                    _outBuffer = new byte[indexBlockCounter + PrefixSize*16 + 2];
                                    Array.Copy(_prefixWriteConfig, 0, _outBuffer, 0, indexBlockCounter);
                                    Array.Copy(_outConfigBuf, 0, _outBuffer, indexBlockCounter, PrefixSize*16);
                                    ushort i;
                                    ushort chek = 0;
                                    // Sums 33 16-bit words in BitConverter byte order, starting
                                    // two bytes before the data so the 'w' and block number bytes
                                    // are included, then stores the negated sum in the last two
                                    // bytes; all 34 words then add to 0 modulo 65536. After the
                                    // loop i is 33, so the store lands at data offset 64, the end
                                    // of the frame.
                                    for (i = 0; i < (PrefixSize*16)/2+1; i++) {
                                        chek += BitConverter.ToUInt16(_outBuffer, indexBlockCounter - 2 + i*2);
                                    }
                                    chek = (ushort) (0 - chek);
                                    var tmpBA = BitConverter.GetBytes(chek);
                                    _outBuffer[indexBlockCounter - 2 + i*2] = tmpBA[0];
                                    _outBuffer[indexBlockCounter - 2 + i*2 + 1] = tmpBA[1];
                                    
                                    Send(_outBuffer);
                                    _stateAvt = 1;
                                    _timerRepeatCommands.Stop();
                                    Debug.Print("[{0}]", _cntBlocks);
                                }
                            }
                            break;
                        case 1:
                            if (response.Contains("ConfigurationKeys:w")) {
                                // The last received byte is the status of the previous block: 0
                                // continues, 1, 2 and 3 end with an error word or 777.7, and any
                                // other value continues like 0.
                                switch (state.Buffer[response.Length - 1]) {
                                    case 0:
                                        Debug.Print("w - 000000");
                                        break;
                                    case 1:
                                        _endReceive((this), new RemoteConfigurationArgs(Encoding.ASCII.GetBytes("ErrorWritingToDevice")));
                                        return;
                                    case 2:
                                        _endReceive((this), new RemoteConfigurationArgs(Encoding.ASCII.GetBytes("ForbiddenInConfiguration")));
                                        return;
                                    case 3:
                                        _endReceive((this), new RemoteConfigurationArgs(BitConverter.GetBytes(777.7)));
                                        return;
                                }
                                _cntBlocks++;
                                var indexBlockCounter = _prefixWriteConfig.Length;
                                // The block number is patched straight into _outBuffer, not into
                                // _prefixWriteConfig, and the 64 data bytes for block n come from
                                // offset n*64.
                                _outBuffer[indexBlockCounter - 1] = (byte) _cntBlocks;
                                if (_getM.id == DeviceType.Lun23 && _getM.ver < 18)
                                    _outBuffer[indexBlockCounter - 1] = (byte) ((_cntBlocks/2 << 4) |
                                                                                (_cntBlocks & 1));
                                Array.Copy(_outConfigBuf, _cntBlocks*PrefixSize*16, _outBuffer,
                                           indexBlockCounter, PrefixSize*16);
                                ushort i;
                                ushort chek = 0;
                                for (i = 0; i < PrefixSize*16/2 + 1; i++) {
                                    chek += BitConverter.ToUInt16(_outBuffer, indexBlockCounter - 2 + i*2);
                                }
                                chek = (ushort) (0 - chek);
                                var tmpBA = BitConverter.GetBytes(chek);
                                _outBuffer[indexBlockCounter - 2 + i*2] = tmpBA[0];
                                _outBuffer[indexBlockCounter - 2 + i*2 + 1] = tmpBA[1];
                                Send(_outBuffer);
                                _timerRepeatCommands.Stop();
                                Debug.Print("[{0}]", _cntBlocks);
                                if (_endReceive != null) {
                                    var bb = BitConverter.GetBytes(_stepProgresBar);
                                    _stepProgresBar += _deltaStep;
                                    _endReceive((this), new RemoteConfigurationArgs(bb));
                                    // With 16 blocks, state 2 begins once block 15 has been sent,
                                    // so its acknowledgement ends the write with 200.0 and ':I'.
                                    if (_cntBlocks >= _numberBlocks - 1) {
                                        _stateAvt = 2;
                                    }
                                }
                            }
                            break;
                        case 2:
                            if (response.Contains("ConfigurationKeys:w")) {    // end of write keys
                                _endReceive((this),new RemoteConfigurationArgs(BitConverter.GetBytes(200.0))); // 200 is successful
                                Send(Encoding.GetEncoding(1251).GetBytes(DeviceIPorCpId.Replace(":M", ":I")));
                                Debug.Print(">>>>>>>>>>>>>>>>> WriteKeys[Send:I]");
                                return;
                            }
                            break;
                        // Same chunk loop as WriteConf state 3, with sub-command 4, marker type 4
                        // and AdditionalConfigurationLength as the bound.
                        case 3:
                            Debug.Print("case 3:" + response);
                            if (response.Contains("Configurator:NEWPACK:X")) {
                                var rData = ConversionReceivedData(response, ":NEWPACK:X",4);
                                if (rData[7] != 0)
                                {
                                    _cntRepeatCommands = 0;
                                    switch (rData[7])
                                    {
                                        case 1:
                                            _endReceive((this), new RemoteConfigurationArgs(BitConverter.GetBytes(777.7)));
                                            return;
                                        case 3:
                                        case 4:
                                            _endReceive((this), new RemoteConfigurationArgs(Encoding.ASCII.GetBytes("ForbiddenInConfiguration")));
                                            return;
                                        case 5:
                                            _endReceive((this), new RemoteConfigurationArgs(Encoding.ASCII.GetBytes("ErrorWritingToDevice" )));
                                            return;  
                                        default:
                                            _endReceive((this), new RemoteConfigurationArgs(Encoding.ASCII.GetBytes("UnknownWriteErrorCode")));
                                            return;  
                                    }
                                }
                                if (xAddr + xSize >= AdditionalConfigurationLength) {
                                    Debug.Print("return[{0}][{1}]", xAddr + xSize, AdditionalConfigurationLength);
                                    _endReceive((this), new RemoteConfigurationArgs(BitConverter
                                                                                        .GetBytes(200.0)));
                                    _cntRepeatCommands = 0;
                                    Send(Encoding.GetEncoding(1251).GetBytes(DeviceIPorCpId.Replace(":M", ":I")));
                                    return;
                                }
                                _deltaStep = 100*((xAddr + xSize)/(double) AdditionalConfigurationLength);
                                var bb = BitConverter.GetBytes(_deltaStep);
                                _endReceive((this), new RemoteConfigurationArgs(bb));
                                xAddr += xSize;
                                if (xAddr + xSize>AdditionalConfigurationLength) {
                                        xSize = (ushort) (AdditionalConfigurationLength - xAddr);
                                }
                                var tmp = BitConverter.GetBytes(xSize);
                                _prefixWriteConfig =
                                    Encoding.GetEncoding(1251).GetBytes(DeviceIPorCpId.Replace(":M", ":XCADDRSZ"));
                                var indexXAddrXSize = _prefixWriteConfig.Length;
                                Array.Copy(tmp, 0, _prefixWriteConfig, indexXAddrXSize - 2, 2);
                                tmp = BitConverter.GetBytes(xAddr);
                                Array.Copy(tmp, 0, _prefixWriteConfig, indexXAddrXSize - 6, 4);
                                _prefixWriteConfig[indexXAddrXSize - 7] = 4;
                                _outBuffer = new byte[indexXAddrXSize + xSize + 4];
                                Array.Copy(_prefixWriteConfig, 0, _outBuffer, 0, indexXAddrXSize);
                                Array.Copy(_outConfigBuf, xAddr, _outBuffer, indexXAddrXSize, xSize);
                                var crc = new Crc32();
                                var rCRC32 = crc.fast_crc32(_outBuffer, indexXAddrXSize, xSize);
                                Array.Copy(BitConverter.GetBytes(rCRC32), 0, _outBuffer, indexXAddrXSize + xSize, 4);
                                Send(_outBuffer);
                                _stateAvt = 3;
                                _cntRepeatCommands = 2;
                            }
                            break;
                    }
                    client.BeginReceive(state.Buffer , 0 , state.Buffer.Length , SocketFlags.None , WriteKeys , state);
                    _timerRepeatCommands.Start();
                } else Debug.Print("------- bytesRead" + bytesRead);
            } catch (Exception ex) {
                Trace.Write(ex);
            }
        }

        #region ForDevices
        /// <summary>
        /// Used when DeviceIPorCpId is null: the stream is a sequence of frames, each a 4-byte
        /// Int32 length in BitConverter byte order followed by that many bytes, and every complete
        /// frame goes to the subscriber. One read may hold several frames or part of one; offset
        /// walks the buffer and Data carries partial prefixes and payloads into the next call.
        /// Example: a 14-byte read of prefix 6, six bytes and another prefix delivers one frame and
        /// keeps the last four bytes as the next length.
        /// </summary>
        private void EndReceive(IAsyncResult ar) {
            try {
                // Retrieve the state object and the client socket
                // from the asynchronous state object.
                var state = (SocketState) ar.AsyncState;
                Socket client = state.WorkSocket;
                SocketError errCode;

                // Read data from the remote device.
                int bytesRead = client.EndReceive(ar, out errCode);
                Debug.Print("At RemoteConfigSocket EndReceive dataRead = {0}", bytesRead);
                int offset = 0;
                if (errCode != SocketError.Success) {
                    client.Close();
                    return;
                }

                if (!(bytesRead > 0)) {
                    client.Close();
                    return;
                }
                while (bytesRead > 0) {
                    int size = 0;
                    if (!state.DataSizeReceived) {
                        // A prefix split across reads is completed with just the missing bytes;
                        // three bytes kept from the last read need one more here.
                        if (state.Data.Length > 0) {
                            size = PrefixSize - (int) state.Data.Length;
                            state.Data.Write(state.Buffer, offset, size);
                            bytesRead -= size;
                            offset += size;
                        } else {
                            if (bytesRead >= PrefixSize) {
                                state.Data.Write(state.Buffer, offset, PrefixSize);
                                bytesRead -= PrefixSize;
                                offset += PrefixSize;
                            } else {
                                state.Data.Write(state.Buffer, offset, bytesRead);
                                offset += bytesRead;
                                bytesRead = 0;
                            }
                        }
                        if (state.Data.Length == PrefixSize) {
                            state.DataSize = BitConverter.ToInt32(state.Data.GetBuffer(), 0);
                            Debug.Print("Get packageSize {0}", state.DataSize);
                            // A length above 16384 is dropped: Data is cleared and bytesRead set
                            // to 0, so the rest of this read is ignored and the next bytes
                            // received are taken as a new length prefix.
                            if (state.DataSize > SocketState.BufferSize) {
                                bytesRead = 0;
                                state.Data.Position = 0;
                                state.Data.SetLength(0);
                            } else {
                                state.DataSizeReceived = true;
                                state.Data.Position = 0;
                                state.Data.SetLength(0);
                            }
                        } else {
                            // Fewer than four prefix bytes so far, so wait for more data.
                            client.BeginReceive(state.Buffer , 0 , state.Buffer.Length , SocketFlags.None , EndReceive ,
                                                state);
                            return;
                        }
                    }
                    // A zero length delivers an empty array straight away.
                    if (state.Data.Length + bytesRead >= state.DataSize) {
                        size = state.DataSize - (int) state.Data.Length;
                        state.Data.Write(state.Buffer, offset, size);
                        if (_endReceive != null) _endReceive((this), new RemoteConfigurationArgs(state.Data.ToArray()));
                        offset += size;
                        bytesRead -= size;
                        state.Data.SetLength(0);
                        state.Data.Position = 0;
                        state.DataSizeReceived = false;
                        state.DataSize = 0;
                        // Leftover bytes belong to the next frame and are parsed in the same call.
                        if (bytesRead != 0) continue;
                        client.BeginReceive(state.Buffer , 0 , state.Buffer.Length , SocketFlags.None , EndReceive , state);
                        return;
                    }
                    // Not enough for the whole frame yet: keep what arrived and read again.
                    state.Data.Write(state.Buffer, offset, bytesRead);
                    client.BeginReceive(state.Buffer , 0 , state.Buffer.Length , SocketFlags.None , EndReceive , state);
                    bytesRead = 0;
                }
            } catch (Exception ex) {
                Trace.Write(ex);
            }
        }
        #endregion

        /// <summary>
        /// Only requests a garbage collection; closing _tcpClient is left to Close.
        /// </summary>
        protected virtual void OnDispose() {
            GC.Collect();
        }

        /// <summary>
        /// Synchronous send of the whole frame after setting the socket's send buffer to the frame
        /// length; it runs on whatever thread calls it, including socket and timer callbacks.
        /// </summary>
        public void Send(byte[] buffer) {
            _tcpClient.Client.SendBufferSize = buffer.Length;
            _tcpClient.Client.Send(buffer, buffer.Length, SocketFlags.None);
        }

        public void Send(string data) {
            Send(Encoding.ASCII.GetBytes(data));
        }

        /// <summary>
        /// A connected client is closed and replaced, since a closed TcpClient cannot connect
        /// again; connection failures surface as RemoteConfigurationException carrying the original
        /// message.
        /// </summary>
        public void Connect(string addrTo, int port) {
            if (_tcpClient.Connected) {
                _tcpClient.Close();
                _tcpClient = new TcpClient();
            }
            try {
                _tcpClient.Connect(addrTo, port);
            } catch (Exception ex) {
                throw new RemoteConfigurationException(ex.Message);
            }
        }

        /// <summary>
        /// Reply callback chosen from TypeRS232 for the current exchange.
        /// </summary>
        private AsyncCallback _asyncCallback;

        /// <summary>
        /// Timer ticks left before OnTimer stops plain resends; 0 disables the countdown.
        /// </summary>
        private int _cntRepeatCommands;
        /// <summary>
        /// Retry timer shared by every command exchange, created once at 15 s and reused; the
        /// second timer serves ReadSimParam only.
        /// </summary>
        private Timer _timerRepeatCommands;
        private Timer _timerReadSimParam;
        /// <summary>
        /// Data to write: the caller's bytes followed by 64 bytes of 0xFF, so the last legacy block
        /// can be copied in full past the end of the data.
        /// </summary>
        private byte[] _outConfigBuf;
        private Object m_Dispatcher;
        private string[] _bufChar;
        /// <summary>
        /// Copy of the caller's buffer made by BeginTransmit; the write callbacks copy it into
        /// _outConfigBuf when the M reply arrives.
        /// </summary>
        private byte[] _tmpConfigBuf;

        /// <summary>
        /// Starts a read exchange and stores endReceive as the result sink. With DeviceIPorCpId set
        /// it resets the state machine, primes _outBuffer with the M request and posts the callback
        /// chosen by TypeRS232; it does not send the request itself, so the first OnTimer tick
        /// sends it unless the caller has already sent it. With DeviceIPorCpId null it posts
        /// EndReceive for length-prefixed frames.
        /// </summary>
        public void BeginReceive(EventHandler<RemoteConfigurationArgs> endReceive) {
            var tmpState = new SocketState { WorkSocket = _tcpClient.Client };
            if (DeviceIPorCpId != null) {
                _stateAvt = 0;
                _outBuffer =
                    Encoding.GetEncoding(1251).GetBytes(DeviceIPorCpId);
                _asyncCallback = null;
                if (TypeRS232 == "Read" && MainConfigurationLength > 0) {
                    // Legacy block count in 256-byte units, rounded up: 1000 bytes give 4.
                    _amountBlocks = MainConfigurationLength/(PrefixSize*64);
                    if (MainConfigurationLength%(PrefixSize*64) > 0) _amountBlocks++;
                    _asyncCallback = ReadConf;
                    Debug.Print(">>>>>>>>>>>>>>>>> ReadConf[{0}][{1}]", MainConfigurationLength, _amountBlocks);
                } else if (TypeRS232 == "ReadKeys" && AdditionalConfigurationLength > 0) {
                    _amountBlocks = AdditionalConfigurationLength / (PrefixSize * 64);
                    if (AdditionalConfigurationLength % (PrefixSize * 64) > 0) _amountBlocks++;
                    // AdditionalConfigurationLength itself grows by TwoAdditionalConfigLength for
                    // these types after the block count is taken, and the field keeps the sum
                    // after this call.
                    if (TypeLunDevId == DeviceType.Lun11M5 || TypeLunDevId == DeviceType.Lun11M6 || TypeLunDevId == DeviceType.Lun11M10_5G || TypeLunDevId == DeviceType.Lun11M9) AdditionalConfigurationLength += TwoAdditionalConfigLength;
                    _asyncCallback = ReadKeys;
                    Debug.Print(">>>>>>>>>>>>>>>>> ReadKeys[{0}][{1}]", AdditionalConfigurationLength, _amountBlocks);
                } else if (TypeRS232 == "ReadSimParam") {
                    _tcpClient.Client.BeginReceive(tmpState.Buffer, 0, SocketState.BufferSize, SocketFlags.None, ReadSimParam, tmpState);
                    _endReceive = endReceive;
                    _timerReadSimParam = new Timer(30000);
                    _timerReadSimParam.Elapsed += OnTimerReadSimParam;
                    _timerReadSimParam.AutoReset = true;
                    _timerReadSimParam.Start();
                    return;
                }
                if (_asyncCallback == null) {
                    Debug.Print("?????????????????????????????? BeginReceive AsyncCallback = null");
                    return;
                }
                var result = _tcpClient.Client.BeginReceive(tmpState.Buffer, 0, SocketState.BufferSize, SocketFlags.None,
                                               _asyncCallback, tmpState);
                // The retry timer runs only while the receive is still pending; counter 3 allows
                // two plain resends before OnTimer gives up on the third tick.
                if (result != null && !result.IsCompleted) {
                    if (_timerRepeatCommands != null) {
                        _timerRepeatCommands.Start();
                        Debug.Print(">>>>>>>>>>>>>>>>> timer != null");
                    } else {
                        _timerRepeatCommands = new Timer(15000);
                        _timerRepeatCommands.Elapsed += OnTimer;
                        _timerRepeatCommands.AutoReset = true;
                        _timerRepeatCommands.Start();
                        Debug.Print(">>>>>>>>>>>>>>>>> timer == null");
                    }
                    _cntRepeatCommands = 3;
                }
                    Debug.Print("2>>>>>>>>>>>>>>>>> DeviceIPorCpId[{0}]" , DeviceIPorCpId);
            }
            else {

            
                _tcpClient.Client.BeginReceive(tmpState.Buffer, 0, SocketState.BufferSize, SocketFlags.None,
                                               EndReceive, tmpState);
                Debug.Print("3>>>>>>>>>>>>>>>>> BeginReceive");
            }
            _endReceive = endReceive;
        }

        /// <summary>
        /// Starts a write exchange for 'Write' or 'WriteKeys'. It sizes _outConfigBuf as the data
        /// plus 64 bytes filled with 0xFF, keeps a copy of buffer in _tmpConfigBuf for the callback
        /// to use when the M reply arrives, and posts the matching callback under the same retry
        /// timer as BeginReceive. When AllowedId(0) holds for the device type, the length bounding
        /// the X loop is set to buffer.Length.
        /// </summary>
        public void BeginTransmit(EventHandler<RemoteConfigurationArgs> endReceive, byte[] buffer) {
            var tmpState = new SocketState { WorkSocket = _tcpClient.Client };
            // With DeviceIPorCpId null nothing is posted; only endReceive is stored.
            if (DeviceIPorCpId != null) {
                _stateAvt = 0;
                _outBuffer =
                    Encoding.GetEncoding(1251).GetBytes(DeviceIPorCpId);
                const int len = PrefixSize*16;
                _outConfigBuf = new byte[buffer.Length + len];
                _outConfigBuf.Fill((byte) 0xFF);

                _asyncCallback = null;
                if (TypeRS232 == "Write") {
                    _asyncCallback = WriteConf;
                    if (AllowedId(0)) {
                        MainConfigurationLength = buffer.Length;
                    }
                }
                if (TypeRS232 == "WriteKeys") {
                    _asyncCallback = WriteKeys;
                    if (AllowedId(0)) {
                        AdditionalConfigurationLength = buffer.Length;
                    }
                    Debug.Print("!!!!!!!! WriteKeys[{0}]", (_outConfigBuf.Length - 64)/64);
                }
                // For any other TypeRS232 nothing is posted and the method returns before
                // endReceive is stored.
                if (_asyncCallback == null) {
                    Debug.Print("?????????????????????????????? BeginTransmit AsyncCallback = null");
                    return;
                }
                _tmpConfigBuf = new byte[buffer.Length];
                Array.Copy(buffer , _tmpConfigBuf , buffer.Length);
                Debug.Print("<<<<<<<<<<<<<<<< TypeRS232[{0}]" , TypeRS232);
                var result = _tcpClient.Client.BeginReceive(tmpState.Buffer, 0, SocketState.BufferSize, SocketFlags.None,
                                              _asyncCallback, tmpState);
                if (result != null && !result.IsCompleted) {
                    if (_timerRepeatCommands != null) {
                        _timerRepeatCommands.Start();
                        Debug.Print(">>>>>>>>>>>>>>>>> timer != null");
                    } else {
                        _timerRepeatCommands = new Timer(15000);
                        _timerRepeatCommands.Elapsed += OnTimer;
                        _timerRepeatCommands.AutoReset = true;
                        _timerRepeatCommands.Start();
                        Debug.Print(">>>>>>>>>>>>>>>>> timer == null");
                    }
                    _cntRepeatCommands = 3;
                }
            }
            _endReceive = endReceive;
            Debug.Print("1>>>>>>>>>>>>>>>>> DeviceIPorCpId[{0}]" , DeviceIPorCpId);
        }

        /// <summary>
        /// Blocking read of up to 16384 bytes, returned trimmed to the count actually read; a read
        /// of 0 bytes yields an empty array.
        /// </summary>
        public byte[] Receive() {
            var buffer = new byte[SocketState.BufferSize];
            var dataRead = _tcpClient.Client.Receive(buffer);
            var rBuf = new byte[dataRead];
            Array.Copy(buffer, rBuf, dataRead);
            return rBuf;
        }

        public void Close() {

                _tcpClient.Close();

        }
    }
}
