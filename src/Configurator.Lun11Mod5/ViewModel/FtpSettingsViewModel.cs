/*
 * Exposes the FTP server name and port of the working configuration for editing, next to the same
 * values from the original configuration, so a view can flag edited fields. The constructor calls
 * CloneFTP on the model before any property is read. Each setter writes to the working proxy and
 * raises a notice for its IsChanged flag, whose getter compares the working and original values.
 */
using NorbeRex.Lun11Mod5.Model;

namespace NorbeRex.Lun11Mod5.ViewModel
{
    public class FtpSettingsViewModel : Lun11m5ViewModelBase
    {
        private Lun11m5ConfigurationProxy ConfigProxy
        {
            // The model must be a Lun11m5ConfigurationProxy, because the as-cast otherwise yields
            // null and every FTP accessor throws.
            get { return _model as Lun11m5ConfigurationProxy; }
        }
        private Lun11m5ConfigurationProxy ConfigProxyOrig
        {
            get { return (_model.GetOriginalLunConfigurationProxy() as Lun11m5ConfigurationProxy); }
        }
        #region Constructors

        public FtpSettingsViewModel(BaseLun11m5ConfigurationProxy model)
            : base(model)
        {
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
                // Raising the flag's notice makes a bound view re-read the comparison after each
                // edit.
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
                // String.Equals here is ordinal and case-sensitive, so "Ftp" against "ftp" counts
                // as changed.
                return !(ServerName.Equals(OriginalServerName));
            }
        }

        public bool IsChangedPort
        {
            get
            {
                // Compares the numeric values, so an original of 21 and an edited 2121 report
                // true.
                return !(Port.Equals(OriginalPort));
            }
        }
    }
}
