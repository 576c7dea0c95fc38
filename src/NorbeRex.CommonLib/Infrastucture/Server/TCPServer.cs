using System;
using System.Net;
using System.Net.Sockets;
using NorbeRex.CommonLib.Infrastucture.Server.Base;
using System.Linq;
using System.Diagnostics;
namespace NorbeRex.CommonLib.Infrastucture.Server
{
    /// <summary>
    /// Тип TCP сервера
    /// </summary>
    public class TCPServer : BaseServer
    {
        private static readonly object Locker = new object();
        /// <summary>
        /// Признак сервер або сервер веб конфигурирования
        /// </summary>
        private bool webSrvr;

        #region CTOR
        /// <summary>
        /// пустой констуруктор
        /// </summary>
        public TCPServer()
        {
        }

        /// <summary>
        /// конструктор инициализирующий сервер по заданым параметрам
        /// </summary>
        /// <param name="port">порт</param>
        /// <param name="ipAddress">IP адрес</param>
        /// <param name="webServer">признак web сервера</param>
        public TCPServer(int port, IPAddress ipAddress, bool webServer)
            : base(port, ProtocolType.Tcp, SocketType.Stream, ipAddress)
        {
            webSrvr = webServer;
            m_buffer = new byte[16384];
        }
        #endregion
        /// <summary>
        /// Настраивает сокет и начинает прослушивание
        /// </summary>
        public override void SetupSocket()
        {
            base.SetupSocket();
            ListenerSocket.Listen(100);
        }
        /// <summary>
        /// добавить длинну пакета в его структуру
        /// </summary>
        /// <param name="bytes">байты которые надо отправить</param>
        /// <returns>пакет с длинной в начале</returns>
        protected override byte[] AddLengthToPacket(byte[] bytes)
        {
            try
            {
                var buffer = new byte[bytes.Length + 2];
                var shortsize = (ushort) bytes.Length;
                var sizebytes = BitConverter.GetBytes(shortsize);
                var LenInBigEndian = sizebytes.Reverse().ToArray();
                Array.Copy(LenInBigEndian, 0, buffer, 0, 2);
                Array.Copy(bytes, 0, buffer, 2, bytes.Length);
                return buffer;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// Вызов начала процедуры отправки пакета
        /// </summary>
        /// <param name="bytes">байты для отправки</param>
        /// <param name="client">клиент</param>
        protected override void OnBeginSend(byte[] bytes, Model.Client client)
        {
            try
            {
                if(client.EndPoint != null && client.ClientSocket != null)
                client.ClientSocket.BeginSendTo(bytes, 0, bytes.Length, SocketFlags.None, client.EndPoint, OnSend, client.ClientSocket);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Получить пакет TCP
        /// </summary>
        /// <param name="socket">сокет</param>
        /// <param name="length">длинна пакета</param>
        /// <returns>полученные данные</returns>
        private byte[] ReceivePacket(Socket socket, int length)
        {
            try
            {
                var received = 0;
                while (received < length)
                {
                    var n = socket.Receive(m_buffer, received, length - received, SocketFlags.None);
                    if (n == 0) break;
                    received += n;
                }
                Debug.Print("try to read {0} bytes receive{1} bytes", length, received);
                var res = new byte[length];
                Array.Copy(m_buffer, 0, res, 0, received);
                return res;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Метод вызываемый после подключения клиента
        /// </summary>
        /// <param name="ar">результат асинхронной операции</param>
        private void AcceptCallback(IAsyncResult ar)
        {
            try
            {
                var socket = (Socket)ar.AsyncState;
                var clientSocket = socket.EndAccept(ar);

                var header = new byte[2];
                clientSocket.BeginReceive(header, 0, 2, SocketFlags.None, ReceiveCallback, new object[] { clientSocket, header });
                ListenerSocket.BeginAccept(AcceptCallback, ListenerSocket);
            }
            catch (SocketException ex)
            {
                Debug.Print("Accept exception : " + ex.Message);
                ReinitilizeSocket();
            }
            catch (Exception ex)
            {
                Debug.Print("Accept exception : " + ex.Message);
            }
        }
        /// <summary>
        /// Метод вызываемый после получения информации на TCP сервер 
        /// </summary>
        /// <param name="ar">результат асинхронной операции</param>
        private void ReceiveCallback(IAsyncResult ar)
        {
            var packageLength = new byte[2];
            try
            {
                if (!m_IsRun) return;
                Debug.Print("Receive TCP");
                var state = (object[])ar.AsyncState;
                var socket = (Socket)state[0];
                var header = (byte[])state[1];
                var received = socket.EndReceive(ar);

                Array.Copy(header, 0, packageLength, 0, 2);
                //Делаем все байты в обратном порядке 
                int length = BitConverter.ToUInt16(packageLength.Reverse().ToArray(), 0);

                length = GetActualPacketLength(length);

                if (received != 2 || length > m_buffer.Length) return;
                lock (Locker)
                {
                    var data = ReceivePacket(socket, length);
                    var data2 = new byte[data.Count() - 2];
                    Array.Copy(data, 2, data2, 0, data2.Count());
                    ExecutePacket(socket, data2, socket.RemoteEndPoint, webSrvr);
                }
                socket.BeginReceive(header, 0, 2, SocketFlags.None, ReceiveCallback, state);
            }
            catch (SocketException ex)
            {
                Debug.Print("Exception : " + ex.Message);
                ReinitilizeSocket();
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Получить корректную длину пакета для TCP
        /// </summary>
        /// <param name="length">длина из заголовка пакета</param>
        /// <returns>длина, которую надо прочитать</returns>
        private int GetActualPacketLength(int length)
        {
            if (length <= 16)
            {
                return 22;
            }
            var addrDataLength = webSrvr ? 15 : 4;
            var p = length - (addrDataLength + 4);
            var l = 16 - p%16 - 2;

            length = length + l;

            return length;
        }
        /// <summary>
        /// Запускает сервер
        /// </summary>
        public override void StartSocket()
        {
            base.StartSocket();
            ListenerSocket.BeginAccept(AcceptCallback, ListenerSocket);
        }
    }
}
