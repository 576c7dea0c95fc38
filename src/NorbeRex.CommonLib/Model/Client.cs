/*
 * Represents one connected device: it holds the socket, the server that sends for it, and three
 * System.Timers timers that are created stopped. On each tick the status timer either raises
 * OnDisconnected once LastGetStateTime is over 60 seconds old, or builds a get-status packet with
 * PackageManager and sends it through the server. The connection timer raises OnDisconnected once
 * EventTime is over 60 seconds old, and the send timer resends CurrentBytes a bounded number of
 * times. Unless those timestamps are refreshed as traffic arrives, each watchdog fires about a
 * minute after its start method runs. Incoming configuration blocks are copied into a 16384-byte
 * buffer by address, and Dispose releases the timers and the socket.
 */
using NorbeRex.CommonLib.Infrastucture.Server.Base;
using NorbeRex.CommonLib.Properties;
using NorbeRex.CommonLib.Services;
using NorbeRex.SharedResources.Enums;
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Timers;

namespace NorbeRex.CommonLib.Model
{
    public class Client : IDisposable
    {
        private string _ip;
        private int _id;
        private BaseServer _Server;
        private EndPoint _endPoint;
        /// <summary>
        /// Status poll timer; startTimer starts it, and its handler stops it after reporting a
        /// disconnect.
        /// </summary>
        private Timer TimerCheckDeviceState;
        /// <summary>
        /// Watchdog on EventTime; it stops itself after raising OnDisconnected, so the event fires
        /// once per start.
        /// </summary>
        private Timer CheckConnectionTimer;
        private Socket _clientSocket;
        private DateTime _lastGetStateTime;
        private DateTime _lastEventTime;

        public DateTime EventTime
        {
            get { return _lastEventTime;}
            set { _lastEventTime = value; }
        }

        /// <summary>
        /// Within this class both indexes are only printed; StopSendDataTimer resets them to -1.
        /// </summary>
        private int _lastSendedIndex;
        private int _lastReceivedIndex;
        /// <summary>
        /// Packet awaiting resend; null means the send timer has nothing to repeat.
        /// </summary>
        private byte[] _currentBytes;
        private Timer _sendDataTimer;
        private int _numberOfTry;

        public byte[] ReciveBytes { get { return reciveDataBytes; } }

        public event EventHandler OnDisconnected;

          /// <summary>
          /// Config image filled by CollectReciveBytes; ReciveBytes hands out this same array, not
          /// a copy.
          /// </summary>
          private byte[] reciveDataBytes = new byte[16384];

          /// <summary>
          /// A tick resends while the counter is 0 through 3, so starting from 0 it resends four
          /// times (0, 1, 2, 3, ending at 4) and then stops; only the NumberOfTry setter lowers it
          /// again.
          /// </summary>
          private const int MaxNumberOfTry = 3;
        /// <summary>
        /// Static, so every setter that locks on it is serialized across all Client instances; the
        /// getters read without the lock.
        /// </summary>
        private static object _syncObject = new object();

        public byte[] SendBytes { get; set; }

        /// <summary>
        /// Static: one flag shared by all clients through LastPacketReceive.
        /// </summary>
        private static bool lastPacketReceive;   
        
        /// <summary>
        /// Passed to PackageManager, where it selects a 15-byte or 4-byte CP id.
        /// </summary>
        private bool webSrvr;

        /// <summary>
        /// Timer intervals come from Resources; no timer runs until its start method is called.
        /// </summary>
        public Client(string ip, int id, EndPoint endPoint, BaseServer server, Socket socketClient,bool webServer)
        {
            webSrvr = webServer;
            IP = ip;
            Id = id;
            _endPoint = endPoint;
            _Server = server;
            _clientSocket = socketClient;
            TimerCheckDeviceState = new Timer(Resources.CheckDeviceStateInterval);
            TimerCheckDeviceState.Elapsed += TimerCheckDeviceStateElapsed;
            CheckConnectionTimer = new Timer(Resources.CheckConnectionTimerInterval);
            CheckConnectionTimer.Elapsed += CheckConnectionTimer_Elapsed;
            _sendDataTimer = new Timer(Resources.SendDataTimerInterval);
            _sendDataTimer.Elapsed += _sendDataTimer_Elapsed;
        }

        public int NumberOfTry
        {
            get
            {
                return _numberOfTry;
            }

            set
            {
                lock (_syncObject)
                {
                    _numberOfTry = value;
                }
            }
        }

        /// <summary>
        /// Elapsed runs on a thread-pool thread, so it can run alongside code that sets
        /// CurrentBytes; it reads the fields directly and sends through the Server property.
        /// </summary>
        private void _sendDataTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Debug.Print("_sendDataTimer_Elapsed _numberOfTry{0}",_numberOfTry);
            if (_currentBytes != null && !(_numberOfTry > MaxNumberOfTry))
            {
                _numberOfTry++;
                Debug.Print("Try resend bytes lsatReceiveIndex{0}, lastSendIndex{1} ",_lastReceivedIndex, _lastSendedIndex);

                ByteArrayDebugPrint(_currentBytes, "_sendDataTimer_Elapsed");
                Server.OnSendAsynchron(_currentBytes, this);
            }

        }

        /// <summary>
        /// Renders bytes as space-separated two-digit hex, e.g. {0x0A, 0xFF} gives "0A FF".
        /// </summary>
        private static void ByteArrayDebugPrint(byte[] sendBytes,string owner)
        {
            string bytesString = string.Empty;
            foreach (var aByte in sendBytes)
            {
                if (bytesString.Length > 0)
                    bytesString += " ";
                bytesString += aByte.ToString("X2");
            }

            Debug.Print("trying send bytes {0} package {1}",owner, bytesString);
           
        }

