/*
Настройки FTP

ViewModel для вкладки FTP Configs
*/

using NorbeRex.Lun25Mod2.Model;

namespace NorbeRex.Lun25Mod2.ViewModel
{
    /// <summary>
    /// Edits the FTP server name and port of the current configuration. Each setter notifies only
    /// the matching IsChanged property, which compares the current value with the one in the
    /// original proxy.
    /// </summary>
    public class FtpSettingsViewModel : Lun25m2ViewModelBase
    {
        // Конструктор представления FTP  настроек
        public FtpSettingsViewModel(BaseLun25m2ConfigurationProxy model)
            : base(model)
        {
            // The call uses `_model`, which the base constructor set just before.
            _model.CloneFTP();
        }
        // FTP сервер
        public string ServerName
        {
            get
            {
                // The `as` cast yields null for any other proxy type, and this member access then
                // throws NullReferenceException.
                return (_model as Lun25m2ConfigurationProxy).Configuration.Ftp.ServerName;
            }
            set
            {
                (_model as Lun25m2ConfigurationProxy).Configuration.Ftp.ServerName = value;
                OnPropertyChanged("IsChangedServerName");
            }
        }
        // FTP порт
        public ushort Port
        {
            get
            {
                return (_model as Lun25m2ConfigurationProxy).Configuration.Ftp.Port;
            }
            set
            {
                (_model as Lun25m2ConfigurationProxy).Configuration.Ftp.Port = string.IsNullOrEmpty(value.ToString()) ? (ushort)21 : value;
                OnPropertyChanged("IsChangedPort");
            }
        }
        // Оригинальное сохраненное имя сервера
        public string OriginalServerName
        {
            get
            {
                // Reads from the proxy returned by `GetOriginalLunConfigurationProxy`, not from
                // the edited configuration.
                return (_model.GetOriginalLunConfigurationProxy() as Lun25m2ConfigurationProxy).Configuration.Ftp.ServerName;
            }
        }
        // Оригинальное сохраненный порт
        public ushort OriginalPort
        {
            get
            {
                return (_model.GetOriginalLunConfigurationProxy() as Lun25m2ConfigurationProxy).Configuration.Ftp.Port;
            }
        }
        // Проверка изменени сервера
        public bool IsChangedServerName
        {
            get
            {
                // A null current name always reports no change, even when the original name is
                // set.
                if (ServerName == null) return false;
                // `string.Equals` compares ordinally and is case-sensitive, so "Alpha" against
                // "alpha" counts as changed.
                return !ServerName.Equals(OriginalServerName);
            }
        }
        // Проверка изменения порта
        public bool IsChangedPort
        {
            get
            {
                return !Port.Equals(OriginalPort);
            }
        }
    }
}
