/*
 * Exposes the GPRS and socket settings of one SIM, picked by m_SimNumber, as bindable properties
 * over the working device configuration. Each editable property reads and writes the working copy
 * through ConfigProxy. Its Original twin reads the same field from the snapshot given by
 * GetOriginalLunConfigurationProxy, and its IsChanged property compares the two so the view can
 * mark edited fields. Most setters raise notification only for their IsChanged name.
 * DoReadOperatorSettings copies a named operator preset into the fields and then raises the value
 * notifications itself. The constructors call CloneGPRS on the model before Update refreshes
 * bindings.
 */
using Configurator.CommonViewModel;
using Languages;
using NorbeRex.Lun25Mod2.Model;
using NorbeRex.SharedResources.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NorbeRex.Lun25Mod2.ViewModel
{
    public class GprsViewModel : SimBaseViewModel
    {
        /// <summary>
        /// Shared with the Operators property; stays null when a constructor without an operator
        /// list is used, and then OperatorName returns null.
        /// </summary>
        public ObservableCollection<OperatorViewModel> m_Operators;
        protected CommandViewModel _mReadOperatorSettings;

        /// <summary>
        /// Backing field that the OperatorName getter overwrites on every read while m_Operators is
        /// set, so a value stored through the setter does not survive the next read.
        /// </summary>
        private List<string> _operatorName;

        /// <summary>
        /// The base model cast to the concrete proxy; `as` yields null for any other proxy type,
        /// which only some getters check before dereferencing.
        /// </summary>
        private Lun25m2ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun25m2ConfigurationProxy; }
        }

        /// <summary>
        /// Snapshot used by every Original property; where it is null, most of them fall back to an
        /// empty string, 0 or false.
        /// </summary>
        private Lun25m2ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun25m2ConfigurationProxy; }
        }

        public bool GPRSRoaming
        {
            // Roaming is bit 0x02 of WorkSettings and Enabled is bit 0x01, so for example 0x03
            // reads as roaming on and GPRS on.
            get { return (ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings & 0x02) == 2; }
            set
            {
                // Setting ORs in 0x02 and clearing masks with 0xFD, so other bits survive; for
                // example 0x03 & 0xFD = 0x01 keeps GPRS enabled.
                if (value)
                    ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings |= 0x02; else
                    ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings &= 0xFD;
                OnPropertyChanged("IsChangedGPRSRoaming");
            }
        }

        public bool OriginalGPRSRoaming
        {
            get { return (ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.WorkSettings & 0x02) == 2; }
        }
        public bool IsChangedGPRSRoaming
        {
            get { return !GPRSRoaming.Equals(OriginalGPRSRoaming); }
        }

        public string FirstIP
        {
            get
            {
                // The address is held as a char array, so it is turned into a string and the null
                // padding is stripped; comparisons with the original then use the trimmed text.
                return ConfigProxy == null ? string.Empty : new string(ConfigProxy.Configuration.GsmSockets[m_SimNumber].PCNDomainName[0].IP).RemoveNullTeminateCharacters();
            }
            set
            {
                // Written back through ConvertStringToCharArray with length 32, the array form the
                // getter reads.
                ConfigProxy.Configuration.GsmSockets[m_SimNumber].PCNDomainName[0].IP = value.ConvertStringToCharArray(32);
                OnPropertyChanged("IsChangedFirstIP");
            }
        }

        public string OriginalFirstIP { get { return ConfigProxyOrig == null ? string.Empty : new string(ConfigProxyOrig.Configuration.GsmSockets[m_SimNumber].PCNDomainName[0].IP).RemoveNullTeminateCharacters(); } }
        /// <summary>
        /// With no original snapshot the original reads as empty, so any non-empty current address
        /// counts as changed.
        /// </summary>
        public bool IsChangedFirstIP { get { return !FirstIP.Equals(OriginalFirstIP); } }

        public string FirstPort
        {
            // The port comes from Sims[sim].Sockets[0], while the matching address lives in
            // GsmSockets[sim].PCNDomainName[0]; one endpoint is split across two parts of the
            // configuration.
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].Port; }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].Port = value;
                OnPropertyChanged("IsChangedFirstPort");
            }
        }

        public string OriginalFirstPort { get { return ConfigProxyOrig == null ? string.Empty : ConfigProxyOrig.Configuration.Sims[m_SimNumber].Sockets[0].Port; } }
        public bool IsChangedFirstPort { get { return !FirstPort.Equals(OriginalFirstPort); } }

        public string SecondIP
        {
            get
            {
                // Second endpoint address, index 1 of PCNDomainName, stored and trimmed the same
                // way as the first.
                return ConfigProxy == null ? string.Empty : new string(ConfigProxy.Configuration.GsmSockets[m_SimNumber].PCNDomainName[1].IP).RemoveNullTeminateCharacters();
            }
            set
            {
                ConfigProxy.Configuration.GsmSockets[m_SimNumber].PCNDomainName[1].IP = value.ConvertStringToCharArray(32);
                OnPropertyChanged("IsChangedSecondIP");
            }
        }

        public string OriginalSecondIP
        {
            get
            {
                return ConfigProxyOrig == null ? string.Empty : new string(ConfigProxyOrig.Configuration.GsmSockets[m_SimNumber].PCNDomainName[1].IP).RemoveNullTeminateCharacters();
            }
        }

        public bool IsChangedSecondIP
        {
            get { return !SecondIP.Equals(OriginalSecondIP); }
        }

        public string SecondPort
        {
            // Second port pairs with SecondIP through index 1 of Sockets.
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].Port; }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].Port = value;
                OnPropertyChanged("IsChangedSecondPort");
            }
        }

        public string OriginalSecondPort { get { return ConfigProxyOrig == null ? string.Empty : ConfigProxyOrig.Configuration.Sims[m_SimNumber].Sockets[1].Port; } }
        public bool IsChangedSecondPort { get { return !SecondPort.Equals(OriginalSecondPort); } }

        public string APN
        {
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.Apn.Name; }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.Apn.Name = value;
                OnPropertyChanged("IsChangedAPN");
            }
        }

        public string OriginalAPN { get { return ConfigProxyOrig == null ? string.Empty : ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.Apn.Name; } }
        public bool IsChangedAPN { get { return !APN.Equals(OriginalAPN); } }

        public string UserName
        {
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.Apn.UserName; }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.Apn.UserName = value;
                OnPropertyChanged("IsChangedUserName");
            }
        }

        public string OriginalUserName { get { return ConfigProxyOrig == null ? string.Empty : ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.Apn.UserName; } }
        public bool IsChangedUserName { get { return !UserName.Equals(OriginalUserName); } }

        public string Password
        {
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.Apn.Password; }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.Apn.Password = value;
                OnPropertyChanged("IsChangedPassword");
            }
        }

        public string OriginalPassword { get { return ConfigProxyOrig == null ? string.Empty : ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.Apn.Password; } }
        public bool IsChangedPassword { get { return !Password.Equals(OriginalPassword); } }

        public byte CountAttempts
        {
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.AttemptCount; }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.AttemptCount = value;
                OnPropertyChanged("IsChangedCountAttempts");
            }
        }

        /// <summary>
        /// The conditional mixes the int literal 0 with a byte, so its result is int and needs the
        /// cast back to byte.
        /// </summary>
        public byte OriginalCountAttempts { get { return (byte)(ConfigProxyOrig == null ? 0 : ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.AttemptCount); } }
        public bool IsChangedCountAttempts { get { return !CountAttempts.Equals(OriginalCountAttempts); } }

        public string UpdateApn
        {
            // Update values come from GprsUpdates[sim], a separate APN record from the one in
            // Sims[sim].GPRS that APN, UserName and Password use.
            get { return ConfigProxy.Configuration.GprsUpdates[m_SimNumber].Apn.Name; }
            set
            {
                ConfigProxy.Configuration.GprsUpdates[m_SimNumber].Apn.Name = value;
                OnPropertyChanged("IsChangedUpdateApn");
            }
        }

        public string OriginalUpdateApn { get { return ConfigProxyOrig == null ? string.Empty : ConfigProxyOrig.Configuration.GprsUpdates[m_SimNumber].Apn.Name; } }
        public bool IsChangedUpdateApn { get { return !UpdateApn.Equals(OriginalUpdateApn); } }

        public string UpdateUserName
        {
            get { return ConfigProxy.Configuration.GprsUpdates[m_SimNumber].Apn.UserName; }
            set
            {
                ConfigProxy.Configuration.GprsUpdates[m_SimNumber].Apn.UserName = value;
                OnPropertyChanged("IsChangedUpdateUserName");
            }
        }

        public string OriginalUpdateUserName { get { return ConfigProxyOrig == null ? string.Empty : ConfigProxyOrig.Configuration.GprsUpdates[m_SimNumber].Apn.UserName; } }
        public bool IsChangedUpdateUserName { get { return !UpdateUserName.Equals(OriginalUpdateUserName); } }

        public byte ConfirmationTimeout
        {
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.ConfirmationTimeout; }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.ConfirmationTimeout = value;
                OnPropertyChanged("IsChangedConfirmationTimeout");
            }
        }

        public byte OriginalConfirmationTimeout { get { return (byte)(ConfigProxyOrig == null ? 0 : ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.ConfirmationTimeout); } }
        public bool IsChangedConfirmationTimeout { get { return !ConfirmationTimeout.Equals(OriginalConfirmationTimeout); } }

        public string UpdatePassword
        {
            get { return ConfigProxy.Configuration.GprsUpdates[m_SimNumber].Apn.Password; }
            set
            {
                ConfigProxy.Configuration.GprsUpdates[m_SimNumber].Apn.Password = value;
                OnPropertyChanged("IsChangedUpdatePassword");
            }
        }

        public string OriginalUpdatePassword { get { return ConfigProxyOrig == null ? string.Empty : ConfigProxyOrig.Configuration.GprsUpdates[m_SimNumber].Apn.Password; } }
        public bool IsChangedUpdatePassword { get { return !UpdatePassword.Equals(OriginalUpdatePassword); } }

        public virtual bool Enabled
        {
            get
            {
                return (ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings & 0x01) == 1;
            }
            set
            {
                // Enabling sets bit 0x01 in the GPRS work settings and in both sockets' settings,
                // so all three switch together.
                if (value)
                {
                    ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings |= 0x01;
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].SocketSettings |= 0x01;
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].SocketSettings |= 0x01;
                }
                else
                {
                    ConfigProxy.Configuration.AltTestingModeEnable = 0;  // Конфигурация изменена. Тестирование SIM1 GSM отключается. 
                    // Masks with 0xFE clear only bit 0x01; the roaming bit 0x02 and the rest stay
                    // as they were.
                    ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings &= 0xFE;
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].SocketSettings &= 0xFE;
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].SocketSettings &= 0xFE;
                }
                // ChangeImagePath reads Enabled, so it must run after the bits are written or the
                // icon would show the old state.
                ChangeImagePath();
                RaiseUpdated();
                OnPropertyChanged("IsChangedEnabled");
            }
        }

        public bool OriginalEnabled
        {
            // Reads false when there is no original snapshot.
            get { return ConfigProxyOrig != null && ((ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.WorkSettings & 0x01) == 1); }
        }
        public bool IsChangedEnabled { get { return !Enabled.Equals(OriginalEnabled); } }

        public bool SecondIpPortEnabled { get
        {
            var conf = ConfigProxy.Configuration;
            // The second address is editable unless PcnType is 2 and the work mode is Norm at the
            // same time.
            return conf.PcnType != 2 || conf.WorkMode != Device.WorkMode.Norm;
        } }

        /// <summary>
        /// True only when the original first socket's protocol is exactly "UDP";
        /// OriginalNetworkType2 is its negation, so any other protocol counts as the Internet
        /// choice.
        /// </summary>
        public bool OriginalNetworkType { get { return (ConfigProxyOrig != null && ConfigProxyOrig.Configuration.Sims[m_SimNumber].Sockets[0].Protocol == "UDP"); } }
        public bool IsChangedNetworkType { get { return !NetworkType.Equals((OriginalNetworkType)); } }

        public bool OriginalNetworkType2 { get { return !OriginalNetworkType; } }
        public bool IsChangedNetworkType2 { get { return !NetworkType2.Equals((OriginalNetworkType2)); } }
        /// <summary>
        /// The chained constructor has already run ChangeImagePath, CloneGPRS and Update; this body
        /// runs CloneGPRS and Update again once the operator list and default selection are in
        /// place.
        /// </summary>
        public GprsViewModel(BaseLun25m2ConfigurationProxy model, byte simNumber, ObservableCollection<OperatorViewModel> operators)
            : this(model, simNumber)
        {
            m_Operators = operators;
            OperatorName = new List<string>(m_Operators.Select(n => n.Name));
            // Defaults to the first operator, or null when the list is empty.
            SelectedOperatorName = OperatorName.FirstOrDefault();

            _model.CloneGPRS();
            Update();
        }

        /// <summary>
        /// m_SimNumber, used as the index by every property, comes through the base constructor.
        /// </summary>
        public GprsViewModel(BaseLun25m2ConfigurationProxy model, byte simNumber)
            : base(model, simNumber)
        {
            ChangeImagePath();
            _model.CloneGPRS();
            Update();
        }

        /// <summary>
        /// Defaults to SIM index 0.
        /// </summary>
        public GprsViewModel(BaseLun25m2ConfigurationProxy model)
            : this(model, 0)
        {
        }

        public List<string> OperatorName
        {
            get
            {
                // Builds a fresh list of names on each read and caches it in the backing field.
                return m_Operators == null ? null : _operatorName = new List<string>(m_Operators.Select(n => n.Name));
            }
            set { _operatorName = value; }
        }
        // Название выбранного оператора
        public string SelectedOperatorName { get; set; }

        /// <summary>
        /// Список операторов из внешнего ресурса
        /// </summary>
        public ObservableCollection<OperatorViewModel> Operators
        {
            get { return m_Operators; }
            set { m_Operators = value; }
        }
        /// <summary>
        /// Считать настройки оператора
        /// </summary>
        public virtual CommandViewModel ReadOperatorSettings
        {
            // Created once on first access, captioned with Language.Use, and wired to
            // DoReadOperatorSettings.
            get { return _mReadOperatorSettings ?? (_mReadOperatorSettings = new CommandViewModel(Language.Use, new RelayCommand(param => DoReadOperatorSettings()))); }
        }

        /// <summary>
        /// Считать настройки оператора
        /// </summary>
        protected virtual void DoReadOperatorSettings()
        {
            // Matches the exact selected name; with no selection or no match, nothing is changed.
            var op = m_Operators.FirstOrDefault(n => n.Name.Equals(SelectedOperatorName));
            if (op == null)
                return;
            // An exception stops the copy partway and is swallowed; fields assigned before the
            // failing one keep their new values.
            try
            {
                FirstIP = op.FirstIP;
                SecondIP = op.SecondIP;
                FirstPort = op.FirstPort;
                SecondPort = op.SecondPort;
                APN = op.APN;
                UpdateApn = op.RemoteUpdateAPN;
                UserName = op.UserName;
                Password = op.Password;
                UpdateUserName = op.UpdateUserName;
                UpdatePassword = op.UpdatePassword;
                // Only the exact text "Internet" selects TCP through NetworkType2; any other value
                // selects UDP.
                if (op.NetworkType == "Internet")
                {
                    NetworkType2 = true;
                    OnPropertyChanged("NetworkType2");
                }
                else
                {
                    NetworkType = true;
                    OnPropertyChanged("NetworkType");
                }
                // The setters above raise only their IsChanged names, so the value names are
                // raised here to make the view show the copied values.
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
                // отмена
            }
        }
        protected sealed override void ChangeImagePath()
        {
            // The icon follows the Enabled bit: green when on, red when off.
            ImagePath = Enabled ? "ok-green.png" : "ko-red.png";
        }

        /// <summary>
        /// UDP
        /// </summary>
        public bool NetworkType
        {
            get
            {
                // The protocol is judged from socket 0 alone, although the setters write both
                // sockets.
                return ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].Protocol == "UDP";
            }
            set
            {
                // Acts as one half of a radio pair: true writes UDP to both sockets, while false
                // changes nothing and leaves the other option's setter to write its protocol.
                if (value)
                {
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].Protocol = "UDP";
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].Protocol = "UDP";
                }
                OnPropertyChanged("IsChangedNetworkType");
            }
        }

        /// <summary>
        /// Internet
        /// </summary>
        public bool NetworkType2
        {
            // True whenever socket 0 is not "UDP", so "TCP" or any other text reads as Internet.
            get { return !NetworkType; }
            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].Protocol = "TCP";
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].Protocol = "TCP";
                }
                OnPropertyChanged("IsChangedNetworkType2");
            }
        }

        /// <summary>
        /// Internet+
        /// </summary>
        public bool NetworkType3
        {
            // Same getter and same TCP write as NetworkType2, so the two cannot be told apart from
            // the stored protocol; this setter raises no notification.
            get { return !NetworkType; }
            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].Protocol = "TCP";
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].Protocol = "TCP";
                }
            }
        }

        public bool SendTestWhenSessionStarted
        {
            get
            {
                // Reading has a side effect here: a stored 255 is rewritten as 0 in the working
                // copy. An original of 255 reads as false, the normalized 0 also reads as false,
                // so the field does not show as changed.
                if (ConfigProxy.Configuration.SendTestWhenSessionStarted[m_SimNumber] == 255)  // это для совместимости со старым контроллером
                {
                    ConfigProxy.Configuration.SendTestWhenSessionStarted[m_SimNumber] = 0;
                }
                return ConfigProxy.Configuration.SendTestWhenSessionStarted[m_SimNumber] == 1;
            }
            set
            {
                // Only 0 or 1 is ever written.
                if (value)
                    ConfigProxy.Configuration.SendTestWhenSessionStarted[m_SimNumber] = 1;
                else
                    ConfigProxy.Configuration.SendTestWhenSessionStarted[m_SimNumber] = 0;
                OnPropertyChanged("IsChangedSendTestWhenSessionStarted");
            }
        }

        public bool IsChangedSendTestWhenSessionStarted
        {
            get { return !SendTestWhenSessionStarted.Equals(OriginalSendTestWhenSessionStarted); }
        }

        public bool OriginalSendTestWhenSessionStarted
        {
            // Unlike most Original properties, this one has no null check on the snapshot.
            get { return ConfigProxyOrig.Configuration.SendTestWhenSessionStarted[m_SimNumber] == 1; }
        }

        public override void Update()
        {
            // Refreshes this object's bindings before the base update runs.
            UpdateBinding(this);
            base.Update();
        }
    }
}
