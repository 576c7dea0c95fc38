/*
 * Exposes the LAN and Wi-Fi communication part of a device configuration model as bindable string,
 * byte and bool properties, with presets that can be copied in from operator entries. Each
 * editable property reads and writes the working configuration through ConfigProxy. Its Original*
 * or Origin* partner reads the snapshot from ConfigProxyOrig, and an IsChanged* property compares
 * the two display forms. Setters write into the model at once and then raise the matching
 * IsChanged* name, or call RaiseUpdated or UpdateBinding. Address text becomes four-byte arrays
 * through GetIPByteArray, and DHCP is stored as filled address arrays rather than as a flag of its
 * own. The work mode, the LAN enable flag, a bit in EnableMON and the channel priority slots are
 * changed together by Enabled and WorkMode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Configurator.CommonViewModel;
using Languages;
using NorbeRex.Lun11Mod5.Model;
using NorbeRex.Lun11Mod5.Model.Enums;
using NorbeRex.SharedResources.Extensions;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Net;


namespace NorbeRex.Lun11Mod5.ViewModel
{
    /// <summary>
    /// The string indexer and Error near the end implement IDataErrorInfo, and only WifiPassword is
    /// checked there.
    /// </summary>
    public class LanComViewModel : SimBaseViewModel, IDataErrorInfo
    {

        #region Attributes

        /// <summary>
        /// The display strings here are also compared as literals in GetWorkMode, OriginWorkMode,
        /// OnlyLanCom and the WorkModeList filter, so changing a value here means changing those
        /// literals too. The dictionary has no entry for WorkModeOff.
        /// </summary>
        private static readonly Dictionary<LanWIFIWorkMode, string> WorkModeDictionary = new Dictionary<LanWIFIWorkMode, string>
             {
                 { LanWIFIWorkMode.WorkModeLan, "LanCom" },
                 { LanWIFIWorkMode.WorkModeWIFI, "WiFi" }
             };

        /// <summary>
        /// The labels come from Language, and OriginWifiOutConnection and the WifiConnectionList
        /// filter use the same Language members directly, so the two sides stay equal by reference
        /// to those members.
        /// </summary>
        private static readonly Dictionary<WifiConnectionOut, string> WifiConnectionOutDictionary = new Dictionary<WifiConnectionOut, string>
             {
                 { WifiConnectionOut.X3, Language.X3_Out },
                 { WifiConnectionOut.X6, Language.X6_Out }
             };

        /// <summary>
        /// This stays null until the three-argument constructor or the setter assigns it. After
        /// that, each read of WifiConnectionList overwrites it with the filtered list, so
        /// WifiOutConnection and WiFiON see the filtered result only once that getter has run.
        /// </summary>
        private List<string> _wifiConnectionList;
        /// <summary>
        /// This is set only by the three-argument constructor or the WorkModeList setter. With the
        /// shorter constructors it stays null, which is why OnlyLanCom checks for null.
        /// </summary>
        private List<string> _workModeList;

        /// <summary>
        /// This holds the same collection as Operators. OperatorName and DoReadOperatorSettings
        /// read it, and it stays null unless the three-argument constructor or the Operators setter
        /// fills it.
        /// </summary>
        public ObservableCollection<OperatorViewModel> m_Operators;
        protected CommandViewModel _mReadOperatorSettings;
        private List<string> _operatorName;

        #endregion

        #region Prop
        /// <summary>
        /// This uses an "as" cast, so a model of another type gives null, and every property below
        /// that dereferences it would then throw. Only IsNotAlternativeTesting checks for null.
        /// </summary>
        private Lun11m5ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun11m5ConfigurationProxy; }
        }

        /// <summary>
        /// This is the snapshot that every Original* and Origin* property reads. Each IsChanged*
        /// property compares against it, so edits made through ConfigProxy never touch it.
        /// </summary>
        private Lun11m5ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun11m5ConfigurationProxy; }
        }

        /// <summary>
        /// Свой IP
        /// </summary>
        public string SelfIP
        {
            get
            {
                return ConfigProxy.Configuration.Lancom.IPAddres.GetIpStringNew();
            }

            set
            {
                // Text that fails to parse is stored as four 0xFF bytes (see GetIPByteArray). Only
                // IsChangedSelfIP is announced here, and SelfIP itself is raised by
                // DoReadOperatorSettings when a preset changes it.
                ConfigProxy.Configuration.Lancom.IPAddres = GetIPByteArray(value);

                OnPropertyChanged("IsChangedSelfIP");
            }
        }

        /// <summary>
        /// GateWay
        /// </summary>
        public string GateWay
        {
            get
            {
                return ConfigProxy.Configuration.Lancom.GW.GetIpStringNew();
            }

            set
            {
                ConfigProxy.Configuration.Lancom.GW = GetIPByteArray(value);
                OnPropertyChanged("IsChangedGateWay");
            }
        }

        /// <summary>
        /// Primary DNS
        /// </summary>
        public string PrimaryDNS
        {
            get
            {
                return ConfigProxy.Configuration.Lancom.PrimDNS.GetIpStringNew();
            }

            set
            {
                ConfigProxy.Configuration.Lancom.PrimDNS = GetIPByteArray(value);
                OnPropertyChanged("IsChangedPrimaryDNS");
            }
        }
        /// <summary>
        /// Secondary DNS
        /// </summary>
        public string SecondaryDNS
        {
            get
            {
                return ConfigProxy.Configuration.Lancom.SecDNS.GetIpStringNew();
            }

            set
            {
                ConfigProxy.Configuration.Lancom.SecDNS = GetIPByteArray(value);

                OnPropertyChanged("IsChangedSecondaryDNS");
            }
        }

        /// <summary>
        /// SubNetMask
        /// </summary>
        public string SubNetMask
        {
            get
            {
                return ConfigProxy.Configuration.Lancom.SubNetMask.GetIpStringNew();
            }

            set
            {
                ConfigProxy.Configuration.Lancom.SubNetMask = GetIPByteArray(value);
                OnPropertyChanged("IsChangedSubNetMask");
            }
        }

        /// <summary>
        /// FirstPort
        /// </summary>
        public string FirstPort
        {
            get
            {
                // A port of 0 is shown as an empty box rather than "0".
                if (ConfigProxy.Configuration.Lancom.PCN1_Port == 0)
                    return string.Empty;
                return ConfigProxy.Configuration.Lancom.PCN1_Port.ToString();
            }

            set
            {
                // Null or empty text stores 0, so the getter shows it as empty again. For example,
                // "502" stores 502. Non-numeric text or a value above 65535 makes Convert.ToUInt16
                // throw before anything is written.
                ConfigProxy.Configuration.Lancom.PCN1_Port = !string.IsNullOrEmpty(value) ? Convert.ToUInt16(value) : (UInt16)0;
                OnPropertyChanged("IsChangedFirstPort");
            }
        }
        /// <summary>
        /// SecondPort
        /// </summary>
        public string SecondPort
        {
            get
            {
                if (ConfigProxy.Configuration.Lancom.PCN2_Port == 0)
                    return string.Empty;
                return ConfigProxy.Configuration.Lancom.PCN2_Port.ToString();
            }

            set
            {
                ConfigProxy.Configuration.Lancom.PCN2_Port = !string.IsNullOrEmpty(value) ? Convert.ToUInt16(value) : (UInt16)0;
                OnPropertyChanged("IsChangedSecondPort");
            }
        }

        /// <summary>
        /// CountSendAttempts
        /// </summary>
        public byte CountSendAttempts
        {
            get { return ConfigProxy.Configuration.Lancom.CountAttempt; }

            set
            {
                ConfigProxy.Configuration.Lancom.CountAttempt = value;
                OnPropertyChanged("IsChangedCountSendAttempts");
            }
        }

        /// <summary>
        /// CountConnectAttempts
        /// </summary>
        public byte CountConnectAttempts
        {
            get { return ConfigProxy.Configuration.Lancom.AttemptConnect; }

            set
            {
                ConfigProxy.Configuration.Lancom.AttemptConnect = value;
                OnPropertyChanged("IsChangedCountConnectAttempts");
            }
        }

        /// <summary>
        /// ConfirmationTimeout
        /// </summary>
        public byte ConfirmationTimeout
        {
            get { return ConfigProxy.Configuration.Lancom.WaitAckAnswer; }

            set
            {
                ConfigProxy.Configuration.Lancom.WaitAckAnswer = value;
                OnPropertyChanged("IsChangedConfirmationTimeout");
            }
        }

        /// <summary>
        /// Соглашение Self IP
        /// </summary>
        public string OriginalSelfIP
        {
            // The Original* getters format the snapshot the same way as the live getters, so the
            // IsChanged* comparisons below compare like with like.
            get { return ConfigProxyOrig.Configuration.Lancom.IPAddres.GetIpStringNew(); }
        }
        /// <summary>
        /// Соглашение Gate Way
        /// </summary>
        public string OriginalGateWay
        {
            get { return ConfigProxyOrig.Configuration.Lancom.GW.GetIpStringNew(); }
        }

        /// <summary>
        /// Соглашение Subnet Mask
        /// </summary>
        public string OriginalSubNetMask
        {
            get { return ConfigProxyOrig.Configuration.Lancom.SubNetMask.GetIpStringNew(); }
        }

        /// <summary>
        /// Соглашение Primary DNS
        /// </summary>
        public string OriginalPrimaryDNS
        {
            get { return ConfigProxyOrig.Configuration.Lancom.PrimDNS.GetIpStringNew(); }
        }

        /// <summary>
        /// Соглашение Secondary DNS
        /// </summary>
        public string OriginalSecondaryDNS
        {
            get { return ConfigProxyOrig.Configuration.Lancom.SecDNS.GetIpStringNew(); }
        }

        /// <summary>
        /// Соглашение ConnectAttempts
        /// </summary>
        public byte OriginalCountConnectAttempts
        {
            get { return ConfigProxyOrig.Configuration.Lancom.AttemptConnect; }
        }

        /// <summary>
        /// Соглашение FirstPort
        /// </summary>
        public string OriginalFirstPort
        {
            get { return ConfigProxyOrig.Configuration.Lancom.PCN1_Port.ToString(); }
        }

        /// <summary>
        /// Соглашение SecondPort
        /// </summary>
        public string OriginalSecondPort
        {
            get { return ConfigProxyOrig.Configuration.Lancom.PCN2_Port.ToString(); }
        }

        /// <summary>
        /// Соглашение CountSendAttempts
        /// </summary>
        public byte OriginalCountSendAttempts
        {
            get { return ConfigProxyOrig.Configuration.Lancom.CountAttempt; }
        }

        /// <summary>
        /// Соглашение ConfirmationTimeout
        /// </summary>
        public byte OriginalConfirmationTimeout
        {
            get { return ConfigProxyOrig.Configuration.Lancom.WaitAckAnswer; }
        }

        #region Проверка соглашений

        /// <summary>
        /// Изменение IP свой
        /// </summary>
        public bool IsChangedSelfIP
        {
            // These IsChanged* flags compare the formatted text, not the raw bytes. Two byte
            // arrays that GetIpStringNew renders the same way count as unchanged.
            get { return !SelfIP.Equals(OriginalSelfIP); }
        }

        /// <summary>
        /// Изменение GateWay
        /// </summary>
        public bool IsChangedGateWay
        {
            get { return !GateWay.Equals(OriginalGateWay); }
        }

        /// <summary>
        /// Проверка соглашений SubNetMask
        /// </summary>
        public bool IsChangedSubNetMask
        {
            get { return !SubNetMask.Equals(OriginalSubNetMask); }
        }

        /// <summary>
        /// Проверка соглашений PrimaryDNS
        /// </summary>
        public bool IsChangedPrimaryDNS
        {
            get { return !PrimaryDNS.Equals(OriginalPrimaryDNS); }
        }
        /// <summary>
        /// Проверка соглашений SecondaryDNS
        /// </summary>
        public bool IsChangedSecondaryDNS
        {
            get { return !SecondaryDNS.Equals(OriginalSecondaryDNS); }
        }

        /// <summary>
        /// Проверка соглашений ConnectAttempts
        /// </summary>
        public bool IsChangedCountConnectAttempts
        {
            get { return !CountConnectAttempts.Equals(OriginalCountConnectAttempts); }
        }

        /// <summary>
        /// Проверка соглашений FirstIP
        /// </summary>
        public bool IsChangedFirstIP
        {
            get { return !FirstIP.Equals(OriginalFirstIP); }
        }

        /// <summary>
        /// Проверка соглашений FirstPort
        /// </summary>
        public bool IsChangedFirstPort
        {
            get { return !FirstPort.Equals(OriginalFirstPort); }
        }


        /// <summary>
        /// Проверка соглашений SecondIP
        /// </summary>
        public bool IsChangedSecondIP
        {
            get { return !SecondIP.Equals(OriginalSecondIP); }
        }

        /// <summary>
        /// Проверка соглашений SecondPort
        /// </summary>
        public bool IsChangedSecondPort
        {
            get { return !SecondPort.Equals(OriginalSecondPort); }
        }

        /// <summary>
        /// Проверка соглашений CountSendAttempts
        /// </summary>
        public bool IsChangedCountSendAttempts
        {
            get { return !CountSendAttempts.Equals(OriginalCountSendAttempts); }
        }

        /// <summary>
        /// Проверка соглашений ConfirmationTimeout
        /// </summary>
        public bool IsChangedConfirmationTimeout
        {
            get { return !ConfirmationTimeout.Equals(OriginalConfirmationTimeout); }
        }


        /// <summary>
        /// Соглашения Enabled
        /// </summary>
        public bool OriginalEnabled
        {
            get
            {
                // Only bit 0 of the snapshot's LAN flag is tested here. The live Enabled getter
                // also counts the Wi-Fi flag.
                return ((ConfigProxyOrig.Configuration.Lancom.Enable & 0x01) == 0x01);
            }
        }

        /// <summary>
        /// Проверка соглашений Enabled
        /// </summary>
        public bool IsChangedEnabled
        {
            get { return !Enabled.Equals(OriginalEnabled); }
        }


        /// <summary>
        /// Соглашение DHCP
        /// </summary>
        public bool OriginalDHCP
        {
            get
            {
                // This uses the same three-field test as the DHCP getter, applied to the snapshot.
                // PrimDNS and SecDNS are not part of the test.
                var res = ConfigProxyOrig.Configuration.Lancom.IPAddres.GetIpStringNew() == string.Empty &&
                          ConfigProxyOrig.Configuration.Lancom.GW.GetIpStringNew() == string.Empty &&
                          ConfigProxyOrig.Configuration.Lancom.SubNetMask.GetIpStringNew() == string.Empty;

                return res;
            }
        }

        /// <summary>
        /// Проверка соглашений DHCP
        /// </summary>
        public bool IsChangedDHCP
        {
            get { return !DHCP.Equals(OriginalDHCP); }
        }

        #endregion

        #endregion

        #region Конструктор

        /// <summary>
        /// This delegates with simNumber 0.
        /// </summary>
        public LanComViewModel(BaseLun11m5ConfigurationProxy model)
            : this(model, 0)
        {

        }
        private bool _switchEye = false;
        public LanComViewModel(BaseLun11m5ConfigurationProxy model, byte simNumber)
            : base(model, simNumber)
        {
            // The image is chosen before the model call and the first Update, so the first binding
            // pass already has a path.
            ChangeImagePath();
            _model.CloneLanCom();

            Update();
        }
        /// <summary>
        /// This chains to the two-argument constructor first, so CloneLanCom and Update run once
        /// there and again below.
        /// </summary>
        public LanComViewModel(BaseLun11m5ConfigurationProxy model, byte simNumber, ObservableCollection<OperatorViewModel> operators)
            : this(model, simNumber)
        {
            m_Operators = operators;
            // The OperatorName getter rebuilds this list from m_Operators on every read, so the
            // value assigned here is only a starting copy.
            OperatorName = new List<string>(m_Operators.Select(n => n.Name));
            // An empty operator collection leaves the selection null, and DoReadOperatorSettings
            // then finds no match and returns.
            SelectedOperatorName = OperatorName.FirstOrDefault();
            _model.CloneLanCom();
            // Both lists are assigned before the closing Update, so the binding refresh sees them
            // non-null. That also enables the filtering branch in WifiConnectionList.
            WorkModeList = new List<string>(WorkModeDictionary.Values);
            WifiConnectionList = new List<string>(WifiConnectionOutDictionary.Values);
            Update();

        }
        #endregion

        #region Режим работы
        /// <summary>
        /// Из-за режима переключения каналов остались сообщения  - только LanCom - доступны на узнающей
        /// </summary>
        public bool OnlyLanCom
        {
            get
            {
                // This is true only for a one-entry list holding "LanCom" while a priority slot
                // holds 0x02. The restricted list from the WorkModeList getter below is one way to
                // get exactly that single entry.
                var string_value = WorkModeList;
                if (string_value != null && (string_value.Count == 1 && string_value[0] == "LanCom" && IsSetLanWifiInChannelPriority))
                    return true;
                else return false;
            }
        }
        public List<string> WorkModeList
        {

            get
            {
                // When both conditions hold, a fresh list without "WiFi" is returned and the
                // stored list is ignored. With the current dictionary that leaves just "LanCom".
                // Otherwise the stored list is returned, which may be null.
                if (ConfigProxy.Configuration.WirelessZonesRecieverType != 0 && ConfigProxy.Configuration.DozorEnable == 0x01)
                {
                    var list = new List<string>(WorkModeDictionary.Where(x => x.Value != "WiFi").Select(x => x.Value));
                    return list;
                }
                else
                return _workModeList;
            }
            set { _workModeList = value; }
        }
        #endregion

        #region Result

        public List<string> OperatorName
        {
            get
            {
                // The backing field is replaced on each read, so a value given to the setter does
                // not survive the next read.
                if (m_Operators != null)
                    return _operatorName = new List<string>(m_Operators.Select(n => n.Name));
                else return null;
            }
            set
            {
                _operatorName = value;
            }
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
        public CommandViewModel ReadOperatorSettings
        {
            get
            {
                // The command is created lazily on first access and then reused. It is captioned
                // with Language.Use and runs DoReadOperatorSettings.
                return _mReadOperatorSettings ??
                       (_mReadOperatorSettings = new CommandViewModel(Language.Use,
                                         new RelayCommand(param => DoReadOperatorSettings())));
            }
        }
        protected void DoReadOperatorSettings()
        {
            // The first operator whose name equals the selection wins, so with duplicate names the
            // later entries are never used.
            var selectedOperator =
                    m_Operators.FirstOrDefault(n => n.Name.Equals(SelectedOperatorName));

            if (selectedOperator == null)
                return;
            // Assignments made before an exception stay in the model. For example, a non-numeric
            // LanComFirstPort throws in the FirstPort setter after both IPs have already been
            // written.
            try
            {
                FirstIP = selectedOperator.LanComFirstIP;
                SecondIP = selectedOperator.LanComSecondIP;
                FirstPort = selectedOperator.LanComFirstPort;
                SecondPort = selectedOperator.LanComSecondPort;
                // DHCP must be set before the static addresses. Its setter refills all five
                // address arrays, so setting it afterwards would overwrite the preset addresses
                // with 0xFF or loopback bytes.
                DHCP = selectedOperator.DHCP;
                if (!DHCP)
                {
                    SelfIP = selectedOperator.LanComIP;
                    GateWay = selectedOperator.LanComGateWay;
                    SubNetMask = selectedOperator.LanComSubNetMask;
                    PrimaryDNS = selectedOperator.PrimaryDNS;
                    SecondaryDNS = selectedOperator.SecondaryDNS;
                    // The value setters raise only their IsChanged* names, so the value names are
                    // raised here to refresh the bound fields.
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
                // Failures are only written to debug output, and the user gets no message.
                Debug.Print("???????????????" + Language.OperatorSettingsError);
            }
        }
        #endregion

        protected override void ChangeImagePath()
        {
            // Enabled is true when either LAN or Wi-Fi is on, so the green image covers both
            // modes.
            ImagePath = Enabled ? "ok-green.png" : "ko-red.png";
        }



        public void FlushByteArray(out byte[] input)
        {
            // The out parameter gets a new four-byte array with every byte set to 0xFF. When a
            // model field is passed in, that field is replaced, not changed in place.
            input = new byte[] { 0, 0, 0, 0 };
            for (int indB = 0; indB < input.Length; indB++)
            {
                input[indB] = 0xFF;
            }
        }
        public void FillIPByDefault(out byte[] IP)
        {
            IPAddress address;
            IPAddress.TryParse("127.0.0.1", out address);
            IP = address.GetAddressBytes();//извлекает представление IP адреса в виде массива байтов
        }
        public byte[] GetIPByteArray(string ip)
        {
            IPAddress address;

            byte[] _array = new byte[] { 0, 0, 0, 0 };
            IPAddress.TryParse(ip, out address);
            if (address != null || ip == "0.0.0.0")
                _array = address.GetAddressBytes();
            else
            {
                FlushByteArray(out _array);
            }
            return _array;
        }

        public bool DHCP
        {
            get
            {
                // DHCP has no field of its own. It counts as on when IP, gateway and mask all
                // render as empty strings, and the DNS fields are not tested.
                var res = ConfigProxy.Configuration.Lancom.IPAddres.GetIpStringNew() == "" &&
                          ConfigProxy.Configuration.Lancom.GW.GetIpStringNew() == "" &&
                          ConfigProxy.Configuration.Lancom.SubNetMask.GetIpStringNew() == "";

                return res;
            }

            set
            {
                // Turning DHCP on fills all five arrays with 0xFF. Turning it off puts loopback
                // bytes in all five, so a caller that wants real static values must assign them
                // afterwards, as DoReadOperatorSettings does.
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
                // Only RaiseUpdated is called here, and no IsChanged* name is raised.
                RaiseUpdated();
            }
        }

        public override void Update()
        {
            // The bindings are refreshed before the base update runs.
            UpdateBinding(this);
            base.Update();
        }

        #region Properties

        public bool Enabled
        {
            get
            {
                // This is true if either the LAN flag or the Wi-Fi flag equals 1. The setter
                // below, however, writes only the LAN flag.
                return (ConfigProxy.Configuration.Lancom.Enable == 0x01) || (ConfigProxy.Configuration.WifiConfig.Enable == 0x01);
            }

            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.Lancom.Enable = 0x01;
                    // Enabling sets bit 15 (0x8000) of EnableMON and keeps its other bits. For
                    // example, 0x0001 becomes 0x8001.
                    ConfigProxy.Configuration.EnableMON = ConfigProxy.Configuration.EnableMON |= 0x8000;//32768
                }
                else
                {

                    ConfigProxy.Configuration.Lancom.Enable = 0x00;
                    // The mask clears only bit 15, so 0x8001 becomes 0x0001 again.
                    ConfigProxy.Configuration.EnableMON = ConfigProxy.Configuration.EnableMON &= 0xFFFF7FFF;//4294934527

                    // Only the first of the four priority slots holding 0x02 is rewritten to 0x04,
                    // and the break stops at that one. For example, {0x01, 0x02, 0x02, 0x03}
                    // becomes {0x01, 0x04, 0x02, 0x03}. This is the same 0x02 value that
                    // IsSetLanWifiInChannelPriority tests for.
                    for (int i = 0; i < 4; i++)
                    {
                        if (ConfigProxy.Configuration.ChannelPrior[i] != 0x02) continue;
                        ConfigProxy.Configuration.ChannelPrior[i] = 0x04;
                        break;
                    }
                }
                ChangeImagePath();
                RaiseUpdated();
                OnPropertyChanged("IsChangedEnabled");
            }
        }
        /// <summary>
        /// Задан ли Lan/Wi-Fi в приоритете каналов.
        /// </summary>
        public bool IsSetLanWifiInChannelPriority
        {
            get
            {

                // Exactly slots 0 to 3 are checked, the same range that the Enabled setter scans.
                if (ConfigProxy.Configuration.ChannelPrior[0] == 0x02 || ConfigProxy.Configuration.ChannelPrior[1] == 0x02
                    || ConfigProxy.Configuration.ChannelPrior[2] == 0x02 || ConfigProxy.Configuration.ChannelPrior[3] == 0x02)
                    return true;
                

                return false;
            }

        }



        public string FirstIP
        {
            get
            {

                // When the 32-character name array exists it wins, with null terminators removed.
                // The byte form in PCN1_IP is formatted only when the array is null.
                var charsTemp = ConfigProxy.Configuration.LanSockets.PcnDomainName[0].IP;
                if (charsTemp != null)
                    return new string(charsTemp).RemoveNullTeminateCharacters();
                return ConfigProxy.Configuration.Lancom.PCN1_IP.GetIpStringNew();
            }
            set
            {
                // Both stores are written. Text that is not an IP literal, such as a host name,
                // keeps its text in the name array while PCN1_IP gets four 0xFF bytes from
                // GetIPByteArray.
                ConfigProxy.Configuration.LanSockets.PcnDomainName[0].IP = value.ConvertStringToCharArray(32);
                ConfigProxy.Configuration.Lancom.PCN1_IP = GetIPByteArray(value);
                OnPropertyChanged("IsChangedFirstIP");
            }

        }


        public string SecondIP
        {
            get
            {
                var charsTemp = ConfigProxy.Configuration.LanSockets.PcnDomainName[1].IP;
                if (charsTemp != null)
                    return new string(charsTemp).RemoveNullTeminateCharacters();
                return ConfigProxy.Configuration.Lancom.PCN2_IP.GetIpStringNew();
            }
            set
            {
                ConfigProxy.Configuration.LanSockets.PcnDomainName[1].IP = value.ConvertStringToCharArray(32);
                ConfigProxy.Configuration.Lancom.PCN2_IP = GetIPByteArray(value);
                OnPropertyChanged("IsChangedSecondIP");
            }
        }

        /// <summary>
        /// Соглашение First IP
        /// </summary>
        public string OriginalFirstIP
        {
            get
            {
                // This uses the same precedence as FirstIP, with the name array first and the
                // bytes second, read from the snapshot.
                var charsTemp = ConfigProxyOrig.Configuration.LanSockets.PcnDomainName[0].IP;
                if (charsTemp != null)
                    return new string(charsTemp).RemoveNullTeminateCharacters();
                return ConfigProxyOrig.Configuration.Lancom.PCN1_IP.GetIpStringNew();
            }
        }
        /// <summary>
        /// Соглашение Second IP
        /// </summary>
        public string OriginalSecondIP
        {
            get
            {
                var charsTemp = ConfigProxyOrig.Configuration.LanSockets.PcnDomainName[1].IP;
                if (charsTemp != null)
                    return new string(charsTemp).RemoveNullTeminateCharacters();
                return ConfigProxyOrig.Configuration.Lancom.PCN2_IP.GetIpStringNew();
            }
        }

        #endregion

        #region WorkMode

        private string GetWorkMode()
        {
            // The LAN flag is tested first, so it wins when both flags are 1. If neither is 1, the
            // localized "unused" text is returned, which is not a key in WorkModeDictionary.
            if (ConfigProxy.Configuration.Lancom.Enable == 1)
                return "LanCom";
            else
                return (ConfigProxy.Configuration.WifiConfig.Enable == 1) ? "WiFi" : Language.WirelesZones_Unused;
        }

        public string WorkMode
        {
            get
            {
                return GetWorkMode();
            }
            set
            {
                // Reselecting the current mode returns early, so no flags, priority slots or
                // notifications change.
                if (value == GetWorkMode()) return;//Не перезаписываем если значения совпали
                // The display string is turned back into an enum value with KeyByValue, and the
                // switch below acts on that value.
                var val = WorkModeDictionary.KeyByValue(value);
                switch (val)
                {
                    // This goes through the Enabled setter, so bit 15 of EnableMON is cleared and
                    // the first 0x02 priority slot is rewritten. After that, Wi-Fi and video are
                    // switched off.
                    case LanWIFIWorkMode.WorkModeOff:
                        Enabled = false;
                        ConfigProxy.Configuration.WifiConfig.Enable = 0;
                        EnabledVideo = false;
                        break;
                    case LanWIFIWorkMode.WorkModeLan:
                        // The Wi-Fi flag is cleared before Enabled is set, so only the LAN flag
                        // remains at 1 and GetWorkMode then reports "LanCom".
                        ConfigProxy.Configuration.WifiConfig.Enable = 0;
                        Enabled = true;
                        EnabledVideo = false;
                        break;
                    case LanWIFIWorkMode.WorkModeWIFI:

                        // Unlike the Off case, this writes the fields directly. So it clears bit
                        // 15 the same way but leaves ChannelPrior and EnabledVideo as they are.
                        ConfigProxy.Configuration.Lancom.Enable = 0;
                        ConfigProxy.Configuration.EnableMON = ConfigProxy.Configuration.EnableMON &= 0xFFFF7FFF;
                        ConfigProxy.Configuration.WifiConfig.Enable = 1;
                        break;
                    default:
                        // Any enum value not listed above throws here, before any notification is
                        // raised.
                        throw new ArgumentOutOfRangeException();
                }
                ChangeImagePath();
                RaiseUpdated();
                OnPropertyChanged("IsChangedWorkMode");
            }
        }

        public string OriginWorkMode
        {
            get
            {
                // The snapshot test looks only at bit 0 of each flag and checks LAN before Wi-Fi.
                if ((ConfigProxyOrig.Configuration.Lancom.Enable & 0x01) == 0x01)
                    return "LanCom";
                return ((ConfigProxyOrig.Configuration.WifiConfig.Enable & 0x01) == 0x01) ? "WiFi" : Language.WirelesZones_Unused;
            }
        }

        public bool IsChangedWorkMode
        {
            get { return !WorkMode.Equals(OriginWorkMode); }
        }

        #endregion

        #region Wifi prop

        public List<string> WifiConnectionList
        {

            get
            {
                // A null backing list stays null. Otherwise both outputs are listed again, and X3
                // is removed for a nonzero receiver type while X6 is removed when DozorEnable is
                // 1. When both conditions hold, the list is empty.
                if (_wifiConnectionList != null)
                {
                    var list = new List<string>(WifiConnectionOutDictionary.Values);
                    if (ConfigProxy.Configuration.WirelessZonesRecieverType != 0)
                        list.Remove(Language.X3_Out);
                    if (ConfigProxy.Configuration.DozorEnable == 0x01)
                        list.Remove(Language.X6_Out);

                    // The filtered list is stored back, and WifiOutConnection and WiFiON read that
                    // stored copy.
                    _wifiConnectionList = list;
                    return list;
                }
                else
                    return null;
            }
            set { _wifiConnectionList = value; }
        }

        public string WifiOutConnection
        {
            get
            {
                string str = string.Empty;
                var proxy = ConfigProxy.Configuration;
                WifiConnectionOut result;
                // With exactly one allowed output, the getter forces WifiConfig.Uart to that
                // output's enum value cast to a byte, so reading this property can change the
                // model. Otherwise a Uart of 0x00 reads as X3 and any other value reads as X6.
                if (_wifiConnectionList != null && _wifiConnectionList.Count == 1)
                {
                    var _result = WifiConnectionOutDictionary.KeyByValue(_wifiConnectionList[0]);
                    proxy.WifiConfig.Uart = (byte)_result;
                    result = _result;
                }
                else
                    result = proxy.WifiConfig.Uart == 0x00 ? WifiConnectionOut.X3 : WifiConnectionOut.X6;

                // If the enum value has no label, str is set to null and null is returned.
                WifiConnectionOutDictionary.TryGetValue(result, out str);
                return str;
            }
            set
            {
                // The current value is read first, which may itself rewrite Uart as described in
                // the getter. Only then is the new value compared, and an equal value returns
                // without raising anything.
                var temp = WifiOutConnection;
                var _val = WifiConnectionOutDictionary.KeyByValue(value);
                if (temp == value) return;
                switch (_val)
                {
                    case WifiConnectionOut.X3:
                        ConfigProxy.Configuration.WifiConfig.Uart = 0x00;
                        break;
                    case WifiConnectionOut.X6:
                        ConfigProxy.Configuration.WifiConfig.Uart = 0x01;
                        break;
                    // The written codes are X3 = 0x00, X6 = 0x01 and Unknown = 0xFF. An enum value
                    // not listed here leaves Uart as it is but still raises the notifications.
                    case WifiConnectionOut.Unknown:
                        ConfigProxy.Configuration.WifiConfig.Uart = 0xFF;
                        break;
                }
                RaiseUpdated();
                OnPropertyChanged("IsChangedWifiOutConnection");
            }
        }

        public string OriginWifiOutConnection
        {
            // Any Uart other than 0x00 shows as X6, matching the getter's fallback branch.
            get { return ConfigProxyOrig.Configuration.WifiConfig.Uart == 0x00 ? Language.X3_Out : Language.X6_Out; }
        }

        public bool IsChangedWifiOutConnection
        {
            get { return !WifiOutConnection.Equals(OriginWifiOutConnection); }
        }

        public bool SwitchEye
        {
            get { return _switchEye; }
            set
            {
                // This flag is not stored in the model. UpdateBinding refreshes the bindings after
                // every change.
                _switchEye = value;
                UpdateBinding(this);
            }
        }

        public string WifiPassword
        {
            // A null password reads as empty text, so Length and Equals in the indexer and
            // IsChangedWifiPassword do not see null.
            get { return ConfigProxy.Configuration.WifiConfig.Password ?? string.Empty; }
            set
            {
                ConfigProxy.Configuration.WifiConfig.Password = value;
                // Here UpdateBinding is used instead of raising IsChangedWifiPassword, and it also
                // triggers the indexer check below.
                UpdateBinding(this);
            }
        }

        public bool IsChangedWifiPassword
        {
            get { return !WifiPassword.Equals(OriginWifiPassword); }
        }

        public string OriginWifiPassword
        {
            get
            {
                var res = ConfigProxyOrig.Configuration.WifiConfig.Password;
                return res ?? string.Empty;
            }
        }

        public string WifiAPN
        {
            get { return ConfigProxy.Configuration.WifiConfig.APN ?? string.Empty; }
            set
            {
                ConfigProxy.Configuration.WifiConfig.APN = value;
                OnPropertyChanged("IsChangedWifiAPN");
            }
        }

        public string OriginWifiAPN
        {
            get
            {
                var res = ConfigProxyOrig.Configuration.WifiConfig.APN;
                return res ?? string.Empty;
            }
        }

        public bool IsChangedWifiAPN
        {
            get { return !WifiAPN.Equals(OriginWifiAPN); }
        }

        /// <summary>
        /// Чтобы не отображать на Sim_2, Sim_3 Wi-Fi видеопоток
        /// </summary>
        public bool WiFiON
        {
            get
            {
                // This is true when the filtered output list is empty, so neither X3 nor X6 is
                // allowed, or when the Wi-Fi flag is not 1.
                if (_wifiConnectionList != null && _wifiConnectionList.Count == 0)
                    return true;
                return !(ConfigProxy.Configuration.WifiConfig.Enable == 1);
            }
        }

        public bool IsNotAlternativeTesting
        {
            // This is false when the configuration cannot be cast, or when alternative testing is
            // switched on (value 0x01).
            get { return ConfigProxy != null && ConfigProxy.Configuration.AltTestingModeEnable != 0x01; }
        }

        public bool EnabledVideo//m5
        {
            // Only 0x01 reads as true, and any other stored value reads as false.
            get { return ConfigProxy.Configuration.WiFiVideoSocket.Enable == 0x01; }
            set
            {
                ConfigProxy.Configuration.WiFiVideoSocket.Enable = (byte)(value ? 0x01 : 0x00);
                OnPropertyChanged("IsChangedEnabledVideo");
            }
        }

        public string VideoIP
        {
            get
            {
                // The domain-name array takes precedence over the plain string, the same pattern
                // as FirstIP. If the array is null and the string is null too, the result is null,
                // which IsChangedVideoIP handles.
                var charsTemp = ConfigProxy.Configuration.LanSockets.VideoDomainName.IP;
                if (charsTemp != null)
                    return new string(charsTemp).RemoveNullTeminateCharacters();
                return ConfigProxy.Configuration.WiFiVideoSocket.IP;
            }
            set
            {
                // Both stores get the same text. The name array is built with a length of 32, and
                // the string field is assigned the value unchanged.
                ConfigProxy.Configuration.LanSockets.VideoDomainName.IP = value.ConvertStringToCharArray(32);
                ConfigProxy.Configuration.WiFiVideoSocket.IP = (value);
                OnPropertyChanged("IsChangedVideoIP");
            }
        }

        public string VideoPort
        {
            get { return ConfigProxy.Configuration.WiFiVideoSocket.Port.ToString(); }
            set
            {
                // Null converts to 0, but empty or non-numeric text throws FormatException and a
                // value above 65535 throws OverflowException. In all of these cases nothing is
                // written and no notification is raised.
                ConfigProxy.Configuration.WiFiVideoSocket.Port = Convert.ToUInt16(value);
                OnPropertyChanged("IsChangedVideoPort");
            }
        }

        public bool IsChangedVideoPort
        {
            get { return !VideoPort.Equals(OriginalVideoPort); }
        }

        public string OriginalVideoPort
        {
            get { return ConfigProxyOrig.Configuration.WiFiVideoSocket.Port.ToString(); }
        }

        public bool IsChangedVideoIP
        {
            get
            {
                // A missing video address is reported as unchanged instead of throwing on Equals.
                if (VideoIP == null) return false;
                return !VideoIP.Equals(OriginalVideoIP);
            }
        }

        public string OriginalVideoIP
        {
            get
            {
                var charsTemp = ConfigProxyOrig.Configuration.LanSockets.VideoDomainName.IP;
                if (charsTemp != null)
                    return new string(charsTemp).RemoveNullTeminateCharacters();
                return ConfigProxyOrig.Configuration.WiFiVideoSocket.IP;
            }
        }

        public bool IsChangedEnabledVideo
        {
            get { return !EnabledVideo.Equals(OriginalEnabledVideo); }
        }

        public bool OriginalEnabledVideo
        {
            get { return ConfigProxyOrig.Configuration.WiFiVideoSocket.Enable == 0x01; }
        }
        #endregion


        public string this[string columnName]
        {
            get
            {

                string result = null;

                // A password of 1 to 5 characters gives the range message formatted with 6 and 32.
                // An empty password and any password of 6 or more characters give null. For
                // example, length 3 gives the message and length 0 gives null.
                if (columnName == "WifiPassword")
                {
                    if ((WifiPassword.Length < 6) && (WifiPassword.Length != 0))
                    {
                        result = String.Format(Language.MaximumNumberCharactersRange, 6, 32);
                    }
                }

                return result;
            }
        }

        public string Error
        {
            // An empty column name matches no check in the indexer, so this returns null.
            get { return this[""]; }
        }
    }
}
