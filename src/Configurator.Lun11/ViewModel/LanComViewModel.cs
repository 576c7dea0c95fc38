using System.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Configurator.CommonViewModel;
using Languages;
using NorbeRex.Lun11.Extensions;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.Model.Enums;

namespace NorbeRex.Lun11.ViewModel
{
    /// <summary>
    /// LanCom <code>ViewModel</code>.
    /// </summary>
    public class LanComViewModel : SimBaseViewModel

    {
        public ObservableCollection<OperatorViewModel> m_Operators;
        protected CommandViewModel _mReadOperatorSettings;
        private List<string> _operatorName;

        /// <summary>
        /// Get ConfigProxy from Model
        /// </summary>
        private Lun11ConfigurationProxy ConfigProxy
        {
            get
            {
                return _model as Lun11ConfigurationProxy;
            }
        }

        /// <summary>
        /// Get original ConfigProxy from Model
        /// </summary>
        private Lun11ConfigurationProxy ConfigProxyOrig
        {
            get
            {
                return _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
            }
        }

        /// <summary>
        /// Gets the SelfIP.
        /// </summary>
        /// <value>
        /// The SelfIP.
        /// </value>
        public string SelfIP
        {
            get
            {
                return ConfigProxy.Configuration.Lancom.IPAddres.GetIPString();
            }
            set
            {
                ConfigProxy.Configuration.Lancom.IPAddres = GetIPByteArray(value);
                OnPropertyChanged("IsChangedSelfIP");
            }
        }

        /// <summary>
        /// Gets the GateWay.
        /// </summary>
        /// <value>
        /// The GateWay.
        /// </value>
        public string GateWay
        {
            get
            {
                return ConfigProxy.Configuration.Lancom.GW.GetIPString();
            }
            set
            {
                ConfigProxy.Configuration.Lancom.GW = GetIPByteArray(value);
                OnPropertyChanged("IsChangedGateWay");
            }
        }

        /// <summary>
        /// Gets the PrimaryDNS.
        /// </summary>
        /// <value>
        /// The PrimaryDNS.
        /// </value>
        public string PrimaryDNS
        {
            get
            {
                return ConfigProxy.Configuration.Lancom.PrimDNS.GetIPString();
            }
            set
            {
                ConfigProxy.Configuration.Lancom.PrimDNS = GetIPByteArray(value);
                OnPropertyChanged("IsChangedPrimaryDNS");
            }
        }

        /// <summary>
        /// Gets the SecondaryDNS.
        /// </summary>
        /// <value>
        /// The SecondaryDNS.
        /// </value>
        public string SecondaryDNS
        {
            get
            {
                return ConfigProxy.Configuration.Lancom.SecDNS.GetIPString();
            }
            set
            {
                ConfigProxy.Configuration.Lancom.SecDNS = GetIPByteArray(value);
                OnPropertyChanged("IsChangedSecondaryDNS");
            }
        }

        /// <summary>
        /// Gets the SubNetMask.
        /// </summary>
        /// <value>
        /// The SubNetMask.
        /// </value>
        public string SubNetMask
        {
            get
            {
                return ConfigProxy.Configuration.Lancom.SubNetMask.GetIPString();
            }
            set
            {
                ConfigProxy.Configuration.Lancom.SubNetMask = GetIPByteArray(value);
                OnPropertyChanged("IsChangedSubNetMask");
            }
        }

        /// <summary>
        /// Gets the FirstIP.
        /// </summary>
        /// <value>
        /// The FirstIP.
        /// </value>
        public virtual string FirstIP
        {
            get
            {
                return ConfigProxy.Configuration.Lancom.PCN1_IP.GetIPString();
            }
            set
            {
                ConfigProxy.Configuration.Lancom.PCN1_IP = GetIPByteArray(value);
                OnPropertyChanged("IsChangedFirstIP");
            }
        }

        /// <summary>
        /// Gets the SecondIP.
        /// </summary>
        /// <value>
        /// The SecondIP.
        /// </value>
        public virtual string SecondIP
        {
            get
            {
                return ConfigProxy.Configuration.Lancom.PCN2_IP.GetIPString();
            }
            set
            {
                ConfigProxy.Configuration.Lancom.PCN2_IP = GetIPByteArray(value);
                OnPropertyChanged("IsChangedSecondIP");
            }
        }

