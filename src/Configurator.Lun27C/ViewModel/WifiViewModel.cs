/*
 * Binds the Wi-Fi channel settings to the UI: enable flag, password, APN, static or DHCP
 * addressing, two server addresses with ports, attempt counts, a confirmation timeout, and the
 * configuration's primary and secondary DNS. Setters write straight into Configuration.Wifi or the
 * DNS fields of the working proxy and raise the matching IsChanged notification. The Original
 * getters read the same fields from the original proxy so each IsChanged property can compare the
 * two. Addresses are held as byte arrays, server addresses as char arrays and ports as numbers
 * where 0 means empty. DHCP has no field of its own and is derived from three address arrays.
 */
using System;
using System.Linq;
using System.Net;
using System.Windows;
using Configurator.CommonViewModel;
using NorbeRex.Lun27C.Model;
using NorbeRex.SharedResources.Extensions;
using Languages;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using NorbeRex.SharedResources;
using System.ComponentModel;

namespace NorbeRex.Lun27C.ViewModel
{
    public class WifiViewModel : SimBaseViewModel,IDataErrorInfo
    {
        #region VisibilePassword

        /// <summary>
        /// Affects only how the password is shown; the setter re-announces WifiPassword so the
        /// bound view reads it again.
        /// </summary>
        private bool _visibilePassword = false;

        public bool VisibilePassword
        {
            get { return _visibilePassword; }
            set
            {
                _visibilePassword = value;
                OnPropertyChanged("WifiPassword");
            }
        }

        #endregion

        #region SwitchEye

        private bool _switchEye = false;

        public bool SwitchEye
        {
            get { return _switchEye; }
            set { 
                _switchEye = value;
                UpdateBinding(this);
            }
        }

        #endregion

        private NorbeRex.Lun27C.Model.Lun27CConfigurationProxy ConfigProxy
        {
            // The as cast yields null for another proxy type; IsNotAlternativeTesting is the only
            // member here that checks for that.
            get { return _model as NorbeRex.Lun27C.Model.Lun27CConfigurationProxy; }
        }

        private NorbeRex.Lun27C.Model.Lun27CConfigurationProxy ConfigProxyOrig
        {
            get
            {
                return _model.GetOriginalLunConfigurationProxy() as NorbeRex.Lun27C.Model.Lun27CConfigurationProxy;
            }
        }
        #region Password
        public string WifiPassword
        {
            // A null stored password reads as empty text, which the validator accepts and
            // IsChangedWifiPassword compares as empty.
            get { return ConfigProxy.Configuration.Wifi.Password ?? string.Empty; }
            set
            {
                ConfigProxy.Configuration.Wifi.Password = value;
                // Unlike the other setters, this calls UpdateBinding for the whole object instead
                // of raising a single IsChanged name.
                UpdateBinding(this);
            }
        }

        public string OriginWifiPassword
        {
            get
            {
                var value = ConfigProxyOrig.Configuration.Wifi.Password;
                return value ?? string.Empty;
            }
        }

