using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.Resources;
using System;
using System.Diagnostics;

namespace NorbeRex.Lun11.ViewModel
{
    public class SimBaseViewModel : Lun11ViewModelBase
    {
        protected byte m_SimNumber;

        private const string SimNumberMustPositive = "simNumber must be positive";

        #region Public Methods

        /// <summary>
        ///     Инициализация объекта представления в шаблоне MVVM
        /// </summary>
        /// <param name="model">Объект модели в шаблоне MVVM</param>
        public SimBaseViewModel(BaseLun11ConfigurationProxy model)
            : this(model, 0)
        {
        }

        /// <summary>
        ///     Инициализация объекта представления в шаблоне MVVM
        /// </summary>
        /// <param name="model">Объект модели в шаблоне MVVM</param>
        /// <param name="simNumber">Номер сима</param>
        public SimBaseViewModel(BaseLun11ConfigurationProxy model, byte simNumber)
            : base(model)
        {
            Debug.Assert (simNumber >= 0, SimNumberMustPositive) ;
            m_SimNumber = simNumber;
        }

        #endregion

        #region Static Methods

        /// <summary>
        ///     Получение номера без конечных разделителей ;
        /// </summary>
        /// <param name="number"> Строка телефонного номера</param>
        /// <returns>НОмер телефона, пригодный для отправки</returns>
        protected static string GetPhoneNumber(string number)
        {
            return string.IsNullOrEmpty(number) ? string.Empty : number.TrimEnd(new[] { ';' });
        }

        /// <summary>
        ///     Получение номера с конечными разделителями ;
        /// </summary>
        /// <param name="number">Номер для отправки</param>
        /// <returns>Строку для записи в поле</returns>
        protected static string SetPhoneNumber(string number)
        {
            return number + ";";
        }

        protected virtual void ChangeImagePath()
        {
        }

        /// <summary>
        ///     Обновление панели
        /// </summary>
        public override void Update()
        {
            ChangeImagePath();

            RaiseRefreshed();
        }

        /// <summary>
        ///     Установка значения доступности сима в ЛУНе
        /// </summary>
        /// <param name="enabled">Введенное значение</param>
        protected void SetNewValueEnabledSim(bool enabled)
        {
            if (!enabled && (new GprsViewModel(_model as Lun11ConfigurationProxy, m_SimNumber).Enabled == true ||
                             new VoiceViewModel(_model as Lun11ConfigurationProxy, m_SimNumber).Enabled == true ||
                             new CSDViewModel(_model as Lun11ConfigurationProxy, m_SimNumber).Enabled == true))
                return;
            new SimViewModel(_model as Lun11ConfigurationProxy, m_SimNumber).Enabled = enabled;
        }
        
        protected void SetNewValueEnabledVoiceorCSDChannel(bool enabled, bool IsCSD)
        {
            if (enabled && IsCSD && (new CSDViewModel(_model as Lun11ConfigurationProxy, m_SimNumber).Enabled == true))
                new CSDViewModel(_model as Lun11ConfigurationProxy, m_SimNumber).Enabled = !enabled;
            if (enabled && !IsCSD && (new VoiceViewModel(_model as Lun11ConfigurationProxy, m_SimNumber).Enabled == true))
                new VoiceViewModel(_model as Lun11ConfigurationProxy, m_SimNumber).Enabled = !enabled;
        }

        #endregion
    }
}
