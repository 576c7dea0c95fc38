/*
 * A plain bindable record of operator settings. Every property is a string or bool backed by its
 * own field, and each setter stores the value and then raises PropertyChanged with the property's
 * name, even when the value is unchanged. Nothing is validated or parsed, so addresses, ports and
 * numbers are kept exactly as typed or as read from XML. The public parameterless constructor and
 * the public read/write properties are what XmlSerializer needs to build instances from the
 * operator file. The inherited DisplayName is also public and writable, so it is serialized
 * alongside Name.
 */
namespace Configurator.CommonViewModel
{
    /// <summary>
    /// Operator template (APN, server addresses, PCN numbers...) that the channel pages
    /// copy into a configuration; Defaults\Operators.xml is the XML of an array of them.
    /// </summary>
    public class OperatorViewModel : ViewModelBase
    {
        /// <summary>
        /// All string fields start as null because no constructor assigns them. An instance read
        /// from XML keeps null for every element the file omits.
        /// </summary>
        private string _name;
        private string _apn;
        /// <summary>
        /// These are three server endpoints, each an IP string paired with a port string. The pairs
        /// are independent fields, so nothing links an IP to its port beyond their names.
        /// </summary>
        private string _firstIP;
        private string _firstPort;
        private string _secondIP;
        private string _secondPort;
        private string _thirdIP;
        private string _thirdPort;
        /// <summary>
        /// This is free text; no set of allowed network type values is enforced here.
        /// </summary>
        private string _networkType;
        private string _userName;
        /// <summary>
        /// Credentials are stored and serialized as plain strings, like every other field.
        /// </summary>
        private string _password;
        private string _updateUserName;
        private string _updatePassword;
        private string _remoteUpdateAPN;
        /// <summary>
        /// The CSD, voice and TK values share one pattern: a first and a second value per kind,
        /// each with its own field and notification.
        /// </summary>
        private string _csdFirstPCNOrlan;
        private string _csdSecondPCNOrlan;
        private string _csdFirstQueryOrlan;
        private string _csdSecondQueryOrlan;
        private string _voiceFirstPCNOrlan;
        private string _voiceSecondPCNOrlan;
        private string _voiceFirstQueryOrlan;
        private string _voiceSecondQueryOrlan;
        private string _tkFirstPCNOrlan;
        private string _tkSecondPCNOrlan;
        /// <summary>
        /// The LAN settings are two server IP/port pairs, then LanComIP, gateway, subnet mask and
        /// two DNS entries; _dhcp is the only non-string field.
        /// </summary>
        private string _lanComFirstIP;
        private string _lanComFirstPort;
        private string _lanComSecondIP;
        private string _lanComSecondPort;
        private string _lanComIP;
        private string _lanComGateWay;
        private string _lanComSubNetMask;
        private string _primaryDNS;
        private string _secondaryDNS;
        /// <summary>
        /// This is false until set or deserialized.
        /// </summary>
        private bool _dhcp;

        /// <summary>
        /// This constructor is empty but required by XmlSerializer. The serializer creates the
        /// object first and then assigns each property found in the XML through its setter, so
        /// every assignment raises PropertyChanged before any listener is attached.
        /// </summary>
        public OperatorViewModel()
        {
        }

        /// <summary>
        /// Name is separate from the inherited DisplayName; setting one does not change the other.
        /// </summary>
        public string Name
        {
            get { return _name; }
            // The string passed to OnPropertyChanged must match the property name exactly, or
            // bindings to this property will not refresh. The same holds for every setter below.
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        public string APN
        {
            // The value is stored as given, including null.
            get { return _apn; }
            set
            {
                _apn = value;
                OnPropertyChanged("APN");
            }
        }

        public string FirstIP
        {
            get { return _firstIP; }
            set
            {
                _firstIP = value;
                OnPropertyChanged("FirstIP");
            }
        }

        /// <summary>
        /// Ports are strings, so a value such as 5000 is held as text, and no range check happens
        /// here.
        /// </summary>
        public string FirstPort
        {
            get { return _firstPort; }
            set
            {
                _firstPort = value;
                OnPropertyChanged("FirstPort");
            }
        }

        public string SecondIP
        {
            get { return _secondIP; }
            set
            {
                _secondIP = value;
                OnPropertyChanged("SecondIP");
            }
        }

        public string SecondPort
        {
            get { return _secondPort; }
            set
            {
                _secondPort = value;
                OnPropertyChanged("SecondPort");
            }
        }

        /// <summary>
        /// ThirdIP and ThirdPort complete the third endpoint; a template that omits them leaves
        /// both null.
        /// </summary>
        public string ThirdIP
        {
            get { return _thirdIP; }
            set
            {
                _thirdIP = value;
                OnPropertyChanged("ThirdIP");
            }
        }

        public string ThirdPort
        {
            get { return _thirdPort; }
            set
            {
                _thirdPort = value;
                OnPropertyChanged("ThirdPort");
            }
        }

        public string NetworkType
        {
            get { return _networkType; }
            set
            {
                _networkType = value;
                OnPropertyChanged("NetworkType");
            }
        }

        public string UserName
        {
            get { return _userName; }
            set
            {
                _userName = value;
                OnPropertyChanged("UserName");
            }
        }

        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                OnPropertyChanged("Password");
            }
        }

        public string UpdateUserName
        {
            get { return _updateUserName; }
            set
            {
                _updateUserName = value;
                OnPropertyChanged("UpdateUserName");
            }
        }

        public string UpdatePassword
        {
            get { return _updatePassword; }
            set
            {
                _updatePassword = value;
                OnPropertyChanged("UpdatePassword");
            }
        }

