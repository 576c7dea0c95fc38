/*
 * Binds the FTP server address and port held in the working configuration's Common section. Each
 * value is compared with the same field in the original configuration to produce IsChanged flags.
 * The constructor calls CloneFTP on the model first. Setters write through the cast proxy and
 * notify only the matching IsChanged property.
 */
using System;
using NorbeRex.Granat2.Model;


namespace NorbeRex.Granat2.ViewModel
{
    public class FtpSettingsViewModel : Granat2ViewModelBase
    {
        public FtpSettingsViewModel(BaseGranat2ConfigurationProxy model) :
            base(model)
        {
            _model.CloneFTP();
        }
        #region ServerName
        public string ServerName
        {
            // Uses an "as" cast, so a model that is not a Granat2ConfigurationProxy leads to a
            // null reference here.
            get { return (_model as Granat2ConfigurationProxy).Configuration.Common.FtpIp; }
            set
            {
                (_model as Granat2ConfigurationProxy).Configuration.Common.FtpIp = value;
                OnPropertyChanged("IsChangedServerName");
            }
        }
        public ushort Port
        {
            get { return (_model as Granat2ConfigurationProxy).Configuration.Common.FtpPort; }
            set
            {
                (_model as Granat2ConfigurationProxy).Configuration.Common.FtpPort = string.IsNullOrEmpty(value.ToString()) ? (ushort) 21 : value;
                OnPropertyChanged("IsChangedPort");
            }
        }

        public string OriginalServerName
        {
            get { return (_model.GetOriginalLunConfigurationProxy() as Granat2ConfigurationProxy).Configuration.Common.FtpIp; }
        }
        public ushort OriginalPort
        {
            get { return (_model.GetOriginalLunConfigurationProxy() as Granat2ConfigurationProxy).Configuration.Common.FtpPort; }
        }

        public bool IsChangedServerName
        {
            get
            {
                // A null current name is reported as unchanged, even when the original name is not
                // null.
                if (ServerName == null) return false;
                // String.Equals on strings is ordinal and case-sensitive, so "Host" and "host"
                // count as different.
                return !ServerName.Equals(OriginalServerName);
            }
        }
        public bool IsChangedPort
        {
            get
            {
                // Plain numeric comparison of the two ushort ports.
                return !(Port.Equals(OriginalPort));
            }
        }

        #endregion
    }
}
