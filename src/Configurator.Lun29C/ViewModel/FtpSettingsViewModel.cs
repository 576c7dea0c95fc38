/*
 * Exposes the FTP server name and port of the edited configuration for binding, and compares each
 * one with the proxy's original configuration to report whether it has changed.
 */
using NorbeRex.Lun29C.Model;

namespace NorbeRex.Lun29C.ViewModel
{
    public class FtpSettingsViewModel : Lun29CViewModelBase
    {
        public FtpSettingsViewModel(BaseLun29CConfigurationProxy model) : base(model) 
        {
            _model.CloneFTP();
        }
        #region  properties

        public string ServerName
        {
            get { return (_model as Lun29CConfigurationProxy).Configuration.Ftp.ServerName; }
            // Setting the name raises a change notice for IsChangedServerName, not for ServerName,
            // so a bound change marker updates after each edit.
            set
            {
                (_model as Lun29CConfigurationProxy).Configuration.Ftp.ServerName = value;
                OnPropertyChanged("IsChangedServerName");
            }
        }

        public ushort Port
        {
            get { return (_model as Lun29CConfigurationProxy).Configuration.Ftp.Port; }
            set
            {
                (_model as Lun29CConfigurationProxy).Configuration.Ftp.Port = string.IsNullOrEmpty(value.ToString()) ? (ushort)21 : value;
                OnPropertyChanged("IsChangedPort");
            }
        }


        public string OriginalServerName
        {
            get
            {
                return (_model.GetOriginalLunConfigurationProxy() as Lun29CConfigurationProxy).Configuration.Ftp.ServerName;
            }
        }

        public ushort OriginalPort
        {
            get
            {
                return (_model.GetOriginalLunConfigurationProxy() as Lun29CConfigurationProxy).Configuration.Ftp.Port;
            }
        }

        /// <summary>
        /// A null current name counts as unchanged. Otherwise string equality decides, so a
        /// non-null name compared with a null original reports true.
        /// </summary>
        public bool IsChangedServerName { get { if (ServerName == null) return false; return !ServerName.Equals(OriginalServerName); } }
        /// <summary>
        /// Both ports are ushort values, so this is a plain numeric comparison: 2121 against an
        /// original 21 gives true.
        /// </summary>
        public bool IsChangedPort { get { return !Port.Equals(OriginalPort); } }

        #endregion
    }
}
