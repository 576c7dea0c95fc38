/*
 * Keeps the shared core of the socket servers: it builds and binds a listener socket from the
 * port, protocol, socket type and address, keeps one Client per remote end point, and turns each
 * decoded packet into events. Subclasses pass received bytes into ExecutePacket. ExecutePacket
 * asks PackageManager to parse them, finds or creates the Client for the sender, and dispatches on
 * the package type. Sending goes through OnSendAsynchron, which stores the bytes on the client,
 * starts its send timer and hands off to the overridable OnBeginSend. StartSocket sets the m_IsRun
 * flag and StopSocket clears it; the flag gates sending and receiving, and ReinitilizeSocket runs
 * stop, setup and start in that order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using NorbeRex.CommonLib.Infrastucture.Interfaces;
using NorbeRex.CommonLib.Model;
using NorbeRex.CommonLib.Services;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Exceptions;

namespace NorbeRex.CommonLib.Infrastucture.Server.Base
{
    public abstract class BaseServer : IServer
    {
        /// <summary>
        /// Holds one entry per remote end point. An entry is added on the first packet from that
        /// end point in ExecutePacket and is found by end point equality afterwards; this class
        /// adds entries but never removes them.
        /// </summary>
        private List<Tuple<EndPoint, Client>> _ClientList = new List<Tuple<EndPoint, Client>>();

        /// <summary>
        /// Признак работы сервера
        /// </summary>
        protected bool m_IsRun;
        /// <summary>
        /// буфер обмена
        /// </summary>
        protected byte[] m_buffer;
        /// <summary>
        /// сервис шифровки
        /// </summary>
        protected ICryptService _CryptService;
        /// <summary>
        /// обработчик пакетов
        /// </summary>
        private PackageManager _packageManager;
        /// <summary>
        /// обработчик пакетов
        /// </summary>
        public PackageManager PackageManager { get { return _packageManager; } set { _packageManager = value; } }
        /// <summary>
        /// список клиентов
        /// </summary>
        public List<Tuple<EndPoint, Client>> ClientList
        {
            get { return _ClientList; }
            // The setter is private, so outside code can change the list's contents but cannot
            // replace the list itself.
            private set { _ClientList = value; }
        }

        /// <summary>
        /// Gets or sets the listener socket.
        /// </summary>
        /// <value>
        /// The listener socket.
        /// </value>
        protected Socket ListenerSocket { get; set; }

        #region Properties

        /// <summary>
        /// Port number listening
        /// </summary>
        public int Port { get; set; }
        /// <summary>
        /// Network stack protocol used
        /// </summary>
        public ProtocolType Protocol { get; set; }
        /// <summary>
        /// IP address listening
        /// </summary>
        public IPAddress IPAddressListenerSocket { get; set; }
        /// <summary>
        /// Setting of network sockets
        /// </summary>
        public SocketType TypeSocket { get; set; }
        #endregion

        #region Events
        /// <summary>
        /// Вызывается когда появился новый клиент
        /// </summary>
        public event EventHandler<GenericEventArgs<Client>> OnClientConnected;
        /// <summary>
        /// Вызывается когда пришел блок данных для конфигурации
        /// </summary>
        public event EventHandler<GenericEventArgs<Client, ConfigPacket>> OnConfigurationDataBlockRecive;
        /// <summary>
        /// Вызывается когда пришел блок данных для конфигурации Keys
        /// </summary>
        public event EventHandler<GenericEventArgs<Client, ConfigPacket>> OnConfigurationKeysDataBlockRecive;
        /// <summary>
        /// Вызывается когда пришел блок данных для WriteConfig
        /// </summary>
        public event EventHandler<GenericEventArgs<Client, ConfigPacket>> OnConfigurationWriteDataBlockRecive;
        /// <summary>
        /// Вызывается когда пришел блок данных для WriteConfig Keys
        /// </summary>
        public event EventHandler<GenericEventArgs<Client, ConfigPacket>> OnConfigurationWriteKeysDataBlockRecive;
        /// <summary>
        /// Вызывается когда возникла ошибка
        /// </summary>
        public event EventHandler<GenericEventArgs<Client, string>> OnErrorRecived;
        /// <summary>
        /// Вызывается когда пришел ответ на пароль
        /// </summary>
        public event EventHandler<GenericEventArgs<Client, bool>> OnPasswordAnswerRecive;
        /// <summary>
        /// Возникает когда клиент отсоединяется
        /// </summary>
        public event EventHandler<GenericEventArgs<Client>> OnClientDisconnected;
        /// <summary>
        /// Вызывается когда клиент не отвечает на информации
        /// </summary>
        public event EventHandler OnRemoteClientNotRespond;
        #endregion
        /// <summary>
		/// пустой констуруктор
		/// </summary>
        public BaseServer()
        {
        }
        /// <summary>
		/// констузтктор с параметрами
		/// </summary>
        /// <param name="port">порт</param>
        /// <param name="protocol">протокол</param>
        /// <param name="typeSocket">тип сокета</param>
        /// <param name="ipAddress">IP адрес</param>
        public BaseServer(int port, ProtocolType protocol, SocketType typeSocket, IPAddress ipAddress)
			: this()
		{
			// These values must be assigned before SetupSocket runs, because it reads TypeSocket,
			// Protocol, the address and the port to create and bind the socket.
			Port = port;
			Protocol = protocol;
			TypeSocket = typeSocket;
            IPAddressListenerSocket = ipAddress;
			// SetupSocket is virtual, so a subclass override runs here, before the subclass
			// constructor body. TCPServer starts listening at this point, and UDPServer prints a
			// ConnectionName that has not been assigned yet.
			SetupSocket();
		}
        
        /// <summary>
        /// добавляет длину в пакет, по умолчанию пакет не меняется
        /// </summary>
        /// <param name="bytes">байты</param>
        /// <returns>байты пакета</returns>
        protected virtual byte[] AddLengthToPacket(byte[] bytes)
        {
            // The base version returns the same array unchanged; TCPServer overrides it to prepend
            // a two-byte big-endian length.
            return bytes;
        }

        /// <summary>
        /// Настраивает сокет.
        /// </summary>
        public virtual void SetupSocket()
        {
            try
            {
                // The address family is always IPv4; only the socket type and protocol come from
                // the properties.
                ListenerSocket = new Socket(AddressFamily.InterNetwork, TypeSocket, Protocol);
                // For UDP only, an IOControl call is made with four zero input bytes and a
                // four-byte output buffer, and then the TTL is raised to 255.
                if (Protocol == ProtocolType.Udp)
                {
                    var inValue = new byte[] { 0, 0, 0, 0 };
                    var outValue = new byte[] { 0, 0, 0, 0 };
                    ListenerSocket.IOControl(unchecked((int)(0x80000000L | 0x18000000L | 12)), inValue, outValue);
                    ListenerSocket.Ttl = 0xFF;
                }
                // Binds to the configured address and port; a TCP subclass then calls Listen on
                // this bound socket.
                ListenerSocket.Bind(new IPEndPoint(IPAddressListenerSocket, Port));
            }
            catch (Exception ex)
            {
                // Any failure, from socket creation through Bind, is printed and replaced by a
                // MySocketException. Its message is formatted with the address and port, and the
                // original exception is not attached.
                Debug.Print(ex.Message);
                throw new MySocketException(string.Format(Languages.Language.CantOpenSocket, IPAddressListenerSocket, Port));
            }
        }
        /// <summary>
        /// завершение отправки данных клиенту
        /// </summary>
        /// <param name="ar">результат асинхронной операции</param>
        protected void OnSend(IAsyncResult ar)
        {
            try
            {
                // AsyncState carries the socket the send was started on: the client socket for
                // TCPServer, or the shared listener socket for UDPServer.
                var socket = (Socket)ar.AsyncState;
                socket.EndSendTo(ar);
            }
            catch (Exception ex)
            {
                // Errors that complete a send are only printed, so a failed send never reaches the
                // caller of OnSendAsynchron.
                Debug.Print(ex.Message);
            }
        }

        /// <summary>
        /// разбор пакетов
        /// </summary>
        /// <param name="clientSocket">сокет клиента</param>
        /// <param name="bytes">байты</param>
        /// <param name="remouteEndPoint">для UDP</param>
        /// <param name="webServer">признак web сервера</param>
        protected void ExecutePacket(Socket clientSocket, byte[] bytes, EndPoint remouteEndPoint, bool webServer)
        {
            // Parsing happens before the client lookup, so if it throws, no Client is created for
            // an unknown sender.
            var package = PackageManager.ProccessingData(bytes);
            // The cast assumes an IP end point. TCPServer passes the socket's RemoteEndPoint and
            // UDPServer passes the datagram's source.
            var ip = ((IPEndPoint)remouteEndPoint).Address.ToString();
            Client client;
            // On the first packet from an end point, a Client is created with the socket handle
            // cast to int, and the server subscribes to its OnDisconnected. Later packets from the
            // same end point reuse that Client.
            if (!ClientList.Any(x => x.Item1.Equals(remouteEndPoint)))
            {
                client = new Client(ip, (int)clientSocket.Handle, remouteEndPoint, this, clientSocket, webServer);
                client.OnDisconnected += connectedClient_OnDisconnected;
                ClientList.Add(Tuple.Create(remouteEndPoint, client));
            }
            else
            {
                client = ClientList.Find(x => x.Item1.Equals(remouteEndPoint)).Item2;
            }
            // Every packet of any type refreshes both timestamps before dispatch, not only status
            // responses.
            client.EventTime = DateTime.Now;
            client.LastGetStateTime = DateTime.Now;
            switch (package.TypePackage)
            {
                case PackageType.Connect:
                    // Connect details are copied onto the client only when OnClientConnected has a
                    // subscriber; with none, the client keeps its earlier values.
                    if (OnClientConnected != null)
                    {
                        client.TypeDevice = package.TypeDevice;
                        client.ParAppCompatibiliy = package.ParAppCompatibiliy;
                        client.CpIdbytes = package.CpIdBytes;
                        client.NeedSendPassword = package.IsNeedPassword;
                        client.ReadSiseConfig = package.ReadSiseConfig;
                        FireMyEvent(OnClientConnected, new GenericEventArgs<Client>(client));
                    }
                    break;
                case PackageType.PasswordAnswerTrue:
                    {
                        Debug.Print("Password accepted");
                        client.LastGetStateTime = DateTime.Now;
                        // Both of the client's timers start only after the password is accepted; a
                        // rejected password just raises the event with false.
                        client.startTimer();
                        client.startCheckConnectionTimer();
                        FireMyEvent(OnPasswordAnswerRecive, new GenericEventArgs<Client, bool>(client, true));
                        break;
                    }
                case PackageType.PasswordAnswerFalse:
                    {
                        Debug.Print("Password rejected");
                        FireMyEvent(OnPasswordAnswerRecive, new GenericEventArgs<Client, bool>(client, false));
                        break;
                    }
                case PackageType.ConfigDataBlock:
                    // The block's bytes are collected on the client at the packet's current
                    // address before subscribers are told, so handlers see the collected data.
                    client.CollectReciveBytes(package.Packet.ConfigDataBytes, package.Packet.CurrentAddrConfig);
                    FireMyEvent(OnConfigurationDataBlockRecive, new GenericEventArgs<Client, ConfigPacket>(client, package.Packet));
                    break;
                case PackageType.ConfigKeysDataBlock:
                    client.CollectReciveBytes(package.Packet.ConfigDataBytes, package.Packet.CurrentAddrConfig);
                    FireMyEvent(OnConfigurationKeysDataBlockRecive, new GenericEventArgs<Client, ConfigPacket>(client, package.Packet));
                    break;
                case PackageType.WriteConfigDataBlockResponce:
                    FireMyEvent(OnConfigurationWriteDataBlockRecive, new GenericEventArgs<Client, ConfigPacket>(client, package.Packet));                
                    break;
                case PackageType.WriteConfigKeysDataBlockResponce:
                    FireMyEvent(OnConfigurationWriteKeysDataBlockRecive, new GenericEventArgs<Client, ConfigPacket>(client, package.Packet));                      
                    break;
                case PackageType.GetStatusResponce: 
                        // A status response only refreshes LastGetStateTime, which has already
                        // been set for every packet above.
                        Debug.Print("Recive GetStatusResponce");
                        client.LastGetStateTime = DateTime.Now;   
                        break;
                case PackageType.Disconnect:
                    FireMyEvent(OnClientDisconnected, new GenericEventArgs<Client>(client));
                    break;
                case PackageType.ErrorData:
                    // The error text is chosen from byte 3 of the bytes passed in, so the packet
                    // must be at least four bytes long.
                    var strErr = PackageManager.GetErrorMessage(bytes[3]);                    
                    FireMyEvent(OnErrorRecived, new GenericEventArgs<Client, string>(client, strErr));
                    break;
                case PackageType.None:
                    var s = Languages.Language.ReceivedUnknownData;
                    FireMyEvent(OnErrorRecived, new GenericEventArgs<Client, string>(client, s));
                    break;
                default:
                    // Any package type not handled above throws ArgumentOutOfRangeException to the
                    // receive path that called ExecutePacket.
                    throw new ArgumentOutOfRangeException();
            }
        }


        /// <summary>
        /// A disconnect from any client raises OnRemoteClientNotRespond with the server as sender
        /// and empty EventArgs; the client stays in ClientList.
        /// </summary>
        private void connectedClient_OnDisconnected(object sender, EventArgs e)
        {
            var handler = OnRemoteClientNotRespond;
            if (handler != null) handler(this, new EventArgs());
        }


        /// <summary>
        /// Помощник события
        /// </summary>
        /// <param name="myEvent">событие</param>
        /// <param name="args">args – параметры события</param>
        private void FireMyEvent<T, V>(EventHandler<GenericEventArgs<T, V>> myEvent, GenericEventArgs<T, V> args)
        {
            // With no subscribers, the event is null and firing it does nothing.
            if (myEvent != null)
                myEvent(this, args);
        }
        /// <summary>
        /// This overload does the same for events whose arguments carry a single value.
        /// </summary>
        private void FireMyEvent<T>(EventHandler<GenericEventArgs<T>> myEvent, GenericEventArgs<T> args)
        {
            if (myEvent != null)
                myEvent(this, args);
        }


        /// <summary>
        /// Запускает сервер
        /// </summary>
        public virtual void StartSocket()
        {
            // The base start only sets the flag. Subclasses call this first and then begin
            // accepting or receiving on ListenerSocket.
            m_IsRun = true;
        }
        /// <summary>
        /// Restart сервера
        /// </summary>
        public void ReinitilizeSocket()
        {    
            // The order matters. StopSocket closes and clears ListenerSocket, SetupSocket builds
            // and binds a new one, and StartSocket begins async work on it. The TCP and UDP
            // callbacks call this after a SocketException.
            StopSocket();
            SetupSocket();
            StartSocket();   
        }
        /// <summary>
        /// Останавливает сервер
        /// </summary>
        public virtual void StopSocket()
        {            
            try
            {
                // The flag is cleared first so callbacks that complete during the close return
                // early. ListenerSocket stays null until SetupSocket runs again.
                m_IsRun = false;
                ListenerSocket.Close();
                ListenerSocket = null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
		/// Вызов последующихм отправки байтов
		/// </summary>
        /// <param name="bytes">байты для отправки</param>
        /// <param name="client">клиент</param>
        protected virtual void OnBeginSend(byte[] bytes, Client client)
        {
            // The base version only prints. The subclass overrides do the actual send, and
            // UDPServer calls this after starting its own send.
            Debug.Print("Send {0} to client.IP = {1},client,ID={2}", bytes, client.IP, client.Id);
        }
		/// <summary>
		/// Вызывает отправку данных на клиент
		/// </summary>
		/// <param name="buffer">байты для отправки</param>
        /// <param name="client">клиент</param>
        public virtual void OnSendAsynchron(byte[] buffer, Client client)
        {
            try
            {
                // While the server is stopped, nothing is logged, stored on the client, or sent.
                if (!m_IsRun) return;
                var s = "";
                // Builds the hex text for the debug print, two uppercase digits per byte; for
                // example, bytes 0x0A and 0xFF give "0AFF".
                foreach (var b in buffer)
                {
                    if (s.Length > 0) s = s ?? "";
                    s += b.ToString("X2");
                }
                Debug.Print("trying send {0} bytes {1}", buffer.Count(), s);
                // The bytes are kept on the client, and its send timer is started only when it is
                // not already running, before the transport send begins.
                client.CurrentBytes = buffer;
                if (!client.SendDataTimer.Enabled)
                    client.StartSendDataTimer();
                OnBeginSend(buffer, client);
            }
            catch (Exception ex)
            {
                // On failure, the client's send timer is stopped and the exception is rethrown
                // with its original stack.
                client.StopSendDataTimer();
                throw;
            }
        }

        /// <summary>
        /// Старая сигнатура для таймеров и триггеров
        /// </summary>
        /// <param name="bytes">байты</param>
        public virtual void OnSendAsynchron(byte[]bytes)
        {
        }
    }
}