        /// <summary>
        /// Gets the FirstPort.
        /// </summary>
        /// <value>
        /// The FirstPort.
        /// </value>
        public string FirstPort
        {
            get
            {
                return ConfigProxy.Configuration.Lancom.PCN1_Port == 0 ? string.Empty : ConfigProxy.Configuration.Lancom.PCN1_Port.ToString();
            }
            set
            {
                ConfigProxy.Configuration.Lancom.PCN1_Port = (UInt16)(!string.IsNullOrEmpty(value) ? Convert.ToUInt16(value) : 0);
                OnPropertyChanged("IsChangedFirstPort");
            }
        }

        /// <summary>
        /// Gets the SecondPort.
        /// </summary>
        /// <value>
        /// The SecondPort.
        /// </value>
        public string SecondPort
        {
            get
            {
                return ConfigProxy.Configuration.Lancom.PCN2_Port == 0 ? string.Empty : ConfigProxy.Configuration.Lancom.PCN2_Port.ToString();
            }
            set
            {
                ConfigProxy.Configuration.Lancom.PCN2_Port = (UInt16)(!string.IsNullOrEmpty(value) ? Convert.ToUInt16(value) : 0);
                OnPropertyChanged("IsChangedSecondPort");
            }
        }

        /// <summary>
        /// Gets the count send attempts.
        /// </summary>
        /// <value>
        /// The count send attempts.
        /// </value>
        public byte CountSendAttempts
        {
            get
            {
                return ConfigProxy.Configuration.Lancom.CountAttempt;
            }
            set
            {
                ConfigProxy.Configuration.Lancom.CountAttempt = value;
                OnPropertyChanged("IsChangedCountSendAttempts");
            }
        }

        /// <summary>
        /// Gets the count connect attempts.
        /// </summary>
        /// <value>
        /// The count connect attempts.
        /// </value>
        public byte CountConnectAttempts
        {
            get
            {
                return ConfigProxy.Configuration.Lancom.AttemptConnect;
            }
            set
            {
                ConfigProxy.Configuration.Lancom.AttemptConnect = value;
                OnPropertyChanged("IsChangedCountConnectAttempts");
            }
        }

        /// <summary>
        /// Gets the confirmation timeout.
        /// </summary>
        /// <value>
        /// The confirmation timeout.
        /// </value>
        public byte ConfirmationTimeout
        {
            get
            {
                return ConfigProxy.Configuration.Lancom.WaitAckAnswer;
            }
            set
            {
                ConfigProxy.Configuration.Lancom.WaitAckAnswer = value;
                OnPropertyChanged("IsChangedConfirmationTimeout");
            }
        }

        /// <summary>
        /// Gets the OriginalSelfIP.
        /// </summary>
        /// <value>
        /// The OriginalSelfIP.
        /// </value>
        public string OriginalSelfIP
        {
            get
            {
                return ConfigProxyOrig.Configuration.Lancom.IPAddres.GetIPString();
            }
        }

        /// <summary>
        /// Gets the OriginalGateWay.
        /// </summary>
        /// <value>
        /// The OriginalGateWay.
        /// </value>
        public string OriginalGateWay
        {
            get
            {
                return ConfigProxyOrig.Configuration.Lancom.GW.GetIPString();
            }
        }

        /// <summary>
        /// Gets the OriginalSubNetMask.
        /// </summary>
        /// <value>
        /// The OriginalSubNetMask.
        /// </value>
        public string OriginalSubNetMask
        {
            get
            {
                return ConfigProxyOrig.Configuration.Lancom.SubNetMask.GetIPString();
            }
        }

        /// <summary>
        /// Gets the OriginalPrimaryDNS.
        /// </summary>
        /// <value>
        /// The OriginalPrimaryDNS.
        /// </value>
        public string OriginalPrimaryDNS
        {
            get
            {
                return ConfigProxyOrig.Configuration.Lancom.PrimDNS.GetIPString();
            }
        }

        /// <summary>
        /// Gets the OriginalSecondaryDNS.
        /// </summary>
        /// <value>
        /// The OriginalSecondaryDNS.
        /// </value>
        public string OriginalSecondaryDNS
        {
            get
            {
                return ConfigProxyOrig.Configuration.Lancom.SecDNS.GetIPString();
            }
        }

        /// <summary>
        /// Gets the OriginalCountConnectAttempts.
        /// </summary>
        /// <value>
        /// The OriginalCountConnectAttempts.
        /// </value>
        public byte OriginalCountConnectAttempts
        {
            get
            {
                return ConfigProxyOrig.Configuration.Lancom.AttemptConnect;
            }
        }

