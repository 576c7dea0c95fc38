/*
 * Exposes the fire-detection settings of a Granat2 configuration for binding. Each getter reads
 * straight from the working configuration's FireConfig and each setter writes straight into it.
 * Every setting has three properties: the current value, the value in the original configuration,
 * and an IsChanged flag comparing the two. Setters raise a change notification for the IsChanged
 * property only, not for the value property itself. The constructor calls CloneFire on the model
 * before any of these properties are used.
 */
using System;
using NorbeRex.Granat2.Model;

namespace NorbeRex.Granat2.ViewModel
{
    public class FireViewModel : Granat2ViewModelBase
    {
        /// <summary>
        /// Cast with "as", so a model of another type gives null here and every property below
        /// would then throw on access.
        /// </summary>
        Granat2ConfigurationProxy ConfigProxy { get { return _model as Granat2ConfigurationProxy; } }
        /// <summary>
        /// Fetched again on each access rather than cached, so it reflects whatever the model
        /// returns at that moment.
        /// </summary>
        Granat2ConfigurationProxy OriginalConfigProxy { get { return _model.GetOriginalLunConfigurationProxy() as Granat2ConfigurationProxy; } }
        public FireViewModel(BaseGranat2ConfigurationProxy model) : base(model)
        {
            _model.CloneFire();
        }

        #region DetectFire2
        public bool DetectFire2
        {
            // Any nonzero byte reads as true, so a stored 2 also shows as enabled.
            get { return ConfigProxy.Configuration.FireConfig.DetectFire2 > 0; }
            set
            {
                // Stores exactly 1 or 0, so setting true over a stored 2 replaces it with 1.
                ConfigProxy.Configuration.FireConfig.DetectFire2 = 
                    (byte)(value ? 1 : 0);
                OnPropertyChanged("IsChangedDetectFire2");
            }
        }
        public bool OriginalDetectFire2
        {
            get
            {
                return OriginalConfigProxy.Configuration.FireConfig.DetectFire2 > 0;
            }
        }
        public bool IsChangedDetectFire2
        {
            get
            {
                // Compares the boolean views, not the raw bytes, so a stored 2 against an original
                // 1 counts as unchanged.
                return !(DetectFire2.Equals(OriginalDetectFire2));
            }
        }
        #endregion
        #region WaitTimeout
        /// <summary>
        /// Raw byte passed through unchanged; the binding can only carry 0 to 255.
        /// </summary>
        public byte WaitTimeout
        {
            get { return ConfigProxy.Configuration.FireConfig.WaitTimeout; }
            set
            {
                ConfigProxy.Configuration.FireConfig.WaitTimeout = value;
                OnPropertyChanged("IsChangedWaitTimeout");
            }
        }
        public byte OriginalWaitTimeout
        {
            get { return OriginalConfigProxy.Configuration.FireConfig.WaitTimeout; }
        }
        public bool IsChangedWaitTimeout
        {
            get
            {
                return !WaitTimeout.Equals(OriginalWaitTimeout);
            }
        }
        #endregion
        #region ResetTimeout
        public byte ResetTimeout
        {
            get { return ConfigProxy.Configuration.FireConfig.ResetTimeout; }
            set
            {
                ConfigProxy.Configuration.FireConfig.ResetTimeout = value;
                OnPropertyChanged("IsChangedResetTimeout");
            }
        }
        public byte OriginalResetTimeout
        {
            get { return OriginalConfigProxy.Configuration.FireConfig.ResetTimeout; }
        }
        public bool IsChangedResetTimeout
        {
            get
            {
                return !ResetTimeout.Equals(OriginalResetTimeout);
            }
        }
        #endregion
        #region WaitForSecondAlarmTimeout
        public byte WaitForSecondAlarmTimeout
        {
            get { return ConfigProxy.Configuration.FireConfig.WaitForSecondAlarmTimeout; }
            set
            {
                ConfigProxy.Configuration.FireConfig.WaitForSecondAlarmTimeout = value;
                OnPropertyChanged("IsChangedWaitForSecondAlarmTimeout");
            }
        }
        public byte OriginalWaitForSecondAlarmTimeout
        {
            get { return OriginalConfigProxy.Configuration.FireConfig.WaitForSecondAlarmTimeout; }
        }
        public bool IsChangedWaitForSecondAlarmTimeout
        {
            get
            {
                return !WaitForSecondAlarmTimeout.Equals(OriginalWaitForSecondAlarmTimeout);
            }
        }
        #endregion

        #region DoubleAlarm
        public bool DoubleAlarm
        {
            get { return ConfigProxy.Configuration.FireConfig.DoubleAlarm > 0; }
            set
            {
                // Only bit 0 is touched; higher bits are kept, so a stored 0x04 becomes 0x05 when
                // set.
                if (value) ConfigProxy.Configuration.FireConfig.DoubleAlarm |= 1;
                else
                {
                    ConfigProxy.Configuration.FireConfig.DoubleAlarm &= 0xFE;
                }
                OnPropertyChanged("IsChangedDoubleAlarm");
            }
        }
        public bool OriginalDoubleAlarm
        {
            get
            {
                // Any nonzero byte counts as on, including values with only higher bits set.
                return OriginalConfigProxy.Configuration.FireConfig.DoubleAlarm > 0;
            }
        }
        public bool IsChangedDoubleAlarm
        {
            get
            {
                // Compared through the boolean views, so changes confined to the higher bits are
                // not reported.
                return !(DoubleAlarm.Equals(OriginalDoubleAlarm));
            }
        }
        #endregion
    }
}
