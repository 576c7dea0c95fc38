/*
 * Edits the FTP server name and port in the working LunTK configuration and compares each with the
 * value in the original proxy, so edited fields can be flagged; construction first calls CloneFTP
 * on the model.
 */
using System;
using Configurator.CommonViewModel;
using Languages;
using NorbeRex.LunTK.Model;

namespace NorbeRex.LunTK.ViewModel
{
    public class FtpSettingsViewModel: LunTKViewModelBase
    {
        public FtpSettingsViewModel(BaseLunTKConfigurationProxy model)
            : base(model)
        {
            _model.CloneFTP();
        }
        public string ServerName
        {
            get
            {
                // The as-cast yields null when the model is another proxy type, so these accessors
                // need a LunTKConfigurationProxy.
                return (_model as LunTKConfigurationProxy).Configuration.Ftp.ServerName;
            }
            set
            {
                (_model as LunTKConfigurationProxy).Configuration.Ftp.ServerName = value;
                // Only the change flag is announced; ServerName itself is not re-raised here.
                OnPropertyChanged("IsChangedServerName");
            } 
        }
        public ushort Port
        {
            get
            {
                return (_model as LunTKConfigurationProxy).Configuration.Ftp.Port;
            }
            set
            {
                (_model as LunTKConfigurationProxy).Configuration.Ftp.Port = string.IsNullOrEmpty(value.ToString()) ? (ushort)21 : value;
                OnPropertyChanged("IsChangedPort");
            }    
        }
        public string OriginalServerName
        {
            get
            {
                return (_model.GetOriginalLunConfigurationProxy() as LunTKConfigurationProxy).Configuration.Ftp.ServerName;
            }
        }
        public ushort OriginalPort
        {
            get
            {
               return (_model.GetOriginalLunConfigurationProxy() as LunTKConfigurationProxy).Configuration.Ftp.Port;
            }
        }

        public bool IsChangedServerName
        {
            get
            {
                // A null working name counts as unchanged, which also keeps Equals from being
                // called on null.
                if (ServerName == null) return false;
                return !ServerName.Equals(OriginalServerName);
            }
        }
        public bool IsChangedPort
        {
            get
            {
                return !Port.Equals(OriginalPort);
            }
        }
    }
}