        /// <summary>
        /// Gets the OriginalFirstIP.
        /// </summary>
        /// <value>
        /// The OriginalFirstIP.
        /// </value>
        public virtual string OriginalFirstIP
        {
            get
            {
                return ConfigProxyOrig.Configuration.Lancom.PCN1_IP.GetIPString();
            }
        }

        /// <summary>
        /// Gets the OriginalFirstPort.
        /// </summary>
        /// <value>
        /// The OriginalFirstPort.
        /// </value>
        public string OriginalFirstPort
        {
            get
            {
                return ConfigProxyOrig.Configuration.Lancom.PCN1_Port.ToString();
            }
        }

        /// <summary>
        /// Gets the OriginalSecondIP.
        /// </summary>
        /// <value>
        /// The OriginalSecondIP.
        /// </value>
        public virtual string OriginalSecondIP
        {
            get
            {
                return ConfigProxyOrig.Configuration.Lancom.PCN2_IP.GetIPString();
            }
        }

        /// <summary>
        /// Gets the OriginalSecondPort.
        /// </summary>
        /// <value>
        /// The OriginalSecondPort.
        /// </value>
        public string OriginalSecondPort
        {
            get
            {
                return ConfigProxyOrig.Configuration.Lancom.PCN2_Port.ToString();
            }
        }

        /// <summary>
        /// Gets the OriginalCountSendAttempts.
        /// </summary>
        /// <value>
        /// The OriginalCountSendAttempts.
        /// </value>
        public byte OriginalCountSendAttempts
        {
            get
            {
                return ConfigProxyOrig.Configuration.Lancom.CountAttempt;
            }
        }

        /// <summary>
        /// Gets the OriginalConfirmationTimeout.
        /// </summary>
        /// <value>
        /// The OriginalConfirmationTimeout.
        /// </value>
        public byte OriginalConfirmationTimeout
        {
            get
            {
                return ConfigProxyOrig.Configuration.Lancom.WaitAckAnswer;
            }
        }

        /// <summary>
        /// Gets the IsChangedSelfIP.
        /// </summary>
        /// <value>
        /// The IsChangedSelfIP.
        /// </value>
        public bool IsChangedSelfIP
        {
            get
            {
                return !SelfIP.Equals(OriginalSelfIP);
            }
        }

        /// <summary>
        /// Gets the IsChangedGateWay.
        /// </summary>
        /// <value>
        /// The IsChangedGateWay.
        /// </value>
        public bool IsChangedGateWay
        {
            get
            {
                return !GateWay.Equals(OriginalGateWay);
            }
        }

        /// <summary>
        /// Gets the IsChangedSubNetMask.
        /// </summary>
        /// <value>
        /// The IsChangedSubNetMask.
        /// </value>
        public bool IsChangedSubNetMask
        {
            get
            {
                return !SubNetMask.Equals(OriginalSubNetMask);
            }
        }

        /// <summary>
        /// Gets the IsChangedPrimaryDNS.
        /// </summary>
        /// <value>
        /// The IsChangedPrimaryDNS.
        /// </value>
        public bool IsChangedPrimaryDNS
        {
            get
            {
                return !PrimaryDNS.Equals(OriginalPrimaryDNS);
            }
        }

        /// <summary>
        /// Gets the IsChangedSecondaryDNS.
        /// </summary>
        /// <value>
        /// The IsChangedSecondaryDNS.
        /// </value>
        public bool IsChangedSecondaryDNS
        {
            get
            {
                return !SecondaryDNS.Equals(OriginalSecondaryDNS);
            }
        }

        /// <summary>
        /// Gets the IsChangedCountConnectAttempts.
        /// </summary>
        /// <value>
        /// The IsChangedCountConnectAttempts.
        /// </value>
        public bool IsChangedCountConnectAttempts
        {
            get
            {
                return !CountConnectAttempts.Equals(OriginalCountConnectAttempts);
            }
        }

        /// <summary>
        /// Gets the IsChangedFirstIP.
        /// </summary>
        /// <value>
        /// The IsChangedFirstIP.
        /// </value>
        public bool IsChangedFirstIP
        {
            get
            {
                return !FirstIP.Equals(OriginalFirstIP);
            }
        }

        /// <summary>
        /// Gets the IsChangedFirstPort.
        /// </summary>
        /// <value>
        /// The IsChangedFirstPort.
        /// </value>
        public bool IsChangedFirstPort
        {
            get
            {
                return !FirstPort.Equals(OriginalFirstPort);
            }
        }

