/*
 * Edits the GSM-level settings of one SIM: the enable, roaming and modem-reboot flags packed into
 * the bits of GSMSettings, plus the balance-check dial number. Setters change single bits with OR
 * and AND masks so that the other bits survive. Disabling the SIM also clears the voice and GPRS
 * enable bits and one priority slot, and the status image follows the enable bit.
 */
using System.Text;
using NorbeRex.Lun23.Model;
using NorbeRex.Lun23.Model.Enums;

namespace NorbeRex.Lun23.ViewModel
{
    public class SimViewModel : SimBaseViewModel
    {
        public SimViewModel(BaseLun23ConfigurationProxy model) :this(model, 0)
        {
        }

        public SimViewModel(BaseLun23ConfigurationProxy model, byte simNumber)
			: base(model, simNumber)
        {
            // The image is set from the current enable bit before CloneSim is called on the model.
            ChangeImagePath();
			_model.CloneSim();
        }

		private Lun23ConfigurationProxy ConfigProxy 
		{ 
			get 
			{
				return _model as Lun23ConfigurationProxy;
			} 
		}

		private Lun23ConfigurationProxy ConfigProxyOrig
		{
			get
			{
				return _model.GetOriginalLunConfigurationProxy() as Lun23ConfigurationProxy;
			}
		}

		protected override void ChangeImagePath()
		{
			// Green when bit 0 of GSMSettings is set.
			ImagePath = Enabled ? "ok-green.png" : "ko-red.png";
		}

		private void DisableAllChannels()
		{
			// 254 clears only bit 0, turning off this SIM's GPRS and voice channels while keeping
			// their other settings.
			ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings &= 254;
			ConfigProxy.Configuration.Sims[m_SimNumber].Voice.WorkSettings &= 254;
			for (int i = 0; i < PCNViewModel.PrioritiesCount; i++)
			{
				// Only the first slot whose stored byte equals m_SimNumber is reset to Dummy; the
				// loop stops after one match.
				if (ConfigProxy.Configuration.ChannelPrior[i] != m_SimNumber) continue;
				ConfigProxy.Configuration.ChannelPrior[i] = (byte)ChannelTypesEnum.Dummy;
				break;
			}
		}

        #region Roaming control properties and methods

        public bool Roaming
        {
			// Bit 1 (mask 2) holds the roaming flag; 253 clears just that bit.
			get { return (ConfigProxy.Configuration.Sims[m_SimNumber].GSMSettings & 2) == 2; }
            set
            {
				if (value) ConfigProxy.Configuration.Sims[m_SimNumber].GSMSettings |= 2;
				else ConfigProxy.Configuration.Sims[m_SimNumber].GSMSettings &= 253;
                OnPropertyChanged("IsChangedRoaming");
            }
        }
        #endregion

        #region SendModemReboot control properties and methods

		public bool SendModemReboot
        {
			// Bit 2 (mask 4); this property raises no change notification and has no Original
			// counterpart.
			get { return (ConfigProxy.Configuration.Sims[m_SimNumber].GSMSettings & 4) > 0; }
            set
            {
				if (value) ConfigProxy.Configuration.Sims[m_SimNumber].GSMSettings |= 4;
				else ConfigProxy.Configuration.Sims[m_SimNumber].GSMSettings &= 251;
            }
        }
        #endregion 


        public string Balance
        {
            get
            {
                // The number is read from the SMS balance-check command at the same index as the
                // SIM.
                var numbForDial = ConfigProxy.Configuration.SmsConfig.CheckBalansCmd[m_SimNumber].NumberForDial;
                if (!string.IsNullOrEmpty(numbForDial))
                {
                    var res = Encoding.Default.GetBytes(numbForDial);
                    // A value whose first encoded byte is 255 reads as empty, and reading clears
                    // the stored number as a side effect; Encoding.Default makes that byte depend
                    // on the system code page.
                    if (res[0] == 255)
                    {
                        ConfigProxy.Configuration.SmsConfig.CheckBalansCmd[m_SimNumber].NumberForDial = string.Empty;
                        return string.Empty;
                    }
                }
                return numbForDial ?? string.Empty;
            }
            set 
            { 
                ConfigProxy.Configuration.SmsConfig.CheckBalansCmd[m_SimNumber].NumberForDial = value;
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
				// Same rule as Balance applied to the original configuration, which it also clears
				// in place.
				var numbForDial = ConfigProxyOrig.Configuration.SmsConfig.CheckBalansCmd[m_SimNumber].NumberForDial;
				if (!string.IsNullOrEmpty(numbForDial))
				{
					var res = Encoding.Default.GetBytes(numbForDial);
					if (res[0] == 255)
					{
						ConfigProxyOrig.Configuration.SmsConfig.CheckBalansCmd[m_SimNumber].NumberForDial = string.Empty;
						return string.Empty;
					}
				}
				return numbForDial ?? string.Empty;
            }
        }

		#region Enabled control properties and methods

        public bool Enabled
        {
            get
            {
				return (ConfigProxy.Configuration.Sims[m_SimNumber].GSMSettings & 1) > 0;
            }
            set
            {
				// Enabling sets only bit 0 and leaves the channels as they were; disabling clears
				// bit 0 and then the channel bits and a priority slot through DisableAllChannels.
				if (value)
				{
					ConfigProxy.Configuration.Sims[m_SimNumber].GSMSettings |= 1;
				}
				else
				{
					ConfigProxy.Configuration.Sims[m_SimNumber].GSMSettings &= 254;
					DisableAllChannels();
				}
                OnPropertyChanged("IsChangedEnabled");
                ChangeImagePath();
                RaiseUpdated();
            }
        }

		#endregion

        public override void Update()
        {
            // Bindings are updated first, then the base class recomputes the image and raises the
            // full refresh.
            UpdateBinding(this);
            base.Update();
        }

        public bool OriginalRoaming
        {
			get { return (ConfigProxyOrig.Configuration.Sims[m_SimNumber].GSMSettings & 2) == 2; }          
        }

        public bool OriginalEnabled
        {
			get { return (ConfigProxyOrig.Configuration.Sims[m_SimNumber].GSMSettings & 1) > 0; }            
        }

        public bool IsChangedRoaming
        {
            get { return !Roaming.Equals(OriginalRoaming); }
        }

        public bool IsChangedEnabled
        {
            get { return !Enabled.Equals(OriginalEnabled); }
        }
 
    }
}
