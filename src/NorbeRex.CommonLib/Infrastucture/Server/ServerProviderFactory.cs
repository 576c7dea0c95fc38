using NorbeRex.CommonLib.Model;
using NorbeRex.CommonLib.Infrastucture.Server.Base;
using System;
using System.Net;

namespace NorbeRex.CommonLib.Infrastucture.Server
{
    public class ServerProviderFactory
    {
        /// <summary> Generate an instance of the BaseServer type (TCP or UDP)</summary>
        /// <param name="type">Server type SockType  {TCP,UDP}</param>
        /// <param name="port">IP port listening</param>
        /// <param name="ipAddress">IP address</param>
        /// <param name="webServer">Server type {Web- true of false}</param>
        /// <returns> BaseServer class</returns>
        public static BaseServer GetServerProvider(SockType Type, int port, IPAddress ipAddress, bool webServer)
        {
            switch (Type)
            {
                case SockType.UDP:
                    return new UDPServer(port, ipAddress, webServer);
                case SockType.TCP:
                    return new TCPServer(port, ipAddress, webServer);
                default:
                    throw new ArgumentOutOfRangeException("Type");
            }
        }
    }
}