        /// <summary>
        /// Gets the IsChangedSecondIP.
        /// </summary>
        /// <value>
        /// The IsChangedSecondIP.
        /// </value>
        public bool IsChangedSecondIP
        {
            get
            {
                return !SecondIP.Equals(OriginalSecondIP);
            }
        }

        /// <summary>
        /// Gets the IsChangedSecondPort.
        /// </summary>
        /// <value>
        /// The IsChangedSecondPort.
        /// </value>
        public bool IsChangedSecondPort
        {
            get
            {
                return !SecondPort.Equals(OriginalSecondPort);
            }
        }

        /// <summary>
        /// Gets the IsChangedCountSendAttempts.
        /// </summary>
        /// <value>
        /// The IsChangedCountSendAttempts.
        /// </value>
        public bool IsChangedCountSendAttempts
        {
            get
            {
                return !CountSendAttempts.Equals(OriginalCountSendAttempts);
            }
        }

        /// <summary>
        /// Gets the IsChangedConfirmationTimeout.
        /// </summary>
        /// <value>
        /// The IsChangedConfirmationTimeout.
        /// </value>
        public bool IsChangedConfirmationTimeout
        {
            get
            {
                return !ConfirmationTimeout.Equals(OriginalConfirmationTimeout);
            }
        }

        /// <summary>
        /// Gets the OriginalEnabled.
        /// </summary>
        /// <value>
        /// The OriginalEnabled.
        /// </value>
        public bool OriginalEnabled
        {
            get
            {
                return ((ConfigProxyOrig.Configuration.Lancom.Enable & 0x01) == 0x01);
            }
        }

        /// <summary>
        /// Gets the IsChangedEnabled.
        /// </summary>
        /// <value>
        /// The IsChangedEnabled.
        /// </value>
        public bool IsChangedEnabled
        {
            get
            {
                return !Enabled.Equals(OriginalEnabled);
            }
        }

        /// <summary>
        /// Gets the OriginalDHCP.
        /// </summary>
        /// <value>
        /// The OriginalDHCP.
        /// </value>
        public bool OriginalDHCP
        {
            get
            {
                return ConfigProxyOrig.Configuration.Lancom.IPAddres.GetIPString() == string.Empty && ConfigProxyOrig.Configuration.Lancom.GW.GetIPString() == string.Empty && ConfigProxyOrig.Configuration.Lancom.SubNetMask.GetIPString() == string.Empty;
            }
        }

