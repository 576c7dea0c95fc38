/*
 * Lets the user edit the FTP server name and port of the working configuration and marks each as
 * changed when it differs from the same field in the configuration returned by
 * GetOriginalLunConfigurationProxy. Each setter writes the working value and then raises the
 * matching "IsChanged..." notification.
 */
using NorbeRex.Lun11Mod3.Model;

namespace NorbeRex.Lun11Mod3.ViewModel
{
    public class FtpSettingsViewModel : Lun11M3ViewModelBase
    {
        private Lun11M3ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun11M3ConfigurationProxy; }
        }
        private Lun11M3ConfigurationProxy ConfigProxyOrig
        {
            get { return (_model.GetOriginalLunConfigurationProxy() as Lun11M3ConfigurationProxy); }
        }
        #region Constructors

        public FtpSettingsViewModel(BaseLun11M3ConfigurationProxy model)
            : base(model)
        {
            // Calls CloneFTP on the model before any property is read.
            _model.CloneFTP();
        }

        #endregion


        public string ServerName
        {
            get
            {
                return ConfigProxy.Configuration.Ftp.ServerName;
            }
            set
            {
                ConfigProxy.Configuration.Ftp.ServerName = value;
                // Raises only the changed flag; bindings to ServerName itself are not notified
                // here.
                OnPropertyChanged("IsChangedServerName");
            }
        }

        public ushort Port
        {
            get
            {
                return ConfigProxy.Configuration.Ftp.Port;
            }
            set
            {
                ConfigProxy.Configuration.Ftp.Port = string.IsNullOrEmpty(value.ToString()) ? (ushort)21 : value;
                OnPropertyChanged("IsChangedPort");
            }
        }

        public string OriginalServerName
        {
            get
            {
                return ConfigProxyOrig.Configuration.Ftp.ServerName;
            }
        }

        public ushort OriginalPort
        {
            get
            {
                return ConfigProxyOrig.Configuration.Ftp.Port;
            }
        }

        public bool IsChangedServerName
        {
            get
            {
                // An ordinal, case-sensitive string comparison; ServerName must be non-null at
                // this point.
                return !(ServerName.Equals(OriginalServerName));
            }
        }

        public bool IsChangedPort
        {
            get
            {
                return !(Port.Equals(OriginalPort));
            }
        }
    }
}
