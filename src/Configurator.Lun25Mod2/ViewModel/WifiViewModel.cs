namespace NorbeRex.Lun25Mod2.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Net;
    using global::Configurator.CommonViewModel;
    using Model;
    using Model.Enums;
    using Languages;
    using SharedResources.Extensions;
    /// <summary>
    /// ViewModel para los circuitos Wifi.
    /// </summary>
    public class WifiViewModel : SimBaseViewModel, IDataErrorInfo
    {

        private static readonly Dictionary<LanWifiWorkMode, string> WorkModeDictionary =
        new Dictionary<LanWifiWorkMode, string>
        {
            {LanWifiWorkMode.WorkModeLan, "LanCom/LAN23"},
            {LanWifiWorkMode.WorkModeWifi, "WiFi/LAN25"}
        };

        private List<string> _workModeList;
        public ObservableCollection<OperatorViewModel> m_Operators;
        protected CommandViewModel _mReadOperatorSettings;
        private List<string> _operatorName;

        /// <summary>
        /// Gets the cfg proxy.
        /// </summary>
        /// <value>The cfg proxy.</value>
        private Lun25m2ConfigurationProxy ConfigProxy { get { return _model as Lun25m2ConfigurationProxy; } }
        private Lun25m2ConfigurationProxy ConfigProxyOrig { get { return _model.GetOriginalLunConfigurationProxy() as Lun25m2ConfigurationProxy; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="WifiViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public WifiViewModel(BaseLun25m2ConfigurationProxy model)
            : this(model, 0)
        {
        }

        private bool _visibilePassword = false;
        private bool _switchEye = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="WifiViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="simNumber">The sim number.</param>
        public WifiViewModel(BaseLun25m2ConfigurationProxy model, byte simNumber)
            : base(model, simNumber)
        {
            ChangeImagePath();
            _model.CloneWifi();
            Update();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WifiViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="simNumber">The sim number.</param>
        /// <param name="operators">The operators.</param>
        public WifiViewModel(BaseLun25m2ConfigurationProxy model, byte simNumber, ObservableCollection<OperatorViewModel> operators)
            : this(model, simNumber)
        {
            m_Operators = operators;
            OperatorName = new List<string>(m_Operators.Select(n => n.Name));
            SelectedOperatorName = OperatorName.FirstOrDefault();
            WorkModeList = new List<string>(WorkModeDictionary.Values);
            _model.CloneWifi();
            Update();
        }

        /// <summary>
        /// Gets or sets a value indicating whether the wifi password is shown.
        /// </summary>
        /// <value><c>true</c> if the password is visible; otherwise, <c>false</c>.</value>
        public bool VisibilePassword
        {
            get
            {
                return _visibilePassword;
            }
            set
            {
                _visibilePassword = value;
                OnPropertyChanged("WifiPassword");
            }
        }

        #region General

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="WifiViewModel" /> is enabled.
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        public virtual bool Enabled
        {
            get
            {
                return ConfigProxy.Configuration.Wifi.Enable > (byte)LanWifiWorkMode.WorkModeOff;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [original enabled].
        /// </summary>
        /// <value><c>true</c> if [original enabled]; otherwise, <c>false</c>.</value>
        public bool OriginalEnabled
        {
            get
            {
                return ((byte)LanWifiWorkMode.WorkModeWifi == (ConfigProxyOrig.Configuration.Wifi.Enable & 1));
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is changed enabled.
        /// </summary>
        /// <value><c>true</c> if this instance is changed enabled; otherwise, <c>false</c>.</value>
        public bool IsChangedEnabled
        {
            get
            {
                return !this.Enabled.Equals(OriginalEnabled);
            }
        }

        /// <summary>
        /// Gets a value indicating whether [eye is visible].
        /// </summary>
        /// <value><c>true</c> if [eye is visible]; otherwise, <c>false</c>.</value>
        public bool SwitchEye
        {
            get
            {
                return _switchEye;
            }

            set
            {
                _switchEye = value;
                UpdateBinding(this);
            }
        }

        /// <summary>
        /// Gets or sets the wifi password.
        /// </summary>
        /// <value>The wifi password.</value>
        public string WifiPassword
        {
            get
            {
                return ConfigProxy.Configuration.Wifi.Password ?? string.Empty;
            }

            set
            {
                ConfigProxy.Configuration.Wifi.Password = value;
                UpdateBinding(this);
            }
        }

        /// <summary>
        /// Gets the original wifi password.
        /// </summary>
        /// <value>The original wifi password.</value>
        public string OriginWifiPassword
        {
            get
            {
                string origWifiPass = ConfigProxyOrig.Configuration.Wifi.Password;
                return origWifiPass ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is changed wifi password.
        /// </summary>
        /// <value><c>true</c> if this instance is changed wifi password; otherwise, <c>false</c>.</value>
        public bool IsChangedWifiPassword
        {
            get { return !this.WifiPassword.Equals(OriginWifiPassword); }
        }

        #endregion

        #region Apn

        /// <summary>
        /// Wifis the APN.
        /// </summary>
        public string WifiAPN
        {
            get
            {
                return ConfigProxy.Configuration.Wifi.APN ?? string.Empty;
            }

            set
            {
                ConfigProxy.Configuration.Wifi.APN = value;
                OnPropertyChanged("IsChangedWifiAPN");
            }
        }

        /// <summary>
        /// Gets the previous Wifi APN (readonly)
        /// </summary>
        public string OriginWifiAPN
        {
            get
            {
                string origWifiApn = ConfigProxyOrig.Configuration.Wifi.APN;
                return origWifiApn ?? string.Empty;
            }
        }

        /// <summary>
        /// Wifis the state of the APN changed.
        /// </summary>
        /// <value>The state of the changed.</value>
        public bool IsChangedWifiAPN
        {
            get { return !WifiAPN.Equals(OriginWifiAPN); }
        }

        #endregion

        #region DHCP

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="WifiViewModel"/> is DHCP.
        /// </summary>
        /// <value><c>true</c> if DHCP; otherwise, <c>false</c>.</value>
        public bool DHCP
        {
            get
            {
                return ConfigProxy.Configuration.Wifi.IPAddres.GetIpStringNew() == "" &&
                            ConfigProxy.Configuration.Wifi.GW.GetIpStringNew() == "" &&
                            ConfigProxy.Configuration.Wifi.SubNetMask.GetIpStringNew() == "";
            }
            set
            {
                if (value)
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
                RaiseUpdated();
            }
        }

        public bool OriginalDHCP
        {
            get
            {
                return ConfigProxyOrig.Configuration.Wifi.IPAddres.GetIpStringNew() == string.Empty &&
                           ConfigProxyOrig.Configuration.Wifi.GW.GetIpStringNew() == string.Empty &&
                           ConfigProxyOrig.Configuration.Wifi.SubNetMask.GetIpStringNew() == string.Empty;
            }
        }

        public bool IsChangedDHCP
        {
            get { return !DHCP.Equals(OriginalDHCP); }
        }

        /// <summary>
        /// Gets or sets the self ip.
        /// </summary>
        /// <value>The self ip.</value>
        public string SelfIP
        {
            get
            {
                return ConfigProxy.Configuration.Wifi.IPAddres.GetIpStringNew();
            }
            set
            {
                ConfigProxy.Configuration.Wifi.IPAddres = GetIPByteArray(value);
                OnPropertyChanged("IsChangedSelfIP");
            }
        }

        public string OriginalSelfIP
        {
            get
            {
                return ConfigProxyOrig.Configuration.Wifi.IPAddres.GetIpStringNew();
            }
        }

        public bool IsChangedSelfIP
        {
            get { return !SelfIP.Equals(OriginalSelfIP); }
        }

        /// <summary>
        /// Gets or sets the gate way.
        /// </summary>
        /// <value>The gate way.</value>
        public string GateWay
        {
            get
            {
                return ConfigProxy.Configuration.Wifi.GW.GetIpStringNew();
            }
            set
            {
                ConfigProxy.Configuration.Wifi.GW = GetIPByteArray(value);
                OnPropertyChanged("IsChangedGateWay");
            }
        }

        public string OriginalGateWay
        {
            get
            {
                return ConfigProxyOrig.Configuration.Wifi.GW.GetIpStringNew();
            }
        }

        public bool IsChangedGateWay
        {
            get { return !GateWay.Equals(OriginalGateWay); }
        }

        /// <summary>
        /// Gets or sets the sub net mask.
        /// </summary>
        /// <value>The sub net mask.</value>
        public string SubNetMask
        {
            get
            {
                return ConfigProxy.Configuration.Wifi.SubNetMask.GetIpStringNew();
            }

            set
            {
                ConfigProxy.Configuration.Wifi.SubNetMask = GetIPByteArray(value);
                OnPropertyChanged("IsChangedSubNetMask");
            }
        }

        public string OriginalSubNetMask
        {
            get
            {
                return ConfigProxyOrig.Configuration.Wifi.SubNetMask.GetIpStringNew();
            }
        }

        public bool IsChangedSubNetMask
        {
            get { return !SubNetMask.Equals(OriginalSubNetMask); }
        }

        /// <summary>
        /// Gets or sets the primary DNS.
        /// </summary>
        /// <value>The primary DNS.</value>
        public string PrimaryDns
        {
            get
            {
                return ConfigProxy.Configuration.PrimDns.GetIpStringNew();
            }

            set
            {
                ConfigProxy.Configuration.PrimDns = GetIPByteArray(value);
                OnPropertyChanged("IsChangedPrimaryDns");
            }
        }

        public string OriginalPrimaryDns
        {
            get
            {
                return ConfigProxyOrig.Configuration.PrimDns.GetIpStringNew();
            }
        }

        public bool IsChangedPrimaryDns
        {
            get { return !PrimaryDns.Equals(OriginalPrimaryDns); }
        }


        /// <summary>
        /// Gets or sets the secondary DNS.
        /// </summary>
        /// <value>The secondary DNS.</value>
        public string SecondaryDns
        {
            get
            {
                return ConfigProxy.Configuration.SecDns.GetIpStringNew();
            }

            set
            {
                ConfigProxy.Configuration.SecDns = GetIPByteArray(value);
                OnPropertyChanged("IsChangedSecondaryDns");
            }
        }

        public string OriginalSecondaryDns
        {
            get
            {
                return ConfigProxyOrig.Configuration.SecDns.GetIpStringNew();
            }
        }

        public bool IsChangedSecondaryDns
        {
            get { return !SecondaryDns.Equals(OriginalSecondaryDns); }
        }


        /// <summary>
        /// Gets or sets the first ip.
        /// </summary>
        /// <value>The first ip.</value>
        public string FirstIP
        {
            get
            {

                var ip = ConfigProxy.Configuration.Wifi.PCNDomainName[0].IP;
                if (ip != null)
                {
                    var ipString = new string(ip);
                    return ipString.RemoveNullTeminateCharacters();
                }
                return "10.0.1.1";
            }

            set
            {
                ConfigProxy.Configuration.Wifi.PCNDomainName[0].IP = value.ConvertStringToCharArray(32);
                OnPropertyChanged("IsChangedFirstIP");
            }
        }

        public string OriginalFirstIP
        {
            get
            {

                var ip = ConfigProxyOrig.Configuration.Wifi.PCNDomainName[0].IP;
                if (ip != null)
                {
                    var ipString = new string(ip);
                    return ipString.RemoveNullTeminateCharacters();
                }
                return "10.0.1.1";
            }
        }

        public bool IsChangedFirstIP
        {
            get { return !FirstIP.Equals(OriginalFirstIP); }
        }

        /// <summary>
        /// Gets a value indicating whether [second ip port enabled].
        /// </summary>
        /// <value>
        /// <c>true</c> if [second ip port enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool SecondIpPortEnabled
        {
            get
            {
                var conf = ConfigProxy.Configuration;
                return conf.PcnType != 2 || conf.WorkMode != Device.WorkMode.Norm;
            }
        }

        public string SecondIP
        {
            get
            {
                var ip = ConfigProxy.Configuration.Wifi.PCNDomainName[1].IP;
                if (ip != null)
                {
                    var ipString = new string(ip);
                    return ipString.RemoveNullTeminateCharacters();
                }
                return "10.0.1.1";
            }

            set
            {
                ConfigProxy.Configuration.Wifi.PCNDomainName[1].IP = value.ConvertStringToCharArray(32);
                OnPropertyChanged("IsChangedSecondIP");
            }
        }

        public string OriginalSecondIP
        {
            get
            {
                var ip = ConfigProxyOrig.Configuration.Wifi.PCNDomainName[1].IP;
                if (ip != null)
                {
                    var ipString = new string(ip);
                    return ipString.RemoveNullTeminateCharacters();
                }
                return "10.0.1.1";
            }
        }

        public bool IsChangedSecondIP
        {
            get { return !SecondIP.Equals(OriginalSecondIP); }
        }


        /// <summary>
        /// Gets or sets the first port.
        /// </summary>
        /// <value>The first port.</value>
        public string FirstPort
        {
            get
            {
                return ConfigProxy.Configuration.Wifi.PCN1_Port == 0 ? string.Empty : ConfigProxy.Configuration.Wifi.PCN1_Port.ToString();
            }
            set
            {
                ConfigProxy.Configuration.Wifi.PCN1_Port = string.IsNullOrEmpty(value) ? (ushort)0 : Convert.ToUInt16(value);
                OnPropertyChanged("IsChangedFirstPort");
            }
        }

        public string OriginalFirstPort
        {
            get
            {
                return ConfigProxyOrig.Configuration.Wifi.PCN1_Port.ToString();
            }
        }

        public bool IsChangedFirstPort
        {
            get { return !FirstPort.Equals(OriginalFirstPort); }
        }


        /// <summary>
        /// Gets or sets the second port.
        /// </summary>
        /// <value>The second port.</value>
        public string SecondPort
        {
            get
            {
                return ConfigProxy.Configuration.Wifi.PCN2_Port == 0 ? string.Empty : ConfigProxy.Configuration.Wifi.PCN2_Port.ToString();
            }
            set
            {
                ConfigProxy.Configuration.Wifi.PCN2_Port = string.IsNullOrEmpty(value) ? (ushort)0 : Convert.ToUInt16(value);
                OnPropertyChanged("IsChangedSecondPort");
            }
        }

        public string OriginalSecondPort
        {
            get
            {
                return ConfigProxyOrig.Configuration.Wifi.PCN2_Port.ToString();
            }
        }

        public bool IsChangedSecondPort
        {
            get { return !SecondPort.Equals(OriginalSecondPort); }
        }


        /// <summary>
        /// Gets or sets the count send attempts.
        /// </summary>
        /// <value>The count send attempts.</value>
        public byte CountSendAttempts
        {
            get
            {
                return ConfigProxy.Configuration.Wifi.CountAttempt;
            }

            set
            {
                ConfigProxy.Configuration.Wifi.CountAttempt = value;
                OnPropertyChanged("IsChangedCountSendAttempts");
            }
        }

        public byte OriginalCountSendAttempts
        {
            get
            {
                return ConfigProxyOrig.Configuration.Wifi.CountAttempt;
            }
        }

        public bool IsChangedCountSendAttempts
        {
            get { return !CountSendAttempts.Equals(OriginalCountSendAttempts); }
        }


        /// <summary>
        /// Gets or sets the count connect attempts.
        /// </summary>
        /// <value>The count connect attempts.</value>
        public byte CountConnectAttempts
        {
            get
            {
                return ConfigProxy.Configuration.Wifi.AttemptConnect;
            }

            set
            {
                ConfigProxy.Configuration.Wifi.AttemptConnect = value;
                OnPropertyChanged("IsChangedCountConnectAttempts");
            }
        }

        public byte OriginalCountConnectAttempts
        {
            get
            {
                return ConfigProxyOrig.Configuration.Wifi.AttemptConnect;
            }
        }

        public bool IsChangedCountConnectAttempts
        {
            get { return !CountConnectAttempts.Equals(OriginalCountConnectAttempts); }
        }


        /// <summary>
        /// Gets or sets the confirmation timeout.
        /// </summary>
        /// <value>The confirmation timeout.</value>
        public byte ConfirmationTimeout
        {
            get
            {
                return ConfigProxy.Configuration.Wifi.WaitAckAnswer;
            }

            set
            {
                ConfigProxy.Configuration.Wifi.WaitAckAnswer = value;
                OnPropertyChanged("IsChangedConfirmationTimeout");
            }
        }

        public byte OriginalConfirmationTimeout
        {
            get
            {
                return ConfigProxyOrig.Configuration.Wifi.WaitAckAnswer;
            }
        }

        public bool IsChangedConfirmationTimeout
        {
            get { return !ConfirmationTimeout.Equals(OriginalConfirmationTimeout); }
        }

        #endregion

        #region Work mode

        private string GetWorkMode()
        {
            if (ConfigProxy.Configuration.Wifi.Enable == 2)
                return "LanCom/LAN23";
            return ConfigProxy.Configuration.Wifi.Enable == 1 ? "WiFi/LAN25" : Language.WirelesZones_Unused;
        }


        /// <summary>
        /// Gets or sets the wi fi WorkModeList.
        /// </summary>
        /// <value>The wi fi WorkModeList.</value>
        public List<string> WorkModeList
        {
            get
            {
                return _workModeList;
            }
            set
            {
                _workModeList = value;
            }
        }

        public bool IsSetLanWifiInChannelPriority
        {
            get { return ConfigProxy.Configuration.ChannelPrior[0] == (byte)ChannelTypesEnum.Wifi ||
                         ConfigProxy.Configuration.ChannelPrior[1] == (byte)ChannelTypesEnum.Wifi ||
                         ConfigProxy.Configuration.ChannelPrior[2] == (byte)ChannelTypesEnum.Wifi ||
                         ConfigProxy.Configuration.ChannelPrior[3] == (byte)ChannelTypesEnum.Wifi;
            }
        }

        /// <summary>
        /// Gets or sets the work mode.
        /// </summary>
        /// <value>The work mode.</value>
        public string WorkMode
        {
            get
            {
                return GetWorkMode();
            }

            set
            {
                if (value == GetWorkMode()) return;
                LanWifiWorkMode lanWifiMode = WorkModeDictionary.KeyByValue(value);
                switch (lanWifiMode)
                {
                    case LanWifiWorkMode.WorkModeOff:
                        ConfigProxy.Configuration.EnableTAN = (ConfigProxy.Configuration.EnableTAN & 0xFFFF7FFFu);
                        ConfigProxy.Configuration.Wifi.Enable = (byte)LanWifiWorkMode.WorkModeOff;
                        break;
                    case LanWifiWorkMode.WorkModeLan:
                        ConfigProxy.Configuration.Wifi.Enable = (byte)LanWifiWorkMode.WorkModeLan;
                        ConfigProxy.Configuration.EnableTAN = (ConfigProxy.Configuration.EnableTAN | 0x8000u);
                        break;
                    case LanWifiWorkMode.WorkModeWifi:
                        ConfigProxy.Configuration.EnableTAN = (ConfigProxy.Configuration.EnableTAN & 0xFFFF7FFFu);
                        ConfigProxy.Configuration.Wifi.Enable = (byte)LanWifiWorkMode.WorkModeWifi;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                ChangeImagePath();
                RaiseUpdated();
                OnPropertyChanged("IsChangedWorkMode");
            }
        }
        /// <summary>
        ///Gets the original work mode.
        /// </summary>
        /// <value>The original work mode.</value>
        public string OriginWorkMode
        {
            get
            {
                if (ConfigProxyOrig.Configuration.Wifi.Enable == 2)
                    return "LanCom/LAN23";
                return ConfigProxyOrig.Configuration.Wifi.Enable == 1 ? "WiFi/LAN25" : Language.WirelesZones_Unused;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is changed work mode.
        /// </summary>
        /// <value><c>true</c> if this instance is changed work mode; otherwise, <c>false</c>.</value>
        public bool IsChangedWorkMode
        {
            get { return !WorkMode.Equals(OriginWorkMode); }
        }

        public bool WiFiON
        {
            get { return ConfigProxy.Configuration.Wifi.Enable != 1 ? true : false; }
        }




        /// <summary>
        /// Gets  the operator name.
        /// </summary>
        /// <value>The operator name.</value>
        public List<string> OperatorName
        {
            get
            {

                if (m_Operators != null)
                    return _operatorName = new List<string>(m_Operators.Select(n => n.Name));
                return null;
            }

            set
            {

                _operatorName = value;
            }
        }
        /// <summary>
        /// Gets or sets the name of the selected operator.
        /// </summary>
        /// <value>The name of the selected operator.</value>
        public string SelectedOperatorName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the operators.
        /// </summary>
        /// <value>The operators.</value>
        public ObservableCollection<OperatorViewModel> Operators
        {
            get
            {

                return m_Operators;
            }

            set
            {
                m_Operators = value;
            }
        }
        /// <summary>
        /// Gets the read operator settings.
        /// </summary>
        /// <value>The read operator settings.</value>
        public CommandViewModel ReadOperatorSettings
        {
            get
            {
                return _mReadOperatorSettings ?? (_mReadOperatorSettings = new CommandViewModel(Language.Use,new RelayCommand(param => DoReadOperatorSettings())));
            }
        }


        /// <summary>
        /// Does the read user settings.
        /// </summary>
        protected void DoReadOperatorSettings()
        {
            var oper = m_Operators.FirstOrDefault(n => n.Name.Equals(SelectedOperatorName));
            if (oper == null)
                return;
            try
            {
                FirstIP = oper.LanComFirstIP;
                SecondIP = oper.LanComSecondIP;
                FirstPort = oper.LanComFirstPort;
                SecondPort = oper.LanComSecondPort;
                DHCP = oper.DHCP;
                if (!DHCP)
                {
                    SelfIP = oper.LanComIP;
                    GateWay = oper.LanComGateWay;
                    SubNetMask = oper.LanComSubNetMask;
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
            catch (Exception)
            {
                Debug.Print(Language.OperatorSettingsError);
            }
        }

        #endregion

        /// <summary>
        /// Metodo para cambiar las imagenes de Ok o Ko en funcion de los datos que se han introducido o cargado en la conf.
        /// </summary>
        protected sealed override void ChangeImagePath()
        {
            ImagePath = Enabled ? "ok-green.png" : "ko-red.png";
        }


        public void FlushByteArray(out byte[] input)
        {
            input = new byte[4];

            for (int i = 0; i < input.Length; i++)
            {
                input[i] = 255;

            }
        }

        public void FillIPByDefault(out byte[] ip)
        {
            IPAddress localIp;
            IPAddress.TryParse("127.0.0.1", out localIp);
            ip = localIp.GetAddressBytes();

        }

        public byte[] GetIPByteArray(string ip)
        {
            IPAddress temp;
            byte[] tempByteArray = new byte[4];
            IPAddress.TryParse(ip, out temp);
            if (temp != null || ip == "0.0.0.0")
                tempByteArray = temp.GetAddressBytes();
            else
            {
                FlushByteArray(out tempByteArray);
            }
            return tempByteArray;

        }


        public bool IsNotAlternativeTesting
        {
            get { return ConfigProxy != null && ConfigProxy.Configuration.AltTestingModeEnable != 1; }
        }

        /// Override del update para actualizar el enabled
        public override void Update()
        {

          UpdateBinding(this);
         base.Update();
        }
        #region error
        public string this[string columnName]
        {
            get
            {
                string result = null;
                if (columnName == "WifiPassword")
                {
                    if (WifiPassword.Length < 6 && WifiPassword.Length != 0)
                        result = string.Format(Language.MaximumNumberCharactersRange, 6, 32);
                }
                return result;
            }
        }
        public string Error
        {
            get
            {
                return this [string.Empty];
            }
        }
        #endregion
    }
}
