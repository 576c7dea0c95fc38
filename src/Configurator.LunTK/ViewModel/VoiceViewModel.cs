/*
 * Edits the voice settings of one SIM in the configuration: an enable flag and a roaming flag
 * packed in WorkSettings, four phone numbers, an attempt count and an acknowledgement timeout.
 * Each setting has a current getter and setter on the working configuration, an Original getter on
 * the original configuration, and an IsChanged getter comparing the two. Setters raise the
 * matching IsChanged notification. When an operator list is supplied, a command copies the chosen
 * operator's four voice numbers into the current settings. Phone numbers pass through the base
 * class's GetPhoneNumber and SetPhoneNumber in both directions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Configurator.CommonViewModel;
using Languages;
using NorbeRex.LunTK.Model;
using NorbeRex.LunTK.Model.Enums;

namespace NorbeRex.LunTK.ViewModel
{
    public class VoiceViewModel : SimBaseViewModel
    {
        private LunTKConfigurationProxy ConfigProxy
        {
            get { return _model as LunTKConfigurationProxy; }
        }

        private LunTKConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as LunTKConfigurationProxy; }
        }
        #region Private Members

        /// <summary>
        /// Maps each of the three DTMF send types to a one-character code from 1 to 3.
        /// </summary>
        private static readonly Dictionary<DTMFSendTypeEnum, string> DTMFAndMessagesTypes;

        static VoiceViewModel()
        {
            DTMFAndMessagesTypes = new Dictionary<DTMFSendTypeEnum, string>
            {
                {DTMFSendTypeEnum.AutoSend, "1"},
                {DTMFSendTypeEnum.BaseSend, "2"},
                {DTMFSendTypeEnum.ModemSend, "3"}
            };
        }
        #endregion


        #region Constructors
        /// <summary>
        /// Chains to the two-argument constructor first, so the base is set up before the steps
        /// here run. It then builds operator names, preselects the first name, sets the image from
        /// Enabled and calls the model's CloneVoice.
        /// </summary>
        public VoiceViewModel(BaseLunTKConfigurationProxy model, byte simNumber, ObservableCollection<OperatorViewModel> operators) : this(model, simNumber)
        {
            m_Operators = operators;
            OperatorName = new List<string>(m_Operators.Select(n => n.Name));
            SelectedOperatorName = OperatorName.FirstOrDefault();
            ChangeImagePath();
            _model.CloneVoice();
        }
        public VoiceViewModel(BaseLunTKConfigurationProxy model, byte simNumber = 0)
            : base(model, simNumber)
        {
        }
        #endregion // Constructors
        /// <summary>
        /// A call with only the model resolves here rather than to the optional-argument overload,
        /// because C# prefers the candidate that needs no default values. Both paths end with SIM
        /// 0.
        /// </summary>
        public VoiceViewModel(BaseLunTKConfigurationProxy model): this(model, 0)
        {}

        #region Presentation Members

        /// <summary>
        /// Each read rebuilds the list from the operators' names and overwrites the field, so a
        /// value set through the setter lasts only until the next read. With no operators the
        /// result is null.
        /// </summary>
        public List<string> OperatorName
        {
            get
            {
                return m_Operators != null ? _operatorName = new List<string>(m_Operators.Select(n => n.Name)) : null;
            }
            set { _operatorName = value; }
        }

        private List<string> _operatorName;

        public string SelectedOperatorName { get; set; }

        public ObservableCollection<OperatorViewModel> Operators
        {
            get { return m_Operators; }
            set { m_Operators = value; }
        }
        public ObservableCollection<OperatorViewModel> m_Operators;

        private CommandViewModel m_ReadOperatorSettings;

        /// <summary>
        /// The command is created on first read and reused afterward; running it calls
        /// DoReadOperatorSettings.
        /// </summary>
        public CommandViewModel ReadOperatorSettings
        {
            get
            {
                return m_ReadOperatorSettings ?? (m_ReadOperatorSettings =
                    new CommandViewModel(Language.Use, new RelayCommand(param => DoReadOperatorSettings()))
                );
            }
        }
        private void DoReadOperatorSettings()
        {
            // The first operator whose name equals the selected name is used; with no match
            // nothing changes.
            var selectedOperator = m_Operators.FirstOrDefault(n => n.Name.Equals(SelectedOperatorName));

            if (selectedOperator != null)
            {
                // Any exception stops the copy and is caught and discarded, so numbers assigned
                // before it stay changed.
                try
                {
                    // Assigning through the properties stores each number via SetPhoneNumber and
                    // raises its IsChanged notification. The four notifications below then refresh
                    // the values themselves.
                    FirstPCNOrlan = selectedOperator.VoiceFirstPCNOrlan;
                    SecondPCNOrlan = selectedOperator.VoiceSecondPCNOrlan;
                    FirstQueryOrlan = selectedOperator.VoiceFirstQueryOrlan;
                    SecondQueryOrlan = selectedOperator.VoiceSecondQueryOrlan;

                    OnPropertyChanged("FirstPCNOrlan");
                    OnPropertyChanged("SecondPCNOrlan");
                    OnPropertyChanged("FirstQueryOrlan");
                    OnPropertyChanged("SecondQueryOrlan");
                }
                catch (Exception)
                {

                }
            }
        }
        #endregion


        #region Private Helpers

        /// <summary>
        /// Green image when voice is enabled, red otherwise; the Enabled setter calls this again.
        /// </summary>
        protected override void ChangeImagePath()
        {
            ImagePath = Enabled ? "ok-green.png" : "ko-red.png";
        }
        #endregion // Private Helpers

        #region Base members

        /// <summary>
        /// Refreshes this object's bindings before the base update runs.
        /// </summary>
        public override void Update()
        {
            UpdateBinding(this);
            base.Update();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Bit 0 of WorkSettings holds this flag and bit 1 holds Roaming, so both properties share
        /// one byte of the SIM's voice settings.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return 0x01 == (ConfigProxy.Configuration.Sims[m_SimNumber].Voice.WorkSettings & 0x01);
            }
            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.Sims[m_SimNumber].Voice.WorkSettings |= 0x01;
                }
                else
                {
                    // Masking with 0xFE clears only bit 0; for example, 0x03 becomes 0x02 and
                    // roaming stays set.
                    ConfigProxy.Configuration.Sims[m_SimNumber].Voice.WorkSettings &= 0xFE;
                }
                // After the bit changes, the image is updated and RaiseUpdated runs before the
                // IsChanged notification.
                ChangeImagePath();
                RaiseUpdated();
                OnPropertyChanged("IsChangedEnabled");
            }
        }
        public bool OriginalEnabled
        {
            get
            {
                return 0x01 == (ConfigProxyOrig.Configuration.Sims[m_SimNumber].Voice.WorkSettings & 0x01);
            }
        }
        public bool IsChangedEnabled
        {
            get
            {
                return !Enabled.Equals(OriginalEnabled);
            }
        }

        /// <summary>
        /// The stored form is whatever SetPhoneNumber returns, and the getter converts it back.
        /// Current and original values are therefore compared as converted strings.
        /// </summary>
        public string FirstPCNOrlan
        {
            get
            {
                return GetPhoneNumber(ConfigProxy.Configuration.Sims[m_SimNumber].Voice.FirstPCNOrlan);
            }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].Voice.FirstPCNOrlan = SetPhoneNumber(value);
                OnPropertyChanged("IsChangedFirstPCNOrlan");
            }
        }
        public string OriginalFirstPCNOrlan
        {
            get
            {
                return GetPhoneNumber(ConfigProxyOrig.Configuration.Sims[m_SimNumber].Voice.FirstPCNOrlan);
            }
        }
        public bool IsChangedFirstPCNOrlan
        {
            get
            {
                return !FirstPCNOrlan.Equals(OriginalFirstPCNOrlan);
            }
        }

        public string SecondPCNOrlan
        {
            get
            {
                return GetPhoneNumber(ConfigProxy.Configuration.Sims[m_SimNumber].Voice.SecondPCNOrlan);
            }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].Voice.SecondPCNOrlan = SetPhoneNumber(value);
                OnPropertyChanged("IsChangedSecondPCNOrlan");
            }
        }
        public string OriginalSecondPCNOrlan
        {
            get
            {
                return GetPhoneNumber(ConfigProxyOrig.Configuration.Sims[m_SimNumber].Voice.SecondPCNOrlan);
            }
        }
        public bool IsChangedSecondPCNOrlan
        {
            get
            {
                return !SecondPCNOrlan.Equals(OriginalSecondPCNOrlan);
            }
        }

        /// <summary>
        /// Stored as a raw byte from 0 to 255, with no range check here; AckTimeout below is
        /// handled the same way.
        /// </summary>
        public byte CountAttempts
        {
            get
            {
                return ConfigProxy.Configuration.Sims[m_SimNumber].Voice.AttemptCount;
            }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].Voice.AttemptCount = value;
                OnPropertyChanged("IsChangedCountAttempts");
            }
        }
        public byte OriginalCountAttempts
        {
            get
            {
                return ConfigProxyOrig.Configuration.Sims[m_SimNumber].Voice.AttemptCount;
            }
        }
        public bool IsChangedCountAttempts
        {
            get
            {
                return !CountAttempts.Equals(OriginalCountAttempts);
            }
        }

        public byte AckTimeout
        {
            get
            {
                return ConfigProxy.Configuration.Sims[m_SimNumber].Voice.AckTimeout;
            }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].Voice.AckTimeout = value;
                OnPropertyChanged("IsChangedAckTimeout");
            }
        }
        public byte OriginalAckTimeout
        {
            get
            {
                return ConfigProxyOrig.Configuration.Sims[m_SimNumber].Voice.AckTimeout;
            }
        }
        public bool IsChangedAckTimeout
        {
            get
            {
                return !AckTimeout.Equals(OriginalAckTimeout);
            }
        }
        public bool Roaming
        {
            get
            {
                return 0x02 == (ConfigProxy.Configuration.Sims[m_SimNumber].Voice.WorkSettings & 0x02);
            }
            set
            {
                // Masking with 0xFD clears only bit 1 and leaves the enable flag; for example,
                // 0x03 becomes 0x01.
                if (value) ConfigProxy.Configuration.Sims[m_SimNumber].Voice.WorkSettings |= 0x02;
                else ConfigProxy.Configuration.Sims[m_SimNumber].Voice.WorkSettings &= 0xFD;
                OnPropertyChanged("IsChangedRoaming");
            }
        }
        public bool OriginalRoaming
        {
            get
            {
                return 0x02 == (ConfigProxyOrig.Configuration.Sims[m_SimNumber].Voice.WorkSettings & 0x02);
            }
        }
        public bool IsChangedRoaming
        {
            get
            {
                return !Roaming.Equals(OriginalRoaming);
            }
        }

        /// <summary>
        /// Follows the FirstPCNOrlan pattern and is one of the four numbers the operator command
        /// overwrites.
        /// </summary>
        public string FirstQueryOrlan
        {
            get
            {
                return GetPhoneNumber(ConfigProxy.Configuration.Sims[m_SimNumber].Voice.FirstQueryOrlan);
            }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].Voice.FirstQueryOrlan = SetPhoneNumber(value);
                OnPropertyChanged("IsChangedFirstQueryOrlan");
            }
        }
        public string OriginalFirstQueryOrlan
        {
            get
            {
                return GetPhoneNumber(ConfigProxyOrig.Configuration.Sims[m_SimNumber].Voice.FirstQueryOrlan);
            }
        }
        public bool IsChangedFirstQueryOrlan
        {
            get
            {
                return !FirstQueryOrlan.Equals(OriginalFirstQueryOrlan);
            }
        }

        public string SecondQueryOrlan
        {
            get
            {
                return GetPhoneNumber(ConfigProxy.Configuration.Sims[m_SimNumber].Voice.SecondQueryOrlan);
            }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].Voice.SecondQueryOrlan = SetPhoneNumber(value);
                OnPropertyChanged("IsChangedSecondQueryOrlan");
            }
        }
        public string OriginalSecondQueryOrlan
        {
            get
            {
                return GetPhoneNumber(ConfigProxyOrig.Configuration.Sims[m_SimNumber].Voice.SecondQueryOrlan);
            }
        }
        public bool IsChangedSecondQueryOrlan
        {
            get
            {
                return !SecondQueryOrlan.Equals(OriginalSecondQueryOrlan);
            }
        }
        #endregion // Properties
    }
}
