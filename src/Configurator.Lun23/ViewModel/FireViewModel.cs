using System;
using NorbeRex.Lun23.Model;
using NorbeRex.SharedResources;

namespace NorbeRex.Lun23.ViewModel
{
    public class FireViewModel: Lun23ViewModelBase
    {
        #region props
        private Lun23ConfigurationProxy _configProxy
        {
            get { return _model as Lun23ConfigurationProxy; }
        } 
       
        /// <summary>
        /// Двойной пожар.
        /// </summary>
        /// <value>
        ///   <c>true</c> если [детекция пожара по 2 зоне] ; иначе, <c>false</c> .
        /// </value>
        public bool DetectFire2
        {
            get
            {
                if (_configProxy.Configuration.DetectFire2 == 255) _configProxy.Configuration.DetectFire2 = 0;
                return _configProxy.Configuration.DetectFire2 == 1;
            }
            set
            {
                _configProxy.Configuration.DetectFire2 = (byte) (value ? 1 : 0);
                OnPropertyChanged("IsChangedDetectFire2");
            }
        }

        /// <summary>
        /// Только для чтения. Признак, что переменная была установлена в соответствующее значение пользователем.
        /// </summary>
        /// <value>
        /// Признак, что были внесены изменения.
        /// </value>
        public bool IsChangedDetectFire2
        {
            get
            {
                return
                    !DetectFire2.Equals(OriginalDetectFire2);
            }
        }

        /// <summary>
        /// Таймаут перехода в состояние «ПОЖАР» после перехода зоны пожарного датчика в состояние «ТРЕВОГА».
        /// </summary>
        /// <value>
        /// Таймаут перехода в состояние «ПОЖАР» после перехода зоны пожарного датчика в состояние «ТРЕВОГА».
        /// </value>
        public byte WaitTimeout
        {
            get { return _configProxy.Configuration.FireConfig.WaitTimeout; }
            set 
            {
                _configProxy.Configuration.FireConfig.WaitTimeout = value;
                OnPropertyChanged("IsChangedWaitTimeout");
            }
        }

        /// <summary>
        /// Таймаут перехода в состояние «ПОСТ-ТРЕВОГА» после перехода пожарного шлейфа из состояния «ПОЖАР».
        /// </summary>
        /// <value>
        /// Таймаут перехода в состояние «ПОСТ-ТРЕВОГА» после перехода пожарного шлейфа из состояния «ПОЖАР».
        /// </value>
        public byte ResetTimeout
        {
            get { return _configProxy.Configuration.FireConfig.ResetTimeout; }
            set 
            {
                _configProxy.Configuration.FireConfig.ResetTimeout = value;
                OnPropertyChanged("IsChangedResetTimeout"); 
            }
        }

        /// <summary>
        /// Таймаут перехода в состояние «ПОЖАР» после состояния «ПОЖАР» первого шлейфа дымового датчика.
        /// </summary>
        /// <value>
        /// Таймаут перехода в состояние «ПОЖАР» после состояния «ПОЖАР» первого шлейфа дымового датчика.
        /// </value>
        public byte WaitForSecondAlarmTimeout
        {
            get { return _configProxy.Configuration.FireConfig.WaitForSecondAlarmTimeout; }
            set
            {
                _configProxy.Configuration.FireConfig.WaitForSecondAlarmTimeout = value;
                OnPropertyChanged("IsChangedWaitForSecondAlarmTimeout"); 
            }
        }

        /// <summary>
        /// Двойной пожар.
        /// </summary>
        /// <value>
        ///   <c>true</c> если [детекция пожара по второму дымовому ШС] ; иначе, <c>false</c> .
        /// </value>
        public virtual bool DoubleAlarm
        {
            get { return _configProxy.Configuration.FireConfig.FireSettings.HasFlag((byte) 1); }
            set
            {
                if (value) _configProxy.Configuration.FireConfig.FireSettings |= 1;
                else
                {
                    _configProxy.Configuration.FireConfig.FireSettings &= 254;
                }
                OnPropertyChanged("IsChangedDoubleAlarm");
            }
        }

        #region original props

        public bool OriginalDetectFire2 {
            get { return (_model.GetOriginalLunConfigurationProxy() as Lun23ConfigurationProxy).Configuration.DetectFire2 == 1; }
        }

        public byte OriginalWaitTimeout {
            get { return (_model.GetOriginalLunConfigurationProxy() as Lun23ConfigurationProxy).Configuration.FireConfig.WaitTimeout; }
            set { }
        }

        public byte OriginalResetTimeout {
            get { return (_model.GetOriginalLunConfigurationProxy() as Lun23ConfigurationProxy).Configuration.FireConfig.ResetTimeout; }
            set { }
        }

        public byte OriginalWaitForSecondAlarmTimeout {
            get { return (_model.GetOriginalLunConfigurationProxy() as Lun23ConfigurationProxy).Configuration.FireConfig.WaitForSecondAlarmTimeout; }
            set { }
        }

        /// <summary>
        /// Только для чтения. Признак, что переменная была установлена в соответствующее значение пользователем.
        /// </summary>
        /// <value>
        /// Признак, что были внесены изменения.
        /// </value>
        public bool IsChangedResetTimeout
        {
            get { return !ResetTimeout.Equals(OriginalResetTimeout); }
        }

        public bool IsChangedWaitTimeout
        {
            get { return !WaitTimeout.Equals(OriginalWaitTimeout); }
        }

        /// <summary>
        /// Только для чтения. Признак, что переменная была установлена в соответствующее значение пользователем.
        /// </summary>
        /// <value>
        /// Признак, что были внесены изменения.
        /// </value>
        public bool IsChangedWaitForSecondAlarmTimeout
        {
            get { return !WaitForSecondAlarmTimeout.Equals(OriginalWaitForSecondAlarmTimeout); }
        }

        /// <summary>
        /// Двойной пожар.
        /// </summary>
        /// <value>
        ///   <c>true</c> если [детекция пожара по второму дымовому ШС] ; иначе, <c>false</c> .
        /// </value>
        public bool OriginalDoubleAlarm
        {
            get { return (_model.GetOriginalLunConfigurationProxy() as Lun23ConfigurationProxy).Configuration.FireConfig.
                FireSettings.HasFlag((byte)1); }
            set { }
        }

        /// <summary>
        /// Только для чтения. Признак, что переменная была установлена в соответствующее значение пользователем.
        /// </summary>
        /// <value>
        /// Признак, что были внесены изменения.
        /// </value>
        public bool IsChangedDoubleAlarm
        {
            get { return !DoubleAlarm.Equals(OriginalDoubleAlarm); }
        }
        #endregion
        #endregion
        #region c'tor
        public FireViewModel(BaseLun23ConfigurationProxy model)
            : base(model)
        {
            _model.CloneFire();
        }
        #endregion
    }
}
