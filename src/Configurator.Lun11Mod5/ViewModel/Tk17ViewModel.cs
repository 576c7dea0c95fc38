/*
 * Edits the TK17 dialing block of the model's configuration. This covers an enable flag mirrored
 * into bit 13 of EnableMON, CallSettings flag bits, two dial numbers, and several byte timeouts
 * and attempt counts. Each editable property reads and writes ConfigProxy directly and is paired
 * with an Original property, read from the model's original configuration proxy, and an IsChanged
 * property comparing the two; setters raise the IsChanged notification. The full constructor
 * forces some defaults into the configuration before calling CloneTK and Update, and a command
 * copies the two dial numbers from the selected entry of the supplied operator list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Configurator.CommonViewModel;
using Languages;
using NorbeRex.Lun11Mod5.Model;

namespace NorbeRex.Lun11Mod5.ViewModel
{
    public class Tk17ViewModel : SimBaseViewModel
    {
        #region fields

        /// <summary>
        /// The cast is evaluated on every access, so it follows the current _model and is null for
        /// any other proxy type.
        /// </summary>
        private Model.Lun11m5ConfigurationProxy ConfigProxy => _model as Lun11m5ConfigurationProxy;

        /// <summary>
        /// This is fetched from the model on every access and is the baseline that every Original
        /// property reads.
        /// </summary>
        private Lun11m5ConfigurationProxy ConfigProxyOrig => _model.GetOriginalLunConfigurationProxy() as Lun11m5ConfigurationProxy;

        public System.Collections.ObjectModel.ObservableCollection<OperatorViewModel> m_Operators;

        #endregion


        
        #region protected fields
        protected CommandViewModel _mReadOperatorSettings;
        #endregion

        #region .ctor

        /// <summary>
        /// This constructor leaves m_Operators null, so OperatorName returns null, and it writes no
        /// defaults and does not call CloneTK.
        /// </summary>
        public Tk17ViewModel(Model.BaseLun11m5ConfigurationProxy model)
            : base(model)
        { 
        }
    
        public Tk17ViewModel(Model.BaseLun11m5ConfigurationProxy model, byte simNumber
           , System.Collections.ObjectModel.ObservableCollection<OperatorViewModel> operators)
            : base(model, simNumber)
        {
            m_Operators = operators;
            // This runs before the defaults below are written, and reading Enabled here already
            // syncs bit 13 of EnableMON.
            ChangeImagePath();

            // The value 255 is treated as an unset byte and reset to 0 before bits are added, so
            // 255 ends up as 0x03 rather than staying 0xFF.
            if (ConfigProxy.Configuration.Tk17Config.PcnConfig.CallSettings == 255)
                ConfigProxy.Configuration.Tk17Config.PcnConfig.CallSettings = 0;

            // Bits 0x01 and 0x02 are forced on whatever was loaded, and the three timeouts are
            // overwritten with 8, 2 and 2 on every construction through this overload.
            ConfigProxy.Configuration.Tk17Config.PcnConfig.CallSettings |= 0x03;
            ConfigProxy.Configuration.Tk17Config.PcnConfig.uLossConnectTout = 8;
            ConfigProxy.Configuration.Tk17Config.PcnConfig.uPauseTout = 2;
            ConfigProxy.Configuration.Tk17Config.PcnConfig.uWaitKissOff = 2;

            // CloneTK is called only after the forced values above are in the configuration,
            // followed by Update.
            ConfigProxy.CloneTK();
            Update();
        }

        private List<string> _operatorName;
        public List<string> OperatorName
        {
            get
            {
                // The list is rebuilt from m_Operators on each read and stored in _operatorName,
                // so a list assigned through the setter is replaced at the next read; null is
                // returned when no operator list is set.
                return m_Operators != null ? (_operatorName = new List<string>(m_Operators.Select(n => n.Name))) : null;
            }
            set { _operatorName = value; }
        }

        /// <summary>
        /// DoReadOperatorSettings uses this name to pick the operator whose numbers are copied.
        /// </summary>
        public string SelectedOperatorName
        {
            get;
            set;
        }

        public System.Collections.ObjectModel.ObservableCollection<OperatorViewModel> Operators
        {
            get { return m_Operators; }
            set
            {
                m_Operators = value;
            }
        }

        public virtual CommandViewModel ReadOperatorSettings
        {
            // The command is created once and cached, and executing it ignores its parameter and
            // runs DoReadOperatorSettings.
            get { return _mReadOperatorSettings ?? (_mReadOperatorSettings = new CommandViewModel(Languages.Language.Use, new RelayCommand(param => DoReadOperatorSettings()))); }
        }

        protected virtual void DoReadOperatorSettings()
        {
            // The name match is exact and case-sensitive; an unknown or null selection returns
            // early and leaves both numbers unchanged.
            var oper = m_Operators.FirstOrDefault(n => n.Name.Equals(SelectedOperatorName));
            if (oper == null) return;
            try
            {
                // Assigning through the property setters writes uDialNumb[0] and uDialNumb[1] and
                // raises their IsChanged notifications; the value notifications follow.
                FirstPCNOrlan = oper.TKFirstPCNOrlan;
                SecondPCNOrlan = oper.TKSecondPCNOrlan;

                OnPropertyChanged("FirstPCNOrlan");
                OnPropertyChanged("SecondPCNOrlan");
            }
            catch (Exception)
            {
                // Any exception raised during the copy is caught here and only written to debug
                // output.
                Debug.Print("???????????????" + Language.OperatorSettingsError);
            }
        }

        #endregion

        #region Properties

        public bool IsNotAlternativeTesting
        {
            // This is true only when a proxy exists and AltTestingModeEnable holds any value other
            // than 1.
            get { return ConfigProxy != null && !(ConfigProxy.Configuration.AltTestingModeEnable == 1); }
        }

        #endregion
        
        #region Order Enabled

        public bool Enabled
        {
            // The getter also writes: each read sets or clears bit 13 (0x2000) of EnableMON to
            // match Tk17Config.enabled, so enabled = 1 with EnableMON = 0 leaves EnableMON at
            // 0x2000.
            get
            {
                var result = ConfigProxy.Configuration.Tk17Config.enabled == 1;
                if (result)
                    ConfigProxy.Configuration.EnableMON |= (1u << 13);
                else
                {
                    ConfigProxy.Configuration.EnableMON &= ~(1u << 13);
                }
                return result;
            }
            set
            {
                ConfigProxy.Configuration.Tk17Config.enabled = (byte)(value ? 1 : 0);
                if (value)
                    ConfigProxy.Configuration.EnableMON |= (1u << 13);
                else
                {
                    ConfigProxy.Configuration.EnableMON &= ~(1u << 13);
                }

                // Only the first of the first four ChannelPrior entries equal to 3 is changed to
                // 4, so {1,3,3,2} becomes {1,4,3,2}. This runs whether the flag is being turned on
                // or off.
                for (int i = 0; i < 4; i++)
                {
                    if (ConfigProxy.Configuration.ChannelPrior[i] == 3)
                    {
                        ConfigProxy.Configuration.ChannelPrior[i] = 4;
                        break;
                    }
                }

                // Only the IsChangedEnabled notification is raised here, followed by RaiseUpdated.
                OnPropertyChanged("IsChangedEnabled");
                RaiseUpdated();
            }
        }

        public bool IsChangedEnabled
        {
            // Reading Enabled here also triggers its EnableMON sync.
            get { return !Enabled.Equals(OriginalEnabled); }
        }

        public bool OriginalEnabled
        {
            get { return ConfigProxyOrig != null && ConfigProxyOrig.Configuration.Tk17Config.enabled == 1; }
        }

        #endregion

        #region Pulse Dial

        public bool PulseDial
        {
            // Pulse and DTMF are the two states of bit 0x10 of CallSettings, with pulse meaning
            // the bit is clear.
            get { return !DTMFDial; }
            set
            {
                // Only a true value writes anything: it clears 0x10 with mask 0xEF, so 0x1B
                // becomes 0x0B, while false leaves CallSettings unchanged. Both change flags are
                // notified because one bit drives both.
                if (value)
                {
                    ConfigProxy.Configuration.Tk17Config.PcnConfig.CallSettings &= 0xEF;
                }
                OnPropertyChanged("IsChangedPulseDial");
                OnPropertyChanged("IsChangedDTMFDial");
            }
        }

        public bool IsChangedPulseDial
        {
            get { return !PulseDial.Equals(OriginalPulseDial); }
        }

        public bool OriginalPulseDial
        {
            // Without an original proxy this returns false, so IsChangedPulseDial is then true
            // whenever the current bit is clear.
            get { return ConfigProxyOrig != null && ((ConfigProxyOrig.Configuration.Tk17Config.PcnConfig.CallSettings & 0x10) != 0x10); }
        }
        
        #endregion
        
        #region DTMF Dial

        public bool DTMFDial
        {
            get { return ((ConfigProxy.Configuration.Tk17Config.PcnConfig.CallSettings & 0x10) == 0x10); }
            set
            {
                // Only a true value writes anything, setting 0x10; false leaves the bit as it is.
                if (value) 
                    ConfigProxy.Configuration.Tk17Config.PcnConfig.CallSettings |= 0x10; 
                OnPropertyChanged("IsChangedDTMFDial");
                OnPropertyChanged("IsChangedPulseDial");
            }
        }

        public bool IsChangedDTMFDial
        {
            get { return !DTMFDial.Equals(OriginalDTMFDial); }
        }

        public bool OriginalDTMFDial
        {
            get { return ConfigProxyOrig != null && ((ConfigProxyOrig.Configuration.Tk17Config.PcnConfig.CallSettings & 0x10) == 0x10); }
        }

        #endregion

        #region Line Busy

        public bool LineBusy
        {
            // This reads bit 0x04 of CallSettings, and the setter clears it with mask 0xFB.
            get { return ((ConfigProxy.Configuration.Tk17Config.PcnConfig.CallSettings & 0x04) == 0x04); }
            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.Tk17Config.PcnConfig.CallSettings |= 0x04;
                }
                else
                {
                    ConfigProxy.Configuration.Tk17Config.PcnConfig.CallSettings &= 0xFB;
                }
                OnPropertyChanged("IsChangedLineBusy");
            }
        }

        public bool IsChangedLineBusy
        {
            get { return !LineBusy.Equals(OriginalLineBusy); }
        }

        public bool OriginalLineBusy
        {
            get { return ConfigProxyOrig != null && ((ConfigProxyOrig.Configuration.Tk17Config.PcnConfig.CallSettings & 0x04) == 0x04); }
        }

        #endregion

        #region Wait Dialing Tone 425 Hz

        public bool Wait425
        {
            // This reads bit 0x08; clearing uses mask 0xF7, so 0x0F becomes 0x07.
            get { return ((ConfigProxy.Configuration.Tk17Config.PcnConfig.CallSettings & 0x08) == 0x08); }
            set
            {
                if (value) ConfigProxy.Configuration.Tk17Config.PcnConfig.CallSettings |= 0x08; else ConfigProxy.Configuration.Tk17Config.PcnConfig.CallSettings &= 0xF7;
                OnPropertyChanged("IsChangedWait425");
            }
        }

        public bool IsChangedWait425
        {
            get { return !Wait425.Equals(OriginalWait425); }
        }

        public bool OriginalWait425
        {
            get { return ConfigProxyOrig != null && ((ConfigProxyOrig.Configuration.Tk17Config.PcnConfig.CallSettings & 0x08) == 0x08); }
        }

        #endregion

        #region First PCN Orlan

        public string FirstPCNOrlan
        {
            // A null stored number reads as an empty string, and the Original property does the
            // same, so null and empty compare as unchanged.
            get { return ConfigProxy.Configuration.Tk17Config.PcnConfig.uDialNumb[0].NumberForDial ?? string.Empty; }
            set
            {
                // The value is stored as given, including null, and the getter maps null back to
                // empty.
                ConfigProxy.Configuration.Tk17Config.PcnConfig.uDialNumb[0].NumberForDial = value;
                OnPropertyChanged("IsChangedFirstPCNOrlan");
            }
        }

        public bool IsChangedFirstPCNOrlan
        {
            get { return !FirstPCNOrlan.Equals(OriginalFirstPCNOrlan); }
        }

        public string OriginalFirstPCNOrlan
        {

            get { return ConfigProxyOrig.Configuration.Tk17Config.PcnConfig.uDialNumb[0].NumberForDial ?? string.Empty; }
        }

        #endregion

        #region Second PCN Orlan

        public string SecondPCNOrlan
        {
            // This uses the second dial slot, uDialNumb[1], with the same null-to-empty handling
            // as the first.
            get { return ConfigProxy.Configuration.Tk17Config.PcnConfig.uDialNumb[1].NumberForDial ?? string.Empty; }
            set
            {
                ConfigProxy.Configuration.Tk17Config.PcnConfig.uDialNumb[1].NumberForDial = value;
                OnPropertyChanged("IsChangedSecondPCNOrlan");
            }
        }

        public bool IsChangedSecondPCNOrlan
        {
            get { return !SecondPCNOrlan.Equals(OriginalSecondPCNOrlan); }
        }

        public string OriginalSecondPCNOrlan
        {

            get { return ConfigProxyOrig.Configuration.Tk17Config.PcnConfig.uDialNumb[1].NumberForDial ?? string.Empty; }
        }
        #endregion

        #region WaitPreDial
        
        public byte WaitPreDial
        {
            // The byte properties from here on are stored as given (0 to 255) and their IsChanged
            // properties compare with != against the original byte.
            get { return ConfigProxy.Configuration.Tk17Config.PcnConfig.uWaitPreDial; }
            set
            {
                ConfigProxy.Configuration.Tk17Config.PcnConfig.uWaitPreDial = value;
                OnPropertyChanged("IsChangedWaitPreDial");
            }
        }

        public bool IsChangedWaitPreDial
        {
            get { return WaitPreDial != OriginalWaitPreDial; }
        }

        public byte OriginalWaitPreDial
        {
            get { return ConfigProxyOrig.Configuration.Tk17Config.PcnConfig.uWaitPreDial; }
        }

        #endregion

        #region PauseTout

        public byte PauseTout
        {
            get { return ConfigProxy.Configuration.Tk17Config.PcnConfig.uPauseTout; }
            set
            {
                ConfigProxy.Configuration.Tk17Config.PcnConfig.uPauseTout = value;
                OnPropertyChanged("IsChangedPauseTout");
            }
        }

        public bool IsChangedPauseTout
        {
            get { return PauseTout != OriginalPauseTout; }
        }

        public byte OriginalPauseTout
        {
            get { return ConfigProxyOrig.Configuration.Tk17Config.PcnConfig.uPauseTout; }
        }

        #endregion

        #region WaitHandshake 
        
        public byte WaitHandshake
        {
            get { return ConfigProxy.Configuration.Tk17Config.PcnConfig.uWaitHandshake; }
            set
            {
                ConfigProxy.Configuration.Tk17Config.PcnConfig.uWaitHandshake = value;
                OnPropertyChanged("IsChangedWaitHandshake");
            }
        }

        public bool IsChangedWaitHandshake
        {
            get { return WaitHandshake != OriginalWaitHandshake; }
        }

        public byte OriginalWaitHandshake
        {
            get { return ConfigProxyOrig.Configuration.Tk17Config.PcnConfig.uWaitHandshake; }
        }

        #endregion

        #region WaitKissOff 
        
        public byte WaitKissOff
        {
            get { return ConfigProxy.Configuration.Tk17Config.PcnConfig.uWaitKissOff; }
            set
            {
                ConfigProxy.Configuration.Tk17Config.PcnConfig.uWaitKissOff = value;
                OnPropertyChanged("IsChangedWaitKissOff");
            }
        }

        public bool IsChangedWaitKissOff
        {
            get { return WaitKissOff != OriginalWaitKissOff; }
        }

        public byte OriginalWaitKissOff
        {
            get { return ConfigProxyOrig.Configuration.Tk17Config.PcnConfig.uWaitKissOff; }
        }
        #endregion

        #region DialAttempt 

        public byte DialAttempt
        {
            get { return ConfigProxy.Configuration.Tk17Config.PcnConfig.uDialAttempt; }
            set
            {
                ConfigProxy.Configuration.Tk17Config.PcnConfig.uDialAttempt = value;
                OnPropertyChanged("IsChangedDialAttempt");
            }
        }

        public bool IsChangedDialAttempt
        {
            get { return DialAttempt != OriginalDialAttempt; }
        }

        public byte OriginalDialAttempt
        {
            get { return ConfigProxyOrig.Configuration.Tk17Config.PcnConfig.uDialAttempt; }
        }

        #endregion

        #region KissOffAttempt 
        
        public byte KissOffAttempt
        {
            get { return ConfigProxy.Configuration.Tk17Config.PcnConfig.uKissOffAttempt; }
            set
            {
                ConfigProxy.Configuration.Tk17Config.PcnConfig.uKissOffAttempt = value;
                OnPropertyChanged("IsChangedKissOffAttempt");
            }
        }

        public bool IsChangedKissOffAttempt
        {
            get { return KissOffAttempt != OriginalKissOffAttempt; }
        }

        public byte OriginalKissOffAttempt
        {
            get { return ConfigProxyOrig.Configuration.Tk17Config.PcnConfig.uKissOffAttempt; }
        }

        #endregion

        protected override void ChangeImagePath()
        {
            // Reading Enabled here also syncs bit 13 of EnableMON, so the image refresh is not
            // read-only.
            ImagePath = Enabled ? "ok-green.png" : "ko-red.png";
        }

        public override void Update()
        {
            // Bindings are refreshed before the base Update runs.
            UpdateBinding(this);
            base.Update();
        }

    }
}
