/*
 * Exposes one server channel of the device configuration for editing. The channel is the entry at
 * _index in arc.Sockets of the working proxy, and its IP or host string and its port are each
 * paired with an IsChanged flag that compares against the same entry in the original proxy.
 * Setters write straight into the working configuration and raise the matching IsChanged
 * notification, so the view can mark edited fields.
 */
namespace NorbeRex.Granat2.ViewModel
{
    using System;

    using Model;

    /// <summary>
    /// Канал ПЦН (сокет): адрес и порт сервера.
    /// </summary>
    public class PcnSocketViewModel : DecoratorViewModelBase
    {
        /// <summary>
        /// Zero-based position in arc.Sockets; Number shows it one-based, so index 0 is channel 1.
        /// </summary>
        private readonly Int32 _index;

        private Granat2ConfigurationProxy ConfigProxy
        {
            get { return _model as Granat2ConfigurationProxy; }
        }

        private Granat2ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Granat2ConfigurationProxy; }
        }

        public PcnSocketViewModel(Granat2ConfigurationProxy model, Int32 index)
            : base(model)
        {
            _index = index;
        }

        /// <summary>
        /// Номер канала (с 1).
        /// </summary>
        public Int32 Number
        {
            get { return _index + 1; }
        }

        /// <summary>
        /// IP-адрес или доменное имя (до 31 символа).
        /// </summary>
        public String IP
        {
            get { return ConfigProxy.Configuration.arc.Sockets[_index].IP ?? String.Empty; }
            set
            {
                // Null is stored as empty, and longer text is cut to its first 31 characters, so a
                // 40-character name keeps only 31.
                value = value ?? String.Empty;
                ConfigProxy.Configuration.arc.Sockets[_index].IP = value.Length > 31 ? value.Substring(0, 31) : value;
                OnPropertyChanged("IsChangedIP");
            }
        }

        public Boolean IsChangedIP
        {
            // False when there is no original proxy; a null original IP counts as empty, matching
            // the getter.
            get { return ConfigProxyOrig != null && !IP.Equals(ConfigProxyOrig.Configuration.arc.Sockets[_index].IP ?? String.Empty); }
        }

        public UInt16 Port
        {
            get { return ConfigProxy.Configuration.arc.Sockets[_index].Port; }
            set
            {
                ConfigProxy.Configuration.arc.Sockets[_index].Port = value;
                OnPropertyChanged("IsChangedPort");
            }
        }

        public Boolean IsChangedPort
        {
            get { return ConfigProxyOrig != null && Port != ConfigProxyOrig.Configuration.arc.Sockets[_index].Port; }
        }
    }
}
