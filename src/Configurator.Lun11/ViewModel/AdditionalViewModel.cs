/*
 * Exposes the master password and the remote-configuration flag of the current configuration as
 * bindable values. Each one is paired with an Original* value read from the original configuration
 * proxy and an IsChanged* flag comparing the two. Setters write straight into the model and then
 * raise only the matching IsChanged* notification.
 */
using System;
using System.Text;
using NorbeRex.Lun11.Model;
using NorbeRex.SharedResources.Extensions;

namespace NorbeRex.Lun11.ViewModel
{
    public class AdditionalViewModel : Lun11ViewModelBase
    {
        public string MasterPassword
        {
            get
            {
                // A stored value of 0 shows as empty; otherwise the four bytes of the number are
                // read as ASCII and trailing zero bytes are trimmed, so bytes '1','2','3',0
                // display as "123".
                return (_model as Lun11ConfigurationProxy).Configuration.MasterPassword == 0 ? String.Empty : Encoding.ASCII.GetString(BitConverter.GetBytes((_model as Lun11ConfigurationProxy).Configuration.MasterPassword)).TrimEnd('\0');
            }
            // Null or empty text stores 0, which the getter turns back into an empty string; any
            // other text is packed into the number by ToASCIIByteUIntNew.
            set
            {
                (_model as Lun11ConfigurationProxy).Configuration.MasterPassword = string.IsNullOrEmpty(value) ? 0 : value.ToASCIIByteUIntNew();
                OnPropertyChanged("IsChangedMasterPassword");
            }
        }

        public bool EnableRemoteConfig
        {
            get
            {
                // Any nonzero byte reads as enabled, but the setter only ever writes 0 or 1.
                return (_model as Lun11ConfigurationProxy).Configuration.EnableRemoteConfig != 0;
            }
            set
            {
                if (!value)
                {
                    (_model as Lun11ConfigurationProxy).Configuration.EnableRemoteConfig = 0;
                }
                else
                {
                    (_model as Lun11ConfigurationProxy).Configuration.EnableRemoteConfig = 1;
                }
                OnPropertyChanged("IsChangedEnableRemoteConfig");
            }
        }

        
        public string OriginalMasterPassword
        {
            get
            {
                return (_model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy).Configuration.MasterPassword == 0 ? String.Empty : Encoding.ASCII.GetString(BitConverter.GetBytes((_model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy).Configuration.MasterPassword)).TrimEnd('\0');
            }
            set
            {
            }
        }
        public bool IsChangedMasterPassword
        {
            get
            {
                // Compares the two decoded strings; MasterPassword is never null here because a
                // stored 0 yields String.Empty and decoding always returns a string.
                return MasterPassword.Equals(OriginalMasterPassword) ? false : true;
            }
        }

        public bool OriginalEnableRemoteConfig
        {
            get
            {
                return (_model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy).Configuration.EnableRemoteConfig !=
                       0;
            }
            set
            {
            }
        }
        public bool IsChangedEnableRemoteConfig
        {
            get
            {
                return EnableRemoteConfig.Equals(OriginalEnableRemoteConfig) ? false : true;
            }
        }

        public AdditionalViewModel(BaseLun11ConfigurationProxy model)
            : base(model)
        {
             _model.CloneAdditional(); 
        }
    }
}
