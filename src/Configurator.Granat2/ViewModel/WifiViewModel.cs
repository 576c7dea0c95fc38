/*
 * Binds the Wi-Fi section of the device configuration: enable flag, password, access point name,
 * static IPv4 settings, DHCP mode and connect attempt count. Each editable value reads and writes
 * the working proxy's Wifi block and has an Original and IsChanged pair read from the original
 * proxy. DHCP is derived from whether the address, gateway and mask render empty, and switching it
 * rewrites all five address arrays. Password length is validated through IDataErrorInfo, and the
 * status image follows the enable flag.
 */
namespace NorbeRex.Granat2.ViewModel {
    #region #using Directives

    using System;
    using System.ComponentModel;
    using System.Net;
    using NorbeRex.Granat2.Model;
    using Languages;
    using SharedResources.Extensions;

    #endregion //using Directives

    public class WifiViewModel : SimBaseViewModel, IDataErrorInfo {
        #region Properties
        private Granat2ConfigurationProxy ConfigProxy {
            get { return _model as Granat2ConfigurationProxy; }
        }

        private Granat2ConfigurationProxy ConfigProxyOrig {
            get { return _model.GetOriginalLunConfigurationProxy() as Granat2ConfigurationProxy; }
        }
        #endregion //Properties
        #region Ctor

        /// <summary>
        /// Defaults the SIM number passed to the base to 0.
        /// </summary>
        public WifiViewModel(BaseGranat2ConfigurationProxy model)
            : this(model, 000) {
        }

        private bool _visibilePassword = false;
        private bool _switchEye = false;

        public WifiViewModel(BaseGranat2ConfigurationProxy model, byte simNumber) : base(model, simNumber) {
            ChangeImagePath();
            _model.CloneWifi();
            Update();
        }
        #endregion //Ctor
        #region Public Properties
        public bool VisibilePassword {
            get { return _visibilePassword; }
            set {
                _visibilePassword = value;
                // Raises a change for WifiPassword only; the stored password is untouched.
                OnPropertyChanged("WifiPassword");
            }
        }

        public Boolean Enabled {
            get { return ConfigProxy.Configuration.Wifi.lan_wifi_mode > 0; }
            set {
                // Any non-zero lan_wifi_mode reads as enabled, but enabling always writes 1.
                if (value) {
                    ConfigProxy.Configuration.Wifi.lan_wifi_mode = 1;
                }
                else {
                    ConfigProxy.Configuration.Wifi.lan_wifi_mode = 0;
                    // Disabling also forces DHCP on, which overwrites all five address arrays with
                    // 255 bytes, so static settings are lost and re-enabling does not restore
                    // them.
                    DHCP = true;
                }
                OnPropertyChanged("IsChangedEnabled");
                ChangeImagePath();
                RaiseUpdated();
            }
        }

        /// <summary>
        /// Like Enabled, any non-zero mode counts as enabled, so a stored 1 against an original 2
        /// does not register as a change.
        /// </summary>
        public Boolean OriginalEnabled {
            get { return ConfigProxyOrig.Configuration.Wifi.lan_wifi_mode > 0; }
        }
        public Boolean IsChangedEnabled {
            get {
                return !Enabled.Equals(OriginalEnabled);
            }
        }

        public bool SwitchEye {
            get { return _switchEye; }
            set {
                _switchEye = value;
                // Stores the flag and refreshes the bindings of this view model; nothing in the
                // configuration changes.
                UpdateBinding(this);
            }
        }

        public string WifiPassword {
            // A null stored password reads as empty, so the length check and the comparisons never
            // see null.
            get { return ConfigProxy.Configuration.Wifi.Password ?? (string.Empty); }
            set {
                ConfigProxy.Configuration.Wifi.Password = value;
                UpdateBinding(this);
            }
        }
        public string OriginWifiPassword {
            get {
                var x = ConfigProxyOrig.Configuration.Wifi.Password;
                return x ?? (string.Empty);
            }
        }

        public Boolean IsChangedWifiPassword {
            get {
                // Both sides are null-coalesced to empty, so a null and an empty password compare
                // equal.
                return !WifiPassword.Equals(OriginWifiPassword);
            }
        }

        public string WifiAPN {
            get { return ConfigProxy.Configuration.Wifi.APN ?? (string.Empty); }
            set {
                ConfigProxy.Configuration.Wifi.APN = value;
                OnPropertyChanged("IsChangedWifiAPN");
            }
        }

