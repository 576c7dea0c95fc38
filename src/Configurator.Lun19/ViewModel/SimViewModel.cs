/*
 * Exposes one SIM slot of the LUN-19 configuration. Enabled and Roaming are bits 0x01 and 0x02 of
 * the slot's WorkType byte, and Balance is the number dialled to check the balance. Each value has
 * an Original twin read from the original configuration proxy and an IsChanged flag comparing
 * them. Only Enabled refreshes the status icon and raises the update notification.
 */
using NorbeRex.Lun11.Model;

namespace NorbeRex.Lun19.ViewModel
{
    using Model = global::Configurator.Lun19.Model;
    public class SimViewModel : SimBaseViewModel
    {
        /// <summary>
        /// Without a slot number, the first SIM, index 0, is used.
        /// </summary>
        public SimViewModel(BaseLun11ConfigurationProxy model)
            : this(model, 0)
        {

        }

        public SimViewModel(BaseLun11ConfigurationProxy model, byte simNumber)
            : base(model, simNumber)
        {
            ChangeImagePath();
            _model.CloneSim();
        }

        /// <summary>
        /// Sealed because the constructor calls it; the icon is green exactly when the slot is
        /// enabled.
        /// </summary>
        protected override sealed void ChangeImagePath()
        {
            ImagePath = Enabled ? "ok-green.png" : "ko-red.png";
        }

        #region Roaming property

        public bool Roaming
        {
            get
            {
                return (((Model.Lun19ConfigurationProxy)_model).Configuration.Sims[m_SimNumber].WorkType & 0x02) == 0x02;
            }

            set
            {
                 // Sets or clears only bit 0x02. Example: WorkType 0x03 with roaming turned off
                 // becomes 0x01, keeping the enabled bit.
                 if (value)
                    ((Model.Lun19ConfigurationProxy)_model).Configuration.Sims[m_SimNumber].WorkType |= 0x02;
                else
                    ((Model.Lun19ConfigurationProxy)_model).Configuration.Sims[m_SimNumber].WorkType &= 0xFD;

                OnPropertyChanged("IsChangedRoaming");
            }
        }

        #endregion

        #region Balance property

        public string Balance
        {
            get
            {
                // A null dial number reads as empty text, so the Equals in IsChangedBalance never
                // runs on null.
                string balance = ((Model.Lun19ConfigurationProxy)_model).Configuration.CheckBalansCmd[m_SimNumber].NumberForDial;
                return balance ?? string.Empty;
            }

            set
            {
                ((Model.Lun19ConfigurationProxy)_model).Configuration.CheckBalansCmd[m_SimNumber].NumberForDial = value;

                OnPropertyChanged("IsChangedBalance");
            }
        }

        public bool IsChangedBalance
        {
            get
            {
                return !Balance.Equals(OriginalBalance);
            }
        }

        public string OriginalBalance
        {
            get
            {
                string originalBalance = ((Model.Lun19ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.CheckBalansCmd[m_SimNumber].NumberForDial;
                return originalBalance ?? string.Empty;
            }
        }

        #endregion

        #region Enabled property

        public virtual bool Enabled
        {
            get
            {
                return (((Model.Lun19ConfigurationProxy)_model).Configuration.Sims[m_SimNumber].WorkType & 0x01) > 0;
            }

            set
            {
                 // Clearing uses mask 0xFE. Example: WorkType 0x03 becomes 0x02, keeping the
                 // roaming bit.
                 if (value)
                {
                    ((Model.Lun19ConfigurationProxy)_model).Configuration.Sims[m_SimNumber].WorkType |= 0x01;
                }
                else
                {
                    ((Model.Lun19ConfigurationProxy)_model).Configuration.Sims[m_SimNumber].WorkType &= 0xFE;
                    DisableAllChannels();
                }

                OnPropertyChanged("IsChangedEnabled");

                // The icon is refreshed and the update notification raised after the bit has
                // changed.
                ChangeImagePath();
                RaiseUpdated();
            }
        }

        private void DisableAllChannels()
        {
        }

        #endregion

        public override void Update()
        {
            // This view model's own bindings are refreshed before the base update runs.
            base.UpdateBinding(this);
            base.Update();
        }

        public bool OriginalRoaming
        {
            get
            {
                return (((Model.Lun19ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.Sims[m_SimNumber].WorkType & 0x02) == 0x02;
            }
        }
        public bool OriginalEnabled
        {
            get
            {
                return (((Model.Lun19ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.Sims[m_SimNumber].WorkType & 0x01) > 0;
            }
        }

        public bool IsChangedRoaming
        {
            get
            {
                return !Roaming.Equals(OriginalRoaming);
            }
        }

        public bool IsChangedEnabled
        {
            get
            {
                return !Enabled.Equals(OriginalEnabled);
            }
        }
    }
}
