/*
 * Edits the fire settings of a Lun11 configuration and reports, for each setting, whether it
 * differs from the configuration returned by GetOriginalLunConfigurationProxy. The constructor
 * calls CloneFire on the model first. Each setter writes straight into the current configuration
 * and raises change notification for the matching IsChanged property, not for itself, so change
 * indicators re-read. The Original properties ignore assignments.
 */
using NorbeRex.Lun11.Model;
using NorbeRex.SharedResources;

namespace NorbeRex.Lun11.ViewModel
{
    public class FireViewModel : Lun11ViewModelBase
    {
        public FireViewModel(BaseLun11ConfigurationProxy model) : base(model)
        {
            _model.CloneFire();
        }

        #region Properties
        public byte WaitTimeout
        {
            // Each access casts _model to Lun11ConfigurationProxy, so a model of another proxy
            // type throws InvalidCastException.
            get { return ((Lun11ConfigurationProxy)_model).Configuration.FireConfig.WaitTimeout; }
            set
            {
                ((Lun11ConfigurationProxy)_model).Configuration.FireConfig.WaitTimeout = value;
                OnPropertyChanged("IsChangedWaitTimeout");
            }
        }
        public byte ResetTimeout
        {
            get { return ((Lun11ConfigurationProxy)_model).Configuration.FireConfig.ResetTimeout; }
            set
            {
                ((Lun11ConfigurationProxy)_model).Configuration.FireConfig.ResetTimeout = value;
                OnPropertyChanged("IsChangedResetTimeout");
            }
        }
        public byte WaitForSecondAlarmTimeout
        {
            get { return ((Lun11ConfigurationProxy)_model).Configuration.FireConfig.WaitForSecondAlarmTimeout; }
            set
            {
                ((Lun11ConfigurationProxy)_model).Configuration.FireConfig.WaitForSecondAlarmTimeout = value;
                OnPropertyChanged("IsChangedWaitForSecondAlarmTimeout");
            }
        }
        /// <summary>
        /// Maps to bit 0 (0x01) of FireSettings. Clearing masks with 0xFE so the other bits are
        /// kept: 0x07 becomes 0x06, and setting on 0x06 gives 0x07.
        /// </summary>
        public virtual bool DoubleAlarm
        {

            get { return CommonExtensions.HasFlag(((Lun11ConfigurationProxy)_model).Configuration.FireConfig.FireSettings, (byte)0x01); }
            set
            {
                if (value)
                    ((Lun11ConfigurationProxy)_model).Configuration.FireConfig.FireSettings |= 0x01;
                else
                {
                    ((Lun11ConfigurationProxy)_model).Configuration.FireConfig.FireSettings &= 0xFE;
                }
                OnPropertyChanged("IsChangedDoubleAlarm");
            }
        }
        /// <summary>
        /// Read from the original configuration rather than the edited one; assigned values are
        /// dropped.
        /// </summary>
        public byte OriginalWaitTimeout
        {
            get { return ((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.FireConfig.WaitTimeout; }
            set { }
        }
        public byte OriginalResetTimeout
        {
            get { return ((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.FireConfig.ResetTimeout; }
            set { }
        }

        public byte OriginalWaitForSecondAlarmTimeout
        {
            get { return ((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.FireConfig.WaitForSecondAlarmTimeout; }
            set { }
        }
        /// <summary>
        /// Byte comparison of current against original: a ResetTimeout of 10 with an original of 10
        /// gives false, and 12 gives true.
        /// </summary>
        public bool IsChangedResetTimeout
        {
            get { return !ResetTimeout.Equals(OriginalResetTimeout); }
        }
        public bool IsChangedWaitTimeout
        {
            get { return !WaitTimeout.Equals(OriginalWaitTimeout); }
        }
        public bool IsChangedWaitForSecondAlarmTimeout
        {
            get { return !WaitForSecondAlarmTimeout.Equals(OriginalWaitForSecondAlarmTimeout); }
        }

        public bool OriginalDoubleAlarm
        {
            get { return CommonExtensions.HasFlag(((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.FireConfig.FireSettings, (byte)0x01); }
            set { }
        }
        /// <summary>
        /// Reads through the virtual DoubleAlarm, so an override also changes what counts as
        /// changed here.
        /// </summary>
        public bool IsChangedDoubleAlarm
        {
            get { return !DoubleAlarm.Equals(OriginalDoubleAlarm); }
        }
        #endregion
    }
}