        public string OriginWifiAPN {
            get {
                var x = ConfigProxyOrig.Configuration.Wifi.APN;
                return x ?? (string.Empty);
            }
        }

        public Boolean IsChangedWifiAPN {
            get {
                return !WifiAPN.Equals(OriginWifiAPN);
            }
        }

        public bool DHCP {
            get {
                // DHCP counts as on only when IP, gateway and subnet mask all render as empty
                // strings through GetIpStringNew; the DNS entries are not part of the test.
                var dhcp =
                                    ConfigProxy.Configuration.Wifi.IPAddres.GetIpStringNew() == string.Empty &&
                                    ConfigProxy.Configuration.Wifi.GW.GetIpStringNew() == string.Empty &&
                                    ConfigProxy.Configuration.Wifi.SubNetMask.GetIpStringNew() == string.Empty;
                // Reading the property also writes dhcpEnabled as 1 or 0, so the stored flag is
                // brought in line with the addresses each time a binding reads it; OriginalDHCP
                // does no such write.
                ConfigProxy.Configuration.Wifi.dhcpEnabled = (byte)(dhcp ? 1 : 0);
                return dhcp;
            }
            set {
                if (value == true) {
                    // Turning DHCP on sets the IP, gateway, mask and both DNS entries to four 255
                    // bytes each.
                    FlushByteArray(out ConfigProxy.Configuration.Wifi.IPAddres);
                    FlushByteArray(out ConfigProxy.Configuration.Wifi.GW);
                    FlushByteArray(out ConfigProxy.Configuration.Wifi.SubNetMask);
                    FlushByteArray(out ConfigProxy.Configuration.Wifi.PrimDns);
                    FlushByteArray(out ConfigProxy.Configuration.Wifi.SecDns);
                }
                else {
                    FillIPByDefault(out ConfigProxy.Configuration.Wifi.IPAddres);
                    FillIPByDefault(out ConfigProxy.Configuration.Wifi.GW);
                    FillIPByDefault(out ConfigProxy.Configuration.Wifi.SubNetMask);
                    FillIPByDefault(out ConfigProxy.Configuration.Wifi.PrimDns);
                    FillIPByDefault(out ConfigProxy.Configuration.Wifi.SecDns);
                }
                RaiseUpdated();
            }
        }

        public bool OriginalDHCP {
            get {
                var dhcp =
                                    ConfigProxyOrig.Configuration.Wifi.IPAddres.GetIpStringNew() == string.Empty &&
                                    ConfigProxyOrig.Configuration.Wifi.GW.GetIpStringNew() == string.Empty &&
                                    ConfigProxyOrig.Configuration.Wifi.SubNetMask.GetIpStringNew() == string.Empty;
                return dhcp;
            }
        }
        public Boolean IsChangedDHCP {
            get {
                // Because DHCP is read here, evaluating this flag also rewrites dhcpEnabled in the
                // working configuration.
                return !DHCP.Equals(OriginalDHCP);
            }
        }

        public string SelfIP {
            get { return ConfigProxy.Configuration.Wifi.IPAddres.GetIpStringNew(); }
            set {
                // The text is converted by GetIPByteArray, so an unparsable entry is stored as
                // four 255 bytes rather than rejected.
                ConfigProxy.Configuration.Wifi.IPAddres = GetIPByteArray(value);
                OnPropertyChanged("IsChangedSelfIP");
            }
        }
        public string OriginalSelfIP {
            get {

                return ConfigProxyOrig.Configuration.Wifi.IPAddres.GetIpStringNew();
            }
        }

        public Boolean IsChangedSelfIP {
            get {
                return !SelfIP.Equals(OriginalSelfIP);
            }
        }

        public string GateWay {
            get { return ConfigProxy.Configuration.Wifi.GW.GetIpStringNew(); }
            set {
                ConfigProxy.Configuration.Wifi.GW = GetIPByteArray(value);
                OnPropertyChanged("IsChangedGateWay");
            }
        }

        public string OriginalGateWay {
            get {

                return ConfigProxyOrig.Configuration.Wifi.GW.GetIpStringNew();
            }
        }

        public Boolean IsChangedGateWay {
            get {
                return !GateWay.Equals(OriginalGateWay);
            }
        }
        public string SubNetMask {
            get { return ConfigProxy.Configuration.Wifi.SubNetMask.GetIpStringNew(); }
            set {
                ConfigProxy.Configuration.Wifi.SubNetMask = GetIPByteArray(value);
                OnPropertyChanged("IsChangedSubNetMask");
            }
        }

