/*
 * Maps one server entry of the ListServers configuration section to typed properties; every getter
 * and setter reads or writes the ConfigurationElement indexer by attribute name.
 */
using System.Collections.ObjectModel;
using System.Configuration;
using NorbeRex.CommonLib.Model;

namespace Configurator.Model
{
    /// <summary>
    /// Server (incoming panel connections) of the App.config section "ListServers".
    /// </summary>
    public class ServerElement : ConfigurationElement
    {
        /// <summary>
        /// These are the attribute names used in App.config, and each property uses its key both in
        /// its attribute and in the indexer, so the two must stay equal.
        /// </summary>
        private const string NameKey = "name";
        private const string IpKey = "ipAddress";
        private const string PortKey = "port";
        private const string TypeKey = "type";
        private const string EnableKey = "enable";

        [ConfigurationProperty(NameKey, IsRequired = true, IsKey = true)]
        public string Name
        {
            get => (string)this[NameKey];
            set => this[NameKey] = value;
        }

        [ConfigurationProperty(IpKey, DefaultValue = "0.0.0.0")]
        public string IPAddress
        {
            get => (string)this[IpKey];
            set => this[IpKey] = value;
        }

        [ConfigurationProperty(PortKey, DefaultValue = 5049)]
        public int Port
        {
            get => (int)this[PortKey];
            set => this[PortKey] = value;
        }

        [ConfigurationProperty(TypeKey, DefaultValue = SockType.TCP)]
        public SockType Type
        {
            get => (SockType)this[TypeKey];
            set => this[TypeKey] = value;
        }

        [ConfigurationProperty(EnableKey, DefaultValue = false)]
        public bool Enable
        {
            get => (bool)this[EnableKey];
            set => this[EnableKey] = value;
        }

        /// <summary>
        /// Socket type as text ("TCP"/"UDP").
        /// </summary>
        public string SocketType
        {
            // Text form for binding: only the exact string "UDP" selects UDP, and anything else,
            // including "udp" or null, sets TCP.
            get => Type == SockType.UDP ? "UDP" : "TCP";
            set => Type = value == "UDP" ? SockType.UDP : SockType.TCP;
        }

        /// <summary>
        /// Socket types a server can have.
        /// </summary>
        public ObservableCollection<string> ListTypes => new ObservableCollection<string> { "TCP", "UDP" };
    }
}
