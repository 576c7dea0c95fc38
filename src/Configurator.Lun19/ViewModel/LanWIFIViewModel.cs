namespace NorbeRex.Lun19.ViewModel
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.ComponentModel;
	using System.Linq;
	using System.Windows;
	using global::Configurator.CommonViewModel;
	using NorbeRex.CommonLib.Extensions;
	using NorbeRex.Lun11.Extensions;
	using NorbeRex.Lun11.Model;
	using global::Configurator.Lun19.Model;
	using global::Configurator.Lun19.Model.Enum;
	using NorbeRex.Lun19.Resources;
	using NorbeRex.SharedResources.Extensions;
	using Languages;

	/// <summary>
	/// Class LanWIFIViewModel.
	/// </summary>
	public class LanWIFIViewModel : SimBaseViewModel, IDataErrorInfo
	{
		private static readonly Dictionary<LanWIFIWorkMode, string> workModeDictionary = new Dictionary<LanWIFIWorkMode, string>
			{
                { LanWIFIWorkMode.WorkModeLan, Lun19Strings.LAN },
				{ LanWIFIWorkMode.WorkModeWIFI, Lun19Strings.WIFI }
			};

		private static readonly Dictionary<WIFISecurity, string> securityDictionary = new Dictionary<WIFISecurity, string>
			{
				{ WIFISecurity.WFS_NONE, Lun19Strings.WFS_NONE },
				{ WIFISecurity.WFS_WEP, Lun19Strings.WFS_WEP },
				{ WIFISecurity.WFS_WPA, Lun19Strings.WFS_WPA },
				{ WIFISecurity.WFS_WPA2, Lun19Strings.WFS_WPA2 }
			};

		/// <summary>
		/// The operators
		/// </summary>
		public ObservableCollection<OperatorViewModel> m_Operators;
		/// <summary>
		/// The m m read operator settings
		/// </summary>
		protected CommandViewModel _mReadOperatorSettings;
		/// <summary>
		/// The _operator name
		/// </summary>
		private List<string> _operatorName;

		/// <summary>
		/// The _switch eye
		/// </summary>
		private bool _switchEye = false;

        /// <summary>
        /// Gets the configuration proxy.
        /// </summary>
        /// <value>The configuration proxy.</value>
		private Lun19ConfigurationProxy ConfigProxy
		{
			get
			{
				return (Lun19ConfigurationProxy)_model;
			}
		}

        /// <summary>
        /// Gets the original configuration proxy.
        /// </summary>
        /// <value>The original configuration proxy.</value>
		private Lun19ConfigurationProxy OriginalConfigProxy
		{
			get
			{
				return _model.GetOriginalLunConfigurationProxy() as Lun19ConfigurationProxy;
			}
		}

        #region Logic

        /// <summary>
        /// Gets or sets the self ip.
        /// </summary>
        /// <value>The self ip.</value>
		public string SelfIP
        {
            get { return ConfigProxy.Configuration.LanWifi.StaticIP ?? string.Empty; }
            set
            {
                ConfigProxy.Configuration.LanWifi.StaticIP = value;
                OnPropertyChanged("IsChangedSelfIP");
            }
        }

        /// <summary>
        /// Gets or sets the gate way.
        /// </summary>
        /// <value>The gate way.</value>
        public string GateWay
        {
            get { return ConfigProxy.Configuration.LanWifi.Gateway ?? string.Empty; }
            set
            {
                ConfigProxy.Configuration.LanWifi.Gateway = value;
                OnPropertyChanged("IsChangedGateWay");
            }
        }

        /// <summary>
        /// Gets or sets the primary DNS.
        /// </summary>
        /// <value>The primary DNS.</value>
        public string PrimaryDNS
        {
            get { return ConfigProxy.Configuration.LanWifi.PrimDNS ?? string.Empty; }
            set
            {
                ConfigProxy.Configuration.LanWifi.PrimDNS = value;
                OnPropertyChanged("IsChangedPrimaryDNS");
            }
        }

        /// <summary>
        /// Gets or sets the secondary DNS.
        /// </summary>
        /// <value>The secondary DNS.</value>
        public string SecondaryDNS
        {
            get { return ConfigProxy.Configuration.LanWifi.SecDNS ?? string.Empty; }
            set
            {
                ConfigProxy.Configuration.LanWifi.SecDNS = value;
                OnPropertyChanged("IsChangedSecondaryDNS");
            }
        }

        /// <summary>
        /// Gets or sets the sub net mask.
        /// </summary>
        /// <value>The sub net mask.</value>
        public string SubNetMask
        {
            get { return ConfigProxy.Configuration.LanWifi.SubNetMask ?? string.Empty; }
            set
            {
                ConfigProxy.Configuration.LanWifi.SubNetMask = value;
                OnPropertyChanged("IsChangedSubNetMask");
            }
        }

        /// <summary>
        /// Gets or sets the first Ip socket.
        /// </summary>
        /// <value>The first Ip socket.</value>
        public string FirstIP
        {
            get
            {
                if (ConfigProxy != null)
                {
                    char[] ip = ConfigProxy.Configuration.LanSockets.PCNDomainName[0].IP;
                    return ip != null ? new string(ip).RemoveNullTeminateCharacters() : ConfigProxy.Configuration.LanWifi.SocketConfiguration[0].IP;
                }

                return string.Empty;
            }

            set
            {
                ConfigProxy.Configuration.LanSockets.PCNDomainName[0].IP = value.ConvertStringToCharArray(32);
                var ipRule = new IPv4ValidationRule();
                var result = ipRule.Validate(value, System.Globalization.CultureInfo.CurrentCulture);
                if (result.IsValid)
                    ConfigProxy.Configuration.LanWifi.SocketConfiguration[0].IP = value;
                OnPropertyChanged("IsChangedFirstIP");
            }
        }

        /// <summary>
        /// Gets or sets the second Ip socket.
        /// </summary>
        /// <value>The second Ip socket.</value>
        public string SecondIP
        {
            get
            {
                if (ConfigProxy != null)
                {
                    char[] ip = ConfigProxy.Configuration.LanSockets.PCNDomainName[1].IP;
                    return ip != null ? new string(ip).RemoveNullTeminateCharacters() : ConfigProxy.Configuration.LanWifi.SocketConfiguration[1].IP;
                }

                return string.Empty;
            }

            set
            {
                ConfigProxy.Configuration.LanSockets.PCNDomainName[1].IP = value.ConvertStringToCharArray(32);
                var ipRule = new IPv4ValidationRule();
                var result = ipRule.Validate(value, System.Globalization.CultureInfo.CurrentCulture);
                if (result.IsValid)
                    ConfigProxy.Configuration.LanWifi.SocketConfiguration[1].IP = value;
                OnPropertyChanged("IsChangedSecondIP");
            }
        }

        /// <summary>
        /// Gets or sets the first port.
        /// </summary>
        /// <value>The first port.</value>
        public string FirstPort
        {
            get
            {
                return ConfigProxy.Configuration.LanWifi.SocketConfiguration[0].Port == 0 ? string.Empty : ConfigProxy.Configuration.LanWifi.SocketConfiguration[0].Port.ToString();
            }

            set
            {
                ConfigProxy.Configuration.LanWifi.SocketConfiguration[0].Port = !string.IsNullOrEmpty(value) ? ushort.Parse(value) : (ushort)0;
                OnPropertyChanged("IsChangedFirstPort");
            }
        }

        /// <summary>
        /// Gets or sets the second port.
        /// </summary>
        /// <value>The second port.</value>
        public string SecondPort
        {
            get
            {
                return ConfigProxy.Configuration.LanWifi.SocketConfiguration[1].Port == 0 ? string.Empty : ConfigProxy.Configuration.LanWifi.SocketConfiguration[1].Port.ToString();
            }

            set
            {
                ConfigProxy.Configuration.LanWifi.SocketConfiguration[1].Port = !string.IsNullOrEmpty(value) ? ushort.Parse(value) : (ushort)0;
                OnPropertyChanged("IsChangedSecondPort");
            }
        }

        /// <summary>
        /// Gets or sets the count send attempts.
        /// </summary>
        /// <value>The count send attempts.</value>
        public byte CountSendAttempts
        {
            get { return ConfigProxy.Configuration.LanWifi.AttemptCount; }
            set
            {
                ConfigProxy.Configuration.LanWifi.AttemptCount = value;
                OnPropertyChanged("IsChangedCountSendAttempts");
            }
        }

        /// <summary>
        /// Gets a value indicating whether [is changed count send attempts].
        /// </summary>
        /// <value><c>true</c> if [is changed count send attempts]; otherwise, <c>false</c>.</value>
        public bool IsChangedCountSendAttempts
        {
            get
            {
                return !CountSendAttempts.Equals(OriginalCountSendAttemps);
            }
        }

        /// <summary>
        /// Gets the original count send attemps.
        /// </summary>
        /// <value>The original count send attemps.</value>
        public byte OriginalCountSendAttemps
        {
            get
            {
                return OriginalConfigProxy.Configuration.LanWifi.AttemptCount;
            }
        }

        /// <summary>
        /// Gets or sets the confirmation timeout.
        /// </summary>
        /// <value>The confirmation timeout.</value>
        public byte ConfirmationTimeout
        {
            get { return ConfigProxy.Configuration.LanWifi.Ack_Tout; }
            set
            {
                ConfigProxy.Configuration.LanWifi.Ack_Tout = value;
                OnPropertyChanged("IsChangedConfirmationTimeout");
            }
        }

        /// <summary>
        /// Gets the original self ip.
        /// </summary>
        /// <value>The original self ip.</value>
        public string OriginalSelfIP
        {
            get { return OriginalConfigProxy.Configuration.LanWifi.StaticIP ?? string.Empty; }
        }

        /// <summary>
        /// Gets the original gate way.
        /// </summary>
        /// <value>The original gate way.</value>
        public string OriginalGateWay
        {
            get { return OriginalConfigProxy.Configuration.LanWifi.Gateway ?? string.Empty; }
        }

        /// <summary>
        /// Gets the original sub net mask.
        /// </summary>
        /// <value>The original sub net mask.</value>
        public string OriginalSubNetMask
        {
            get { return OriginalConfigProxy.Configuration.LanWifi.SubNetMask ?? string.Empty; }
        }

        /// <summary>
        /// Gets the original primary DNS.
        /// </summary>
        /// <value>The original primary DNS.</value>
        public string OriginalPrimaryDNS
        {
            get { return OriginalConfigProxy.Configuration.LanWifi.PrimDNS ?? string.Empty; }
        }

        /// <summary>
        /// Gets the original secondary DNS.
        /// </summary>
        /// <value>The original secondary DNS.</value>
        public string OriginalSecondaryDNS
        {
            get { return OriginalConfigProxy.Configuration.LanWifi.SecDNS ?? string.Empty; }
        }

        /// <summary>
        /// Gets or sets the count connect attempts.
        /// </summary>
        /// <value>The count connect attempts.</value>
        public byte CountConnectAttempts
        {
            get { return ConfigProxy.Configuration.LanWifi.AttemptCount; }
            set
            {
                ConfigProxy.Configuration.LanWifi.AttemptCount = value;
                OnPropertyChanged("IsChangedCountConnectAttempts");
            }
        }

        /// <summary>
        /// Gets a value indicating whether [is changed count connect attempts].
        /// </summary>
        /// <value><c>true</c> if [is changed count connect attempts]; otherwise, <c>false</c>.</value>
        public bool IsChangedCountConnectAttempts
        {
            get
            {
                return !CountConnectAttempts.Equals(OriginalCountConnectAttempts);
            }
        }

        /// <summary>
        /// Gets the original count connect attempts.
        /// </summary>
        /// <value>The original count connect attempts.</value>
        public byte OriginalCountConnectAttempts
        {
            get
            {
                return OriginalConfigProxy.Configuration.LanWifi.AttemptCount;
            }
        }

        /// <summary>
        /// Gets the original first IP.
        /// </summary>
        /// <value>The original first IP.</value>
        public string OriginalFirstIP
        {
            get
            {
                if (OriginalConfigProxy != null)
                {
                    char[] ip = OriginalConfigProxy.Configuration.LanSockets.PCNDomainName[0].IP;
                    return ip != null ? new string(ip).RemoveNullTeminateCharacters() : OriginalConfigProxy.Configuration.LanWifi.SocketConfiguration[0].IP;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the original first port.
        /// </summary>
        /// <value>The original first port.</value>
        public string OriginalFirstPort
        {
            get
            {
                return OriginalConfigProxy.Configuration.LanWifi.SocketConfiguration[0].Port == 0 ? string.Empty : OriginalConfigProxy.Configuration.LanWifi.SocketConfiguration[0].Port.ToString();
            }
        }

        /// <summary>
        /// Gets the original second IP.
        /// </summary>
        /// <value>The original second IP.</value>
        public string OriginalSecondIP
        {
            get
            {
                if (OriginalConfigProxy != null)
                {
                    char[] ip = OriginalConfigProxy.Configuration.LanSockets.PCNDomainName[1].IP;
                    return ip != null ? new string(ip).RemoveNullTeminateCharacters() : OriginalConfigProxy.Configuration.LanWifi.SocketConfiguration[1].IP;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the original second port.
        /// </summary>
        /// <value>The original second port.</value>
        public string OriginalSecondPort
        {
            get
            {
                return OriginalConfigProxy.Configuration.LanWifi.SocketConfiguration[1].Port == 0 ? string.Empty : OriginalConfigProxy.Configuration.LanWifi.SocketConfiguration[1].Port.ToString();
            }
        }

        /// <summary>
        /// Gets the original confirmation timeout.
        /// </summary>
        /// <value>The original confirmation timeout.</value>
        public byte OriginalConfirmationTimeout
        {
            get
            {
                return OriginalConfigProxy.Configuration.LanWifi.Ack_Tout;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [is changed self ip].
        /// </summary>
        /// <value><c>true</c> if [is changed self ip]; otherwise, <c>false</c>.</value>
        public bool IsChangedSelfIP
        {
            get
            {
                return !SelfIP.Equals(OriginalSelfIP);
            }
        }

        /// <summary>
        /// Gets a value indicating whether [is changed gate way].
        /// </summary>
        /// <value><c>true</c> if [is changed gate way]; otherwise, <c>false</c>.</value>
        public bool IsChangedGateWay
        {
            get
            {
                return !GateWay.Equals(OriginalGateWay);
            }
        }

        /// <summary>
        /// Gets a value indicating whether [is changed sub net mask].
        /// </summary>
        /// <value><c>true</c> if [is changed sub net mask]; otherwise, <c>false</c>.</value>
        public bool IsChangedSubNetMask
        {
            get
            {
                return !SubNetMask.Equals(OriginalSubNetMask);
            }
        }

        /// <summary>
        /// Gets a value indicating whether [is changed primary DNS].
        /// </summary>
        /// <value><c>true</c> if [is changed primary DNS]; otherwise, <c>false</c>.</value>
        public bool IsChangedPrimaryDNS
        {
            get
            {
                return !PrimaryDNS.Equals(OriginalPrimaryDNS);
            }
        }

        /// <summary>
        /// Gets a value indicating whether [is changed secondary DNS].
        /// </summary>
        /// <value><c>true</c> if [is changed secondary DNS]; otherwise, <c>false</c>.</value>
        public bool IsChangedSecondaryDNS
        {
            get
            {
                return !SecondaryDNS.Equals(OriginalSecondaryDNS);
            }
        }

        /// <summary>
        /// Gets a value indicating whether [is changed first IP].
        /// </summary>
        /// <value><c>true</c> if [is changed first IP]; otherwise, <c>false</c>.</value>
        public bool IsChangedFirstIP
        {
            get
            {
                return !FirstIP.Equals(OriginalFirstIP);
            }
        }

        /// <summary>
        /// Gets a value indicating whether [is changed first port].
        /// </summary>
        /// <value><c>true</c> if [is changed first port]; otherwise, <c>false</c>.</value>
        public bool IsChangedFirstPort
        {
            get
            {
                return !FirstPort.Equals(OriginalFirstPort);
            }
        }

        /// <summary>
        /// Gets a value indicating whether [is changed second IP].
        /// </summary>
        /// <value><c>true</c> if [is changed second IP]; otherwise, <c>false</c>.</value>
        public bool IsChangedSecondIP
        {
            get
            {
                return !SecondIP.Equals(OriginalSecondIP);
            }
        }

        /// <summary>
        /// Gets a value indicating whether [is changed second port].
        /// </summary>
        /// <value><c>true</c> if [is changed second port]; otherwise, <c>false</c>.</value>
        public bool IsChangedSecondPort
        {
            get
            {
                return !SecondPort.Equals(OriginalSecondPort);
            }
        }

        /// <summary>
        /// Gets a value indicating whether [is changed confirmation timeout].
        /// </summary>
        /// <value><c>true</c> if [is changed confirmation timeout]; otherwise, <c>false</c>.</value>
        public bool IsChangedConfirmationTimeout
        {
            get
            {
                return !ConfirmationTimeout.Equals(OriginalConfirmationTimeout);
            }
        }

        /// <summary>
        /// Gets the original enabled.
        /// </summary>
        /// <value>The original enabled.</value>
        public bool OriginalEnabled
        {
            get { return OriginalConfigProxy.Configuration.LanWifi.WorkMode == 1 || OriginalConfigProxy.Configuration.LanWifi.WorkMode == 2; }
        }

        /// <summary>
        /// Gets a value indicating whether [is changed enabled].
        /// </summary>
        /// <value><c>true</c> if [is changed enabled]; otherwise, <c>false</c>.</value>
        public bool IsChangedEnabled
        {
            get
            {
                return !Enabled.Equals(OriginalEnabled);
            }
        }
        #endregion

        /// <summary>
        /// Gets or sets a value indicating whether [dhcp].
        /// </summary>
        /// <value><c>true</c> if [dhcp]; otherwise, <c>false</c>.</value>
        public bool DHCP
        {
            get
            {
                return ConfigProxy.Configuration.LanWifi.DHCP_Enable == 1;
            }

            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.LanWifi.DHCP_Enable = 1;
                }
                else
                {
                    ConfigProxy.Configuration.LanWifi.DHCP_Enable = 0;
                }

                OnPropertyChanged("IsChangedDHCP");
            }
        }

        /// <summary>
        /// Gets the original DHCP.
        /// </summary>
        /// <value>The original DHCP.</value>
        public bool OriginalDHCP
        {
            get { return OriginalConfigProxy.Configuration.LanWifi.DHCP_Enable == 1; }
        }

        /// <summary>
        /// Gets a value indicating whether [is changed DHCP].
        /// </summary>
        /// <value><c>true</c> if [is changed DHCP]; otherwise, <c>false</c>.</value>
        public bool IsChangedDHCP
        {
            get
            {
                return !DHCP.Equals(OriginalDHCP);
            }
        }

		/// <summary>
		/// Gets a value indicating whether this instance is set LAN wifi in channel priority.
		/// </summary>
		/// <value><c>true</c> if this instance is set LAN wifi in channel priority; otherwise, <c>false</c>.</value>
		public bool IsSetLanWifiInChannelPriority
		{
			get
			{
				Lun19Configuration config = ConfigProxy.Configuration;
				return (config.ArcConfiguration.ChannelPriority[0] == 2 ||
				config.ArcConfiguration.ChannelPriority[1] == 2 ||
				config.ArcConfiguration.ChannelPriority[2] == 2);
			}
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="LanWIFIViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public LanWIFIViewModel(BaseLun11ConfigurationProxy model)
            : this(model, 0)
        {
            
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LanWIFIViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="simNumber">The sim number.</param>
		public LanWIFIViewModel(BaseLun11ConfigurationProxy model, byte simNumber)
            : base(model, simNumber)
        {
			this.WorkModeList = new List<string>(workModeDictionary.Values);
			this.SecurityModeList = new List<string>(securityDictionary.Values);

            this.ChangeImagePath();
            _model.CloneLanCom();
            this.Update();
        }

        /// <summary>
        /// Gets or sets the security mode list.
        /// </summary>
        /// <value>The security mode list.</value>
        public List<string> SecurityModeList { get; set; }

        /// <summary>
        /// Gets or sets the work mode list.
        /// </summary>
        /// <value>The work mode list.</value>
        public List<string> WorkModeList { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="LanWIFIViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="simNumber">The sim number.</param>
        /// <param name="operators">The operators.</param>
		public LanWIFIViewModel(BaseLun11ConfigurationProxy model, byte simNumber, ObservableCollection<OperatorViewModel> operators)
            : this(model, simNumber)
        {
            m_Operators = operators;
            //Init OperatorName
            OperatorName = new List<string>(m_Operators.Select(n => n.Name));
            SelectedOperatorName = OperatorName.FirstOrDefault();

            _model.CloneLanCom();
            Update();
        }

        /// <summary>
        /// Gets or sets the name of the operator.
        /// </summary>
        /// <value>The name of the operator.</value>
        #region Read operator settings
        public List<string> OperatorName
        {
            get
            {
                return m_Operators != null
                    ? _operatorName = new List<string>(m_Operators.Select(n => n.Name))
                    : null;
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
        public string SelectedOperatorName { get; set; }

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
                return _mReadOperatorSettings ?? (_mReadOperatorSettings = new CommandViewModel(Language.Use, new RelayCommand(param => this.DoReadOperatorSettings())));
            }
        }
        
        /// <summary>
        /// Does the read operator settings.
        /// </summary>
        protected void DoReadOperatorSettings()
        {
            OperatorViewModel selectedOperator = m_Operators.FirstOrDefault(n => n.Name.Equals(SelectedOperatorName));

            if (selectedOperator == null)
            {
                return;
            }

            try
            {
                //LAN-WIFI
                FirstIP = selectedOperator.LanComFirstIP;
                SecondIP = selectedOperator.LanComSecondIP;
                FirstPort = selectedOperator.LanComFirstPort;
                SecondPort = selectedOperator.LanComSecondPort;
                DHCP = selectedOperator.DHCP;
                if (!DHCP)
                {
                    SelfIP = selectedOperator.LanComIP;
                    GateWay = selectedOperator.LanComGateWay;
                    SubNetMask = selectedOperator.LanComSubNetMask;
                    PrimaryDNS = selectedOperator.PrimaryDNS;
                    SecondaryDNS = selectedOperator.SecondaryDNS;

                    OnPropertyChanged("SelfIP");
                    OnPropertyChanged("GateWay");
                    OnPropertyChanged("SubNetMask");
                    OnPropertyChanged("PrimaryDNS");
                    OnPropertyChanged("SecondaryDNS");
                }

                OnPropertyChanged("FirstIP");
                OnPropertyChanged("SecondIP");
                OnPropertyChanged("FirstPort");
                OnPropertyChanged("SecondPort");
                OnPropertyChanged("DHCP");
            }
            catch (Exception)
            {
                MessageBox.Show(Application.Current.MainWindow, Language.OperatorSettingsError, string.Empty, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        #endregion
        
        /// <summary>
        /// Changes the image path.
        /// </summary>
        protected sealed override void ChangeImagePath()
        {
            this.ImagePath = this.Enabled ? "ok-green.png" : "ko-red.png";
        }
        
        /// <summary>
        /// Gets a value indicating whether this instance is enabled.
        /// </summary>
        /// <value><c>true</c> if this instance is enabled; otherwise, <c>false</c>.</value>
        public bool Enabled
        {
            get { return ConfigProxy.Configuration.LanWifi.WorkMode == 1 || ConfigProxy.Configuration.LanWifi.WorkMode == 2; }
        }
        
        /// <summary>
        /// Gets or sets the work mode.
        /// </summary>
        /// <value>The work mode.</value>
        public string WorkMode
        {
            get
            {
                string workMode = string.Empty;
                if (!workModeDictionary.TryGetValue((LanWIFIWorkMode)ConfigProxy.Configuration.LanWifi.WorkMode, out workMode))
                {
                    return Language.NotUsed;
                }

                if (ConfigProxy.Configuration.LanWifi.WorkMode == 2)
                    ConfigProxy.Configuration.WiFiType = 1;

                return workMode;
            }
            set
            {
                var workMode = workModeDictionary.FindKeyByValue(value);
                ConfigProxy.Configuration.LanWifi.WorkMode = (byte)workMode;

				if (ConfigProxy.Configuration.LanWifi.WorkMode == 2)
					ConfigProxy.Configuration.WiFiType = 1;

                this.ChangeImagePath();
                RaiseUpdated();
                OnPropertyChanged("IsChangedWorkMode");
            }
        }
        
        /// <summary>
        /// Gets a value indicating whether [is changed work mode].
        /// </summary>
        /// <value><c>true</c> if [is changed work mode]; otherwise, <c>false</c>.</value>
        public bool IsChangedWorkMode
        {
            get
            {
                return !this.WorkMode.Equals(this.OriginWorkMode);
            }
        }
        
        /// <summary>
        /// Gets the origin work mode.
        /// </summary>
        /// <value>The origin work mode.</value>
        public string OriginWorkMode
        {
            get
            {
                string workMode = Language.NotUsed;
                if (!workModeDictionary.TryGetValue((LanWIFIWorkMode)OriginalConfigProxy.Configuration.LanWifi.WorkMode, out workMode))
                    workMode = Language.NotUsed;
                
                return workMode;
            }
        }
        
        /// <summary>
        /// Gets or sets the security mode.
        /// </summary>
        /// <value>The security mode.</value>
        public string SecurityMode
        {
            get
            {
                string securityMode = Lun19Strings.WFS_NONE;
                securityDictionary.TryGetValue((WIFISecurity)ConfigProxy.Configuration.LanWifi.SecutiryType, out securityMode);

                return securityMode;
            }
            set
            {
                var securityMode = securityDictionary.FindKeyByValue(value);
                ConfigProxy.Configuration.LanWifi.SecutiryType = (byte)securityMode;
                OnPropertyChanged("IsChangedSecurityMode");
            }
        }
        
        /// <summary>
        /// Gets a value indicating whether [is changed security mode].
        /// </summary>
        /// <value><c>true</c> if [is changed security mode]; otherwise, <c>false</c>.</value>
        public bool IsChangedSecurityMode
        {
            get
            {
                return !this.SecurityMode.Equals(this.OriginSecurityMode);
            }
        }
        
        /// <summary>
        /// Gets the origin security mode.
        /// </summary>
        /// <value>The origin security mode.</value>
        public string OriginSecurityMode
        {
            get
            {
                string securityMode = Lun19Strings.WFS_NONE;
                securityDictionary.TryGetValue((WIFISecurity)OriginalConfigProxy.Configuration.LanWifi.SecutiryType, out securityMode);

                return securityMode;
            }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether [switch eye].
        /// </summary>
        /// <value><c>true</c> if [switch eye]; otherwise, <c>false</c>.</value>
        public bool SwitchEye
        {
            get
            {
                return _switchEye;
            }

            set
            {
                _switchEye = value;
                this.UpdateBinding(this);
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
                return ConfigProxy.Configuration.LanWifi.Password ?? string.Empty;
            }

            set
            {
                ConfigProxy.Configuration.LanWifi.Password = value;
                this.UpdateBinding(this);
            }
        }

        /// <summary>
        /// Gets the origin wifi password.
        /// </summary>
        /// <value>The origin wifi password.</value>
        public string OriginWifiPassword
        {
            get { return OriginalConfigProxy.Configuration.LanWifi.Password ?? string.Empty; }
        }

        /// <summary>
        /// Gets a value indicating whether [is changed wifi password].
        /// </summary>
        /// <value><c>true</c> if [is changed wifi password]; otherwise, <c>false</c>.</value>
        public bool IsChangedWifiPassword
        {
            get
            {
                return !this.WifiPassword.Equals(this.OriginWifiPassword);
            }
        }

        /// <summary>
        /// Gets or sets the wifi APN.
        /// </summary>
        /// <value>The wifi APN.</value>
        public string WifiAPN
        {
            get
            {
                return ConfigProxy.Configuration.LanWifi.APN ?? string.Empty;
            }

            set
            {
                ConfigProxy.Configuration.LanWifi.APN = value;
                OnPropertyChanged("IsChangedWifiAPN");
            }
        }

        /// <summary>
        /// Gets the origin wifi APN.
        /// </summary>
        /// <value>The origin wifi APN.</value>
        public string OriginWifiAPN
        {
            get { return OriginalConfigProxy.Configuration.LanWifi.APN ?? string.Empty; }
        }

        /// <summary>
        /// Gets a value indicating whether [is changed wifi APN].
        /// </summary>
        /// <value><c>true</c> if [is changed wifi APN]; otherwise, <c>false</c>.</value>
        public bool IsChangedWifiAPN
        {
            get
            {
                return !this.WifiAPN.Equals(this.OriginWifiAPN);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is wi fi on.
        /// </summary>
        /// <value><c>true</c> if this instance is wi fi on; otherwise, <c>false</c>.</value>
        public bool WiFiON
        {
            get
            {
                return ConfigProxy.Configuration.LanWifi.WorkMode != 2;
            }
        }

        /// <summary>
        /// NOTIFICA AL BINDING DI TUTTE LE PROPRIETA' AFFINCHE' VENGANO TUTTE AGGIORNATE. E' UTILE QUANDO A UI CARICATA VIENE RECUPERATA LA CONFIGURAZIONE DAL DISPOSITIVO
        /// </summary>
        public override void Update()
        {
            UpdateBinding(this);
            base.Update();
        }

		#region IDataErrorInfo members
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
                return this[string.Empty];
            }
        }

        #endregion
    }
}
