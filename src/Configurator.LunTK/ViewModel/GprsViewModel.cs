/*
 * Edits the GPRS settings of one SIM, picked by m_SimNumber, in the working LunTK configuration:
 * sockets, protocol, APN credentials, retry values, status bits and a send-test flag. Each
 * editable value has an Original counterpart read from the original proxy and an IsChanged flag
 * comparing the two, which the value's setter raises. The ReadOperatorSettings command copies a
 * chosen operator preset into these fields. The three-argument constructor chains to the
 * two-argument one, so ChangeImagePath, CloneGPRS and Update run first; then the operator list is
 * set and CloneGPRS and Update run again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Configurator.CommonViewModel;
using Languages;
using NorbeRex.LunTK.Model;
using NorbeRex.LunTK.Model.Consts;

namespace NorbeRex.LunTK.ViewModel
{
    public class GprsViewModel : SimBaseViewModel
    {

        #region OwnProperty
        /// <summary>
        /// Null when the model is a different proxy type; FirstIP and SecondIP return an empty
        /// string in that case.
        /// </summary>
        private LunTKConfigurationProxy ConfigProxy
        {
            get
            {
                return _model as LunTKConfigurationProxy;
            }
        }
        /// <summary>
        /// Source for the Original properties; most of them return an empty string, zero or false
        /// when this is null.
        /// </summary>
        private LunTKConfigurationProxy ConfigProxyOrig
        {
            get
            {
                return ( _model.GetOriginalLunConfigurationProxy() as LunTKConfigurationProxy);
            }
        }
        public bool GPRSRoaming
        {
            get
            {
               
                // Roaming is the bit with value 2 in WorkSettings, e.g. WorkSettings 3 gives 3 & 2
                // = 2, so true.
                return (2 == (ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings & 2));
            }
            set
            {
               
                // OR sets only that bit; AND with 253 clears it and keeps the other low bits, e.g.
                // 3 & 253 = 1, leaving the enabled bit.
                if (value) 
                    ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings|=2;
                else ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings&=253;
                OnPropertyChanged("IsChangedGPRSRoaming");
            }
        }
        public bool IsChangedGPRSRoaming
        {
            get { 

            // Compares the current roaming bit with the original one; the GPRSRoaming setter
            // raises this flag.
            return !GPRSRoaming.Equals(OriginalGPRSRoaming);   
            
            }
        
        }
        public bool OriginalGPRSRoaming
        {
            get
            {

                // Reads the same bit with value 2, but from the original proxy.
                return (2 == (ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.WorkSettings & 2));
            }

        }
        /// <summary>
        /// Operator presets passed in by the caller; OperatorName, Operators and
        /// DoReadOperatorSettings read this reference.
        /// </summary>
        public ObservableCollection<OperatorViewModel> m_Operators;
        public string FirstIP
        {
            get
            {
                if (ConfigProxy != null)
                {
                    // A null stored address reads as an empty string, as in OriginalFirstIP, so
                    // null and empty compare as unchanged.
                    return ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].IP ?? string.Empty;
                }
                else return string.Empty;
            }
            set
            {
                // Writes the raw value, null included; the getter turns null back into an empty
                // string.
                ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].IP = value;
                OnPropertyChanged("IsChangedFirstIP");
            }
        }
        public string SecondIP
        {
            get
            {
                if (ConfigProxy != null)
                {
                    return ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].IP ?? string.Empty;
                }
                else return string.Empty;
            }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].IP = value;
                OnPropertyChanged("IsChangedSecondIP");
            }
        }
        public string FirstPort
        {
            get
            {
                // Sockets[0] is the first connection and Sockets[1] the second; every socket
                // property here indexes both, so at least two entries are required.
                return ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].Port;
            }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].Port = value;
                OnPropertyChanged("IsChangedFirstPort");
            }
        }
        public string SecondPort
        {
            get
            {
                return ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].Port;
            }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].Port = value;
                OnPropertyChanged("IsChangedSecondPort");
            }
        }
        public string APN
        {
            get
            {
                return ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.Apn.Name;
            }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.Apn.Name = value;
                OnPropertyChanged("IsChangedAPN");
            }
        }
        public string UserName
        {
            get
            {
                return ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.Apn.UserName;
            }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.Apn.UserName = value;
                OnPropertyChanged("IsChangedUserName");
            }
        }
        public string Password
        {
            get
            {
                return ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.Apn.Password;
            }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.Apn.Password = value;
                OnPropertyChanged("IsChangedPassword");
            }
        }
        /// <summary>
        /// Stored as a byte, so the count ranges from 0 to 255.
        /// </summary>
        public byte CountAttempts
        {
            get
            {
                return ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.AttemptCount;
            }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.AttemptCount = value;
                OnPropertyChanged("IsChangedCountAttempts");
            }
        }
        public byte ConfirmationTimeout
        {
            get
            {
                return ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.ConfirmationTimeout;
            }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.ConfirmationTimeout = value;
                OnPropertyChanged("IsChangedConfirmationTimeout");
            }
        }
        public string UpdateApn
        {
            get
            {
                // The Update properties address GprsUpdates rather than Sims, with the same
                // m_SimNumber index.
                return ConfigProxy.Configuration.GprsUpdates[m_SimNumber].Apn.Name;
            }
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
            get
            {
                return ConfigProxy.Configuration.GprsUpdates[m_SimNumber].Apn.Password;
            }
            set
            {
                ConfigProxy.Configuration.GprsUpdates[m_SimNumber].Apn.Password = value;
                OnPropertyChanged("IsChangedUpdatePassword");
            }
        }



        public string OriginalFirstIP
        {
            get
            {
                if (ConfigProxyOrig != null)
                {
                    return ConfigProxyOrig.Configuration.Sims[m_SimNumber].Sockets[0].IP ?? string.Empty;
                }
                else return string.Empty;

            }
        }
        public string OriginalSecondIP
        {
            get
            {
                if (ConfigProxyOrig != null)
                {
                    return ConfigProxyOrig.Configuration.Sims[m_SimNumber].Sockets[1].IP ?? string.Empty;
                }
                else return string.Empty;
            }
        }
        public string OriginalAPN
        {
            get
            {
                return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.Apn.Name : string.Empty;
            }
        }
        public string OriginalFirstPort
        {
            get
            {
                // Ports are strings, so with no original proxy the original port is an empty
                // string.
                return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].Sockets[0].Port : string.Empty;
            }
        }
        public string OriginalSecondPort
        {
            get
            {
                return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].Sockets[1].Port : string.Empty;
            }
        }
        public string OriginalUserName
        {
            get
            {
                return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.Apn.UserName : string.Empty;
            }
        }
        public string OriginalPassword
        {
            get
            {
                return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.Apn.Password : string.Empty;
            }
        }
        public byte OriginalCountAttempts
        {
            get
            {
                // A null original proxy reads as 0, so any nonzero working count shows as changed.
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
                return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.GprsUpdates[m_SimNumber].Apn.Name : string.Empty;
            }
        }
        public string OriginalUpdateUserName
        {
            get
            {
                return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.GprsUpdates[m_SimNumber].Apn.UserName : string.Empty;
            }
        }
        public string OriginalUpdatePassword
        {
            get
            {
                return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.GprsUpdates[m_SimNumber].Apn.Password : string.Empty;
            }
        }

        public bool IsChangedFirstIP
        {
            get
            {
                // Both sides are null-coalesced to an empty string, so Equals never sees null
                // here.
                return !FirstIP.Equals(OriginalFirstIP);
            }
        }
        public bool IsChangedSecondIP
        {
            get
            {

                return !SecondIP.Equals(OriginalSecondIP);

            }

        }
        public bool IsChangedFirstPort
        {
            get
            {

                return !FirstPort.Equals(OriginalFirstPort);

            }

        }
        public bool IsChangedSecondPort
        {
            get
            {

                return !SecondPort.Equals(OriginalSecondPort);

            }

        }
        public bool IsChangedAPN
        {
            get
            {

                return !APN.Equals(OriginalAPN);

            }

        }
        public bool IsChangedUserName
        {
            get
            {

                return !UserName.Equals(OriginalUserName);

            }

        }
        public bool IsChangedPassword
        {
            get
            {

                return !Password.Equals(OriginalPassword);

            }

        }
        public bool IsChangedCountAttempts
        {
            get
            {

                return !CountAttempts.Equals(OriginalCountAttempts);

            }

        }
        public bool IsChangedConfirmationTimeout
        {
            get
            {

                return !ConfirmationTimeout.Equals(OriginalConfirmationTimeout);

            }

        }
        public bool IsChangedUpdateApn
        {
            get
            {

                return !UpdateApn.Equals(OriginalUpdateApn);

            }

        }
        public bool IsChangedUpdateUserName
        {
            get
            {

                return !UpdateUserName.Equals(OriginalUpdateUserName);

            }

        }
        public bool IsChangedUpdatePassword
        {
            get
            {

                return !UpdatePassword.Equals(OriginalUpdatePassword);

            }

        }

        public bool OriginalEnabled
        {
            get
            {


                // Enabled is the bit with value 1 in WorkSettings; with no original proxy the
                // original reads as disabled.
                return ConfigProxyOrig != null && 1 == (ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.WorkSettings & 1);
            }
        }

        public bool IsChangedEnabled
        {
            get
            {
                return !Enabled.Equals(OriginalEnabled);

            }
        }

        public bool OriginalNetworkType
        {
            get
            {
                // The original counts as UDP only when its first socket's protocol equals
                // UdpProtocol; the second socket is not read.
                return ConfigProxyOrig != null && LunTKConsts.UdpProtocol == ConfigProxyOrig.Configuration.Sims[m_SimNumber].Sockets[0].Protocol;
            }
        }

        public bool IsChangedNetworkType
        {
            get
            {
                // Only the UDP test on the first socket is compared, so a switch between two
                // non-UDP protocols is not flagged.
                return !NetworkType.Equals(OriginalNetworkType);

            }
        }
        public bool OriginalNetworkType2
        {
            get
            {
                // With no original proxy OriginalNetworkType is false, so this reads true.
                return !OriginalNetworkType;
            }
        }

        public bool IsChangedNetworkType2
        {
            get
            {
                // Both sides are negations of the NetworkType pair, so this always equals
                // IsChangedNetworkType.
                return !NetworkType2.Equals(OriginalNetworkType2);

            }
        }

        #endregion

        #region Constructors

        
        /// <summary>
        /// SelectedOperatorName starts at the first operator's name, or null when the list is
        /// empty.
        /// </summary>
        public GprsViewModel(BaseLunTKConfigurationProxy model, byte simNumber, ObservableCollection<OperatorViewModel> operators)
            : this(model, simNumber)
        {
            this.m_Operators = operators;
            OperatorName = new List<string>(from n in m_Operators select n.Name);
            SelectedOperatorName = OperatorName.FirstOrDefault();
            _model.CloneGPRS();
            Update();
        }
        /// <summary>
        /// The other constructors chain here; it sets the status image, calls CloneGPRS and rebinds
        /// through Update.
        /// </summary>
        public GprsViewModel(BaseLunTKConfigurationProxy model, byte simNumber)
            : base(model, simNumber)
        {
            ChangeImagePath();
           _model.CloneGPRS();
            Update();
        }
        /// <summary>
        /// Defaults to SIM index 0.
        /// </summary>
        public GprsViewModel(BaseLunTKConfigurationProxy model)
            : this(model, 0)
        {
 
        }

        #endregion


       private List<string> _operatorName;
        public List<string> OperatorName
        {
            get
            {
                // Rebuilt from m_Operators on every read and cached in _operatorName, so a list
                // given to the setter is replaced on the next read; null comes back when there are
                // no operators.
                if(m_Operators!=null) return _operatorName = new List<string>(from n in m_Operators select n.Name);
                else return null;
            }
            set { _operatorName = value; }
        }
        /// <summary>
        /// Name of the chosen preset; DoReadOperatorSettings looks the operator up by this name.
        /// </summary>
        public string SelectedOperatorName
        {
            get;
            set;
        }
        /// <summary>
        /// Options Operators .
        /// </summary>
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



     protected CommandViewModel _mReadOperatorSettings;

        public virtual CommandViewModel ReadOperatorSettings
        {
            get
            {
                // Created once on first access; the command ignores its parameter and runs
                // DoReadOperatorSettings.
                if (_mReadOperatorSettings == null)
                {
                    _mReadOperatorSettings = new CommandViewModel(Language.Use, new RelayCommand(param => this.DoReadOperatorSettings()));
                }
                return _mReadOperatorSettings;
            }
        }

        /// <summary>
        /// Copies the selected preset through the property setters, so each IsChanged notification
        /// fires, then raises PropertyChanged for the values themselves, which those setters do not
        /// raise.
        /// </summary>
        protected virtual void DoReadOperatorSettings()
        {
           // Takes the first operator whose Name equals SelectedOperatorName; with no match
           // nothing is changed.
           var operList = m_Operators.FirstOrDefault(n => n.Name.Equals(SelectedOperatorName));
            if (operList==null) return;
            // Any exception while copying is caught and ignored, so fields assigned before it keep
            // their new values and the rest stay as they were.
            try
            {
                FirstIP = operList.FirstIP;
                SecondIP = operList.SecondIP;
                FirstPort = operList.FirstPort;
                SecondPort = operList.SecondPort;
                APN = operList.APN;
                UpdateApn = operList.RemoteUpdateAPN;
                UserName = operList.UserName;
                Password = operList.Password;
                UpdateUserName= operList.UpdateUserName;
               UpdatePassword = operList.UpdatePassword;
                // A TCP preset selects NetworkType2, which writes TcpProtocol to both sockets; any
                // other preset selects UDP through NetworkType.
                if (operList.NetworkType == LunTKConsts.Tcp)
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
            catch (Exception)
            {
            }
           
        }
    
        /// <summary>
        /// Green when GPRS is enabled and red otherwise; called on construction and from the
        /// Enabled setter.
        /// </summary>
        protected sealed override void ChangeImagePath()
        {
            ImagePath = Enabled ? "ok-green.png" : "ko-red.png";
        }
        public virtual bool Enabled
        {
            get
            {
                // Enabled is the bit with value 1 in WorkSettings.
                return 1 == (ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings & 1);
            }
            set
            {
                // Switching GPRS also sets or clears the bit with value 1 in both sockets'
                // SocketSettings; AND with 254 keeps the other low bits, e.g. 3 & 254 = 2.
                if (value)
                {
                    ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings |= 1;
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].SocketSettings |= 1;
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].SocketSettings |= 1;
                }
                else
                {
                    ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings &= 254;
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].SocketSettings &= 254;
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].SocketSettings &= 254;
                }
                // Refreshes the status image for the new bit before the update and change
                // notifications.
                ChangeImagePath();
                RaiseUpdated();
                OnPropertyChanged("IsChangedEnabled");
            }
        }
        public bool NetworkType
        {
            get
            {
                // True when the first socket uses UdpProtocol; the second socket's protocol is not
                // read.
                return LunTKConsts.UdpProtocol == ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].Protocol;

            }
            set
            {
                // Setting false writes nothing, so TCP is chosen only through NetworkType2 or
                // NetworkType3.
                if (value)
                {
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].Protocol = LunTKConsts.UdpProtocol;
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].Protocol = LunTKConsts.UdpProtocol;
                }
              
                OnPropertyChanged("IsChangedNetworkType");
            }
        }

        public bool NetworkType2
        {
            get
            {
                // The negation of NetworkType, so any protocol other than UDP reads true.
                return !NetworkType;

            }
            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].Protocol = LunTKConsts.TcpProtocol;
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].Protocol = LunTKConsts.TcpProtocol;
                }
              
                OnPropertyChanged("IsChangedNetworkType2");
            }
        }
        /// <summary>
        /// Same getter and TCP write as NetworkType2, but its setter raises no change notification.
        /// </summary>
        public bool NetworkType3
        {
            get
            {
                return !NetworkType;

            }
            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].Protocol = LunTKConsts.TcpProtocol;
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].Protocol = LunTKConsts.TcpProtocol;
                }
            }
        }

        public bool SendTestWhenSessionStarted
        {
            get
            {
                // A stored 255 is rewritten as 0 in the working configuration on read; only 1
                // reads true, so a stored 2 reads false and stays 2.
                if (ConfigProxy.Configuration.SendTestWhenSessionStarted[m_SimNumber] == 255)
                {
                    ConfigProxy.Configuration.SendTestWhenSessionStarted[m_SimNumber] = 0;
                }
                
                return ConfigProxy.Configuration.SendTestWhenSessionStarted[m_SimNumber] == 1;
            }
            set
            {
                if(value) ConfigProxy.Configuration.SendTestWhenSessionStarted[m_SimNumber] = 1;
                else ConfigProxy.Configuration.SendTestWhenSessionStarted[m_SimNumber] = 0;
                OnPropertyChanged("IsChangedSendTestWhenSessionStarted");
            }
        }
        public bool IsChangedSendTestWhenSessionStarted
        {
            get
            { return !SendTestWhenSessionStarted.Equals(OriginalSendTestWhenSessionStarted); }
        }
        public bool OriginalSendTestWhenSessionStarted
        {
            // Compares the original byte with 1 directly, so an original 255 reads false, like the
            // working copy's rewritten 0.
            get
            { return ConfigProxyOrig.Configuration.SendTestWhenSessionStarted[m_SimNumber]==1; }
        }
        #region ViewModelBase Members
        /// <summary>
        /// Rebinds this view model, then runs the base class update.
        /// </summary>
        public override void Update()
        {
            this.UpdateBinding(this);
            base.Update();
        }
        #endregion // ViewModelBase Members
    }
}
