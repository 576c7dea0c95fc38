using System;

namespace Configurator.Infrastructure
{
    /// <summary>
    /// описывает интерфейс обертки над сокетом,
    /// используемым при установке прямой связи
    /// с устройством
    /// </summary>
    public interface IRemoteConfigurationSocket
    {
        void Send(byte[] buffer);
        void Send(string data);
        void Connect(string addrTo, int port);
        void BeginReceive(EventHandler<RemoteConfigurationArgs> endReceive);
        void BeginTransmit(EventHandler<RemoteConfigurationArgs> endReceive, byte[] buffer);
        byte[] Receive();
        void Close();
    }
}
