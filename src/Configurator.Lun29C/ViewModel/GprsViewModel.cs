/*
 * Presents one SIM's GPRS settings for data binding: socket IPs and ports, APN credentials, the
 * update APN, attempt count, confirmation timeout, the enabled and roaming bits, and the UDP/TCP
 * choice. Each editable property reads and writes the working configuration through _model. A
 * matching Original* property reads the same field from the original configuration proxy, and the
 * IsChanged* properties compare the two. Most setters raise only the IsChanged* name, so code that
 * changes a value in bulk must raise the value's own name itself, as DoReadOperatorSettings does.
 * The constructors run the base setup, clone the GPRS data on the model, and call Update to
 * refresh bindings.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Configurator.CommonViewModel;
using Languages;
using NorbeRex.Lun29C.Model;
using System.Collections.Generic;
using NorbeRex.SharedResources.Extensions;

namespace NorbeRex.Lun29C.ViewModel
{
    /// <summary>
    /// All data access indexes Sims[m_SimNumber] or GprsUpdates[m_SimNumber], so the SIM number
    /// given to the constructor must be a valid index into both collections.
    /// </summary>
    public class GprsViewModel : SimBaseViewModel
    {
        #region

        #region SIM viewmodels

        /// <summary>
        /// Operator presets used by DoReadOperatorSettings and OperatorName. This stays null when
        /// the two-argument constructor is used.
        /// </summary>
        public ObservableCollection<OperatorViewModel> m_Operators;
        /// <summary>
        /// Backing cache for ReadOperatorSettings, built on first access.
        /// </summary>
        protected CommandViewModel _mReadOperatorSettings;
        /// <summary>
        /// The OperatorName getter overwrites this with a fresh list whenever m_Operators is
        /// non-null, so a value assigned through the setter is not what later reads return.
        /// </summary>
        private List<string> _operatorName;
    

        /// <summary>
        /// The as cast yields null when _model is another BaseLun29CConfigurationProxy type. Only
        /// the FirstIP and SecondIP getters check for null before dereferencing.
        /// </summary>
        private Lun29CConfigurationProxy ConfigProxy
        {
            get { return _model as Lun29CConfigurationProxy; }
        }

        /// <summary>
        /// Baseline for every Original* property. The proxy is fetched again from _model on each
        /// access, not cached.
        /// </summary>
        private Lun29CConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun29CConfigurationProxy; }
        }
        #endregion

        #region properties

        #region bool
        /// <summary>
        /// Roaming is bit 1 (mask 0x02) of WorkSettings. The setter changes only that bit. For
        /// example, 0x03 set to false gives 0x03 &amp; 0xFD = 0x01, so the Enabled bit survives.
        /// </summary>
        public bool GPRSRoaming
        {
            get
            {
                // Comparing against 0x02 yields true only when the roaming bit is set, whatever
                // the other bits hold.
                return (0x02 == (ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings & 0x02));
            }
            set
            {
                if (value == true)
                    ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings = (byte)(ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings | 0x02);
                else
                    ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings = (byte)(ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings & 0xFD);
                OnPropertyChanged("IsChangedGPRSRoaming");
            }
        }
        public bool IsChangedGPRSRoaming
        {
            get { return !GPRSRoaming.Equals(OriginalGPRSRoaming); }
        }


        public bool OriginalGPRSRoaming
        {
            get
            {
                return (0x02 == (ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.WorkSettings & 0x02));
            }
        }
        #endregion

        #region string
        /// <summary>
        /// The IP is stored as a fixed char array, and new string keeps any trailing null
        /// characters. They are stripped so that the comparison with OriginalFirstIP is text
        /// against text.
        /// </summary>
        public string FirstIP
        {
            get
            {
                if (ConfigProxy != null)
                {
                    char[] ipAddr = ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].IP;
                    string val = new string(ipAddr);
                    return val.RemoveNullTeminateCharacters();
                }
                return string.Empty;
            }

            set
            {
                // The second argument, 32, is the length passed to ConvertStringToCharArray for
                // the stored array.
                ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].IP = value.ConvertStringToCharArray(32);
                OnPropertyChanged("IsChangedFirstIP");
            }
        }

        /// <summary>
        /// Same conversion as FirstIP, applied to Sockets[1].
        /// </summary>
        public string SecondIP
        {
            get
            {
                if (ConfigProxy != null)
                {
                    char[] ipAddr = ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].IP;
                    string val = new string(ipAddr);
                    return val.RemoveNullTeminateCharacters();
                }
                return string.Empty;
            }

            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].IP = value.ConvertStringToCharArray(32);
                OnPropertyChanged("IsChangedSecondIP");
            }
        }

        /// <summary>
        /// Ports are kept as strings, so no numeric parsing or range check happens here.
        /// </summary>
        public string FirstPort
        {
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].Port; }

            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].Port = value;
                OnPropertyChanged("IsChangedFirstPort");
            }
        }

        public string SecondPort
        {
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].Port; }

            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].Port = value;
                OnPropertyChanged("IsChangedSecondPort");
            }
        }

        /// <summary>
        /// APN name, user name and password below come from Sims[].GPRS.Apn. The Update* properties
        /// further down use the separate GprsUpdates entry for the same SIM.
        /// </summary>
        public string APN
        {
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.Apn.Name; }

            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.Apn.Name = value;
                OnPropertyChanged("IsChangedAPN");
            }
        }

        public string UserName
        {
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.Apn.UserName; }

            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.Apn.UserName = value;
                OnPropertyChanged("IsChangedUserName");
            }
        }

        public string Password
        {
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.Apn.Password; }

            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.Apn.Password = value;
                OnPropertyChanged("IsChangedPassword");
            }
        }
        /// <summary>
        /// Raw byte value; any 0–255 value is written through unchanged.
        /// </summary>
        public byte CountAttempts
        {
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.AttemptCount; }

            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.AttemptCount = value;
                OnPropertyChanged("IsChangedCountAttempts");
            }
        }

        public byte ConfirmationTimeout
        {
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.ConfirmationTimeout; }

            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.ConfirmationTimeout = value;
                OnPropertyChanged("IsChangedConfirmationTimeout");
            }
        }
        

        /// <summary>
        /// Reads GprsUpdates indexed by the SIM number, not the Sims collection.
        /// </summary>
        public string UpdateApn
        {
            get { return ConfigProxy.Configuration.GprsUpdates[m_SimNumber].Apn.Name; }

            set
            {
                ConfigProxy.Configuration.GprsUpdates[m_SimNumber].Apn.Name = value;
                OnPropertyChanged("IsChangedUpdateApn");
            }
        }

        public string UpdateUserName
        {
            get
            {
                return ConfigProxy.Configuration.GprsUpdates[m_SimNumber].Apn.UserName;
            }

            set
            {
                ConfigProxy.Configuration.GprsUpdates[m_SimNumber].Apn.UserName = value;
                OnPropertyChanged("IsChangedUpdateUserName");
            }
        }

        public string UpdatePassword
        {
            get { return ConfigProxy.Configuration.GprsUpdates[m_SimNumber].Apn.Password; }

            set
            {
                ConfigProxy.Configuration.GprsUpdates[m_SimNumber].Apn.Password = value;
                OnPropertyChanged("IsChangedUpdatePassword");
            }
        }
        #endregion

        #region string original

        /// <summary>
        /// Strips null characters the same way FirstIP does, so IsChangedFirstIP compares like with
        /// like.
        /// </summary>
        public string OriginalFirstIP
        {
            get
            {
                if (ConfigProxyOrig != null)
                {
                    char[] ipAddr = ConfigProxyOrig.Configuration.Sims[m_SimNumber].Sockets[0].IP;
                    string val = new string(ipAddr);
                    return val.RemoveNullTeminateCharacters();
                }
                return string.Empty;
            }
        }

        public string OriginalSecondIP
        {
            get
            {
                if (ConfigProxyOrig != null)
                {
                    char[] ipAddr = ConfigProxyOrig.Configuration.Sims[m_SimNumber].Sockets[1].IP;
                    string val = new string(ipAddr);
                    return val.RemoveNullTeminateCharacters();
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// With no original proxy this returns string.Empty, so IsChangedAPN then reports a change
        /// for any non-empty current APN.
        /// </summary>
        public string OriginalAPN
        {
            get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.Apn.Name : string.Empty; }
        }

        public string OriginalFirstPort
        {
            get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].Sockets[0].Port : string.Empty; }
        }

        public string OriginalSecondPort
        {
            get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].Sockets[1].Port : string.Empty; }
        }
        

        public string OriginalUserName
        {
            get
            {
                return ConfigProxyOrig != null
                           ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.Apn.UserName
                           : string.Empty;
            }
        }

        public string OriginalPassword
        {
            get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.Apn.Password : string.Empty; }
        }

        /// <summary>
        /// The cast is needed because the conditional mixes the int literal 0 with a byte. A
        /// missing original reads as 0 attempts.
        /// </summary>
        public byte OriginalCountAttempts
        {
            get
            {
                return (byte)(ConfigProxyOrig == null ? 0 : ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.AttemptCount);
            }
        }

        public byte OriginalConfirmationTimeout
        {
            get
            {
                return (byte)(ConfigProxyOrig == null ? 0 : ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.ConfirmationTimeout);
            }
        }


        public string OriginalUpdateApn
        {
            get
            {
                return ConfigProxyOrig != null
                           ? ConfigProxyOrig.Configuration.GprsUpdates[m_SimNumber].Apn.Name
                           : string.Empty;
            }
        }

        public string OriginalUpdateUserName
        {
            get
            {
                return ConfigProxyOrig != null
                           ? ConfigProxyOrig.Configuration.GprsUpdates[m_SimNumber].Apn.UserName
                           : string.Empty;
            }
        }

        public string OriginalUpdatePassword
        {
            get
            {
                return ConfigProxyOrig != null
                           ? ConfigProxyOrig.Configuration.GprsUpdates[m_SimNumber].Apn.Password
                           : string.Empty;
            }
        }

        #endregion

        #region true-false

        /// <summary>
        /// Each IsChanged* property calls Equals on the current value, so a null current string
        /// would throw here rather than count as changed.
        /// </summary>
        public bool IsChangedFirstIP { get { return !FirstIP.Equals(OriginalFirstIP); } }
        public bool IsChangedSecondIP { get { return !SecondIP.Equals(OriginalSecondIP); } }

        public bool IsChangedFirstPort { get { return !FirstPort.Equals(OriginalFirstPort); } }
        public bool IsChangedSecondPort { get { return !SecondPort.Equals(OriginalSecondPort); } }

        public bool IsChangedAPN { get { return !APN.Equals(OriginalAPN); } }

        public bool IsChangedUserName { get { return !UserName.Equals(OriginalUserName); } }
        public bool IsChangedPassword { get { return !Password.Equals(OriginalPassword); } }

        public bool IsChangedCountAttempts { get { return !CountAttempts.Equals(OriginalCountAttempts); } }

        public bool IsChangedConfirmationTimeout { get { return !ConfirmationTimeout.Equals(OriginalConfirmationTimeout); } }
       

        public bool IsChangedUpdateApn { get { return !UpdateApn.Equals(OriginalUpdateApn); } }

        public bool IsChangedUpdateUserName { get { return !UpdateUserName.Equals(OriginalUpdateUserName); } }
        public bool IsChangedUpdatePassword { get { return !UpdatePassword.Equals(OriginalUpdatePassword); } }
        #endregion

        #region NetworkType

        /// <summary>
        /// Enabled is bit 0 of WorkSettings. This property returns false when there is no original
        /// proxy.
        /// </summary>
        public bool OriginalEnabled
        {
            get
            {
                return ConfigProxyOrig != null && (0x01 == (ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.WorkSettings & 0x01));
            }
        }

        public bool IsChangedEnabled { get { return !Enabled.Equals(OriginalEnabled); } }

        /// <summary>
        /// True means UDP. Only Sockets[0] is inspected, although the setters write the protocol to
        /// both sockets.
        /// </summary>
        public bool OriginalNetworkType
        {
            get
            {
                return ConfigProxyOrig != null && ("UDP" == ConfigProxyOrig.Configuration.Sims[m_SimNumber].Sockets[0].Protocol);
            }
        }

        public bool IsChangedNetworkType { get { return !NetworkType.Equals(OriginalNetworkType); } }

        /// <summary>
        /// Derived from OriginalNetworkType, so any original protocol other than "UDP", empty
        /// included, reads as true.
        /// </summary>
        public bool OriginalNetworkType2
        {
            get
            {
                return !OriginalNetworkType;
            }
        }

        public bool IsChangedNetworkType2 { get { return !NetworkType2.Equals(OriginalNetworkType2); } }
        #endregion
        #endregion
        #endregion

        #region constructors

        /// <summary>
        /// The chained constructor runs first (base, ChangeImagePath, CloneGPRS, Update). This body
        /// then sets the operators and calls CloneGPRS and Update a second time, so the refreshed
        /// bindings see the operator list.
        /// </summary>
        public GprsViewModel(BaseLun29CConfigurationProxy model, byte simNumber, ObservableCollection<OperatorViewModel> operators)
            : this(model, simNumber)
        {
            m_Operators = operators;
            OperatorName = new List<string>(
                from n in m_Operators
                select n.Name);
            // Defaults to the first operator name, or null when the collection is empty.
            SelectedOperatorName = OperatorName.FirstOrDefault();

            _model.CloneGPRS();
            Update();
        }

        /// <summary>
        /// ChangeImagePath runs before CloneGPRS, so the icon reflects the Enabled bit of the
        /// working configuration as passed in.
        /// </summary>
        public GprsViewModel(BaseLun29CConfigurationProxy model, byte simNumber)
            : base(model, simNumber)
        {
            ChangeImagePath();
            _model.CloneGPRS();
            Update();
        }

        /// <summary>
        /// Uses SIM index 0.
        /// </summary>
        public GprsViewModel(BaseLun29CConfigurationProxy model)
            : this(model, 0)
        { }

        #endregion

        #region properties

        /// <summary>
        /// Builds a new list on every read and returns null when no operators were supplied.
        /// </summary>
        public List<string> OperatorName
        {
            get
            {
                if (m_Operators != null)
                    return _operatorName = new List<string>(from n in m_Operators select n.Name);
                return null;
            }

            set { _operatorName = value; }
        }

        public string SelectedOperatorName { get; set; }

        public ObservableCollection<OperatorViewModel> Operators
        {
            get { return m_Operators; }
            set { m_Operators = value; }
        }

        /// <summary>
        /// Created on first access and reused afterwards. Language.Use supplies the command's
        /// display text.
        /// </summary>
        public virtual CommandViewModel ReadOperatorSettings
        {
            get
            {
                return _mReadOperatorSettings ??
                      (_mReadOperatorSettings = new CommandViewModel(Language.Use,
                                                                     new RelayCommand(param => DoReadOperatorSettings())));
            }
        }

        /// <summary>
        /// Copies the selected operator's preset into the fields through the property setters,
        /// which raise only the IsChanged* names. The value names are raised afterwards so the
        /// bound controls refresh.
        /// </summary>
        protected virtual void DoReadOperatorSettings()
        {
            // Picks the first operator whose Name equals the selection. If none matches, including
            // when SelectedOperatorName is null, the method returns without changing anything.
            OperatorViewModel selOper = m_Operators.FirstOrDefault(n => n.Name.Equals(SelectedOperatorName));
            if (selOper == null) return;

            // All notifications come after all assignments. An exception midway, which the empty
            // catch swallows, leaves the fields assigned so far changed but unannounced.
            try
            {
                FirstIP = selOper.FirstIP;
                SecondIP = selOper.SecondIP;

                FirstPort = selOper.FirstPort;
                SecondPort = selOper.SecondPort;

                APN = selOper.APN;
                UpdateApn = selOper.RemoteUpdateAPN;

                UserName = selOper.UserName;
                Password = selOper.Password;

                UpdateUserName = selOper.UpdateUserName;
                UpdatePassword = selOper.UpdatePassword;

                // "Internet" selects TCP through NetworkType2. Any other value selects UDP through
                // NetworkType.
                if (selOper.NetworkType == "Internet")
                {
                    NetworkType2 = true;
                    OnPropertyChanged("NetworkType2");
                }
                else
                {
                    NetworkType = true;
                    OnPropertyChanged("NetworkType");
                }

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
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Called from the constructor and from the Enabled setter, so the icon follows bit 0 of
        /// WorkSettings.
        /// </summary>
        protected sealed override void ChangeImagePath()
        {
            ImagePath = Enabled ? "ok-green.png" : "ko-red.png";
        }

        /// <summary>
        /// Enabling sets bit 0 in WorkSettings and in both sockets' SocketSettings. Disabling
        /// clears those bits and also zeroes AltTestingModeEnable, which enabling does not restore.
        /// </summary>
        public virtual bool Enabled
        {
            get
            {
                return (0x01 == (ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings & 0x01));
            }
            set
            {
                if (value == true)
                {
                    ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings |= 0x01;
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].SocketSettings |= 0x01;
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].SocketSettings |= 0x01;
                }
                else
                {
                    ConfigProxy.Configuration.AltTestingModeEnable = 0;
                    // Masking with 0xFE clears only bit 0. For example, 0x03 becomes 0x02 and the
                    // roaming bit stays set.
                    ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings &= 0xFE;
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].SocketSettings &= 0xFE;
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].SocketSettings &= 0xFE;
                }
                ChangeImagePath();
                // The image is updated before RaiseUpdated, so listeners see the new icon.
                RaiseUpdated();

                OnPropertyChanged("IsChangedEnabled");
            }
        }
        /// <summary>
        /// True means socket 0 uses "UDP". The setter acts only on true and writes both sockets.
        /// Assigning false changes nothing, so switching to TCP goes through NetworkType2.
        /// </summary>
        public bool NetworkType
        {
            get
            {
                return ("UDP" == ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].Protocol);
            }
            set
            {
                if (value == true)
                {
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].Protocol = "UDP";
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].Protocol = "UDP";
                }
                OnPropertyChanged("IsChangedNetworkType");
            }
        }

        /// <summary>
        /// Reads true for any socket 0 protocol other than "UDP". Setting it true writes "TCP" to
        /// both sockets.
        /// </summary>
        public bool NetworkType2
        {
            get
            {
                return !NetworkType;
            }
            set
            {
                if (value == true)
                {
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].Protocol = "TCP";
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].Protocol = "TCP";
                }
                OnPropertyChanged("IsChangedNetworkType2");
            }
        }

        /// <summary>
        /// Behaves like NetworkType2 but raises no change notification.
        /// </summary>
        public bool NetworkType3
        {
            get
            {
                return !NetworkType;
            }
            set
            {
                if (value == true)
                {
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].Protocol = "TCP";
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].Protocol = "TCP";
                }
            }
        }

        /// <summary>
        /// A stored 0xFF is treated as unset and rewritten as 0 in the working configuration during
        /// the read, so reading this property can modify the data. Only 1 reads as true.
        /// </summary>
        public bool SendTestWhenSessionStarted
        {
            get
            {
                if (ConfigProxy.Configuration.SendTestWhenSessionStarted[m_SimNumber] == 0xFF)
                {
                    ConfigProxy.Configuration.SendTestWhenSessionStarted[m_SimNumber] = 0x00;
                }
                return (ConfigProxy.Configuration.SendTestWhenSessionStarted[m_SimNumber] == 1);
            }
            set
            {
                if (value == true)
                    ConfigProxy.Configuration.SendTestWhenSessionStarted[m_SimNumber] = 1;
                else
                    ConfigProxy.Configuration.SendTestWhenSessionStarted[m_SimNumber] = 0;
                OnPropertyChanged("IsChangedSendTestWhenSessionStarted");
            }
        }

        public bool IsChangedSendTestWhenSessionStarted { get { return !SendTestWhenSessionStarted.Equals(OriginalSendTestWhenSessionStarted); } }

        /// <summary>
        /// The original value is not normalised, but 0xFF still reads false because only 1 counts.
        /// A pair of 0xFF original and 0 current therefore does not report a change.
        /// </summary>
        public bool OriginalSendTestWhenSessionStarted
        {
            get { return ConfigProxyOrig.Configuration.SendTestWhenSessionStarted[m_SimNumber] == 1; }
        }
        #endregion

        /// <summary>
        /// Bindings are refreshed from this instance before the base update runs.
        /// </summary>
        public override void Update() { UpdateBinding(this); base.Update(); }

    }
}