        public bool IsChangedWifiPassword
        {
            get { return !WifiPassword.Equals(OriginWifiPassword); }
        }
        #endregion
        #region WifiAPN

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
                var value = ConfigProxyOrig.Configuration.Wifi.APN;
                return value ?? string.Empty;
            }
        }

        public bool IsChangedWifiAPN
        {
            get { return !WifiAPN.Equals(OriginWifiAPN); }
        }

        #endregion

        #region IP
        #region SelfIP
        public string SelfIP
        {
            // The DHCP property reads true when this text, the gateway and the mask are all empty.
            get { return ConfigProxy.Configuration.Wifi.IPAddres.GetIpStringNew(); }
            set
            {
                // Text that does not parse is stored as four 0xFF bytes by GetIPByteArray.
                ConfigProxy.Configuration.Wifi.IPAddres = GetIPByteArray(value);
                OnPropertyChanged("IsChangedSelfIP");
            }

        }
        #endregion
        #region Gateway
        public string GateWay
        {
            get { return ConfigProxy.Configuration.Wifi.GW.GetIpStringNew(); }
            set
            {
                ConfigProxy.Configuration.Wifi.GW = GetIPByteArray(value);
                OnPropertyChanged("IsChangedGateWay");
            }
        }
        #endregion
        #region SubNetMask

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

        #region PrimaryDns

        public string PrimaryDns
        {
            // The DNS servers are fields of the configuration itself, not of the Wifi section, but
            // they are edited here and reset along with the addresses by the DHCP setter.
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
        #endregion

        #region SecondaryDns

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

        #region FirstIp

        public string FirstIP
        {
            get
            {
                var resIP = ConfigProxy.Configuration.Wifi.PcnDomainName[0].IP;
                if (resIP != null)
                {
                    string str = new string(resIP);
                    return str.RemoveNullTeminateCharacters();
                }
                else
                {
                    return "10.0.1.1";
                }
                
            }
            set
            {
                // Stored through ConvertStringToCharArray with the argument 32u, which replaces
                // the whole array.
                ConfigProxy.Configuration.Wifi.PcnDomainName[0].IP = value.ConvertStringToCharArray(32u);
                OnPropertyChanged("IsChangedFirstIP");
            }
        }
        #endregion

        #region SecondIp

        public string SecondIP
        {
            get
            {
                // Read the same way as FirstIP, for the second server entry.
                var resIP = ConfigProxy.Configuration.Wifi.PcnDomainName[1].IP;
                if (resIP != null)
                {
                    string str = new string(resIP);
                    return str.RemoveNullTeminateCharacters();
                }
                else
                {
                    return "10.0.1.1";
                }

            }
            set
            {
                ConfigProxy.Configuration.Wifi.PcnDomainName[1].IP = value.ConvertStringToCharArray(32u);
                OnPropertyChanged("IsChangedSecondIP");
            }
        }

        #endregion
        #endregion

        #region Port

        public string FirstPort
        {
            get { return ConfigProxy.Configuration.Wifi.PortPcn1 == 0 ? string.Empty : ConfigProxy.Configuration.Wifi.PortPcn1.ToString(); }
            set
            {
                // Port 0 shows as empty text and empty text is stored as 0, so the two forms
                // round-trip. Non-numeric text or a value above 65535 makes Convert.ToUInt16 throw
                // before anything is stored; for example "70000" raises OverflowException.
                ConfigProxy.Configuration.Wifi.PortPcn1 = string.IsNullOrEmpty(value) ? (ushort)0 : Convert.ToUInt16(value);
                OnPropertyChanged("IsChangedFirstPort");
            }
        }

        public string SecondPort
        {
            get { return ConfigProxy.Configuration.Wifi.PortPcn2 == 0 ? string.Empty : ConfigProxy.Configuration.Wifi.PortPcn2.ToString(); }
            set
            {
                // Same conversion as FirstPort, for the second server port.
                ConfigProxy.Configuration.Wifi.PortPcn2 = string.IsNullOrEmpty(value) ? (ushort)0 : Convert.ToUInt16(value);
                OnPropertyChanged("IsChangedSecondPort");
            }
        }
        #endregion

        #region CountSendAttempts
        public byte CountSendAttempts
        {
            get { return ConfigProxy.Configuration.Wifi.CountAttempt; }
            set
            {
                ConfigProxy.Configuration.Wifi.CountAttempt = value;
                OnPropertyChanged("IsChangedCountSendAttempts");
            }
        }
        #endregion

        #region CountConnectAttempts
        public byte CountConnectAttempts
        {
            get { return ConfigProxy.Configuration.Wifi.AttemptConnect; }
            set
            {
                ConfigProxy.Configuration.Wifi.AttemptConnect = value;
                OnPropertyChanged("IsChangedCountConnectAttempts");
            }
        }
        #endregion

        #region ConfirmationTimeout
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

        #region Original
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
                var resIP = ConfigProxyOrig.Configuration.Wifi.PcnDomainName[0].IP;
                if (resIP != null)
                {
                    string str = new string(resIP);
                    return str.RemoveNullTeminateCharacters();
                }
                else
                {
                    return "10.0.1.1";
                }
            }
        }

        public string OriginalFirstPort
        {
            get { return ConfigProxyOrig.Configuration.Wifi.PortPcn1 == 0 ? string.Empty : ConfigProxyOrig.Configuration.Wifi.PortPcn1.ToString(); }
        }

        public string OriginalSecondIP
        {
            get 
            {
                var resIP = ConfigProxyOrig.Configuration.Wifi.PcnDomainName[1].IP;
                if (resIP != null)
                {
                    string str = new string(resIP);
                    return str.RemoveNullTeminateCharacters();
                }
                else
                {
                    return "10.0.1.1";
                }
            }
        }

        public string OriginalSecondPort
        {
            get { return ConfigProxyOrig.Configuration.Wifi.PortPcn2 == 0 ? string.Empty : ConfigProxyOrig.Configuration.Wifi.PortPcn2.ToString(); }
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
        #region IsChanged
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

        public bool OriginalEnabled
        {
            // Bit 0 of Wifi.Enable in the original configuration.
            get { return ((ConfigProxyOrig.Configuration.Wifi.Enable & 0x01) == 0x01); }
        }

        public bool IsChangedEnabled
        {
            get { return !Enabled.Equals(OriginalEnabled); }
        }

        public bool OriginalDHCP
        {
             get
             {
                 // Same derivation as DHCP, applied to the original configuration.
                 var value = ((ConfigProxyOrig.Configuration.Wifi.IPAddres.GetIpStringNew() == string.Empty) &&
                              (ConfigProxyOrig.Configuration.Wifi.GW.GetIpStringNew() == string.Empty) &&
                              (ConfigProxyOrig.Configuration.Wifi.SubNetMask.GetIpStringNew() == string.Empty));
                 return value;
             }
        }

        public bool IsChangedDHCP
        {
            get { return  (!DHCP.Equals(OriginalDHCP)); }
        }

        #endregion

        /// <summary>
        /// Uses SIM number 0.
        /// </summary>
        public WifiViewModel(BaseLun27CConfigurationProxy model)
            : this(model, 0)
        {
        }

        public WifiViewModel(BaseLun27CConfigurationProxy model, byte simNumber)
            : base(model, simNumber)
        {
            // Sets the status image and calls CloneWifi before the first Update.
            ChangeImagePath();
            _model.CloneWifi();
            Update();
        }

        public WifiViewModel(BaseLun27CConfigurationProxy model, byte simNumber, ObservableCollection<OperatorViewModel> operators)
            : this(model, simNumber)
        {
           // After the chained constructor, the operator names are filled and the first one is
           // preselected; then CloneWifi and Update run a second time.
           m_Operators = operators;
           OperatorName = new List<string>(m_Operators.Select(n => n.Name));
           SelectedOperatorName = OperatorName.FirstOrDefault();
           _model.CloneWifi();
           Update();
        }

        /// <summary>
        /// Backing field for Operators; OperatorName rebuilds its list from it on every read.
        /// </summary>
        public ObservableCollection<OperatorViewModel> m_Operators;

        private List<string> _operatorName;

        public List<string> OperatorName
        {
            get
            {
                // Rebuilt from m_Operators on each read, so the setter's value does not last; null
                // while no operator list is set.
                if (m_Operators != null)
                    return _operatorName = new List<string>(m_Operators.Select(n => n.Name));
                return null;
            }
            set { _operatorName = value; }
        }
        public string SelectedOperatorName { get; set; }

        public ObservableCollection<OperatorViewModel> Operators
        {
            get { return m_Operators; }
            set
            {
                m_Operators = value;
            }
        }

        #region ReadOperatorSettings

        protected CommandViewModel _mReadOperatorSettings;

        public CommandViewModel ReadOperatorSettings 
        { 
            get
            {
                // Created on first access and reused afterwards; executing it runs
                // DoReadOperatorSettings.
                return _mReadOperatorSettings ?? (_mReadOperatorSettings = new CommandViewModel(
                                                                      Language.Use, new RelayCommand(param => DoReadOperatorSettings())));
            
            }                   
        }

        protected void DoReadOperatorSettings()
        {
           // Matches the operator by exact name; returns when no name is selected or no operator
           // has that name.
           var selectedOperator = m_Operators.FirstOrDefault(n => n.Name.Equals(SelectedOperatorName));
           if (selectedOperator == null) return;
           try
           {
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
                   // The setters announce only the IsChanged properties, so the values themselves
                   // are announced here for the bound fields to refresh.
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
               // A failure, such as a port text that Convert.ToUInt16 rejects, only reaches debug
               // output; values assigned before it stay in the configuration.
               System.Diagnostics.Debug.Print(Language.OperatorSettingsError);
           }
        }

        #endregion

        protected sealed override void ChangeImagePath()
        {
            ImagePath = Enabled ? "ok-green.png" : "ko-red.png";
        }

        /// <summary>
        /// Replaces the target with a new 4-byte array of 0xFF. Passing a configuration field as
        /// out swaps that field's array instead of filling the old one.
        /// </summary>
        public void FlushByteArray(out byte[] input)
        {
            input = new byte[4];
            for (int i = 0; i < input.Length; i++)
            {
                input[i] = 0xFF;
            }
        }

        /// <summary>
        /// Always yields a new array holding the loopback bytes {127, 0, 0, 1}.
        /// </summary>
        public void FillIPByDefault(out byte[] IP)
        {
            IPAddress address;
            IPAddress.TryParse("127.0.0.1", out address);
            IP = address.GetAddressBytes();
        }

        public byte[] GetIPByteArray(string ip)
        {
            IPAddress address;
            byte[] res = new byte[4];
            IPAddress.TryParse(ip,out address);
            if (address != null || (ip == "0.0.0.0"))
                res = address.GetAddressBytes();
            else
            {
                FlushByteArray(out res);
            }
            return res;
        }

        public bool IsNotAlternativeTesting
        {
            // False when the proxy is missing or AltTestingModeEnable equals 1.
            get { return (ConfigProxy != null && ConfigProxy.Configuration.AltTestingModeEnable != 1); }
        }

        public bool DHCP
        {
            get
            {
                // DHCP is not stored; it reads true only when the address, the gateway and the
                // mask all format as empty text.
                var value = ((ConfigProxy.Configuration.Wifi.IPAddres.GetIpStringNew() == "") &&
                              (ConfigProxy.Configuration.Wifi.GW.GetIpStringNew() == "") &&
                              (ConfigProxy.Configuration.Wifi.SubNetMask.GetIpStringNew() == ""));
                return value;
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

               // No IsChanged name is announced here; only RaiseUpdated is called.
               RaiseUpdated();
            }
        }

        public virtual bool Enabled
        {
            get
            {
                return ((ConfigProxy.Configuration.Wifi.Enable & 0x01) == 0x01);
            }
            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.Wifi.Enable = 1;
                }
                else
                {

                    ConfigProxy.Configuration.Wifi.Enable = 0;
                    // Disabling also scans the first three ChannelPrior entries and turns the
                    // first one equal to 2 into 3, leaving later entries as they are. Example: {1,
                    // 2, 2} becomes {1, 3, 2}.
                    for (int i = 0; i < 3; i++)
                    {
                        if (ConfigProxy.Configuration.ChannelPrior[i] == 2)
                        {
                            ConfigProxy.Configuration.ChannelPrior[i] = 3;
                            break;
                        }
                    }
                }
                // The status image follows the new flag before RaiseUpdated and the changed flag
                // are raised.
                ChangeImagePath();
                RaiseUpdated();
                OnPropertyChanged("IsChangedEnabled");
            }
        }


        public override void Update()
        {
            UpdateBinding(this);
            base.Update();
        }

        #region Implementation of IDataErrorInfo

        public string this[string columnName]
        {
            get 
            {
                // Every column name other than WifiPassword returns null, meaning no error.
                string errorMessage = null;
                switch (columnName)
                {
                    case "WifiPassword":
                        // Lengths 1 to 5 give the message formatted with 6 and 32; an empty
                        // password and any length from 6 up give no error. Example: "abc" (3)
                        // yields the message and "abcdef" (6) yields null.
                        int tmp = WifiPassword.Length;
                    if (tmp < 6 && tmp != 0)
                        errorMessage = string.Format(Language.MaximumNumberCharactersRange, 6, 32);
                        break;
                }
                return errorMessage;
            }
        }

        public string Error
        {
            // No case matches the empty name, so Error is always null.
            get { return this[string.Empty]; }
        }

        #endregion
    }
}