        public string OriginalSubNetMask {
            get {
                return ConfigProxyOrig.Configuration.Wifi.SubNetMask.GetIpStringNew();
            }
        }

        public Boolean IsChangedSubNetMask {
            get {
                return !SubNetMask.Equals(OriginalSubNetMask);
            }
        }

        public string PrimaryDns {
            get { return ConfigProxy.Configuration.Wifi.PrimDns.GetIpStringNew(); }
            set {
                ConfigProxy.Configuration.Wifi.PrimDns = GetIPByteArray(value);
                OnPropertyChanged("IsChangedPrimaryDns");
            }
        }
        public string OriginalPrimaryDns {
            get {

                return ConfigProxyOrig.Configuration.Wifi.PrimDns.GetIpStringNew();
            }
        }

        public Boolean IsChangedPrimaryDns {
            get {
                return !PrimaryDns.Equals(OriginalPrimaryDns);
            }
        }
        public string SecondaryDns {
            get { return ConfigProxy.Configuration.Wifi.SecDns.GetIpStringNew(); }
            set {
                ConfigProxy.Configuration.Wifi.SecDns = GetIPByteArray(value);
                OnPropertyChanged("IsChangedSecondaryDns");
            }
        }
        public string OriginalSecondaryDns {
            get {
                return ConfigProxyOrig.Configuration.Wifi.SecDns.GetIpStringNew();
            }
        }

        public Boolean IsChangedSecondaryDns {
            get {
                return !SecondaryDns.Equals(OriginalSecondaryDns);
            }
        }

        public byte CountConnectAttempts {
            get { return ConfigProxy.Configuration.Wifi.AttemptConnect; }
            set {
                ConfigProxy.Configuration.Wifi.AttemptConnect = value;
                OnPropertyChanged("IsChangedCountConnectAttempts");
            }
        }

        public byte OriginalCountConnectAttempts {
            get {
                return ConfigProxyOrig.Configuration.Wifi.AttemptConnect;
            }
        }

        public Boolean IsChangedCountConnectAttempts {
            get {
                return !CountConnectAttempts.Equals(OriginalCountConnectAttempts);
            }
        }
        public bool WiFiON {
            // True for every mode value other than 1, so for modes 0 and 1 it is the inverse of
            // Enabled.
            get { return ConfigProxy.Configuration.Wifi.lan_wifi_mode != 1; }
        }

        #endregion //Public Properties
        #region Methods

        protected sealed override void ChangeImagePath() {
            // Green image when Enabled, red otherwise; called from the constructor and after each
            // change of Enabled.
            ImagePath = (Enabled ? "ok-green.png" : "ko-red.png");
        }

        /// <summary>
        /// Replaces the caller's array with a new four-byte array of 255 values; the out parameter
        /// lets the Wifi fields be reassigned in place.
        /// </summary>
        public void FlushByteArray(out byte[] input) {
            input = new byte[4];
            for (int i = 0; i < input.Length; i++) {
                input[i] = 255;
            }
        }

        public void FillIPByDefault(out byte[] ip) {
            IPAddress ipAddress;
            IPAddress.TryParse("127.0.0.1", out ipAddress);
            // GetAddressBytes of the parsed loopback address gives {127, 0, 0, 1}.
            ip = ipAddress.GetAddressBytes();
        }

        public byte[] GetIPByteArray(string ip) {
            IPAddress ipAddress;
            byte[] result = new byte[4];
            IPAddress.TryParse(ip, out ipAddress);
            if (ipAddress != null || ip == "0.0.0.0") {
                result = ipAddress.GetAddressBytes();
            }
            else {
                FlushByteArray(out result);
            }
            return result;
        }

        public override void Update() {
            UpdateBinding(this);
            base.Update();
        }

        public string this[string columnName] {
            get {
                String error = null;
                switch (columnName) {
                    case "WifiPassword":
                        // An empty password passes; one to five characters fail with the range
                        // message formatted with 6 and 32; other property names give null.
                        if (WifiPassword.Length < 6 && WifiPassword.Length != 0)
                            error = string.Format(Language.MaximumNumberCharactersRange, 6, 32);
                        break;
                }
                return error;
            }
        }

        public string Error {
            // Passes an empty name, which matches no case, so the object-level error is always
            // null.
            get { return this[""]; }
        }
        #endregion //Methods
    }


}
