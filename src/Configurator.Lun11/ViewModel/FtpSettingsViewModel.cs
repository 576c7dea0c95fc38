/*
 * Edits the FTP server name and port of a Lun11 configuration and compares each with the original
 * configuration. The constructor calls CloneFTP on the model, and setters notify only the matching
 * IsChanged property.
 */
using System;
using NorbeRex.Lun11.Model;

namespace NorbeRex.Lun11.ViewModel
{
    public class FtpSettingsViewModel : Lun11ViewModelBase
    {
        public FtpSettingsViewModel(BaseLun11ConfigurationProxy model) : base(model)
        {
            _model.CloneFTP();
        }


        #region System.String ServerName
        public string ServerName
        {
            get { return ((Lun11ConfigurationProxy)_model).Configuration.Ftp.ServerName; }
            set
            {
                ((Lun11ConfigurationProxy)_model).Configuration.Ftp.ServerName = value;
                OnPropertyChanged("IsChangedServerName");
            }
        }
        #endregion

        #region System.Int32 Port
        public ushort Port
        {
            get { return ((Lun11ConfigurationProxy)_model).Configuration.Ftp.Port; }
            set 
            {
                ((Lun11ConfigurationProxy) _model).Configuration.Ftp.Port = string.IsNullOrEmpty(value.ToString()) ? (ushort)21 : value; 
                OnPropertyChanged("IsChangedPort");
            }
        }
        #endregion

        public string OriginalServerName
        {
            get { return ((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.Ftp.ServerName; }
            set { }
        }
        public ushort OriginalPort
        {
            get { return ((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.Ftp.Port; }
            set { }
        }
        /// <summary>
        /// Uses an ordinal, case-sensitive string comparison, so "A" against "a" counts as changed.
        /// ServerName must not be null here, or Equals throws NullReferenceException.
        /// </summary>
        public bool IsChangedServerName
        {
            get { return !ServerName.Equals(OriginalServerName); }
        }
        /// <summary>
        /// Compares ushort values: for example, a port of 2121 against an original of 21 reports a
        /// change.
        /// </summary>
        public bool IsChangedPort
        {
            get { return !Port.Equals(OriginalPort); }
        }

    }
}
