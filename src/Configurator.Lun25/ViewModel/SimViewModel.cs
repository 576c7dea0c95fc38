/*
 * Edits one SIM card's settings in the shared configuration, chosen by m_SimNumber: bits 0, 1 and
 * 2 of its GSMSettings byte as enabled, roaming and modem reboot, plus the number dialled for
 * balance checks. Clearing the enabled bit also clears bit 0 of the SIM's GPRS and voice
 * WorkSettings and resets one channel priority slot, then refreshes the status image and raises
 * the update. The Original values read the original configuration proxy without a null check, so
 * they need that snapshot to exist.
 */
using System;
using System.Runtime.CompilerServices;
using NorbeRex.Lun25.Model;
using NorbeRex.Lun25.Model.Enums;
using Languages;

namespace NorbeRex.Lun25.ViewModel
{
    public class SimViewModel : SimBaseViewModel
    {

        private Lun25ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun25ConfigurationProxy; }
        }

        private Lun25ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun25ConfigurationProxy; }
        }

        public SimViewModel(BaseLun25ConfigurationProxy model)
            : this(model, 0)
        { }

        public SimViewModel(BaseLun25ConfigurationProxy model, byte simNumber)
            : base(model, simNumber)
        {
            // Sets the status image from the current Enabled bit, then calls CloneSim on the
            // model.
            ChangeImagePath();
            _model.CloneSim();
        }

        // смена картинки
        protected sealed override void ChangeImagePath()
        {
            // Green when bit 0 of GSMSettings is set.
            ImagePath = Enabled ? "ok-green.png" : "ko-red.png";
        }

        // отключение всех каналов
        private void DisableAllChannels()
        {
            // запрещаем работу на любом канале GPRS, Voice, CSD
            ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings &= 0xFE;
            // 0xFE clears only bit 0 and keeps the other WorkSettings bits.
            ConfigProxy.Configuration.Sims[m_SimNumber].Voice.WorkSettings &= 0xFE;
            

            // Resets only the first of the four slots whose code equals m_SimNumber, then stops;
            // later matches stay as they are.
            for (byte i = 0; i < 4; ++i)
                if(ConfigProxy.Configuration.ChannelPrior[i] == m_SimNumber)
                {
                    ConfigProxy.Configuration.ChannelPrior[i] = (byte)ChannelTypesEnum.Dummy;
                    break;
                }
        }

        public bool Roaming
        {
            get
            {
                // Bit 1 of GSMSettings.
                return (ConfigProxy.Configuration.Sims[m_SimNumber].GSMSettings & 0x02) == 0x02;
            }
            // Clearing uses 0xFD, e.g. 0x03 becomes 0x01.
            set
            {
                if (value)
                    ConfigProxy.Configuration.Sims[m_SimNumber].GSMSettings |= 0x02;
                else
                    ConfigProxy.Configuration.Sims[m_SimNumber].GSMSettings &= 0xFD;
                OnPropertyChanged("IsChangedRoaming");
            }
        }

        public bool IsChangedRoaming
        {
            get
            {
                return !Roaming.Equals(OriginalRoaming);
            }
        }

        public bool OriginalRoaming
        {
            get
            {
                return (ConfigProxyOrig.Configuration.Sims[m_SimNumber].GSMSettings & 0x02) == 0x02;
            }
        }

        public bool SendModemReboot
        {
            get
            {
                // Bit 2; the setter uses 0x4 and 0xfb and raises no change notification.
                return (ConfigProxy.Configuration.Sims[m_SimNumber].GSMSettings & 0x4) > 0;
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.Sims[m_SimNumber].GSMSettings |= 0x4;
                else
                    ConfigProxy.Configuration.Sims[m_SimNumber].GSMSettings &= 0xfb;
            }
        }

        public virtual bool Enabled
        {
            get
            {
                // Bit 0 of GSMSettings.
                return (ConfigProxy.Configuration.Sims[m_SimNumber].GSMSettings & 0x01) > 0;
            }
            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.Sims[m_SimNumber].GSMSettings |= 0x01;
                }
                else
                {
                    ConfigProxy.Configuration.Sims[m_SimNumber].GSMSettings &= 0xfe;
                    // Disabling also withdraws the SIM's channels; enabling does not restore them.
                    DisableAllChannels();
                }
                OnPropertyChanged("IsChangedEnabled");
                ChangeImagePath();
                RaiseUpdated();
            }
        }

        public bool IsChangedEnabled
        {
            get
            {
                return !Enabled.Equals(OriginalEnabled);
            }
        }

        public bool OriginalEnabled
        {
            get
            {
                return (ConfigProxyOrig.Configuration.Sims[m_SimNumber].GSMSettings & 0x01) > 0;
            }
        }

        public string Balance
        {
            get
            {
                // The balance command array is indexed by SIM number; null shows as empty so
                // IsChangedBalance can call Equals.
                return ConfigProxy.Configuration.SmsConfig.CheckBalansCmd[m_SimNumber].NumberForDial ?? string.Empty;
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

        /// <summary>
        /// Null shows as empty, matching Balance.
        /// </summary>
        public string OriginalBalance
        {
            get
            {
                return ConfigProxyOrig.Configuration.SmsConfig.CheckBalansCmd[m_SimNumber].NumberForDial ?? string.Empty;
            }
        }

        /// <summary>
        /// Rebinds this page, then the base sets the image and raises the refresh.
        /// </summary>
        override public void Update()
        {
            UpdateBinding(this);
            base.Update();
        }
    }
}
