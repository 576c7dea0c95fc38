/*
 * Adds per-keyboard alarm and fire button switches and group membership handling to the shared
 * keyboard view model. Each switch is one bit, at position Number - 1, of a mask in the model's
 * configuration, and a set bit means the button is disabled. The Original properties read the same
 * bit from the model's original configuration proxy, and the IsChanged properties compare the two
 * so the view can mark edited values; each setter raises the matching IsChanged notification.
 */
using System;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.ViewModel;
using NorbeRex.Lun11M.Model;

namespace NorbeRex.Lun11M.ViewModel
{
    public class Lun11MKeyboardViewModel : KeyboardViewModel
    {
        #region Properties

        /// <summary>
        /// Typed view of the base model; it yields null if the model is another proxy type.
        /// </summary>
        private Lun11ConfigurationProxy lun11ConfigurationProxy
        {
            get { return base._model as Lun11ConfigurationProxy; }
        }

        public Lun11MKeyboardViewModel(BaseLun11ConfigurationProxy model) : base(model)
        {
        }

        public bool KeyboardAlarmButtonEnable
        {
            get
            {
                // Inverted bit: a clear bit reads as enabled. Example: Number 3 tests bit 1 << 2 =
                // 4, so a mask of 0x0004 reads false.
                return (((Lun11MConfiguration) lun11ConfigurationProxy.Configuration).KeyboardAlarmButtonEnableMask &
                        (1 << (Number - 1))) == 0;
                }
            set
            {
                // Disabling sets the bit and enabling clears it, matching the inverted read; the
                // ushort cast keeps only the low 16 bits.
                if (!value)
                {
                    ((Lun11MConfiguration) lun11ConfigurationProxy.Configuration).KeyboardAlarmButtonEnableMask |=
                        (ushort) (1 << (Number - 1));
                }
                else
                {
                    ((Lun11MConfiguration) lun11ConfigurationProxy.Configuration).KeyboardAlarmButtonEnableMask &=
                        (ushort) ~(1 << (Number - 1));
                }
                OnPropertyChanged("IsChangedKeyboardAlarmButtonEnable");
            }
        }

        public bool OriginalKeyboardAlarmButtonEnable
        {
            get
            {
                var originalConfigurationProxy = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                  // With no original proxy of this type the original reads false, so IsChanged
                  // then equals the current value.
                  return originalConfigurationProxy != null && (((Lun11MConfiguration) originalConfigurationProxy.Configuration).KeyboardAlarmButtonEnableMask &
                        (1 << (Number - 1))) == 0;
           
            }set { }
        }

        public bool IsChangedKeyboardAlarmButtonEnable
        {
            get { return !KeyboardAlarmButtonEnable.Equals(OriginalKeyboardAlarmButtonEnable); }
        }


        public bool KeyboardFireButtonEnable
        {
            get { return (((Lun11MConfiguration) lun11ConfigurationProxy.Configuration).KeyboardFireButtonEnableMask &
                        (1 << (Number - 1))) == 0; }
            set
            {
                if (!value)
                {
                    ((Lun11MConfiguration)lun11ConfigurationProxy.Configuration).KeyboardFireButtonEnableMask |=
                        (ushort)(1 << (Number - 1));
                }
                else
                {
                    ((Lun11MConfiguration)lun11ConfigurationProxy.Configuration).KeyboardFireButtonEnableMask &=
                        (ushort)~(1 << (Number - 1));
                }
                OnPropertyChanged("IsChangedKeyboardFireButtonEnable");
            }
        }

        public bool OriginalKeyboardFireButtonEnable
        {
            get
            {
                var originalConfigurationProxy = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                return originalConfigurationProxy != null && (((Lun11MConfiguration) originalConfigurationProxy.Configuration).KeyboardFireButtonEnableMask &
                        (1 << (Number - 1))) == 0;

            }
            // Empty setter: assignments are ignored and the value always comes from the original
            // configuration.
            set { }
        }

        public bool IsChangedKeyboardFireButtonEnable
        {
            get { return !KeyboardFireButtonEnable.Equals(OriginalKeyboardFireButtonEnable); }
        }

        #endregion

        /// <summary>
        /// Adds this keyboard to one group or removes it, updating both the keyboard's own group
        /// mask and the group's keyboard mask. Joining a group also sets the keyboard's bit in
        /// EnableKeyboard.
        /// </summary>
        public override void SetGroupValue(ushort groupNumber, bool value)
        {
            if (value)
            {
                ((Lun11ConfigurationProxy)_model).Configuration.KeyboardGroupMask[Number - 1] |= (ushort)(1 << groupNumber);
                ((Lun11ConfigurationProxy)_model).Configuration.Groups[groupNumber].KeyboardsMask |=
                    (ushort)(1 << (Number - 1));
                ((Lun11ConfigurationProxy)_model).Configuration.EnableKeyboard |= (ushort)(1 << (Number - 1));

            }
            else
            {
                ((Lun11ConfigurationProxy)_model).Configuration.KeyboardGroupMask[Number - 1] &=
                    (ushort) ~(1 << groupNumber);
                ((Lun11ConfigurationProxy)_model).Configuration.Groups[groupNumber].KeyboardsMask &=
                    (ushort) ~(1 << (Number - 1));
                // On removal, if any group still lists this keyboard the method returns here and
                // CalculateMon is skipped.
                for (int i = 0; i < ((Lun11ConfigurationProxy)_model).Configuration.Groups.Length; i++)
                {
                    if ((((Lun11ConfigurationProxy)_model).Configuration.Groups[i].KeyboardsMask & (1 << (Number - 1))) > 0)
                        return;
                }
            }

            // Reached after adding, or after removing the keyboard from its last group.
            Lun11MZonesViewModel.CalculateMon(ref ((Lun11ConfigurationProxy)_model).Configuration);
        }

    }
}
