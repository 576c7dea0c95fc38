/*
 * Runs the server over UDP datagrams, with one listener socket that both receives from every
 * device and sends replies to each client's end point. StartSocket begins a receive into the
 * shared m_buffer. Each completion in OnReceive copies out the datagram, drops its first four
 * bytes, passes the rest with the sender's end point to ExecutePacket, and starts the next
 * receive. The constructor also starts a ten-second timer.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Timers;
using NorbeRex.CommonLib.Infrastucture.Server.Base;
using NorbeRex.CommonLib.Services;
using NorbeRex.SharedResources.Exceptions;

namespace NorbeRex.CommonLib.Infrastucture.Server
{
    public class UDPServer : BaseServer
    {
        public string ConnectionName { get; set; }
        /// <summary>
        /// Признак сервер или сервер веб конфигурирования
        /// </summary>
        private bool webSrvr;
        private RasComunication m_RasComunication;
        private Timer m_Timer;
        #region CTOR

        /// <summary>
		/// пустой констуруктор
		/// </summary>
        public UDPServer()
        {
		}

		/// <summary>
		/// конструктор инициализирующий сервер по заданым параметрам
		/// </summary>
        /// <param name="port">порт</param>
        /// <param name="ipAddress">IP адрес</param>
        /// <param name="webServer">признак web сервера</param>
		public UDPServer(int port, IPAddress ipAddress, bool webServer)
			: base(port, ProtocolType.Udp, SocketType.Dgram, ipAddress)
		{
            webSrvr = webServer;
            // All datagrams land in this single 16384-byte buffer, so OnReceive copies each one
            // out before it starts the next receive.
            m_buffer = new byte[16384];

            m_RasComunication = new RasComunication();

            // The interval is in milliseconds, so this is ten seconds. The timer starts in the
            // constructor, independently of StartSocket.
            m_Timer = new Timer { Interval = 10000 };
            m_Timer.Elapsed += m_Timer_Elapsed;
            m_Timer.Start();
		}

		#endregion
		/// <summary>
		/// Настраивает сокет.
		/// </summary>
		public override void SetupSocket()
		{
		    Debug.Print("Initialize Server UDP");
		    // When reached from the base constructor, ConnectionName has not been set yet.
		    Debug.Print("Initialize Server UDP  ConnectionName - " + ConnectionName);
            base.SetupSocket();
		}
        /// <summary>
        /// отправляет пакет клиенту
        /// </summary>
        /// <param name="bytes">байты</param>
        /// <param name="client">конфигурируемый клиент</param>
        protected override void OnBeginSend(byte[] bytes, Model.Client client)
        {
            try
            {
                Debug.Print("Before send packet to client {0}", client.IP);
                // UDP sends through the listener socket itself to the client's stored end point,
                // and OnSend completes the send with that socket as state.
                ListenerSocket.BeginSendTo(bytes, 0, bytes.Length, SocketFlags.None, client.EndPoint, OnSend, ListenerSocket);
                base.OnBeginSend(bytes, client);
                Debug.Print("After send packet to client {0}", client.EndPoint);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        void m_Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
        }
        /// <summary>
        /// Метод вызываемый после получения информации на UDP сервер 
        /// </summary>
        /// <param name="ar">результат асинхронной операции</param>
        private void OnReceive(IAsyncResult ar)
        {
            try
            {
                if (!m_IsRun) return;
                Debug.Print("Receive UDP");
                var socket = (Socket)ar.AsyncState;

                // This value only supplies an end point of the right type; EndReceiveFrom
                // overwrites it with the datagram's source.
                EndPoint sender = ListenerSocket.LocalEndPoint;

                var received = socket.EndReceiveFrom(ar, ref sender);

                // Copying out the received bytes frees m_buffer for reuse by the next receive.
                var buffer = new byte[received];
                Array.Copy(m_buffer, buffer, received);
                Debug.Print("Bytes : {0}", string.Join(", ", buffer));

                try
                {
                    // The first four bytes are skipped. A datagram shorter than four bytes gives a
                    // negative size, which throws into the inner handler, so receiving still
                    // continues.
                    var data = new byte[buffer.Count()-4];
                    Array.Copy(buffer, 4, data, 0, data.Count());

                    ExecutePacket(socket, data, sender, webSrvr);
                }
                catch (Exception ex)
                {
                    // Parse and dispatch errors, including the ArgumentOutOfRangeException from
                    // ExecutePacket, are only printed, and the next receive still starts.
                    Debug.Print("Receive(UDP) packet exception : " + ex.Message);
                }

                EndPoint epSender = ListenerSocket.LocalEndPoint;

                // The next receive starts only after this datagram is handled, so datagrams are
                // processed one at a time.
                socket.BeginReceiveFrom(m_buffer, 0, m_buffer.Length, SocketFlags.None, ref epSender, OnReceive, socket);
            }
            catch (AggregateException ex)
            {
                // The outer handlers catch errors raised outside packet processing. In those cases
                // no new receive is started here.
                Debug.Print("Receive(UDP)(AggregateException) : " + ex.Message + " : " + string.Join("; ", ex.InnerExceptions));
            }
            catch (ObjectDisposedException ex)
            {
                Debug.Print("Receive(UDP) ObjectDisposedException : " + ex.Message);
            }
            catch (SocketException ex)
            {
                // Only a SocketException rebuilds the socket; ReinitilizeSocket ends in
                // StartSocket, which starts a fresh receive loop.
                Debug.Print("Receive(UDP) SocketException : " + ex.Message);
                ReinitilizeSocket();
            }
            catch (Exception ex)
            {
                Debug.Print("Receive(UDP) exception : " + ex.Message);
            }
        }

        /// <summary>
		/// Запускает сервер
		/// </summary>
		public override void StartSocket()
		{
			base.StartSocket();
            // This value only supplies an end point of the right type; each completed receive
            // replaces it with the real sender.
            EndPoint sender = ListenerSocket.LocalEndPoint;
            ListenerSocket.BeginReceiveFrom(m_buffer, 0, m_buffer.Length, SocketFlags.None, ref sender, OnReceive, ListenerSocket);

            Debug.Print("Start UDP Socket ConnectionName " + ConnectionName);
        }

   }
}
