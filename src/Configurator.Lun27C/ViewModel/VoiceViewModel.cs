/*
 * Binds the voice-call settings of one SIM card to the UI: the enable and roaming flags, the DTMF
 * send type, the attempt count, the ACK timeout and four phone numbers. Each setter writes into
 * Configuration.Sims[m_SimNumber].Voice of the working proxy and announces the matching IsChanged
 * property. The Original getters read the same fields from the original proxy so those flags can
 * compare the two. Enable, roaming and DTMF type share the WorkSettings byte as separate bit
 * fields. When an operator list is supplied, the ReadOperatorSettings command copies the selected
 * operator's phone numbers into the configuration.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using NorbeRex.Lun27C.Model;
using NorbeRex.Lun27C.Model.Enums;
using Configurator.CommonViewModel;
using System.Linq;
using Languages;

namespace NorbeRex.Lun27C.ViewModel
{
	/// <summary>
	/// ViewModel for voice calls section
	/// </summary>
	public class VoiceViewModel : SimBaseViewModel
	{
		private Lun27CConfigurationProxy ConfigProxy
	    {
            get { return _model as Lun27CConfigurationProxy; }
		}
        
        private Lun27CConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun27CConfigurationProxy; }
        }

        /// <summary>
        /// Maps each DTMF send type to its localized display text; DTMFType shows these texts, and
        /// its setter maps a text back to a key through FindDtmfKeyByValue.
        /// </summary>
        private static readonly Dictionary<DtmfSendTypeEnum, string> _dtmfAndMessagesTypes = new Dictionary<DtmfSendTypeEnum, string>
        {
             {DtmfSendTypeEnum.AutoSend, Language.DTMFAuto},
             {DtmfSendTypeEnum.BaseSend, Language.DTMFBase},
             {DtmfSendTypeEnum.ModemSend, Language.DTMFModem},
        };

        public ObservableCollection<OperatorViewModel> m_Operators;
    
        /// <summary>
        /// Runs the base setup through the other constructor first, then fills the operator names
        /// and preselects the first one, or null for an empty list.
        /// </summary>
        public VoiceViewModel(BaseLun27CConfigurationProxy model, byte simNumber, ObservableCollection<OperatorViewModel> operators)
            : this(model, simNumber)
        {
            m_Operators = operators;

            OperatorName = new List<string>(from n in m_Operators select n.Name);
            SelectedOperatorName = OperatorName.FirstOrDefault();

            DTMFTypes = new List<string>(_dtmfAndMessagesTypes.Values);
            // When the stored two-bit DTMF field holds a value that has no entry in the map, the
            // getter yields null and the base type is written into the configuration.
            if (DTMFType == null)
                DTMFType = Language.DTMFBase;

            ChangeImagePath();
	        _model.CloneVoice();
        }

		/// <param name="model">Instance of model</param>
		/// <param name="simNumber">Number of sim card (0 or 1)</param>
		public VoiceViewModel(BaseLun27CConfigurationProxy model, byte simNumber = 0)
			: base(model, simNumber)
		{
		}
        
		/// <summary>
		/// Gets or sets the flag indicating whether the answering service is enabled
		/// </summary>
		public bool Enabled
		{
			// Bit 0 of WorkSettings is the enable flag.
			get { return ((ConfigProxy.Configuration.Sims[m_SimNumber].Voice.WorkSettings & 1) == 1); }
			set
			{
				if (value)
				{
                    ConfigProxy.Configuration.Sims[m_SimNumber].Voice.WorkSettings |= 1;
				}
				else
				{
					// Disabling voice also sets AltTestingModeEnable to 0; 254 (binary 11111110)
					// then clears only bit 0.
					ConfigProxy.Configuration.AltTestingModeEnable = 0;
					ConfigProxy.Configuration.Sims[m_SimNumber].Voice.WorkSettings &= 254;
				}
				// The status image follows the new flag before RaiseUpdated and the changed flag
				// are raised.
				ChangeImagePath();
				RaiseUpdated();
				OnPropertyChanged("IsChangedEnabled");
			}
		}

		/// <summary>
		/// Gets or sets the telephone number for incoming calls (Primary phone)
		/// </summary>
		public string FirstPCNOrlan
		{
			// GetPhoneNumber and SetPhoneNumber convert between the stored field and the displayed
			// text.
			get { return GetPhoneNumber(ConfigProxy.Configuration.Sims[m_SimNumber].Voice.FirstPCNOrlan); }
			set
			{
                ConfigProxy.Configuration.Sims[m_SimNumber].Voice.FirstPCNOrlan = SetPhoneNumber(value);
				OnPropertyChanged("IsChangedFirstPCNOrlan");
			}
		}

		/// <summary>
		/// Gets or sets the telephone number for incoming calls (Secondary phone)
		/// </summary>
		public string SecondPCNOrlan
		{
			get { return GetPhoneNumber(ConfigProxy.Configuration.Sims[m_SimNumber].Voice.SecondPCNOrlan); }
			set
			{
                ConfigProxy.Configuration.Sims[m_SimNumber].Voice.SecondPCNOrlan = SetPhoneNumber(value);
				OnPropertyChanged("IsChangedSecondPCNOrlan");
			}
		}

		/// <summary>
		/// Gets or sets the attempts count number
		/// </summary>
		public byte CountAttempts
		{
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].Voice.AttemptCount; }
			set
			{
                ConfigProxy.Configuration.Sims[m_SimNumber].Voice.AttemptCount = value;
				OnPropertyChanged("IsChangedCountAttempts");
			}
		}

		/// <summary>
		/// Gets or sets the paramter (ACK Timeout)
		/// </summary>
		public byte AckTimeout
		{
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].Voice.AckTimeout; }
			set
			{
                ConfigProxy.Configuration.Sims[m_SimNumber].Voice.AckTimeout = value;
				OnPropertyChanged("IsChangedAckTimeout");
			}
		}

		/// <summary>
		/// Gets or sets the phone number for reception of incoming SMS messages and acceptance of commands (Primary phone number)
		/// </summary>
		public string FirstQueryOrlan
		{
            get { return GetPhoneNumber(ConfigProxy.Configuration.Sims[m_SimNumber].Voice.FirstQueryOrlan); }
			set
			{
                ConfigProxy.Configuration.Sims[m_SimNumber].Voice.FirstQueryOrlan = SetPhoneNumber(value);
				OnPropertyChanged("IsChangedFirstQueryOrlan");
			}
		}

		/// <summary>
		/// Gets or sets the phone number for reception of incoming SMS messages and acceptance of commands (Secondary phone number)
		/// </summary>
		public string SecondQueryOrlan
		{
            get { return GetPhoneNumber(ConfigProxy.Configuration.Sims[m_SimNumber].Voice.SecondQueryOrlan); }
			set
			{
                ConfigProxy.Configuration.Sims[m_SimNumber].Voice.SecondQueryOrlan = SetPhoneNumber(value);
				OnPropertyChanged("IsChangedSecondQueryOrlan");
			}
		}

		/// <summary>
		/// Gets or sets the flag indicating whether the roaming service is enabled
		/// </summary>
		public bool Roaming
		{
			// Bit 1 of WorkSettings is roaming; 253 (binary 11111101) clears only that bit in the
			// setter.
			get { return ((ConfigProxy.Configuration.Sims[m_SimNumber].Voice.WorkSettings & 2) == 2); }
			set
			{
				if (value)
                    ConfigProxy.Configuration.Sims[m_SimNumber].Voice.WorkSettings |= 2;
				else
                    ConfigProxy.Configuration.Sims[m_SimNumber].Voice.WorkSettings &= 253;
				OnPropertyChanged("IsChangedRoaming");
			}
		}

        public List<string> DTMFTypes { get; private set; }

	    /// <summary>
        /// Gets or sets the DTMF type for the voice device
		/// </summary>
		public string DTMFType
		{
		    get
		    {
                string res;
                // Bits 3 and 4 of WorkSettings hold the DTMF type. Example: WorkSettings 0x0B
                // (binary 00001011) shifts right to 1, and masking with 3 gives key 1, with the
                // enable and roaming bits shifted out.
                var key = (DtmfSendTypeEnum)((ConfigProxy.Configuration.Sims[m_SimNumber].Voice.WorkSettings >> 3) & 3);
                return _dtmfAndMessagesTypes.TryGetValue(key, out res)
		                ? res
		                : null;
		    }
            set
            {
                // Text with no entry in the map becomes AutoSend; the key is then moved into bits
                // 3 and 4.
                var typedByte = (byte)_dtmfAndMessagesTypes.FindDtmfKeyByValue(value);
                typedByte <<= 3;
                // 231 (binary 11100111) clears the old DTMF bits and keeps all the others, so the
                // new bits can be ORed in without mixing with the old value.
                ConfigProxy.Configuration.Sims[m_SimNumber].Voice.WorkSettings &= 231;
                ConfigProxy.Configuration.Sims[m_SimNumber].Voice.WorkSettings |= typedByte;
                OnPropertyChanged("IsChangedDTMFType");
            }
        }

        protected sealed override void ChangeImagePath()
        {
            ImagePath = Enabled ? "ok-green.png" : "ko-red.png";
        }

        public override void Update()
        {
            // Bindings of this object are refreshed before the base update runs.
            UpdateBinding(this);
            base.Update();
        }

        #region Original values

        public string OriginalFirstPCNOrlan
        {
            get { return GetPhoneNumber(this.ConfigProxyOrig.Configuration.Sims[m_SimNumber].Voice.FirstPCNOrlan); }
        }

        public string OriginalSecondPCNOrlan
        {
            get { return GetPhoneNumber(this.ConfigProxyOrig.Configuration.Sims[m_SimNumber].Voice.SecondPCNOrlan); }
        }

        public byte OriginalCountAttempts
        {
            get { return this.ConfigProxyOrig.Configuration.Sims[m_SimNumber].Voice.AttemptCount; }
        }

        public byte OriginalAckTimeout
        {
            get { return this.ConfigProxyOrig.Configuration.Sims[m_SimNumber].Voice.AckTimeout; }
        }

        public string OriginalFirstQueryOrlan
        {
            get { return GetPhoneNumber(this.ConfigProxyOrig.Configuration.Sims[m_SimNumber].Voice.FirstQueryOrlan); }
        }

        public string OriginalSecondQueryOrlan
        {
            get { return GetPhoneNumber(this.ConfigProxyOrig.Configuration.Sims[m_SimNumber].Voice.SecondQueryOrlan); }
        }

        /// <summary>
        /// Each IsChanged property compares the working value with the value read from the original
        /// proxy; phone numbers are compared as displayed text.
        /// </summary>
        public bool IsChangedFirstPCNOrlan
        {
            get { return !this.FirstPCNOrlan.Equals(this.OriginalFirstPCNOrlan); }
        }

        public bool IsChangedSecondPCNOrlan
        {
            get { return !this.SecondPCNOrlan.Equals(this.OriginalSecondPCNOrlan); }
        }

        public bool IsChangedCountAttempts
        {
            get { return !this.CountAttempts.Equals(this.OriginalCountAttempts); }
        }

        public bool IsChangedAckTimeout
        {
            get { return !this.AckTimeout.Equals(this.OriginalAckTimeout); }
        }

        public bool IsChangedFirstQueryOrlan
        {
            get { return !this.FirstQueryOrlan.Equals(this.OriginalFirstQueryOrlan); }
        }

        public bool IsChangedSecondQueryOrlan
        {
            get { return !this.SecondQueryOrlan.Equals(this.OriginalSecondQueryOrlan); }
        }

	    public string OriginalDTMFType
	    {
	        get
	        {
                string res;
                // Decoded the same way as DTMFType, but from the original configuration.
                var key = (DtmfSendTypeEnum)((this.ConfigProxyOrig.Configuration.Sims[m_SimNumber].Voice.WorkSettings >> 3) & 3);
                return _dtmfAndMessagesTypes.TryGetValue(key, out res)
                            ? res
                            : null;
	        }
	    }

        public bool IsChangedDTMFType
        {
            get { return !this.DTMFType.Equals(this.OriginalDTMFType); }
        }

        public bool OriginalEnabled
        {
            get
            {
                return
                    ((this.ConfigProxyOrig.Configuration.Sims[m_SimNumber].Voice.WorkSettings &
                      1) ==
                     1);
            }
        }

        public bool IsChangedEnabled
        {
            get { return !this.Enabled.Equals(this.OriginalEnabled); }
        }

        public bool OriginalRoaming
        {
            get
            {
                return
                    ((this.ConfigProxyOrig.Configuration.Sims[m_SimNumber].Voice.WorkSettings &
                      2) == 2);
            }
        }

        public bool IsChangedRoaming
        {
            get { return !this.Roaming.Equals(this.OriginalRoaming); }
        }
        #endregion

        #region Operators

        private List<string> _operatorName;
        public List<string> OperatorName
        {
            get
            {
                // The list is rebuilt from m_Operators on every read and cached in _operatorName,
                // so a value given to the setter is replaced on the next read; null is returned
                // while no operator list is set.
                if (m_Operators != null)
                    return _operatorName = new List<string>(from n in m_Operators select n.Name);

                return null;
            }
            set
            {
                _operatorName = value;
            }
        }

        public string SelectedOperatorName { get; set; }

        public ObservableCollection<OperatorViewModel> Operators
        {
            get
            {
                return this.m_Operators;
            }
            set
            {
                this.m_Operators = value;
            }
        }

      
        private CommandViewModel m_ReadOperatorSettings;
        public CommandViewModel ReadOperatorSettings
        {
            get
            {
                // Created on first access and reused afterwards; executing it runs
                // DoReadOperatorSettings.
                return m_ReadOperatorSettings ??
                    (m_ReadOperatorSettings = new CommandViewModel(
                        Language.Use,
                        new RelayCommand(_ => DoReadOperatorSettings())));
            }
        }

        //Method to Read Operators
        private void DoReadOperatorSettings()
        {
            // Matches the operator by exact name; nothing happens when no name is selected or no
            // operator has that name.
            var selectedItem = m_Operators.FirstOrDefault(n => n.Name.Equals(SelectedOperatorName));
            if (selectedItem != null)
            {
                // An exception from any phone setter is swallowed, so numbers already copied
                // before the failure stay in the configuration.
                try
                {
                    FirstPCNOrlan = selectedItem.VoiceFirstPCNOrlan;
                    SecondPCNOrlan = selectedItem.VoiceSecondPCNOrlan;
                    FirstQueryOrlan = selectedItem.VoiceFirstQueryOrlan;
                    SecondQueryOrlan = selectedItem.VoiceSecondQueryOrlan;

                    // The setters announce only the IsChanged properties, so the values themselves
                    // are announced here for the bound fields to refresh.
                    OnPropertyChanged("FirstPCNOrlan");
                    OnPropertyChanged("SecondPCNOrlan");
                    OnPropertyChanged("FirstQueryOrlan");
                    OnPropertyChanged("SecondQueryOrlan");
                }
                catch (System.Exception)
                {
                }
            }
        }

        #endregion
    }

    static class VoiceViewModelExtensions
    {
        /// <summary>
        /// Returns the key of the first pair whose value equals the text by ordinal comparison.
        /// When nothing matches, including for null text, it returns AutoSend.
        /// </summary>
        internal static DtmfSendTypeEnum FindDtmfKeyByValue(this IEnumerable<KeyValuePair<DtmfSendTypeEnum, string>> dic, string value)
        {
            foreach (var pair in dic.Where(item => item.Value == value))
            {
                return pair.Key;
            }

            return DtmfSendTypeEnum.AutoSend;
        }
    }
}
