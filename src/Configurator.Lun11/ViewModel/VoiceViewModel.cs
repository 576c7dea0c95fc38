/*
 * Exposes one SIM's voice channel settings for data binding: bit fields of Voice.WorkSettings (bit
 * 0 on, bit 1 roaming, bits 3 and 4 DTMF send type), the attempt count, the acknowledgement
 * timeout and four phone numbers converted by GetPhoneNumber and SetPhoneNumber. Each editable
 * value has an Original twin read from the proxy returned by GetOriginalLunConfigurationProxy and
 * an IsChanged property comparing the two, and each setter raises that IsChanged name. DTMF types
 * appear as localized strings mapped to DTMFSendTypeEnum through a static dictionary. When built
 * with an operator collection, the ReadOperatorSettings command copies the selected operator's
 * four voice numbers into the current configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Configurator.CommonViewModel;
using NorbeRex.Lun11.Extensions;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.Model.Enums;
using System.Collections.ObjectModel;

namespace NorbeRex.Lun11.ViewModel
{
    public class VoiceViewModel : SimBaseViewModel
    {
        /// <summary>
        /// Maps each DTMF send type to its localized display text; DTMFType and OriginalDTMFType
        /// decode bits 3 and 4 through it, and FindDtmfKeyByValue goes the other way. A bit pattern
        /// with no entry reads as null.
        /// </summary>
        private static readonly Dictionary<DTMFSendTypeEnum, string> DTMFAndMessagesTypes = new Dictionary<DTMFSendTypeEnum, string>
                                                                                                {
                                                                                                    { DTMFSendTypeEnum.AutoSend, Languages.Language.DTMFAuto },
                                                                                                    { DTMFSendTypeEnum.BaseSend, Languages.Language.DTMFBase },
                                                                                                    { DTMFSendTypeEnum.ModemSend, Languages.Language.DTMFModem }
                                                                                                };
        /// <summary>
        /// Assigned by the constructor or the Operators setter; OperatorName and
        /// DoReadOperatorSettings read it on each use.
        /// </summary>
        public ObservableCollection<OperatorViewModel> m_Operators;
        private CommandViewModel m_ReadOperatorSettings;

        /// <summary>
        /// Only this constructor fills the operator names and DTMF list, sets the status image and
        /// calls CloneVoice; the other two leave m_Operators and DTMFTypes null, so OperatorName
        /// then returns null.
        /// </summary>
        public VoiceViewModel(BaseLun11ConfigurationProxy model, byte simNumber, ObservableCollection<OperatorViewModel> operators)
            : this(model, simNumber)
        {
            m_Operators = operators; 
            OperatorName = new List<String>(m_Operators.Select(n => n.Name)); 
            // The first operator name is preselected, or null when the collection is empty.
            SelectedOperatorName = OperatorName.FirstOrDefault();


            DTMFTypes = new List<string>(DTMFAndMessagesTypes.Values);
            // When bits 3 and 4 have no dictionary entry the getter gives null, and the base send
            // type is written instead, which rewrites those bits and raises IsChangedDTMFType.
            if (DTMFType == null)
                DTMFType = Languages.Language.DTMFBase;

            ChangeImagePath();
            _model.CloneVoice();
        }

        /// <summary>
        /// simNumber defaults to 0; a call with only the model picks the one-argument constructor
        /// below, which also passes 0.
        /// </summary>
        public VoiceViewModel(BaseLun11ConfigurationProxy model, byte simNumber = 0)
            :base(model, simNumber)
        { }

        public VoiceViewModel(BaseLun11ConfigurationProxy model)
            : this(model, 0)
        { }

        public virtual bool Enabled
        {
            get
            {
                // Bit 0 of Voice.WorkSettings is the bit SimViewModel clears on this SIM when the
                // SIM is turned off.
                return ((_model as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].Voice.WorkSettings & 0x01) == 0x01;
            }
            set
            {
                if (value)
                    (_model as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].Voice.WorkSettings |= 0x01;
                else
                    (_model as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].Voice.WorkSettings &= 0xFE;

                // The bit is written before ChangeImagePath runs, because it reads Enabled back
                // from the configuration.
                SetNewValueEnabledVoiceorCSDChannel(value, true);
                ChangeImagePath();

                RaiseUpdated();
                OnPropertyChanged("IsChangedEnabled");
            }
        }

        public string FirstPCNOrlan
        {
            get
            {
                return GetPhoneNumber((_model as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].Voice.FirstPCNOrlan);
            }
            set
            {
                (_model as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].Voice.FirstPCNOrlan = SetPhoneNumber(value);
                // Only IsChangedFirstPCNOrlan is raised here; DoReadOperatorSettings raises
                // FirstPCNOrlan itself after assigning from code, and the other number setters
                // follow the same pattern.
                OnPropertyChanged("IsChangedFirstPCNOrlan");
            }
        }

        public string SecondPCNOrlan
        {
            get
            {
                return GetPhoneNumber((_model as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].Voice.SecondPCNOrlan);
            }
            set
            {
                (_model as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].Voice.SecondPCNOrlan = SetPhoneNumber(value);
                OnPropertyChanged("IsChangedSecondPCNOrlan");
            }
        }

        public byte CountAttempts
        {
            get
            {
                // The attempt count and timeout are raw bytes passed straight through, so any
                // value from 0 to 255 is accepted here.
                return (_model as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].Voice.AttemptCount;
            }
            set
            {
                (_model as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].Voice.AttemptCount = value;
                OnPropertyChanged("IsChangedCountAttempts");
            }
        }

        public byte AckTimeout
        {
            get
            {
                return (_model as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].Voice.AckTimeout;
            }
            set
            {
                (_model as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].Voice.AckTimeout = value;
                OnPropertyChanged("IsChangedAckTimeout");
            }
        }

        public string FirstQueryOrlan
        {
            get
            {
                return GetPhoneNumber((_model as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].Voice.FirstQueryOrlan);
            }
            set
            {
                (_model as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].Voice.FirstQueryOrlan = SetPhoneNumber(value);
                OnPropertyChanged("IsChangedFirstQueryOrlan");
            }
        }

        public string SecondQueryOrlan
        {
            get
            {
                return GetPhoneNumber((_model as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].Voice.SecondQueryOrlan);
            }
            set
            {
                (_model as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].Voice.SecondQueryOrlan = SetPhoneNumber(value);
                OnPropertyChanged("IsChangedSecondQueryOrlan");
            }
        }

        public bool Roaming
        {
            get
            {
                // Roaming here is bit 1 of Voice.WorkSettings, separate from bit 1 of GSMSettings
                // that SimViewModel.Roaming uses.
                return ((_model as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].Voice.WorkSettings & 0x02) == 0x02;
            }
            set
            {
                if (value)
                    (_model as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].Voice.WorkSettings |= 0x02;
                else
                    (_model as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].Voice.WorkSettings &= 0xFD;

                OnPropertyChanged("IsChangedRoaming");
            }
        }

        public List<string> DTMFTypes { get; private set; }

        public string DTMFType
        {
            get
            {
                // Shift binds tighter than &, so this is (WorkSettings >> 3) & 0x03, giving 0 to 3
                // from bits 3 and 4; for example WorkSettings 0x19 yields 3, looked up as the enum
                // member with that value.
                DTMFSendTypeEnum bitEnum = (DTMFSendTypeEnum)((_model as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].Voice.WorkSettings >> 3 & 0x03);
                string result;

                return DTMFAndMessagesTypes.TryGetValue(bitEnum, out result) ? result : null;
            }
            set
            {
                // Text with no matching entry, including null, falls back to AutoSend.
                byte bitValue = (byte)DTMFAndMessagesTypes.FindDtmfKeyByValue(value);

                // Example: a key of value 2 becomes 0x10; with WorkSettings 0x19, masking by 0xE7
                // leaves 0x01 and ORing gives 0x11, so bits 0 to 2 and 5 to 7 keep their values.
                bitValue <<= 3;

                ((Lun11ConfigurationProxy)_model).Configuration.Sims[m_SimNumber].Voice.WorkSettings &= 0xE7;
                ((Lun11ConfigurationProxy)_model).Configuration.Sims[m_SimNumber].Voice.WorkSettings |= bitValue;

                OnPropertyChanged("IsChangedDTMFType");
            }
        }

        protected sealed override void ChangeImagePath()
        {
            ImagePath = Enabled ? "ok-green.png" : "ko-red.png";
        }

        public override void Update()
        {
            UpdateBinding(this);
            base.Update();
        }

        /// <summary>
        /// The Original properties read the proxy returned by GetOriginalLunConfigurationProxy;
        /// their setters discard any value, so a binding cannot change the original through them.
        /// </summary>
        public string OriginalFirstPCNOrlan
        {
            get
            {
                return GetPhoneNumber((_model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].Voice.FirstPCNOrlan);
            }
            set
            {
                // NOP
            }
        }

        public string OriginalSecondPCNOrlan 
        {
            get
            {
                return GetPhoneNumber((_model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].Voice.SecondPCNOrlan);
            }
            set
            {
                // NOP
            }
        }

        public byte OriginalCountAttempts
        {
            get
            {
                return (_model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].Voice.AttemptCount;
            }
            set
            {
                // NOP
            }
        }

        public byte OriginalAckTimeout
        {
            get
            {
                return (_model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].Voice.AckTimeout;
            }
            set
            {
                // NOP
            }
        }

        public string OriginalFirstQueryOrlan 
        {
            get
            {
                return GetPhoneNumber((_model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].Voice.FirstQueryOrlan);
            }
            set
            {
                // NOP
            }
        }

        public string OriginalSecondQueryOrlan 
        {
            get
            {
                return GetPhoneNumber((_model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].Voice.SecondQueryOrlan);
            }
            set
            {
                // NOP
            }
        }

        /// <summary>
        /// Phone numbers are compared as the strings GetPhoneNumber produces, so two stored values
        /// that format the same count as unchanged.
        /// </summary>
        public bool IsChangedFirstPCNOrlan
        {
            get
            {
                return !FirstPCNOrlan.Equals(OriginalFirstPCNOrlan);
            }
        }

        public bool IsChangedSecondPCNOrlan
        {
            get
            {
                return !SecondPCNOrlan.Equals(OriginalSecondPCNOrlan);
            }
        }

        public bool IsChangedCountAttempts
        {
            get
            {
                return !CountAttempts.Equals(OriginalCountAttempts);
            }
        }

        public bool IsChangedAckTimeout
        {
            get
            {
                return !AckTimeout.Equals(OriginalAckTimeout);
            }
        }

        public bool IsChangedFirstQueryOrlan
        {
            get
            {
                return !FirstQueryOrlan.Equals(OriginalFirstQueryOrlan);
            }
        }

        public bool IsChangedSecondQueryOrlan
        {
            get
            {
                return !SecondQueryOrlan.Equals(OriginalSecondQueryOrlan);
            }
        }

        public string OriginalDTMFType
        {
            get
            {
                DTMFSendTypeEnum bitEnum = (DTMFSendTypeEnum)((_model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].Voice.WorkSettings >> 3 & 0x03);
                string result;

                // Same decoding as DTMFType, applied to the original configuration's WorkSettings.
                return DTMFAndMessagesTypes.TryGetValue(bitEnum, out result) ? result : null;
            }
            set
            {
                // NOP
            }
        }

        public bool IsChangedDTMFType
        {
            get
            {
                return !DTMFType.Equals(OriginalDTMFType);
            }
        }

        public bool OriginalEnabled
        {
            get
            {
                return ((_model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].Voice.WorkSettings & 0x01) == 0x01;
            }
            set
            {
                // NOP
            }
        }

        public bool IsChangedEnabled
        {
            get
            {
                return !Enabled.Equals(OriginalEnabled);
            }
        }

        public bool OriginalRoaming 
        {
            get
            {
                return ((_model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy).Configuration.Sims[m_SimNumber].Voice.WorkSettings & 0x02) == 0x02;
            }
            set
            {
                // NOP
            }
        }

        public bool IsChangedRoaming
        {
            get
            {
                return !Roaming.Equals(OriginalRoaming);
            }
        }

        private List<string> _operatorName;
        /// <summary>
        /// Each read rebuilds the list from the current operators and overwrites _operatorName, so
        /// a value assigned through the setter is not returned while m_Operators is set.
        /// </summary>
        public List<string> OperatorName 
        { get
            {
                if (m_Operators != null)
                    return _operatorName = new List<String>(m_Operators.Select(n => n.Name));
                else
                    return null;
            }
            set 
            { _operatorName = value; }
        }       // объявляем список имен для последующего его заполнения
        /// <summary>
        /// DoReadOperatorSettings looks the operator up by this text.
        /// </summary>
        public string SelectedOperatorName {get;set;} // выбранное имя под-множества компонентов

 
	    public ObservableCollection<OperatorViewModel> Operators
	    {
	        set
	        {
	            m_Operators = value;
	        }
	        get
	        {
	            return m_Operators;
	        }
        }// объявляем список компонентов (полные наборы данных)

        public CommandViewModel ReadOperatorSettings
        {
            get
            {
                // The command is created on first read and reused; it carries the localized Use
                // caption and runs DoReadOperatorSettings.
                return m_ReadOperatorSettings ?? (m_ReadOperatorSettings = new CommandViewModel(Languages.Language.Use, new RelayCommand(param => DoReadOperatorSettings())));
            }
        }

        private void DoReadOperatorSettings()
        {
            // Takes the first operator whose Name equals the selected name; nothing happens when
            // none matches.
            OperatorViewModel item = m_Operators.FirstOrDefault(n => n.Name.Equals(SelectedOperatorName));
            if (item != null)
            {
                try
                {
                    // Each assignment goes through its setter, which converts with SetPhoneNumber
                    // and raises the IsChanged name; if one throws, the numbers already assigned
                    // stay in the configuration and the error box is shown.
                    FirstPCNOrlan = item.VoiceFirstPCNOrlan;
                    SecondPCNOrlan = item.VoiceSecondPCNOrlan;
                    FirstQueryOrlan = item.VoiceFirstQueryOrlan;
                    SecondQueryOrlan = item.VoiceSecondQueryOrlan;

                    // The setters do not raise the value properties' own names, so they are raised
                    // here for the fields to show the copied numbers.
                    OnPropertyChanged("FirstPCNOrlan");
                    OnPropertyChanged("SecondPCNOrlan");
                    OnPropertyChanged("FirstQueryOrlan");
                    OnPropertyChanged("SecondQueryOrlan");
                }
                catch (Exception)
                {
                    MessageBox.Show(Application.Current.MainWindow, Languages.Language.OperatorSettingsError, "", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

       
    }

    internal static class VoiceViewModelExtensions
    {
        internal static DTMFSendTypeEnum FindDtmfKeyByValue(this IEnumerable<KeyValuePair<DTMFSendTypeEnum, string>> dic, string value)
        {
            // Returns the key of the first entry whose text equals value under ordinal ==, or
            // AutoSend when there is none.
            return dic.Where(item => item.Value == value).Select(pair => pair.Key).DefaultIfEmpty(DTMFSendTypeEnum.AutoSend).First();
        }
    }
}