        /// <summary>
        /// RemoteUpdateAPN is a separate field from APN; changing one never updates the other.
        /// </summary>
        public string RemoteUpdateAPN
        {
            get { return _remoteUpdateAPN; }
            set
            {
                _remoteUpdateAPN = value;
                OnPropertyChanged("RemoteUpdateAPN");
            }
        }

        /// <summary>
        /// Each of the eight CSD and voice values is a plain string, so digits, plus signs or
        /// spaces are all kept without checks.
        /// </summary>
        public string CSDFirstPCNOrlan
        {
            get { return _csdFirstPCNOrlan; }
            set
            {
                _csdFirstPCNOrlan = value;
                OnPropertyChanged("CSDFirstPCNOrlan");
            }
        }

        public string CSDSecondPCNOrlan
        {
            get { return _csdSecondPCNOrlan; }
            set
            {
                _csdSecondPCNOrlan = value;
                OnPropertyChanged("CSDSecondPCNOrlan");
            }
        }

        public string CSDFirstQueryOrlan
        {
            get { return _csdFirstQueryOrlan; }
            set
            {
                _csdFirstQueryOrlan = value;
                OnPropertyChanged("CSDFirstQueryOrlan");
            }
        }

        public string CSDSecondQueryOrlan
        {
            get { return _csdSecondQueryOrlan; }
            set
            {
                _csdSecondQueryOrlan = value;
                OnPropertyChanged("CSDSecondQueryOrlan");
            }
        }

        public string VoiceFirstPCNOrlan
        {
            get { return _voiceFirstPCNOrlan; }
            set
            {
                _voiceFirstPCNOrlan = value;
                OnPropertyChanged("VoiceFirstPCNOrlan");
            }
        }

        public string VoiceSecondPCNOrlan
        {
            get { return _voiceSecondPCNOrlan; }
            set
            {
                _voiceSecondPCNOrlan = value;
                OnPropertyChanged("VoiceSecondPCNOrlan");
            }
        }

        public string VoiceFirstQueryOrlan
        {
            get { return _voiceFirstQueryOrlan; }
            set
            {
                _voiceFirstQueryOrlan = value;
                OnPropertyChanged("VoiceFirstQueryOrlan");
            }
        }

        public string VoiceSecondQueryOrlan
        {
            get { return _voiceSecondQueryOrlan; }
            set
            {
                _voiceSecondQueryOrlan = value;
                OnPropertyChanged("VoiceSecondQueryOrlan");
            }
        }

        /// <summary>
        /// There are only two TK values, unlike the four CSD and four voice values above.
        /// </summary>
        public string TKFirstPCNOrlan
        {
            get { return _tkFirstPCNOrlan; }
            set
            {
                _tkFirstPCNOrlan = value;
                OnPropertyChanged("TKFirstPCNOrlan");
            }
        }

        public string TKSecondPCNOrlan
        {
            get { return _tkSecondPCNOrlan; }
            set
            {
                _tkSecondPCNOrlan = value;
                OnPropertyChanged("TKSecondPCNOrlan");
            }
        }

        /// <summary>
        /// The LanCom endpoints mirror FirstIP/FirstPort and SecondIP/SecondPort but live in their
        /// own fields, so editing one set leaves the other untouched.
        /// </summary>
        public string LanComFirstIP
        {
            get { return _lanComFirstIP; }
            set
            {
                _lanComFirstIP = value;
                OnPropertyChanged("LanComFirstIP");
            }
        }

        public string LanComFirstPort
        {
            get { return _lanComFirstPort; }
            set
            {
                _lanComFirstPort = value;
                OnPropertyChanged("LanComFirstPort");
            }
        }

        public string LanComSecondIP
        {
            get { return _lanComSecondIP; }
            set
            {
                _lanComSecondIP = value;
                OnPropertyChanged("LanComSecondIP");
            }
        }

        public string LanComSecondPort
        {
            get { return _lanComSecondPort; }
            set
            {
                _lanComSecondPort = value;
                OnPropertyChanged("LanComSecondPort");
            }
        }

        public string LanComIP
        {
            get { return _lanComIP; }
            set
            {
                _lanComIP = value;
                OnPropertyChanged("LanComIP");
            }
        }

        /// <summary>
        /// The spellings LanComGateWay and LanComSubNetMask must stay as they are. These names are
        /// raised in notifications and, by XmlSerializer's defaults, used as element names when
        /// serialized.
        /// </summary>
        public string LanComGateWay
        {
            get { return _lanComGateWay; }
            set
            {
                _lanComGateWay = value;
                OnPropertyChanged("LanComGateWay");
            }
        }

        public string LanComSubNetMask
        {
            get { return _lanComSubNetMask; }
            set
            {
                _lanComSubNetMask = value;
                OnPropertyChanged("LanComSubNetMask");
            }
        }

        public string PrimaryDNS
        {
            get { return _primaryDNS; }
            set
            {
                _primaryDNS = value;
                OnPropertyChanged("PrimaryDNS");
            }
        }

        public string SecondaryDNS
        {
            get { return _secondaryDNS; }
            set
            {
                _secondaryDNS = value;
                OnPropertyChanged("SecondaryDNS");
            }
        }

        /// <summary>
        /// DHCP is a bool, so in XML it must read true, false, 1 or 0; any other text makes
        /// deserialization fail.
        /// </summary>
        public bool DHCP
        {
            get { return _dhcp; }
            set
            {
                _dhcp = value;
                OnPropertyChanged("DHCP");
            }
        }
    }
}