        private void CheckConnectionTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // With EventTime at t, ticks up to t+60 s pass and any later tick disconnects.
            if (DateTime.Now > EventTime.AddSeconds(60))
            {
                Debug.Print("CheckConnectionTimer_Elapsed OnDisconnected");
                // The ?. skips the call when nobody has subscribed, but the timer is still
                // stopped.
                OnDisconnected?.Invoke(this, new EventArgs());
                CheckConnectionTimer.Stop();
            }
        }

        public void startCheckConnectionTimer()
        {
            // Resetting the timestamp first keeps a stale EventTime from causing a disconnect on
            // the first tick.
            _lastEventTime = DateTime.Now;
            CheckConnectionTimer.Start();
        }

        public void stopCheckConnectionTimer()
        {
            CheckConnectionTimer.Stop();
        }


        public void startTimer()
        {
            _lastGetStateTime = DateTime.Now;
            TimerCheckDeviceState.Start();
        }

        public void stopTimer()
        {
            TimerCheckDeviceState.Stop();
        }

        public void StartSendDataTimer()
        {
            _sendDataTimer.Start();
        }

        public void StopSendDataTimer()
        {
            // Clearing the pending bytes makes any later tick skip the resend, even before the
            // timer stops.
            _currentBytes = null;
            _lastReceivedIndex = -1;
            _lastSendedIndex = -1;
            _sendDataTimer.Stop();
        }
        private void TimerCheckDeviceStateElapsed(object sender, ElapsedEventArgs e)
        {
            // After more than 60 s without a recorded state, the handler reports the device lost
            // and stops polling instead of sending.
            if (DateTime.Now > LastGetStateTime.AddSeconds(60))
            {
                Debug.Print("TimerCheckDeviceStateElapsed OnDisconnected");
                OnDisconnected?.Invoke(this, new EventArgs());
                TimerCheckDeviceState.Stop();
            }
            else
            {
                // A new PackageManager is built on each tick; CpIdbytes must be set and hold at
                // least 15 or 4 bytes (per webSrvr), because the packet builder copies that many
                // bytes from it.
                var pManager = new PackageManager(new AES128CryptService(),webSrvr);
                var sendbytes = pManager.CreateGetStatusPacketForSend(CpIdbytes);
                _Server.OnSendAsynchron(sendbytes, this);
            }
        }

        public DateTime LastGetStateTime
        {
            get { return _lastGetStateTime; }
            set { _lastGetStateTime = value; }
        }


        public void CollectReciveBytes(byte[] reciveBytes, int currentaddr)
        {
            // At most ConfigDataBlockSize bytes are kept, and an address where that block would
            // not fit is ignored; e.g. for a 512-byte copy, address 15872 is accepted and 15873 is
            // dropped.
            int countToCopy = Math.Min(reciveBytes.Length, Resources.ConfigDataBlockSize);
            if (currentaddr < 0 || currentaddr > reciveDataBytes.Length - countToCopy)
                return;

            Array.Copy(reciveBytes, 0, reciveDataBytes, currentaddr, countToCopy);

            // The debug dump lists all input bytes, including any beyond the copied count.
            string bytesString = string.Empty;
            foreach (var aByte in reciveBytes)
            {
                if (bytesString.Length>0)
                    bytesString += " "; 
                bytesString += aByte.ToString("X2");
            }
            Debug.Print("recive bytes {0}", bytesString);

        }


        public string IP
        {
            get { return _ip; }
            set { _ip = value; }
        }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public EndPoint EndPoint
        {
            get { return _endPoint; }
            set { _endPoint = value; }
        }

        public Socket ClientSocket
        {
            get { return _clientSocket; }
            set { _clientSocket = value; }
        }

        public int ParAppCompatibiliy { get; set; }

        public DeviceType TypeDevice { get; set; }

        public bool NeedSendPassword { get; set; }

        public int ReadSiseConfig { get; set; }

        public BaseServer Server
        {
            get { return _Server; }
            set { _Server = value; }
        }

        /// <summary>
        /// CP id that PackageManager places in every outgoing header and checksum.
        /// </summary>
        public byte[] CpIdbytes { get; set; }

        public int LastSendedIndex
        {
            get { return _lastSendedIndex; }

            set
            {
                lock (_syncObject)
                {
                    _lastSendedIndex = value;
                }
            }
        }


        public int LastReceivedIndex
        {
            get
            {
                return _lastReceivedIndex;
            }

            set
            {
                lock (_syncObject)
                {
                    _lastReceivedIndex = value;
                }
            }
        }

        public byte[] CurrentBytes
        {
            get
            {
                return _currentBytes;
            }

            set
            {
                lock (_syncObject)
                {
                    _currentBytes = value;
                }
            }
        }

        public Timer SendDataTimer
        {
            get
            {
                return _sendDataTimer;
            }

            set
            {
                _sendDataTimer = value;
            }
        }

        public bool LastPacketReceive
        {
            get { return lastPacketReceive; }
            set { lastPacketReceive = value; }
        }

        public void Dispose()
        {
            OnDispose();
        }

        protected virtual void OnDispose()
        {
            TimerCheckDeviceState.Dispose();
            CheckConnectionTimer.Dispose();
            _clientSocket.Dispose();
            _sendDataTimer.Dispose();
        }
    }
}
