using System;
using NorbeRex.Lun23.Model;
using NorbeRex.SharedResources.Extensions;

namespace NorbeRex.Lun23.ViewModel
{
    public class FtpSettingsViewModel : Lun23ViewModelBase
    {
        #region Конструкторы
        /// <summary>
        /// Инициализирует новый экземпляр класса FtpSettingsViewModel
        /// </summary>
        /// <param name="model">Модель вью.</param>
        public FtpSettingsViewModel(BaseLun23ConfigurationProxy model) : base(model)
        {
            _model.CloneFTP();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Сетевой имя сервера.
        /// </summary>
        /// <value>Сетевой имя сервера.</value>
        public string ServerName
        {
            get
            {
                return (_model as Lun23ConfigurationProxy).Configuration.Ftp.ServerName;
            }

            set
            {
                (_model as Lun23ConfigurationProxy).Configuration.Ftp.ServerName = value;
                OnPropertyChanged("IsChangedServerName");
            }
        }

        /// <summary>
        /// Порт сервера.
        /// </summary>
        /// <value>Порт сервера.</value>
        public ushort Port
        {
            get
            {
                return (_model as Lun23ConfigurationProxy).Configuration.Ftp.Port;
            }
            set
            {
                (_model as Lun23ConfigurationProxy).Configuration.Ftp.Port =
                    string.IsNullOrEmpty(value.ToString()) ? (ushort)21 : value;

                OnPropertyChanged("IsChangedPort");
            }
        }


        /// <summary>
        /// Только для чтения. Исходное значение.
        /// </summary>
        /// <value>Исходное значение.</value>
        public string OriginalServerName
        {
            get
            {
                return (_model.GetOriginalLunConfigurationProxy() as Lun23ConfigurationProxy).Configuration.Ftp.ServerName;
            }
            set { }
        }

        /// <summary>
        /// Только для чтения. Исходное значение.
        /// </summary>
        /// <value>Исходное значение.</value>
        public ushort OriginalPort
        {
            get
            {
                return (_model.GetOriginalLunConfigurationProxy() as Lun23ConfigurationProxy).Configuration.Ftp.Port;
            }
            set { }
        }

        /// <summary>
        /// Только для чтения. Признак, что переменная была установлена в соответствующее значение пользователем.
        /// </summary>
        /// <value>Признак, что были внесены изменения.</value>
        public bool IsChangedServerName
        {
            get { return !ServerName.Equals(OriginalServerName); }
        }

        /// <summary>
        /// Только для чтения. Признак, что переменная была установлена в соответствующее значение пользователем.
        /// </summary>
        /// <value>Признак, что были внесены изменения.</value>
        public bool IsChangedPort
        {
            get { return !Port.Equals(OriginalPort); }
        }
        #endregion
    }
}
