/*
 * Edits the fire-detection settings of the current configuration and reports, for each setting,
 * whether it differs from the original configuration. Each editable property reads and writes
 * through the current proxy. Its setter raises a notification only for the matching IsChanged
 * property, not for the property itself. Each IsChanged getter compares the current value with its
 * Original counterpart, which is read from the proxy returned by
 * `GetOriginalLunConfigurationProxy`. The constructor calls `CloneFire` once the base class has
 * stored the model.
 */
using NorbeRex.Lun25Mod2.Model;
using NorbeRex.SharedResources;

namespace NorbeRex.Lun25Mod2.ViewModel
{
    public class FireViewModel : Lun25m2ViewModelBase
    {
        #region Privates

        /// <summary>
        /// The `as` cast returns null when `_model` is another proxy type. Every property below
        /// would then throw NullReferenceException.
        /// </summary>
        private Lun25m2ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun25m2ConfigurationProxy; }
        }

        private Lun25m2ConfigurationProxy OriginalConfigProxy
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun25m2ConfigurationProxy; }
        }

        #endregion Privates

        #region Properties

        public bool DetectFire2
        {
            get
            {
                // Reading has a side effect: a stored 255 is rewritten to 0 in the live
                // configuration before it is tested. Only 1 reads as true. For example, 255
                // becomes 0 and reads false, while 2 stays 2 and also reads false.
                if (ConfigProxy.Configuration.DetectFire2 == 255)
                    ConfigProxy.Configuration.DetectFire2 = 0;
                return (ConfigProxy.Configuration.DetectFire2 == 1);
            }
            set
            {
                // Stores exactly 1 or 0, so once this setter has run, the 255 case and any other
                // value can no longer appear.
                ConfigProxy.Configuration.DetectFire2 = (byte)(value == true ? 1 : 0);
                OnPropertyChanged("IsChangedDetectFire2");
            }
        }

        public bool IsChangedDetectFire2
        {
            // The current side may have just rewritten 255 to 0, while the original side tests `==
            // 1` without rewriting. Both still read 255 as false, so that case does not count as a
            // change.
            get { return !DetectFire2.Equals(OriginalDetectFire2); }
        }

        public byte WaitTimeout
        {
            get { return ConfigProxy.Configuration.FireConfig.WaitTimeout; }
            set
            {
                ConfigProxy.Configuration.FireConfig.WaitTimeout = value;
                OnPropertyChanged("IsChangedWaitTimeout");
            }
        }

        public byte ResetTimeout
        {
            get { return ConfigProxy.Configuration.FireConfig.ResetTimeout; }
            set
            {
                ConfigProxy.Configuration.FireConfig.ResetTimeout = value;
                OnPropertyChanged("IsChangedResetTimeout");
            }
        }

        public byte WaitForSecondAlarmTimeout
        {
            get { return ConfigProxy.Configuration.FireConfig.WaitForSecondAlarmTimeout; }
            set
            {
                ConfigProxy.Configuration.FireConfig.WaitForSecondAlarmTimeout = value;
                OnPropertyChanged("IsChangedWaitForSecondAlarmTimeout");
            }
        }

        public virtual bool DoubleAlarm
        {
            // Only bit 0 of FireSettings is read here.
            get { return ConfigProxy.Configuration.FireConfig.FireSettings.HasFlag(0x01); }
            set
            {
                // The OR sets bit 0 and the AND with 0xFE clears it, keeping the other low bits.
                // For example, 0x06 becomes 0x07 when set, and 0x07 becomes 0x06 when cleared.
                if (value)
                    ConfigProxy.Configuration.FireConfig.FireSettings |= 0x01;
                else
                    ConfigProxy.Configuration.FireConfig.FireSettings &= 0xFE;

                OnPropertyChanged("IsChangedDoubleAlarm");
            }
        }

        #region Original

        public bool OriginalDetectFire2
        {
            // Unlike the current getter, this one never rewrites the original value.
            get { return (OriginalConfigProxy.Configuration.DetectFire2 == 1); }
        }

        public byte OriginalWaitTimeout
        {
            get { return OriginalConfigProxy.Configuration.FireConfig.WaitTimeout; }
        }

        public byte OriginalResetTimeout
        {
            get { return OriginalConfigProxy.Configuration.FireConfig.ResetTimeout; }
        }

        public byte OriginalWaitForSecondAlarmTimeout
        {
            get { return OriginalConfigProxy.Configuration.FireConfig.WaitForSecondAlarmTimeout; }
        }

        /// <summary>
        /// Byte comparison, so any difference counts, including the direction; 10 against 12 is a
        /// change.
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
            // Reads the same bit 0 as DoubleAlarm, but from the original configuration.
            get { return OriginalConfigProxy.Configuration.FireConfig.FireSettings.HasFlag(0x01); }
        }

        public bool IsChangedDoubleAlarm
        {
            get { return !DoubleAlarm.Equals(OriginalDoubleAlarm); }
        }

        #endregion Original

        #endregion Properties

        public FireViewModel(BaseLun25m2ConfigurationProxy model)
            : base(model)
        {
            // This runs after `base(model)` has set `_model`, so the model is already available
            // here.
            _model.CloneFire();
        }
    }
}
