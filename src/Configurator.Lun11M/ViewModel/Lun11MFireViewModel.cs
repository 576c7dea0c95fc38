/*
 * Adds a second fire-detection checkbox to the base fire view model, backed by the DetectFire2
 * byte of the Lun11M configuration in the shared model proxy. The current value is compared with
 * the same byte in the original configuration to flag edits, and turning double alarm off forces
 * the byte back to 0.
 */
using System;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.ViewModel;
using NorbeRex.Lun11M.Model;

namespace NorbeRex.Lun11M.ViewModel
{
    public class Lun11MFireViewModel : FireViewModel
    {
        public Lun11MFireViewModel(BaseLun11ConfigurationProxy model)
            : base(model)
        {
        }

        private Lun11MConfigurationProxy _ConfigurationProxy
        {
            get { return _model as Lun11MConfigurationProxy; }
        }

        #region 2'nd DetectFire checkBox

        public bool DetectFire2
        {
            get
            {
                // 0xFF is treated as an unset byte and is written back as 0 in the model when
                // read. Only 1 reads as true.
                if (_ConfigurationProxy.Configuration.DetectFire2 == 0xFF) _ConfigurationProxy.Configuration.DetectFire2 = 0;
                return _ConfigurationProxy.Configuration.DetectFire2 == 1 ? true : false;
            }
            set
            {
                if (value) _ConfigurationProxy.Configuration.DetectFire2 = 1;
                else _ConfigurationProxy.Configuration.DetectFire2 = 0;
                OnPropertyChanged("IsChangedDetectFire2");
            }
        }

        public bool IsChangedDetectFire2
        {
            get { return !DetectFire2.Equals(OriginalDetectFire2); }
        }

        #endregion


        public override bool DoubleAlarm
        {
            get { return base.DoubleAlarm; }
            set
            {
                base.DoubleAlarm = value;
                // Clearing double alarm also clears the second detector and refreshes its
                // checkbox.
                if (!value)
                {
                    _ConfigurationProxy.Configuration.DetectFire2 = 0;
                    OnPropertyChanged("DetectFire2");
                }
            }
        }

        public bool OriginalDetectFire2
        {
            get
            {
                return (((Lun11MConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration).DetectFire2 == 1;
            }
        }
    }
}
