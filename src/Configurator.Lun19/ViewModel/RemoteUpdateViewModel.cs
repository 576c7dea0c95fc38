/*
 * Edits the remote-update server name and port of a Lun19 configuration for data binding. It
 * writes to the working proxy and compares against the original proxy to report which fields
 * changed. The constructor calls CloneRemoteUpdate on the model before any property is read. Each
 * setter notifies only the matching IsChanged flag and not the property itself.
 */
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.ViewModel;

namespace NorbeRex.Lun19.ViewModel
{
    using Model = global::Configurator.Lun19.Model;
    public class RemoteUpdateViewModel : Lun11ViewModelBase
    {
        public RemoteUpdateViewModel(BaseLun11ConfigurationProxy model)
            : base(model)
        {
            _model.CloneRemoteUpdate();
        }

        #region ServerName property

        public string ServerName
        {
            get
            {
                // The direct cast throws InvalidCastException if the model is not a Lun19 proxy,
                // and a null server name reads as empty so IsChangedServerName can call Equals.
                string serverName = ((Model.Lun19ConfigurationProxy)_model).Configuration.RemoteUpdate.Server;
                return serverName ?? string.Empty;
            }

            set
            {
                ((Model.Lun19ConfigurationProxy)_model).Configuration.RemoteUpdate.Server = value;

                OnPropertyChanged("IsChangedServerName");
            }
        }

        #endregion

        #region Port property

        public ushort Port
        {
            get
            {
                return ((Model.Lun19ConfigurationProxy)_model).Configuration.RemoteUpdate.port;
            }

            set
            {
                ((Model.Lun19ConfigurationProxy)_model).Configuration.RemoteUpdate.port = string.IsNullOrEmpty(value.ToString()) ? (ushort)21 : value;

                OnPropertyChanged("IsChangedPort");
            }
        }

        #endregion

        public string OriginalServerName
        {
            get
            {
                string serverName = ((Model.Lun19ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.RemoteUpdate.Server;
                // Null maps to empty here too, so a null original and an empty current value
                // compare as unchanged.
                return serverName ?? string.Empty;
            }
        }

        public ushort OriginalPort
        {
            get
            {
                return ((Model.Lun19ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.RemoteUpdate.port;
            }
        }

        public bool IsChangedServerName
        {
            get
            {
                return !ServerName.Equals(OriginalServerName);
            }
        }
        public bool IsChangedPort
        {
            get
            {
                // Compares the two ushort values numerically.
                return !Port.Equals(OriginalPort);
            }
        }
    }
}
