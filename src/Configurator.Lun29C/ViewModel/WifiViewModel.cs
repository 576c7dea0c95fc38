/*
 * Binds the Wi-Fi settings of the working configuration to the view and validates the password.
 * Each editable value maps to a field of Configuration.Wifi or to the shared DNS fields. Each also
 * has an Original counterpart read from the original proxy and an IsChanged comparison, and
 * setters raise the IsChanged name. GetIPByteArray turns address strings into four bytes. DHCP has
 * no field of its own: it is read from whether address, gateway and mask all format as empty. An
 * optional operator list lets DoReadOperatorSettings copy one operator's server addresses, ports
 * and addressing mode in one step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using Configurator.CommonViewModel;
using Languages;
using NorbeRex.Lun29C.Model;
using NorbeRex.SharedResources.Extensions;

namespace NorbeRex.Lun29C.ViewModel
{
    public class WifiViewModel : SimBaseViewModel, IDataErrorInfo
    {
        /// <summary>
        /// Operator presets. This stays null unless the three-argument constructor or the Operators
        /// setter supplies them, and while it is null OperatorName also reads null.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<OperatorViewModel> m_Operators;
        protected CommandViewModel _mReadOperatorSettings;

        private List<string> _operatorName;

        private bool _visibilePassword = false;
        private bool _switchEye = false;

        #region [. Proxy.]

        private Lun29CConfigurationProxy ConfigProxy
        {
            get { return _model as Lun29CConfigurationProxy; }
        }

        private Lun29CConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun29CConfigurationProxy; }
        }

        #endregion

        /// <summary>
        /// Raises only the WifiPassword change so the view re-reads the password; the stored value
        /// is not touched.
        /// </summary>
        public bool VisibilePassword
        {
            get { return _visibilePassword; }
            set
            {
                _visibilePassword = value;
                OnPropertyChanged("WifiPassword");
            }
        }

        public bool SwitchEye
        {
            get { return _switchEye; }
            set
            {
                // Refreshes bindings through UpdateBinding instead of raising a single property
                // name.
                _switchEye = value;
                UpdateBinding(this);
                
            }
        }

        #region [. Wifi Password .]

        public string WifiPassword
        {
            // A null password reads as empty, so the validation indexer and the comparison with
            // the original never see null.
            get { return ConfigProxy.Configuration.Wifi.Password ?? string.Empty; }
            set
            {
                ConfigProxy.Configuration.Wifi.Password = value;
                // This setter refreshes bindings through UpdateBinding instead of raising
                // IsChangedWifiPassword.
                UpdateBinding(this);
            }
        }

        public string OriginWifiPassword
        {
            get
            {
                var pasword = ConfigProxyOrig.Configuration.Wifi.Password;
                return pasword ?? string.Empty;
            }
        }

        public bool IsChangedWifiPassword
        {
            get { return !WifiPassword.Equals(OriginWifiPassword); }
        }

        #endregion

        #region [. WifiAPN .]

        public string WifiAPN
        {
            get { return ConfigProxy.Configuration.Wifi.APN ?? string.Empty; }
            set
            {
                ConfigProxy.Configuration.Wifi.APN = value;
                OnPropertyChanged("IsChangedWifiAPN");
            }
        }

        public string OriginWifiAPN
        {
            get
            {
                var _APN = ConfigProxyOrig.Configuration.Wifi.APN;
                return _APN ?? string.Empty;
            }
        }

        public bool IsChangedWifiAPN
        {
            get { return !WifiAPN.Equals(OriginWifiAPN); }
        }

        #endregion

        #region [. ip, gateway, mask .]
        public string SelfIP
        {
            get { return ConfigProxy.Configuration.Wifi.IPAddres.GetIpStringNew(); }
            set
            {
                ConfigProxy.Configuration.Wifi.IPAddres = GetIPByteArray(value);
                OnPropertyChanged("IsChangedSelfIP");
            }
        }

        public string GateWay
        {
            get { return ConfigProxy.Configuration.Wifi.GW.GetIpStringNew(); }
            set
            {
                ConfigProxy.Configuration.Wifi.GW = GetIPByteArray(value);
                OnPropertyChanged("IsChangedGateWay");
            }
        }

        public string SubNetMask
        {
            get { return ConfigProxy.Configuration.Wifi.SubNetMask.GetIpStringNew(); }
            set
            {
                ConfigProxy.Configuration.Wifi.SubNetMask = GetIPByteArray(value);
                OnPropertyChanged("IsChangedSubNetMask");
            }
        }

        #endregion

        #region [. Dns Server. ]

        public string PrimaryDns
        {
            // Both DNS servers sit on the configuration itself rather than under Wifi, but use the
            // same conversion. The DHCP setter overwrites them as well.
            get { return ConfigProxy.Configuration.PrimDns.GetIpStringNew(); }
            set
            {
                ConfigProxy.Configuration.PrimDns = GetIPByteArray(value);
                OnPropertyChanged("IsChangedPrimaryDns");
            }
        }

        public string OriginalPrimaryDns
        {
            get { return ConfigProxyOrig.Configuration.PrimDns.GetIpStringNew(); }
        }

        public bool IsChangedPrimaryDns
        {
            get { return !PrimaryDns.Equals(OriginalPrimaryDns); }
        }

        public string SecondaryDns
        {
            get { return ConfigProxy.Configuration.SecDns.GetIpStringNew(); }
            set
            {
                ConfigProxy.Configuration.SecDns = GetIPByteArray(value);
                OnPropertyChanged("IsChangedSecondaryDns");
            }
        }

        public string OriginalSecondaryDns
        {
            get { return ConfigProxyOrig.Configuration.SecDns.GetIpStringNew(); }
        }

        public bool IsChangedSecondaryDns
        {
            get { return !SecondaryDns.Equals(OriginalSecondaryDns); }
        }

        #endregion

        #region [. PCN first-second.]

        public string FirstIP
        {
            get
            {
                var name = ConfigProxy.Configuration.Wifi.PcnDomainName[0].IP;
                return name != null ? new string(name).RemoveNullTeminateCharacters() : "10.0.1.1";
            }
            set
            {
                // Stored as the char array returned by ConvertStringToCharArray with a length of
                // 32.
                ConfigProxy.Configuration.Wifi.PcnDomainName[0].IP = value.ConvertStringToCharArray(32);
                OnPropertyChanged("IsChangedFirstIP");
            }
        }

        public string SecondIP
        {
            get
            {
                var name = ConfigProxy.Configuration.Wifi.PcnDomainName[1].IP;
                return name != null ? new string(name).RemoveNullTeminateCharacters() : "10.0.1.1";
            }
            set
            {
                ConfigProxy.Configuration.Wifi.PcnDomainName[1].IP = value.ConvertStringToCharArray(32);
                OnPropertyChanged("IsChangedSecondIP");
            }
        }

        public string FirstPort
        {
            get
            {
                // Port 0 is shown as empty and empty input stores 0, so the two are
                // interchangeable.
                return
                    (ConfigProxy.Configuration.Wifi.PortPcn1 == 0)
                        ? string.Empty
                        : ConfigProxy.Configuration.Wifi.PortPcn1.ToString();
            }
            set
            {
                // Convert.ToUInt16 throws FormatException for non-digits and OverflowException for
                // values outside 0..65535, such as "70000". In that case the field keeps its old
                // value and no notification is raised.
                ConfigProxy.Configuration.Wifi.PortPcn1 = (ushort) (!string.IsNullOrEmpty(value) ? Convert.ToUInt16(value) : 0);
                OnPropertyChanged("IsChangedFirstPort");
            }
        }

        public string SecondPort
        {
            get
            {
                return (ConfigProxy.Configuration.Wifi.PortPcn2 == 0)
                    ? string.Empty
                    : ConfigProxy.Configuration.Wifi.PortPcn2.ToString();
            }
            set
            {
                ConfigProxy.Configuration.Wifi.PortPcn2 = (ushort) (!string.IsNullOrEmpty(value) ? Convert.ToUInt16(value) : 0);
                OnPropertyChanged("IsChangedSecondPort");
            }
        }

        #endregion

        public byte CountSendAttempts
        {
            // The byte value passes straight through with no range check.
            get { return ConfigProxy.Configuration.Wifi.CountAttempt; }
            set
            {
                ConfigProxy.Configuration.Wifi.CountAttempt = value;
                OnPropertyChanged("IsChangedCountSendAttempts");
            }
        }

        #region [. CountConnectAttempts  .]

        public byte CountConnectAttempts
        {
            get { return ConfigProxy.Configuration.Wifi.AttemptConnect; }
            set
            {
                ConfigProxy.Configuration.Wifi.AttemptConnect = value;
                OnPropertyChanged("IsChangedCountConnectAttempts");
            }
        }

        public byte ConfirmationTimeout
        {
            get { return ConfigProxy.Configuration.Wifi.WaitAckAnswer; }
            set
            {
                ConfigProxy.Configuration.Wifi.WaitAckAnswer = value;
                OnPropertyChanged("IsChangedConfirmationTimeout");
            }
        }

        #endregion

        #region [. Original.]

        #region [. IP,GateWay, Mask.]

        /// <summary>
        /// Each Original property formats the original proxy's value the same way as its working
        /// counterpart, so IsChanged compares strings of the same form.
        /// </summary>
        public string OriginalSelfIP
        {
            get { return ConfigProxyOrig.Configuration.Wifi.IPAddres.GetIpStringNew(); }
        }

        public string OriginalGateWay
        {
            get { return ConfigProxyOrig.Configuration.Wifi.GW.GetIpStringNew(); }
        }

        public string OriginalSubNetMask
        {
            get { return ConfigProxyOrig.Configuration.Wifi.SubNetMask.GetIpStringNew(); }
        }

        public byte OriginalCountConnectAttempts
        {
            get { return ConfigProxyOrig.Configuration.Wifi.AttemptConnect; }
        }

        public string OriginalFirstIP
        {
            get
            {
                var name = ConfigProxyOrig.Configuration.Wifi.PcnDomainName[0].IP;
                return name != null ? new string(name).RemoveNullTeminateCharacters() : "10.0.1.1";
            }
        }

        public string OriginalFirstPort
        {
            get
            {
                return
                    (ConfigProxyOrig.Configuration.Wifi.PortPcn1 == 0) ? string.Empty : ConfigProxyOrig.Configuration.Wifi.PortPcn1.ToString();
            }
        }

        public string OriginalSecondIP
        {
            get
            {
                var name = ConfigProxyOrig.Configuration.Wifi.PcnDomainName[1].IP;
                return name != null ? new string(name).RemoveNullTeminateCharacters() : "10.0.1.1";
            }
        }

        public string OriginalSecondPort
        {
            get
            {
                return
                        (ConfigProxyOrig.Configuration.Wifi.PortPcn2 == 0) ? string.Empty : ConfigProxyOrig.Configuration.Wifi.PortPcn2.ToString();
            }
        }

        public byte OriginalCountSendAttempts
        {
            get { return ConfigProxyOrig.Configuration.Wifi.CountAttempt; }
        }

        public byte OriginalConfirmationTimeout
        {
            get { return ConfigProxyOrig.Configuration.Wifi.WaitAckAnswer; }
        }

        #endregion

        #region [. IsChanged .]

        public bool IsChangedSelfIP
        {
            get { return !SelfIP.Equals(OriginalSelfIP); }
        }

        public bool IsChangedGateWay
        {
            get { return !GateWay.Equals(OriginalGateWay); }
        }

        public bool IsChangedSubNetMask
        {
            get { return !SubNetMask.Equals(OriginalSubNetMask); }
        }

        public bool IsChangedCountConnectAttempts
        {
            get { return !CountConnectAttempts.Equals(OriginalCountConnectAttempts); }
        }

        public bool IsChangedFirstIP
        {
            get { return !FirstIP.Equals(OriginalFirstIP); }
        }

        public bool IsChangedFirstPort
        {
            get { return !FirstPort.Equals(OriginalFirstPort); }
        }

        public bool IsChangedSecondIP
        {
            get { return !SecondIP.Equals(OriginalSecondIP); }
        }

        public bool IsChangedSecondPort
        {
            get { return !SecondPort.Equals(OriginalSecondPort); }
        }

        public bool IsChangedCountSendAttempts
        {
            get { return !CountSendAttempts.Equals(OriginalCountSendAttempts); }
        }

        public bool IsChangedConfirmationTimeout
        {
            get { return !ConfirmationTimeout.Equals(OriginalConfirmationTimeout); }
        }

        #endregion

        public bool OriginalEnabled
        {
            // Reads bit 0 of the original Enable byte, so any odd value counts as enabled.
            get { return ((ConfigProxyOrig.Configuration.Wifi.Enable & 1) == 1); }
        }

        public bool IsChangedEnabled
        {
            get { return !Enabled.Equals(OriginalEnabled); }
        }

        public bool OriginalDHCP
        {
            get
            {
                // Applies the same rule as DHCP, to the original configuration.
                var dhcp = (ConfigProxyOrig.Configuration.Wifi.IPAddres.GetIpStringNew() == string.Empty) 
                    && (ConfigProxyOrig.Configuration.Wifi.GW.GetIpStringNew() == string.Empty) 
                    && (ConfigProxyOrig.Configuration.Wifi.SubNetMask.GetIpStringNew() == string.Empty);
                 return dhcp;
            }
        }
        /// <summary>
        /// Compares derived flags. It turns true once address, gateway or mask stops formatting as
        /// empty, or all three start to.
        /// </summary>
        public bool IsChangedDHCP
        {
            get { return !DHCP.Equals(OriginalDHCP); }
        }

        #endregion

        public WifiViewModel(BaseLun29CConfigurationProxy model)
            : this(model, 0)
        {
        }

        public WifiViewModel(BaseLun29CConfigurationProxy model, byte simNumber)
            : base(model, simNumber)
        {
            ChangeImagePath();

            // The image is set here because the base constructor does not call ChangeImagePath.
            _model.CloneWifi();
            Update();
        }

        public WifiViewModel(BaseLun29CConfigurationProxy model, byte simNumber, System.Collections.ObjectModel.ObservableCollection<OperatorViewModel> operators)
            : this(model, simNumber)
        {
            m_Operators = operators;

            OperatorName = new List<string>(m_Operators.Select(n => n.Name));
            // Preselects the first operator. With an empty list the selection is null, and
            // DoReadOperatorSettings then finds no match and returns.
            SelectedOperatorName = OperatorName.FirstOrDefault();

            _model.CloneWifi();
            Update();
        }

        public List<string> OperatorName
        {
            get
            {
                // Rebuilt from m_Operators on every read, so a value given to the setter is
                // replaced on the next get. Without operators it reads null.
                if (m_Operators != null)
                    return _operatorName = new List<string>(m_Operators.Select(n => n.Name));
                else
                    return null;
            }
            set { _operatorName = value; }
        }

        /// <summary>
        /// DoReadOperatorSettings matches this against operator names; a name that is not in the
        /// list makes the command do nothing.
        /// </summary>
        public string SelectedOperatorName { get; set; }

        public System.Collections.ObjectModel.ObservableCollection<OperatorViewModel> Operators
        {
            // Replacing the collection changes OperatorName on its next read, but
            // SelectedOperatorName keeps its old value.
            get { return m_Operators; }
            set { m_Operators = value; }
        }

        public CommandViewModel ReadOperatorSettings
        {
            get
            {
                // Created on first access and reused after that. Running it calls
                // DoReadOperatorSettings.
                return _mReadOperatorSettings ??
                       (_mReadOperatorSettings = new CommandViewModel(Language.Use, new RelayCommand(param => DoReadOperatorSettings())));
            }
        }

        protected void DoReadOperatorSettings()
        {
            // Exact, case-sensitive name match; the first match wins.
            var operatorItem = m_Operators.FirstOrDefault(n => n.Name.Equals(SelectedOperatorName));

            if (operatorItem == null) return;
            try
            {
                FirstIP = operatorItem.LanComFirstIP;
                SecondIP = operatorItem.LanComSecondIP;
                FirstPort = operatorItem.LanComFirstPort;
                SecondPort = operatorItem.LanComSecondPort;

                DHCP = operatorItem.DHCP;
                if (!DHCP)
                {
                    SelfIP = operatorItem.LanComIP;
                    GateWay = operatorItem.LanComGateWay;
                    SubNetMask = operatorItem.LanComSubNetMask;

                    // The setters raise only IsChanged names, so the value names are raised here
                    // so the view re-reads them.
                    OnPropertyChanged("SelfIP");
                    OnPropertyChanged("GateWay");
                    OnPropertyChanged("SubNetMask");
                }

                OnPropertyChanged("FirstIP");
                OnPropertyChanged("SecondIP");
                OnPropertyChanged("FirstPort");
                OnPropertyChanged("SecondPort");
                OnPropertyChanged("DHCP");

            }
            catch(Exception)
            {
                // A failing conversion, such as a bad port, stops the copy at that point, and the
                // assignments made before it stay in the configuration.
                Debug.Print(Language.OperatorSettingsError);
            }
        }

        /// <summary>
        /// Sealed, so derived classes keep the image tied to the Wi-Fi Enable bit.
        /// </summary>
        protected override sealed void ChangeImagePath()
        {
            ImagePath = Enabled ? "ok-green.png" : "ko-red.png";
        }

        /// <summary>
        /// Assigns a new four-byte array of 0xFF to the out target. When the target is a
        /// configuration field, the field is replaced rather than edited.
        /// </summary>
        public void FlushByteArray(out byte[] input)
        {
            input = new byte[4];
            for (int i = 0; i < input.Length; i++)
            {
                input[i] = 0xFF;
            }
        }

        public void FillIPByDefault(out byte[] IP)
        {
            // The literal always parses and gives the four bytes 127, 0, 0, 1.
            IPAddress.TryParse("127.0.0.1", out var address);
            IP = address.GetAddressBytes();
        }

        public byte[] GetIPByteArray(string ip)
        {
            // TryParse leaves address null on failure, which selects the 0xFF fill. A parsed IPv4
            // string yields its four bytes.
            IPAddress.TryParse(ip, out var address);
            var result = new byte[4];
            if (address != null || ip == "0.0.0.0")
                result = address.GetAddressBytes();
            else FlushByteArray(out result); 

            return result;
        }

        public bool IsNotAlternativeTesting
        {
            get
            {
                // False when the model is not a Lun29CConfigurationProxy or when
                // AltTestingModeEnable equals 1.
                return ((ConfigProxy != null) && (!(ConfigProxy.Configuration.AltTestingModeEnable == 1)));
            }
        }

        public bool DHCP
        {
            get
            {
                // True only when address, gateway and mask all format as empty strings; the DNS
                // fields are not checked.
                var dhcp = (ConfigProxy.Configuration.Wifi.IPAddres.GetIpStringNew() == "") && (ConfigProxy.Configuration.Wifi.GW.GetIpStringNew() == "") && (ConfigProxy.Configuration.Wifi.SubNetMask.GetIpStringNew() == "");
                return dhcp;
            }
            set
            {
                if (value == true)
                {
                    FlushByteArray(out ConfigProxy.Configuration.Wifi.IPAddres);
                    FlushByteArray(out ConfigProxy.Configuration.Wifi.GW);
                    FlushByteArray(out ConfigProxy.Configuration.Wifi.SubNetMask);
                    FlushByteArray(out ConfigProxy.Configuration.PrimDns);
                    FlushByteArray(out ConfigProxy.Configuration.SecDns);
                }
                else
                {
                    FillIPByDefault(out ConfigProxy.Configuration.Wifi.IPAddres);
                    FillIPByDefault(out ConfigProxy.Configuration.Wifi.GW);
                    FillIPByDefault(out ConfigProxy.Configuration.Wifi.SubNetMask);
                    FillIPByDefault(out ConfigProxy.Configuration.PrimDns);
                    FillIPByDefault(out ConfigProxy.Configuration.SecDns);
                }
                // RaiseUpdated is the only notification from this setter; no IsChanged names are
                // raised.
                RaiseUpdated();
            }
        }
        public virtual bool Enabled
        {
            // Only bit 0 is read, but the setter writes the whole byte as 1 or 0.
            get { return ((ConfigProxy.Configuration.Wifi.Enable & 1) == 1); }
            set
            {
                if (value)
                {                                        
                    ConfigProxy.Configuration.Wifi.Enable = 1;
                }
                else
                {
                    ConfigProxy.Configuration.Wifi.Enable = 0;
                    // Disabling replaces the first ChannelPrior entry equal to 2 with 3. Enabling
                    // does not restore it.
                    for (int channelPrior = 0; channelPrior < 3; channelPrior++)
                    {
                        if (ConfigProxy.Configuration.ChannelPrior[channelPrior] != 2) continue;
                        ConfigProxy.Configuration.ChannelPrior[channelPrior] = 3; break;
                    }
                }
                // Image, Updated and IsChangedEnabled follow the write, so each sees the new
                // value.
                ChangeImagePath();
                RaiseUpdated();
                OnPropertyChanged("IsChangedEnabled");
            }
        }
        public override void Update()
        {
            // Bindings refresh before base.Update recomputes the image and raises Refreshed.
            UpdateBinding(this);
            base.Update();
        }

        public string this[string columnName]
        {
            get
            {
                string result = null;

                // Only WifiPassword is checked. Lengths 1 to 5, such as "abc", return the message
                // formatted with 6 and 32. An empty password or one of six or more characters
                // returns null.
                if (columnName == "WifiPassword")
                {
                    if (WifiPassword.Length < 6 && WifiPassword.Length != 0)
                        result = string.Format(Language.MaximumNumberCharactersRange, 6, 32);
                }
               
                return result;
            }
        }
        public string Error {
            // No column is named "", so Error is always null.
            get { return this[""]; }
        }
    }
}
