/*
 * Holds the address, port and socket type for a server socket, exposing the address as text so a
 * view can edit it.
 */
using System.Net;
using System.Net.Sockets;

namespace Configurator.ViewModel
{
    public class ServerSocketSettings
    {
        private IPAddress _IpAddress;
        private int _port;
        private SocketType _socketType;

        public ServerSocketSettings(IPAddress ipAddress, int port, SocketType socketType)
        {
            _IpAddress = ipAddress;
            _port = port;
            _socketType = socketType;
        }

        /// <summary>
        /// Text that does not parse as an IP address, such as "abc", is dropped and the previous
        /// address stays.
        /// </summary>
        public string IpAddress { get { return _IpAddress.ToString(); } set { IPAddress parsed; if (IPAddress.TryParse(value, out parsed)) _IpAddress = parsed; } }
        public  int Port { get { return _port; } set { _port = value; } }
        public  SocketType SocketType { get { return _socketType; } set { _socketType = value; } }
    }
}