        /// <summary>
        /// Gets the IsChangedDHCP.
        /// </summary>
        /// <value>
        /// The IsChangedDHCP.
        /// </value>
        public bool IsChangedDHCP
        {
            get
            {
                return !DHCP.Equals(OriginalDHCP);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LanComViewModel"/> class.
        /// </summary>
        /// <param name="model"></param>
        public LanComViewModel(BaseLun11ConfigurationProxy model)
            : this(model, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LanComViewModel"/> class.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="simNumber"></param>
        public LanComViewModel(BaseLun11ConfigurationProxy model, byte simNumber)
            : base(model, simNumber)
        {

            ChangeImagePath();
            _model.CloneLanCom();
            Update();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LanComViewModel"/> class.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="simNumber"></param>
        public LanComViewModel(BaseLun11ConfigurationProxy model, byte simNumber, ObservableCollection<OperatorViewModel> operators) :
            this(model, simNumber)
        {
            m_Operators = operators;
            OperatorName = new List<string>(m_Operators.Select(n => n.Name));
            SelectedOperatorName = OperatorName.FirstOrDefault();
            _model.CloneLanCom();
            Update();
        }

        /// <summary>
        /// Operator name list
        /// </summary>	
        public List<string> OperatorName { get { if (m_Operators != null) return _operatorName = new List<string>(m_Operators.Select(n => n.Name)); else return null; } set { _operatorName = value; } }

        public string SelectedOperatorName { get; set; }

        public ObservableCollection<OperatorViewModel> Operators { get { return m_Operators; } set { m_Operators = value; } }

        /// <summary>
        /// Gets the ReadOperatorSettings.
        /// </summary>
        /// <value>
        /// The ReadOperatorSettings.
        /// </value>
        public CommandViewModel ReadOperatorSettings
        {
            
            get
            {
                return _mReadOperatorSettings ?? (_mReadOperatorSettings = new CommandViewModel(Language.Use, new RelayCommand(param => DoReadOperatorSettings())));
            }
        }

        /// <summary>
        /// Does the read operator settings.
        /// </summary>
        protected void DoReadOperatorSettings()
        {
            var op = m_Operators.FirstOrDefault(n => n.Name.Equals(SelectedOperatorName));
            if (op == null)
                return;
            try
            {
                FirstIP = op.LanComFirstIP;
                SecondIP = op.LanComSecondIP;
                FirstPort = op.LanComFirstPort;
                SecondPort = op.LanComSecondPort;
                DHCP = op.DHCP;
                if (!DHCP)
                {
                    SelfIP = op.LanComIP;
                    GateWay = op.LanComGateWay;
                    SubNetMask = op.LanComSubNetMask;
                    PrimaryDNS = op.PrimaryDNS;
                    SecondaryDNS = op.SecondaryDNS;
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
                MessageBox.Show(Application.Current.MainWindow, Language.OperatorSettingsError, "", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }


        /// <summary>
        /// Changes the image path.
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
                input[i] = 0xFF;
            }
        }

        public void FillIPByDefault(out byte[] IP)
        {
            System.Net.IPAddress result;
            System.Net.IPAddress.TryParse("127.0.0.1", out result);
            IP = result.GetAddressBytes();
        }

        /// <summary>
        /// Gets as IPAddress array.
        /// </summary>
        /// <param name="ip">The IP.</param>
        /// <returns>In case of IP address whitelist disabled - returns IPAddress which consists of all 255.255.255.255 values, and enabled - IP address string as byte array.</returns>
        public byte[] GetIPByteArray(string ip)
        {
            System.Net.IPAddress tmp;
            var addr = new byte[4];
            System.Net.IPAddress.TryParse(ip, out tmp);
            if (tmp != null || ip == "0.0.0.0")
                addr = tmp.GetAddressBytes();
            else
                FlushByteArray(out addr);
            return addr;
        }

        /// <summary>
        /// DHCP Client mode
        /// </summary>	
        public bool DHCP 
        { 
            get
            {
                return ConfigProxy.Configuration.Lancom.IPAddres.GetIPString() == "" && ConfigProxy.Configuration.Lancom.GW.GetIPString() == "" && ConfigProxy.Configuration.Lancom.SubNetMask.GetIPString() == "";
            }
            set
            {
                if (value)
                {
                    FlushByteArray(out ConfigProxy.Configuration.Lancom.IPAddres);
                    FlushByteArray(out ConfigProxy.Configuration.Lancom.GW);
                    FlushByteArray(out ConfigProxy.Configuration.Lancom.SubNetMask);
                    FlushByteArray(out ConfigProxy.Configuration.Lancom.PrimDNS);
                    FlushByteArray(out ConfigProxy.Configuration.Lancom.SecDNS);
                }
                else
                {
                    FillIPByDefault(out ConfigProxy.Configuration.Lancom.IPAddres);
                    FillIPByDefault(out ConfigProxy.Configuration.Lancom.GW);
                    FillIPByDefault(out ConfigProxy.Configuration.Lancom.SubNetMask);
                    FillIPByDefault(out ConfigProxy.Configuration.Lancom.PrimDNS);
                    FillIPByDefault(out ConfigProxy.Configuration.Lancom.SecDNS);
                }
                RaiseUpdated();
            }

        }

        /// <summary>
        /// Gets or sets the enabled.
        /// </summary>
        /// <value>
        /// The enabled.
        /// </value>
        public virtual bool Enabled
        {
            get
            {
                return ((ConfigProxy.Configuration.Lancom.Enable & 0x01) == 0x01);
            }
            set
            {
                // Включить/отключить Lancom
                if (value)
                {
                    ConfigProxy.Configuration.Lancom.Enable = 1;
                    ConfigProxy.Configuration.EnableMON |= 0x8000;
                }
                else
                {
                    ConfigProxy.Configuration.Lancom.Enable = 0;
                    ConfigProxy.Configuration.EnableMON &= 0xFFFF7FFF;
                    for (var i = 0; i < 4; i++)
                    {
                        if (ConfigProxy.Configuration.ChannelPrior[i] != (byte)ChannelTypesEnum.LanCom) continue;
                        {
                            ConfigProxy.Configuration.ChannelPrior[i] = (byte)ChannelTypesEnum.Dummy;
                            break;
                        }
                    }
                }
                ChangeImagePath();
                RaiseUpdated();
                OnPropertyChanged("IsChangedEnabled");
            }
        }

        /// <summary>
        /// Обновляет LanCom
        /// </summary>
        public override void Update()
        {
            UpdateBinding(this);
            base.Update();
        }
    }
}
