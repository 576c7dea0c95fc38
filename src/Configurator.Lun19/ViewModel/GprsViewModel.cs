/*
 * Edits the GPRS channel of one SIM card in the LUN-19 configuration: enable and roaming bits, two
 * server addresses and ports, APN credentials for normal and update sessions, attempt count,
 * acknowledgement timeout and protocol. Each editable property reads and writes straight into
 * ConfigProxy.Configuration at index m_SimNumber. Each one pairs with an Original* property read
 * from the original configuration proxy and an IsChanged* flag comparing the two, and its setter
 * raises only the IsChanged* notification. An optional operator list lets DoReadOperatorSettings
 * copy a preset into these properties in one step and then raise the value notifications itself.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Configurator.CommonViewModel;
using Configurator.Lun19.Model;
using Configurator.Lun19.Model.Consts;
using Languages;
using NorbeRex.CommonLib.Extensions;
using NorbeRex.Lun11.Model;
using NorbeRex.SharedResources.Extensions;
using DecoratorViewModelBase = NorbeRex.Lun11.ViewModel.DecoratorViewModelBase;

namespace NorbeRex.Lun19.ViewModel
{
    /// <summary>
    /// The simNumber passed to the base constructor picks the SIM; the code indexes Sims,
    /// GsmSockets and ReturnGPRSTest with m_SimNumber.
    /// </summary>
    public class GprsViewModel : SimBaseViewModel
    {
        #region fields

        /// <summary>
        /// Shared with the Operators property; it stays null when the two-argument constructor is
        /// used, and OperatorName then returns null.
        /// </summary>
        public ObservableCollection<OperatorViewModel> m_Operators;

        #endregion

        /// <summary>
        /// The current, editable configuration; the as-cast yields null if _model is another proxy
        /// type, and only FirstIP and SecondIP check for that.
        /// </summary>
        private Lun19ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun19ConfigurationProxy; }
        }

        /// <summary>
        /// The baseline for the Original* properties; each of them checks for null and then reports
        /// false, 0 or an empty string.
        /// </summary>
        private Lun19ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun19ConfigurationProxy; }
        }

        /// <summary>
        /// Chains to the two-argument constructor, so ChangeImagePath, CloneGPRS and Update run
        /// there first, and CloneGPRS and Update run again here once the operator list is in place.
        /// The first operator name is preselected for ReadOperatorSettings.
        /// </summary>
        public GprsViewModel(BaseLun11ConfigurationProxy model, byte simNumber, ObservableCollection<OperatorViewModel> operators) : this(model, simNumber)
        {
            m_Operators = operators;
            OperatorName = new List<string>(from n in m_Operators select n.Name);
            SelectedOperatorName = OperatorName.FirstOrDefault();
            _model.CloneGPRS();
            Update();

        }

        public GprsViewModel(BaseLun11ConfigurationProxy model, byte simNumber)
            : base(model, simNumber)
        {
            ChangeImagePath();
            _model.CloneGPRS();
            Update();
        }

        #region Public Properties

        public bool Enabled
        {
            get
            {
                // Bit 0 of WorkSettings is the enable flag; the other bits are ignored here.
                return 1 == (ConfigProxy.Configuration.Sims[m_SimNumber].GprsConfiguration.WorkSettings & 1);
            }
            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.Sims[m_SimNumber].GprsConfiguration.WorkSettings |= 1;
                }
                else
                {
                    // Masking with 0xFE clears only bit 0: WorkSettings 0x03 becomes 0x02, so
                    // roaming (bit 1) stays on.
                    ConfigProxy.Configuration.Sims[m_SimNumber].GprsConfiguration.WorkSettings &= 0xFE;
                }
                // The status icon follows the enable bit, and the Updated notification is
                // re-raised by a HierarchicalCommandViewModel that wraps this page.
                ChangeImagePath();
                RaiseUpdated();
                OnPropertyChanged("IsChangedEnabled");
            }
        }

        public bool OriginalEnabled
        {
            get
            {
                // False when there is no original configuration, so an enabled channel then
                // reports IsChangedEnabled.
                return ConfigProxyOrig != null && 1 == (ConfigProxyOrig.Configuration.Sims[m_SimNumber].GprsConfiguration.WorkSettings & 1);
            }
        }

        public bool IsChangedEnabled
        {
            get { return !Enabled.Equals(OriginalEnabled); }
        }

        public bool GPRSRoaming
        {
            get
            {
                // Bit 1 (value 2) is roaming; the setter's 0xFD mask clears only this bit, so 0x03
                // becomes 0x01.
                return 2 == (ConfigProxy.Configuration.Sims[m_SimNumber].GprsConfiguration.WorkSettings & 2);
            }
            set
            {

                if (value)
                    ConfigProxy.Configuration.Sims[m_SimNumber].GprsConfiguration.WorkSettings |= 2;
                else
                    ConfigProxy.Configuration.Sims[m_SimNumber].GprsConfiguration.WorkSettings &= 0xfd;
                // Roaming does not affect the status icon, so only the change flag is raised.
                OnPropertyChanged("IsChangedGPRSRoaming");
            }
        }

        public bool OriginalGPRSRoaming
        {
            get
            {
                return ConfigProxyOrig != null && 2 == (ConfigProxyOrig.Configuration.Sims[m_SimNumber].GprsConfiguration.WorkSettings & 2);
            }
        }

        public bool IsChangedGPRSRoaming
        {
            get { return !GPRSRoaming.Equals(OriginalGPRSRoaming); }
        }

        public bool SendTestWhenSessionStarted
        {
            get
            {
                // ReturnGPRSTest holds one byte per SIM; only 1 reads as true and any other value
                // reads as false, while the setter writes only 0 or 1.
                return ConfigProxy.Configuration.ReturnGPRSTest[m_SimNumber] == 1;
            }
            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.ReturnGPRSTest[m_SimNumber] = 1;
                }
                else
                {
                    ConfigProxy.Configuration.ReturnGPRSTest[m_SimNumber] = 0;
                }
                OnPropertyChanged("IsChangedSendTestWhenSessionStarted");
            }
        }

        public bool OriginalSendTestWhenSessionStarted
        {
            get { return ConfigProxyOrig != null && ConfigProxyOrig.Configuration.ReturnGPRSTest[m_SimNumber] == 1; }
        }

        public bool IsChangedSendTestWhenSessionStarted
        {
            get { return !SendTestWhenSessionStarted.Equals(OriginalSendTestWhenSessionStarted); }
        }

        public string FirstIP
        {
            get
            {
                // Prefers the domain-name char array from GsmSockets. When that array is null, it
                // falls back to the IP string in the SIM's socket configuration, and with no proxy
                // at all it gives an empty string.
                return ConfigProxy != null
                           ? (ConfigProxy.Configuration.GsmSockets[m_SimNumber].PCNDomainName[0].IP != null ? new string(ConfigProxy.Configuration.GsmSockets[m_SimNumber].PCNDomainName[0].IP).RemoveNullTeminateCharacters() : ConfigProxy.Configuration.Sims[m_SimNumber].GprsConfiguration.SocketConfiguration[0].IP)
                           : string.Empty;
            }
            set
            {
                // The text is always stored in the 32-character domain-name buffer, whether or not
                // it is a host name. Only a string accepted by IPv4ValidationRule is also copied
                // into the 16-character socket IP field, so a host name leaves that field at its
                // old value.
                ConfigProxy.Configuration.GsmSockets[m_SimNumber].PCNDomainName[0].IP = value.ConvertStringToCharArray(32);
                var validationRule = new IPv4ValidationRule();
                var result = validationRule.Validate(value, System.Globalization.CultureInfo.CurrentCulture);
                if (result.IsValid)
                    ConfigProxy.Configuration.Sims[m_SimNumber].GprsConfiguration.SocketConfiguration[0].IP = value;
                OnPropertyChanged("IsChangedFirstIP");
            }
        }

        public string OriginalFirstIP
        {
            get
            {
                return ConfigProxyOrig != null
                           ? (ConfigProxyOrig.Configuration.GsmSockets[m_SimNumber].PCNDomainName[0].IP != null ? new string(ConfigProxyOrig.Configuration.GsmSockets[m_SimNumber].PCNDomainName[0].IP).RemoveNullTeminateCharacters() : ConfigProxyOrig.Configuration.Sims[m_SimNumber].GprsConfiguration.SocketConfiguration[0].IP)
                           : string.Empty;
            }
        }
      
        public bool IsChangedFirstIP
        {
            get { return !FirstIP.Equals(OriginalFirstIP); }
        }

        public string SecondIP
        {
            get
            {
                // Same lookup as FirstIP, applied to entry 1 of PCNDomainName and
                // SocketConfiguration.
                return ConfigProxy != null
                           ? (ConfigProxy.Configuration.GsmSockets[m_SimNumber].PCNDomainName[1].IP != null ? new string(ConfigProxy.Configuration.GsmSockets[m_SimNumber].PCNDomainName[1].IP).RemoveNullTeminateCharacters() : ConfigProxy.Configuration.Sims[m_SimNumber].GprsConfiguration.SocketConfiguration[1].IP)
                           : string.Empty;
            }
            set
            {
                // Same split as FirstIP: always written as a domain name, and copied to the socket
                // IP only when it passes IPv4 validation.
                ConfigProxy.Configuration.GsmSockets[m_SimNumber].PCNDomainName[1].IP = value.ConvertStringToCharArray(32);
                var validationRule = new IPv4ValidationRule();
                var result = validationRule.Validate(value, System.Globalization.CultureInfo.CurrentCulture);
                if (result.IsValid)
                    ConfigProxy.Configuration.Sims[m_SimNumber].GprsConfiguration.SocketConfiguration[1].IP = value;
                OnPropertyChanged("IsChangedSecondIP");
            }
        }

        public string OriginalSecondIP
        {
            get
            {
                return ConfigProxyOrig != null
                           ? (ConfigProxyOrig.Configuration.GsmSockets[m_SimNumber].PCNDomainName[1].IP != null ? new string(ConfigProxyOrig.Configuration.GsmSockets[m_SimNumber].PCNDomainName[1].IP).RemoveNullTeminateCharacters() : ConfigProxyOrig.Configuration.Sims[m_SimNumber].GprsConfiguration.SocketConfiguration[1].IP)
                           : string.Empty;
            }
        }

        public bool IsChangedSecondIP
        {
            get { return !SecondIP.Equals(OriginalSecondIP); }
        }

        public UInt16 FirstPort
        {
            // Ports live only in the socket configuration; unlike the addresses, they have no
            // domain-name counterpart.
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].GprsConfiguration.SocketConfiguration[0].Port; }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].GprsConfiguration.SocketConfiguration[0].Port = value;
                OnPropertyChanged("IsChangedFirstPort");
            }
        }
      
        public UInt16 OriginalFirstPort
        {
            // Reports 0 when there is no original configuration, so any non-zero port then counts
            // as changed.
            get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].GprsConfiguration.SocketConfiguration[0].Port : (UInt16)0; }
        }
      
        public bool IsChangedFirstPort
        {
            get { return !FirstPort.Equals(OriginalFirstPort); }
        }

        public UInt16 SecondPort
        {
            // Entry 1 of the socket configuration, otherwise handled like FirstPort.
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].GprsConfiguration.SocketConfiguration[1].Port; }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].GprsConfiguration.SocketConfiguration[1].Port = value;
                OnPropertyChanged("IsChangedSecondPort");
            }
        }

        public UInt16 OriginalSecondPort
        {
            get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].GprsConfiguration.SocketConfiguration[1].Port : (UInt16)0; }
        }

        public bool IsChangedSecondPort
        {
            get { return !SecondPort.Equals(OriginalSecondPort); }
        }

        public string APN
        {
            // Null is mapped to an empty string so that IsChangedAPN can call Equals on the
            // result.
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].GprsConfiguration.APN ?? string.Empty; }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].GprsConfiguration.APN = value;
                OnPropertyChanged("IsChangedAPN");
            }
        }

        public string OriginalAPN
        {
            // The nested conditional gives an empty string both when there is no original proxy
            // and when its APN is null.
            get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].GprsConfiguration.APN != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].GprsConfiguration.APN : string.Empty : string.Empty; }
        }

        public bool IsChangedAPN
        {
            get { return !APN.Equals(OriginalAPN); }
        }

        public string UserName
        {
            get
            {
                return ConfigProxy.Configuration.Sims[m_SimNumber].GprsConfiguration.UserName ?? string.Empty;
            }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].GprsConfiguration.UserName = value;
                OnPropertyChanged("IsChangedUserName");
            }

        }

        public string OriginalUserName
        {
            get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].GprsConfiguration.UserName != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].GprsConfiguration.UserName : string.Empty : string.Empty; }

        }

        public bool IsChangedUserName
        {
            get { return !UserName.Equals(OriginalUserName); }
        }

        public string Password
        {
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].GprsConfiguration.Password ?? string.Empty; }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].GprsConfiguration.Password = value;
                OnPropertyChanged("IsChangedPassword");
            }
        }

        public string OriginalPassword
        {
            get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].GprsConfiguration.Password != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].GprsConfiguration.Password : string.Empty : string.Empty; }
        }

        public bool IsChangedPassword
        {
            get { return !Password.Equals(OriginalPassword); }
        }

        public byte CountAttempts
        {
            // Attempt_Count is a byte, so the editable range is 0–255.
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].GprsConfiguration.Attempt_Count; }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].GprsConfiguration.Attempt_Count = value;
                OnPropertyChanged("IsChangedCountAttempts");
            }
        }

        public byte OriginalCountAttempts
        {
            get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].GprsConfiguration.Attempt_Count : (byte)0; }
        }

        public bool IsChangedCountAttempts
        {
            get { return !CountAttempts.Equals(OriginalCountAttempts); }
        }

        public byte ConfirmationTimeout
        {
            // Ack_Tout is a raw byte; this code does not fix its unit.
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].GprsConfiguration.Ack_Tout; }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].GprsConfiguration.Ack_Tout = value;
                OnPropertyChanged("IsChangedConfirmationTimeout");
            }
        }

        public byte OriginalConfirmationTimeout
        {
            get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].GprsConfiguration.Ack_Tout : (byte)0; }
        }

        public bool IsChangedConfirmationTimeout
        {
            get { return !ConfirmationTimeout.Equals(OriginalConfirmationTimeout); }
        }

        public string UpdateApn
        {
            // Returned exactly as stored, without the null-to-empty mapping that APN uses.
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].GprsConfiguration.UpdateAPN; }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].GprsConfiguration.UpdateAPN = value;
                OnPropertyChanged("IsChangedUpdateApn");
            }
        }

        public string OriginalUpdateApn
        {
            // The original value, or an empty string when there is no original proxy.
            get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].GprsConfiguration.UpdateAPN : string.Empty; }
        }

        public bool IsChangedUpdateApn
        {
            get { return !UpdateApn.Equals(OriginalUpdateApn); }
        }

        public string UpdateUserName
        {
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].GprsConfiguration.UpdateUserName; }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].GprsConfiguration.UpdateUserName = value;
                OnPropertyChanged("IsChangedUpdateUserName");
            }
        }

        public string OriginalUpdateUserName
        {
            get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].GprsConfiguration.UpdateUserName : string.Empty; }
        }

        public bool IsChangedUpdateUserName
        {
            get { return !UpdateUserName.Equals(OriginalUpdateUserName); }
        }

        public string UpdatePassword
        {
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].GprsConfiguration.UpdatePassword; }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].GprsConfiguration.UpdatePassword = value;
                OnPropertyChanged("IsChangedUpdatePassword");
            }
        }

        public string OriginalUpdatePassword
        {
            get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].GprsConfiguration.UpdatePassword : string.Empty; }
        }

        public bool IsChangedUpdatePassword
        {
            get { return !UpdatePassword.Equals(OriginalUpdatePassword); }
        }

        public bool NetworkType
        {
            // Protocol 0 is the value chosen for operators whose NetworkType is Lun19Consts.Udp;
            // any other protocol makes this false.
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].GprsConfiguration.Protocol == 0; }
            set
            {
                // Only true writes anything, and assigning false leaves Protocol unchanged.
                // NetworkType and NetworkType2 therefore act as a radio-button pair in which the
                // newly checked option does the switch.
                if (value)
                {
                    ConfigProxy.Configuration.Sims[m_SimNumber].GprsConfiguration.Protocol = 0;
                }

                OnPropertyChanged("IsChangedNetworkType");
            }
        }

        public bool OriginalNetworkType
        {
            get { return ConfigProxyOrig != null && ConfigProxyOrig.Configuration.Sims[m_SimNumber].GprsConfiguration.Protocol == 0; }
        }

        public bool IsChangedNetworkType
        {
            get { return !NetworkType.Equals(OriginalNetworkType); }
        }

        public bool NetworkType2
        {
            // Always the inverse of NetworkType, so any non-zero Protocol reads as the second
            // type.
            get { return !NetworkType; }
            set
            {
                if (value)
                {
                    // Protocol 1 marks the second type.
                    ConfigProxy.Configuration.Sims[m_SimNumber].GprsConfiguration.Protocol = 1;
                }

                OnPropertyChanged("IsChangedNetworkType2");
            }
        }

        public bool OriginalNetworkType2
        {
            // Derived by negation, so with no original proxy this is true.
            get { return !OriginalNetworkType; }
        }

        public bool IsChangedNetworkType2
        {
            get { return !NetworkType2.Equals(OriginalNetworkType2); }
        }
       
        public List<string> OperatorName
        {
            get
            {
                // Rebuilt from the operator names on every read and cached in _operatorName. A
                // list assigned through the setter is replaced on the next read, and the result is
                // null without operators.
                return m_Operators != null ?
                     _operatorName = new List<string>(from n in m_Operators select n.Name) : null;
            }
            set
            {
                _operatorName = value;
            }
        }

        /// <summary>
        /// Matched by exact name against m_Operators when settings are read.
        /// </summary>
        public string SelectedOperatorName { get; set; }

        public ObservableCollection<OperatorViewModel> Operators
        {
            get { return m_Operators; }
            set { m_Operators = value; }
        }

        #endregion

        #region fields

        /// <summary>
        /// Created on first access to ReadOperatorSettings and reused afterwards.
        /// </summary>
        protected CommandViewModel _mReadOperatorSettings;

        List<string> _operatorName;

        #endregion

        #region public propertis

        public virtual CommandViewModel ReadOperatorSettings
        {
            get
            {
                // Lazy creation: the command shows the Language.Use caption and runs
                // DoReadOperatorSettings, ignoring its parameter.
                return _mReadOperatorSettings ??

                       (_mReadOperatorSettings = new CommandViewModel(Language.Use,
                            new RelayCommand(param => DoReadOperatorSettings())));
            }
        }

        protected virtual void DoReadOperatorSettings()
        {
            // A selection that matches no operator name finds nothing, and the method returns
            // without changing anything.
            var selectedOperator = m_Operators.FirstOrDefault(n => n.Name.Equals(SelectedOperatorName));
            if (selectedOperator == null) return;
            try
            {
                // Values go through the property setters, so IPv4 validation and the IsChanged*
                // notifications apply just as for manual edits.
                FirstIP = selectedOperator.FirstIP;
                SecondIP = selectedOperator.SecondIP;
                // Convert.ToUInt16 throws when the operator's port is not a number in 0–65535;
                // 70000, for example, overflows. Fields assigned before that point, such as the
                // two addresses, keep their new values.
                FirstPort = Convert.ToUInt16(selectedOperator.FirstPort);
                SecondPort = Convert.ToUInt16(selectedOperator.SecondPort);
                APN = selectedOperator.APN;
                UpdateApn = selectedOperator.RemoteUpdateAPN;
                UserName = selectedOperator.UserName;
                Password = selectedOperator.Password;
                UpdateUserName = selectedOperator.UpdateUserName;
                UpdatePassword = selectedOperator.UpdatePassword;
                // An operator marked Udp selects protocol 0 through NetworkType; every other value
                // selects protocol 1 through NetworkType2.
                if (selectedOperator.NetworkType == Lun19Consts.Udp)
                {
                    NetworkType = true;
                    OnPropertyChanged("NetworkType");
                }
                else
                {
                    NetworkType2 = true;
                    OnPropertyChanged("NetworkType2");
                }

                // The setters raise only IsChanged* notifications, so the values themselves are
                // announced here for the bindings to re-read.
                OnPropertyChanged("FirstIP");
                OnPropertyChanged("SecondIP");
                OnPropertyChanged("FirstPort");
                OnPropertyChanged("SecondPort");
                OnPropertyChanged("APN");
                OnPropertyChanged("UpdateApn");
                OnPropertyChanged("UserName");
                OnPropertyChanged("Password");
                OnPropertyChanged("UpdateUserName");
                OnPropertyChanged("UpdatePassword");

            }
            catch (Exception)
            {
                // Any failure while copying ends in an error box over the main window; nothing
                // already written is rolled back.
                MessageBox.Show(Application.Current.MainWindow, Language.OperatorSettingsError, "", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #endregion

        protected override sealed void ChangeImagePath()
        {
            // Green icon when bit 0 of WorkSettings is set, red otherwise; it is rerun from the
            // constructor and whenever Enabled is set.
            ImagePath = Enabled ? "ok-green.png" : "ko-red.png";
        }

        public override void Update()
        {
            // UpdateBinding runs on this view model before the base class update.
            UpdateBinding(this);
            base.Update();
        }
    }
}
