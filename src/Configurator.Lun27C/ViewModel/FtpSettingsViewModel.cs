/*
 * Edits the FTP server name and port of the working configuration and reports, field by field,
 * whether the edit differs from the configuration returned by GetOriginalLunConfigurationProxy.
 * Each setter writes the working copy and raises the change notice for the matching IsChanged
 * property, so a view can highlight edited fields.
 */
using System;
using Configurator.CommonViewModel;
using Languages;
using NorbeRex.Lun27C.Model;

namespace NorbeRex.Lun27C.ViewModel
{
    public class FtpSettingsViewModel: Lun27CViewModelBase
    {
        /// <summary>
        /// The model must be a Lun27CConfigurationProxy, because the property getters cast it with
        /// as and would dereference null otherwise. CloneFTP is called after the base constructor
        /// has stored the model.
        /// </summary>
        public FtpSettingsViewModel(BaseLun27CConfigurationProxy model)
            : base(model)
        {
            _model.CloneFTP();
        }
        public string ServerName
        {
            get
            {
                return (_model as Lun27CConfigurationProxy).Configuration.Ftp.ServerName;
            }
            set
            {
                (_model as Lun27CConfigurationProxy).Configuration.Ftp.ServerName = value;
                OnPropertyChanged("IsChangedServerName");
            } 
        }
        public ushort Port
        {
            get
            {
                return (_model as Lun27CConfigurationProxy).Configuration.Ftp.Port;
            }
            set
            {
                (_model as Lun27CConfigurationProxy).Configuration.Ftp.Port = string.IsNullOrEmpty(value.ToString()) ? (ushort)21 : value;
                OnPropertyChanged("IsChangedPort");
            }    
        }
        public string OriginalServerName
        {
            get
            {
                return (_model.GetOriginalLunConfigurationProxy() as Lun27CConfigurationProxy).Configuration.Ftp.ServerName;
            }
        }
        public ushort OriginalPort
        {
            get
            {
               return (_model.GetOriginalLunConfigurationProxy() as Lun27CConfigurationProxy).Configuration.Ftp.Port;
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
