/*
 * Exposes one SIM's voice-channel settings for binding, reading and writing
 * `Configuration.Sims[m_SimNumber].Voice` on the working proxy, while each Original property reads
 * the same field from the proxy returned by `GetOriginalLunConfigurationProxy`, so each IsChanged
 * property compares the two. The `WorkSettings` byte packs three settings: bit 0 is the enable
 * flag, bit 1 is roaming and bits 3–4 hold the DTMF send type. The constructor that takes
 * operators fills the operator names and DTMF list, defaults the DTMF type, sets the image and
 * then calls `CloneVoice`. The ReadOperatorSettings command copies the selected operator's four
 * numbers into the working configuration.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Configurator.CommonViewModel;
using Languages;
using NorbeRex.Lun25Mod2.Model;
using NorbeRex.Lun25Mod2.Model.Enums;

namespace NorbeRex.Lun25Mod2.ViewModel
{

    public class VoiceViewModel : SimBaseViewModel
    {
        #region fields
        /// <summary>
        /// Cast with `as`, so it yields null when `_model` is not a `Lun25m2ConfigurationProxy`,
        /// and every accessor below would then throw `NullReferenceException`.
        /// </summary>
        private Lun25m2ConfigurationProxy ConfigProxy => _model as Lun25m2ConfigurationProxy;

        /// <summary>
        /// Re-fetched on every access; all Original and IsChanged properties read through it.
        /// </summary>
        private Lun25m2ConfigurationProxy ConfigProxyOrig => _model.GetOriginalLunConfigurationProxy() as Lun25m2ConfigurationProxy;

        /// <summary>
        /// A static readonly initializer, so the localized `Language` strings are captured once per
        /// process. Its values feed `DTMFTypes`, the DTMF getters decode through it, and
        /// `FindDtmfKeyByValue` maps a display string back to its key.
        /// </summary>
        readonly private static Dictionary<DTMFSendTypeEnum, string> DTMFAndMessagesTypes = new Dictionary<DTMFSendTypeEnum, string>
            {
                 {DTMFSendTypeEnum.AutoSend, Language.DTMFAuto}
                ,{DTMFSendTypeEnum.BaseSend, Language.DTMFBase}
                ,{DTMFSendTypeEnum.ModemSend, Language.DTMFModem}
            };

        /// <summary>
        /// Shared with the `Operators` property; `DoReadOperatorSettings` dereferences it without a
        /// null check.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<OperatorViewModel> m_Operators;

        #endregion

        #region .ctor

        /// <summary>
        /// Chains to the two-argument constructor first, so `m_SimNumber` and `_model` are set
        /// before any `WorkSettings` access below. `SelectedOperatorName` becomes null when the
        /// operator collection is empty.
        /// </summary>
        public VoiceViewModel(Model.BaseLun25m2ConfigurationProxy model, byte simNumber
           , System.Collections.ObjectModel.ObservableCollection<OperatorViewModel> operators) : this(model, simNumber)
        {
            m_Operators = operators;

            OperatorName =
                new List<string>(
                m_Operators.Select(n => n.Name));

            SelectedOperatorName = OperatorName.FirstOrDefault();
            
            DTMFTypes = new List<string>(DTMFAndMessagesTypes.Values);
            // Bits 3–4 decode to one of four values but the dictionary has three entries, so at
            // least one stored value reads as null. That case is rewritten to the base-send type.
            if (DTMFType == null)
                DTMFType = Language.DTMFBase;
            ChangeImagePath();
            // Runs after the DTMF default is written, so that write is already in the working
            // configuration when `CloneVoice` is called.
            _model.CloneVoice();
        }

        /// <summary>
        /// Used alone, this leaves `m_Operators` and `DTMFTypes` null and skips `CloneVoice`, so
        /// `OperatorName` then returns null.
        /// </summary>
        public VoiceViewModel(Model.BaseLun25m2ConfigurationProxy model, byte simNumber = 0)
            : base(model, simNumber)
        {
        }

        public VoiceViewModel(Model.BaseLun25m2ConfigurationProxy model)
            : this(model, 0)
        {
        }

        #endregion

        #region Order Enabled

        /// <summary>
        /// Bit 0 of `WorkSettings`. The setter touches only that bit; for example, 0x0B set false
        /// gives 0x0B &amp; 0xFE = 0x0A. The image and update notifications follow the write so
        /// they see the new state.
        /// </summary>
        public virtual bool Enabled
        {
            get { return (1 == (ConfigProxy.Configuration.Sims[m_SimNumber].Voice.WorkSettings & 0x01)); }
            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.Sims[m_SimNumber].Voice.WorkSettings |= 1;
                }
                else
                    ConfigProxy.Configuration.Sims[m_SimNumber].Voice.WorkSettings &= 0xFE;

                ChangeImagePath();
                RaiseUpdated();
                OnPropertyChanged("IsChangedEnabled");
            }
        }

        #endregion

        #region First PCN Orlan

        /// <summary>
        /// The stored form is converted by the base `GetPhoneNumber`/`SetPhoneNumber` pair. The
        /// setter notifies only the IsChanged flag; `DoReadOperatorSettings` raises the value
        /// notification itself.
        /// </summary>
        public string FirstPCNOrlan
        {
            get { return GetPhoneNumber(ConfigProxy.Configuration.Sims[m_SimNumber].Voice.FirstPCNOrlan); }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].Voice.FirstPCNOrlan = SetPhoneNumber(value);
                OnPropertyChanged("IsChangedFirstPCNOrlan");
            }
        }

        #endregion

        #region Second PCN Orlan

        public string SecondPCNOrlan
        {
            get { return GetPhoneNumber(ConfigProxy.Configuration.Sims[m_SimNumber].Voice.SecondPCNOrlan); }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].Voice.SecondPCNOrlan = SetPhoneNumber(value);
                OnPropertyChanged("IsChangedSecondPCNOrlan");
            }
        }

        #endregion

        #region Count Attempts

        /// <summary>
        /// The raw byte is stored with no range check.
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

        #endregion

        #region Ack Timeout

        public byte AckTimeout
        {
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].Voice.AckTimeout; }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].Voice.AckTimeout = value;
                OnPropertyChanged("IsChangedAckTimeout");
            }
        }

        #endregion

        #region First Query Orlan

        public string FirstQueryOrlan
        {
            get { return GetPhoneNumber(ConfigProxy.Configuration.Sims[m_SimNumber].Voice.FirstQueryOrlan); }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].Voice.FirstQueryOrlan = SetPhoneNumber(value);
                OnPropertyChanged("IsChangedFirstQueryOrlan");
            }
        }

        #endregion

        #region Second Query Orlan

        public string SecondQueryOrlan
        {
            get { return GetPhoneNumber(ConfigProxy.Configuration.Sims[m_SimNumber].Voice.SecondQueryOrlan); }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].Voice.SecondQueryOrlan = SetPhoneNumber(value);
                OnPropertyChanged("IsChangedSecondQueryOrlan");
            }
        }

        #endregion


        #region Roaming

        /// <summary>
        /// Bit 1 of `WorkSettings`; for example, 0x03 cleared with 0xFD gives 0x01, leaving the
        /// enable bit intact.
        /// </summary>
        public bool Roaming
        {
            get
            {
                return (0x2 == (ConfigProxy.Configuration.Sims[m_SimNumber].Voice.WorkSettings & 0x02));
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.Sims[m_SimNumber].Voice.WorkSettings |= 0x02;
                else
                    ConfigProxy.Configuration.Sims[m_SimNumber].Voice.WorkSettings &= 0xFD;
                OnPropertyChanged("IsChangedRoaming");
            }
        }

        #endregion

        #region DTMFType

        public List<string>  DTMFTypes { get; private set; }

        /// <summary>
        /// Display strings come from the dictionary, and their order follows the dictionary's
        /// enumeration.
        /// </summary>
        public string DTMFType
        {
            get
            {
                string result;
                // For example, `WorkSettings` 0x09 gives (0x09 >> 3) & 3 = 1, so the key is the
                // enum member whose value is 1.
                var key = (DTMFSendTypeEnum)((ConfigProxy.Configuration.Sims[m_SimNumber].Voice.WorkSettings >> 3) & 0x03);
                return DTMFAndMessagesTypes.TryGetValue(key, out result) ? result : null;
            }
            set
            {
                // An unknown or null string falls back to `AutoSend` in `FindDtmfKeyByValue`.
                var key = (byte)DTMFAndMessagesTypes.FindDtmfKeyByValue(value);
                key = (byte)(key << 3);
                // 0xE7 clears only bits 3–4 before the OR, so an old type cannot merge with the
                // new one. For example, 0x1B & 0xE7 = 0x03, and OR with key 2 << 3 (0x10) gives
                // 0x13.
                ConfigProxy.Configuration.Sims[m_SimNumber].Voice.WorkSettings &= 0xE7;
                ConfigProxy.Configuration.Sims[m_SimNumber].Voice.WorkSettings |= key;
                OnPropertyChanged("IsChangedDTMFType");
            }
        }

        #endregion

        #region ImagePath

        /// <summary>
        /// Chooses the status icon from bit 0 of `WorkSettings`; it is called by the full
        /// constructor and by the `Enabled` setter.
        /// </summary>
        protected sealed override void ChangeImagePath()
        {
            ImagePath = Enabled ? "ok-green.png" : "ko-red.png";
        }
        #endregion

        /// <summary>
        /// Refreshes this object's bindings before the base update runs.
        /// </summary>
        public override void Update()
        {
            UpdateBinding(this);
            base.Update();
        }

        #region Original properties

        /// <summary>
        /// Passes through the same `GetPhoneNumber` conversion as the working value, so the
        /// IsChanged comparisons match formatted strings.
        /// </summary>
        public string OriginalFirstPCNOrlan { get { return GetPhoneNumber(ConfigProxyOrig.Configuration.Sims[m_SimNumber].Voice.FirstPCNOrlan); } }

        public string OriginalSecondPCNOrlan { get { return GetPhoneNumber(ConfigProxyOrig.Configuration.Sims[m_SimNumber].Voice.SecondPCNOrlan); } }

        public byte OriginalCountAttempts { get { return ConfigProxyOrig.Configuration.Sims[m_SimNumber].Voice.AttemptCount; } }

        public byte OriginalAckTimeout { get { return ConfigProxyOrig.Configuration.Sims[m_SimNumber].Voice.AckTimeout; } }

        public string OriginalFirstQueryOrlan { get { return GetPhoneNumber(ConfigProxyOrig.Configuration.Sims[m_SimNumber].Voice.FirstQueryOrlan); } }

        public string OriginalSecondQueryOrlan { get { return GetPhoneNumber(ConfigProxyOrig.Configuration.Sims[m_SimNumber].Voice.SecondQueryOrlan); } }

        #endregion

        #region ChangedVoiceProperties

        /// <summary>
        /// `string.Equals` is ordinal and case-sensitive, so any difference in formatting counts as
        /// a change.
        /// </summary>
        public bool IsChangedFirstPCNOrlan
        {
            get { return !FirstPCNOrlan.Equals(OriginalFirstPCNOrlan); }
        }

        public bool IsChangedSecondPCNOrlan
        {
            get { return !SecondPCNOrlan.Equals(OriginalSecondPCNOrlan); }
        }

        public bool IsChangedCountAttempts
        {
            get { return !CountAttempts.Equals(OriginalCountAttempts); }
        }

        public bool IsChangedAckTimeout
        {
            get { return !AckTimeout.Equals(OriginalAckTimeout); }
        }

        public bool IsChangedFirstQueryOrlan
        {
            get { return !FirstQueryOrlan.Equals(OriginalFirstQueryOrlan); }
        }

        public bool IsChangedSecondQueryOrlan
        {
            get { return !SecondQueryOrlan.Equals(OriginalSecondQueryOrlan); }
        }

        /// <summary>
        /// Decodes bits 3–4 of the original `WorkSettings` exactly as `DTMFType` does, including
        /// returning null for an unmapped value.
        /// </summary>
        public string OriginalDTMFType
        {
            get
            {
                string result;
                var key = (DTMFSendTypeEnum)((ConfigProxyOrig.Configuration.Sims[m_SimNumber].Voice.WorkSettings >> 3) & 0x03);
                return DTMFAndMessagesTypes.TryGetValue(key, out result) ? result : null;
            }
        }

        public bool IsChangedDTMFType
        {
            get { return !DTMFType.Equals(OriginalDTMFType); }
        }

        /// <summary>
        /// Reads bit 0 of the original settings, mirroring `Enabled`.
        /// </summary>
        public bool OriginalEnabled
        {
            get { return 1 == (ConfigProxyOrig.Configuration.Sims[m_SimNumber].Voice.WorkSettings & 0x01); }
        }

        public bool IsChangedEnabled
        {
            get { return !Enabled.Equals(OriginalEnabled); }
        }

        public bool OriginalRoaming
        {
            get { return 0x2 == (ConfigProxyOrig.Configuration.Sims[m_SimNumber].Voice.WorkSettings & 0x02); }
        }

        public bool IsChangedRoaming
        {
            get { return !Roaming.Equals(OriginalRoaming); }
        }

        #endregion

        #region Заполнение настроек оператора

        public List<string> OperatorName { 
            get
            {
                // Rebuilt from `m_Operators` on every read, so a value assigned through the setter
                // is never returned. It yields null while no operator collection is attached.
                return m_Operators != null ? (_operatorName = new List<string>(m_Operators.Select(n => n.Name))) : null;
            }
            set { _operatorName = value; }
        }

        /// <summary>
        /// Has no change notification; `DoReadOperatorSettings` matches it against operator names
        /// exactly.
        /// </summary>
        public string SelectedOperatorName { get; set; }
        
        public System.Collections.ObjectModel.ObservableCollection<OperatorViewModel> Operators
        {
            get { return m_Operators; }

            set
            {
                m_Operators = value;
            }
        }

        public CommandViewModel ReadOperatorSettings
        {
            get
            {
                // Created on first access and cached, so every binding shares one command
                // instance.
                return m_ReadOperatorSettings ?? (m_ReadOperatorSettings = new CommandViewModel(Language.Use, new RelayCommand(param => DoReadOperatorSettings())));
            }
        }

        /// <summary>
        /// Assigns through the property setters, so each number passes through `SetPhoneNumber` and
        /// raises its IsChanged flag before the value notifications. It returns silently when no
        /// operator name equals the selection.
        /// </summary>
        private void DoReadOperatorSettings()
        {
            var oper = m_Operators.FirstOrDefault(n => n.Name.Equals(SelectedOperatorName));
            if (oper == null) return;
            try
            {
                FirstPCNOrlan = oper.VoiceFirstPCNOrlan;
                SecondPCNOrlan = oper.VoiceSecondPCNOrlan;
                FirstQueryOrlan = oper.VoiceFirstQueryOrlan;
                SecondQueryOrlan = oper.VoiceSecondQueryOrlan;

                OnPropertyChanged("FirstPCNOrlan");
                OnPropertyChanged("SecondPCNOrlan");
                OnPropertyChanged("FirstQueryOrlan");
                OnPropertyChanged("SecondQueryOrlan");
            }
            catch (Exception)
            {
                // An exception from any setter is swallowed, and numbers assigned before the
                // failure stay in the configuration. `Debug.Print` emits output only in DEBUG
                // builds.
                Debug.Print("???????????????" + Language.OperatorSettingsError);
            }
        }

        private CommandViewModel m_ReadOperatorSettings;
        private List<string> _operatorName;

        #endregion
    }

    #region Helper methods

    internal static class VoiceViewModelExtensions
    {
        /// <summary>
        /// Scans linearly and returns the first key whose value matches by ordinal `==`. When
        /// nothing matches, including for a null value, it returns `AutoSend`, so the DTMF setter
        /// never fails on an unknown string.
        /// </summary>
        internal static DTMFSendTypeEnum FindDtmfKeyByValue(this IEnumerable<KeyValuePair<DTMFSendTypeEnum, string>> dic, string value)
        {
            foreach (var pair in dic.Where(item => item.Value == value))
            {
                return pair.Key;
            }
            return DTMFSendTypeEnum.AutoSend;
        }
    }
    #endregion

}
