/*
 * Exposes one SIM's general GSM flags for data binding by reading and writing single bits of that
 * SIM's GSMSettings byte in the proxy's current configuration: bit 0 turns the SIM on, bit 1
 * allows roaming, and bit 2 backs SendModemReboot. Roaming and Enabled each have an Original
 * counterpart that reads the same bit from the proxy returned by GetOriginalLunConfigurationProxy,
 * and IsChangedRoaming and IsChangedEnabled compare each pair. Turning the SIM off also clears the
 * on bit of its GPRS, Voice and CSD channels and frees its entry in the channel priority list.
 */
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.Model.Enums;

namespace NorbeRex.Lun11.ViewModel
{
    public class SimViewModel : SimBaseViewModel
    {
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

        protected sealed override void ChangeImagePath()
        {
            ImagePath = Enabled ? "ok-green.png" : "ko-red.png";
        }

        /// <summary>
        /// Clears bit 0 of this SIM's GPRS, Voice and CSD WorkSettings (254 is 0xFE, so bits 1 to 7
        /// are kept), the same bit that VoiceViewModel.Enabled reads as the voice channel's on
        /// flag.
        /// </summary>
        private void DisableAllChannels()
        {
            ((Lun11ConfigurationProxy)_model).Configuration.Sims[m_SimNumber].GPRS.WorkSettings &= 254;
            ((Lun11ConfigurationProxy)_model).Configuration.Sims[m_SimNumber].Voice.WorkSettings &= 254;
            ((Lun11ConfigurationProxy)_model).Configuration.Sims[m_SimNumber].CSD.WorkSettings &= 254;
            // Scans the four ChannelPrior slots for this SIM's number and replaces only the first
            // match with ChannelTypesEnum.Dummy; for example, with slots {1, 0, 2, 0} and SIM 0,
            // slot 1 becomes Dummy and slot 3 keeps 0.
            for (var i = 0; i < 4; i++)
                if (((Lun11ConfigurationProxy)_model).Configuration.ChannelPrior[i] == m_SimNumber)
                {
                    ((Lun11ConfigurationProxy)_model).Configuration.ChannelPrior[i] = (byte)ChannelTypesEnum.Dummy;
                    break;
                }
        }

        #region Bindings

        public bool Roaming
        {
            // Roaming is bit 1 of GSMSettings; the setter ORs in 0x2 or ANDs with 0xFD, so no
            // other bit is touched.
            get { return ((_model as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].GSMSettings & 0x2) == 0x2; }

            set
            {
                if (value)
                    (_model as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].GSMSettings |= 0x2;
                else
                    (_model as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].GSMSettings &= 0xFD;

                OnPropertyChanged("IsChangedRoaming");
            }
        }

        public bool SendModemReboot
        {
            get { return ((_model as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].GSMSettings & 0x4) > 0; }

            set
            {
                if (value)
                    (_model as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].GSMSettings |= 0x4;
                else
                    (_model as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].GSMSettings &= 0xFB;
            }
        }

        public virtual bool Enabled
        {
            get { return ((_model as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].GSMSettings & 0x1) > 0; }

            set
            {
                if (value)
                    (_model as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].GSMSettings |= 0x1;
                else
                {
                    (_model as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].GSMSettings &= 0xFE;
                    // Only the off path cascades: switching the SIM on sets its own bit but leaves
                    // the channel bits and priority slots as they are.
                    DisableAllChannels();
                }
                OnPropertyChanged("IsChangedEnabled");
                // The image is refreshed after the bit is written, because ChangeImagePath reads
                // Enabled back from it.
                ChangeImagePath();
                RaiseUpdated();
            }
        }

        public override void Update()
        {
            UpdateBinding(this);
            base.Update();
        }

        #region Original properties for check if values was changed.
        public bool OriginalRoaming
        {
            get { return ((_model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].GSMSettings & 0x2) == 0x2; }
            set { }
        }

        public bool OriginalEnabled
        {
            get { return ((_model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].GSMSettings & 0x1) > 0; }
            set { }
        }

        public bool IsChangedRoaming
        {
            get { return !Roaming.Equals(OriginalRoaming); }
        }

        public bool IsChangedEnabled
        {
            get { return !Enabled.Equals(OriginalEnabled); }
        }
        #endregion
        #endregion
    }
}
