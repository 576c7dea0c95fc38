namespace Languages {
    using System;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Language {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Language() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Languages.Language", typeof(Language).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string About {
            get {
                return ResourceManager.GetString("About", resourceCulture);
            }
        }
        
        public static string AcceleratedBatteryCharging {
            get {
                return ResourceManager.GetString("AcceleratedBatteryCharging", resourceCulture);
            }
        }
        
        public static string Accelerometer {
            get {
                return ResourceManager.GetString("Accelerometer", resourceCulture);
            }
        }
        
        public static string AccessDenied {
            get {
                return ResourceManager.GetString("AccessDenied", resourceCulture);
            }
        }
        
        public static string AccessPoint {
            get {
                return ResourceManager.GetString("AccessPoint", resourceCulture);
            }
        }
        
        public static string AccessPointName {
            get {
                return ResourceManager.GetString("AccessPointName", resourceCulture);
            }
        }
        
        public static string Action {
            get {
                return ResourceManager.GetString("Action", resourceCulture);
            }
        }
        
        public static string Activate {
            get {
                return ResourceManager.GetString("Activate", resourceCulture);
            }
        }
        
        public static string ActiveMode {
            get {
                return ResourceManager.GetString("ActiveMode", resourceCulture);
            }
        }
        
        public static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }
        
        public static string Additional {
            get {
                return ResourceManager.GetString("Additional", resourceCulture);
            }
        }
        
        public static string Additionally {
            get {
                return ResourceManager.GetString("Additionally", resourceCulture);
            }
        }
        
        public static string AdditionalZone {
            get {
                return ResourceManager.GetString("AdditionalZone", resourceCulture);
            }
        }
        
        public static string AddRadioDevice_2 {
            get {
                return ResourceManager.GetString("AddRadioDevice_2", resourceCulture);
            }
        }
        
        public static string AddresSensorDescription {
            get {
                return ResourceManager.GetString("AddresSensorDescription", resourceCulture);
            }
        }
        
        public static string AddressModule {
            get {
                return ResourceManager.GetString("AddressModule", resourceCulture);
            }
        }
        
        public static string AddressNotAllowed {
            get {
                return ResourceManager.GetString("AddressNotAllowed", resourceCulture);
            }
        }
        
        public static string AddressOrlanVideo {
            get {
                return ResourceManager.GetString("AddressOrlanVideo", resourceCulture);
            }
        }
        
        public static string AddTimeSynchr {
            get {
                return ResourceManager.GetString("AddTimeSynchr", resourceCulture);
            }
        }
        
        public static string AdministratorPassword {
            get {
                return ResourceManager.GetString("AdministratorPassword", resourceCulture);
            }
        }
        
        public static string AdmPassword {
            get {
                return ResourceManager.GetString("AdmPassword", resourceCulture);
            }
        }
        
        public static string AdvancedSettings {
            get {
                return ResourceManager.GetString("AdvancedSettings", resourceCulture);
            }
        }
        
        public static string AKBControlFunction {
            get {
                return ResourceManager.GetString("AKBControlFunction", resourceCulture);
            }
        }
        
        public static string Alarm {
            get {
                return ResourceManager.GetString("Alarm", resourceCulture);
            }
        }
        
        public static string AlarmAKB {
            get {
                return ResourceManager.GetString("AlarmAKB", resourceCulture);
            }
        }
        
        public static string AlarmBtn {
            get {
                return ResourceManager.GetString("AlarmBtn", resourceCulture);
            }
        }
        
        public static string AlarmBtnCentral {
            get {
                return ResourceManager.GetString("AlarmBtnCentral", resourceCulture);
            }
        }
        
        public static string AlarmButtoFire {
            get {
                return ResourceManager.GetString("AlarmButtoFire", resourceCulture);
            }
        }
        
        public static string AlarmButtoMed {
            get {
                return ResourceManager.GetString("AlarmButtoMed", resourceCulture);
            }
        }
        
        public static string AlarmButton {
            get {
                return ResourceManager.GetString("AlarmButton", resourceCulture);
            }
        }
        
        public static string AlarmButtoOff {
            get {
                return ResourceManager.GetString("AlarmButtoOff", resourceCulture);
            }
        }
        
        public static string AlarmButtoSecure {
            get {
                return ResourceManager.GetString("AlarmButtoSecure", resourceCulture);
            }
        }
        
        public static string AlarmButtoWithSiren {
            get {
                return ResourceManager.GetString("AlarmButtoWithSiren", resourceCulture);
            }
        }
        
        public static string AlarmGroup {
            get {
                return ResourceManager.GetString("AlarmGroup", resourceCulture);
            }
        }
        
        public static string AlarmInZones {
            get {
                return ResourceManager.GetString("AlarmInZones", resourceCulture);
            }
        }
        
        public static string AlarmMemory {
            get {
                return ResourceManager.GetString("AlarmMemory", resourceCulture);
            }
        }
        
        public static string AlarmPow {
            get {
                return ResourceManager.GetString("AlarmPow", resourceCulture);
            }
        }
        
        public static string AlarmSensor {
            get {
                return ResourceManager.GetString("AlarmSensor", resourceCulture);
            }
        }
        
        public static string AlarmSiren {
            get {
                return ResourceManager.GetString("AlarmSiren", resourceCulture);
            }
        }
        
        public static string AlarmsNumber {
            get {
                return ResourceManager.GetString("AlarmsNumber", resourceCulture);
            }
        }
        
        public static string AlarmTamper {
            get {
                return ResourceManager.GetString("AlarmTamper", resourceCulture);
            }
        }
        
        public static string AlarmTemperatureHigh {
            get {
                return ResourceManager.GetString("AlarmTemperatureHigh", resourceCulture);
            }
        }
        
        public static string AlarmTemperatureOver {
            get {
                return ResourceManager.GetString("AlarmTemperatureOver", resourceCulture);
            }
        }
        
        public static string AlarmZone {
            get {
                return ResourceManager.GetString("AlarmZone", resourceCulture);
            }
        }
        
        public static string AlertButtonNotification {
            get {
                return ResourceManager.GetString("AlertButtonNotification", resourceCulture);
            }
        }
        
        public static string All {
            get {
                return ResourceManager.GetString("All", resourceCulture);
            }
        }
        
        public static string AllowArmingFromCMS {
            get {
                return ResourceManager.GetString("AllowArmingFromCMS", resourceCulture);
            }
        }
        
        public static string AllowDisarmingFromCCP {
            get {
                return ResourceManager.GetString("AllowDisarmingFromCCP", resourceCulture);
            }
        }
        
        public static string AllowDisarmingFromCMS {
            get {
                return ResourceManager.GetString("AllowDisarmingFromCMS", resourceCulture);
            }
        }
        
        public static string AllowedOnlyNumbersABCDEF {
            get {
                return ResourceManager.GetString("AllowedOnlyNumbersABCDEF", resourceCulture);
            }
        }
        
        public static string AllowedOnlyNumbersBCDEF {
            get {
                return ResourceManager.GetString("AllowedOnlyNumbersBCDEF", resourceCulture);
            }
        }
        
        public static string AllowRemoteConfig {
            get {
                return ResourceManager.GetString("AllowRemoteConfig", resourceCulture);
            }
        }
        
        public static string AllowToSendImage {
            get {
                return ResourceManager.GetString("AllowToSendImage", resourceCulture);
            }
        }
        
        public static string AllParameters {
            get {
                return ResourceManager.GetString("AllParameters", resourceCulture);
            }
        }
        
        public static string AlreadyRunning {
            get {
                return ResourceManager.GetString("AlreadyRunning", resourceCulture);
            }
        }
        
        public static string AlternateDNS {
            get {
                return ResourceManager.GetString("AlternateDNS", resourceCulture);
            }
        }
        
        public static string AlternativeTestWarning {
            get {
                return ResourceManager.GetString("AlternativeTestWarning", resourceCulture);
            }
        }
        
        public static string AlternativeTransferServer {
            get {
                return ResourceManager.GetString("AlternativeTransferServer", resourceCulture);
            }
        }
        
        public static string Angle_Tilt_Swivel {
            get {
                return ResourceManager.GetString("Angle_Tilt_Swivel", resourceCulture);
            }
        }
        
        public static string AnimalFilter {
            get {
                return ResourceManager.GetString("AnimalFilter", resourceCulture);
            }
        }
        
        public static string AppVersion {
            get {
                return ResourceManager.GetString("AppVersion", resourceCulture);
            }
        }
        
        public static string April {
            get {
                return ResourceManager.GetString("April", resourceCulture);
            }
        }
        
        public static string ArmedDisarmed {
            get {
                return ResourceManager.GetString("ArmedDisarmed", resourceCulture);
            }
        }
        
        public static string ArmedFilter {
            get {
                return ResourceManager.GetString("ArmedFilter", resourceCulture);
            }
        }
        
        public static string ArmedGroup {
            get {
                return ResourceManager.GetString("ArmedGroup", resourceCulture);
            }
        }
        
        public static string ArmedStayAtHome {
            get {
                return ResourceManager.GetString("ArmedStayAtHome", resourceCulture);
            }
        }
        
        public static string ArmedStayHome {
            get {
                return ResourceManager.GetString("ArmedStayHome", resourceCulture);
            }
        }
        
        public static string Arming {
            get {
                return ResourceManager.GetString("Arming", resourceCulture);
            }
        }
        
        public static string ArmingByUserKey {
            get {
                return ResourceManager.GetString("ArmingByUserKey", resourceCulture);
            }
        }
        
        public static string ArmingByUserKeyStart {
            get {
                return ResourceManager.GetString("ArmingByUserKeyStart", resourceCulture);
            }
        }
        
        public static string ArmingByZoneStart {
            get {
                return ResourceManager.GetString("ArmingByZoneStart", resourceCulture);
            }
        }
        
        public static string ArmingImpulse {
            get {
                return ResourceManager.GetString("ArmingImpulse", resourceCulture);
            }
        }
        
        public static string ArmingOnly {
            get {
                return ResourceManager.GetString("ArmingOnly", resourceCulture);
            }
        }
        
        public static string ArmingTroughPassage {
            get {
                return ResourceManager.GetString("ArmingTroughPassage", resourceCulture);
            }
        }
        
        public static string AssignedNumber {
            get {
                return ResourceManager.GetString("AssignedNumber", resourceCulture);
            }
        }
        
        public static string AttemptsNum {
            get {
                return ResourceManager.GetString("AttemptsNum", resourceCulture);
            }
        }
        
        public static string Attention {
            get {
                return ResourceManager.GetString("Attention", resourceCulture);
            }
        }
        
        public static string August {
            get {
                return ResourceManager.GetString("August", resourceCulture);
            }
        }
        
        public static string AutoAlarmTimeout {
            get {
                return ResourceManager.GetString("AutoAlarmTimeout", resourceCulture);
            }
        }
        
        public static string AutoArming {
            get {
                return ResourceManager.GetString("AutoArming", resourceCulture);
            }
        }
        
        public static string AutoDelayArming {
            get {
                return ResourceManager.GetString("AutoDelayArming", resourceCulture);
            }
        }
        
        public static string Autodial {
            get {
                return ResourceManager.GetString("Autodial", resourceCulture);
            }
        }
        
        public static string AutoRedial {
            get {
                return ResourceManager.GetString("AutoRedial", resourceCulture);
            }
        }
        
        public static string AutoSend {
            get {
                return ResourceManager.GetString("AutoSend", resourceCulture);
            }
        }
        
        public static string Back {
            get {
                return ResourceManager.GetString("Back", resourceCulture);
            }
        }
        
        public static string BaseSend {
            get {
                return ResourceManager.GetString("BaseSend", resourceCulture);
            }
        }
        
        public static string Basic {
            get {
                return ResourceManager.GetString("Basic", resourceCulture);
            }
        }
        
        public static string BatteryChargeDelay {
            get {
                return ResourceManager.GetString("BatteryChargeDelay", resourceCulture);
            }
        }
        
        public static string BatteryType {
            get {
                return ResourceManager.GetString("BatteryType", resourceCulture);
            }
        }
        
        public static string BatteryVoltage {
            get {
                return ResourceManager.GetString("BatteryVoltage", resourceCulture);
            }
        }
        
        public static string BetterContrast {
            get {
                return ResourceManager.GetString("BetterContrast", resourceCulture);
            }
        }
        
        public static string BootId {
            get {
                return ResourceManager.GetString("BootId", resourceCulture);
            }
        }
        
        public static string BootNotCompatibleFirmware {
            get {
                return ResourceManager.GetString("BootNotCompatibleFirmware", resourceCulture);
            }
        }
        
        public static string BootVersion {
            get {
                return ResourceManager.GetString("BootVersion", resourceCulture);
            }
        }
        
        public static string BootVersionLong {
            get {
                return ResourceManager.GetString("BootVersionLong", resourceCulture);
            }
        }
        
        public static string Botton {
            get {
                return ResourceManager.GetString("Botton", resourceCulture);
            }
        }
        
        public static string BreakageAKB {
            get {
                return ResourceManager.GetString("BreakageAKB", resourceCulture);
            }
        }
        
        public static string BreakageSiren {
            get {
                return ResourceManager.GetString("BreakageSiren", resourceCulture);
            }
        }
        
        public static string BreakSensitivity {
            get {
                return ResourceManager.GetString("BreakSensitivity", resourceCulture);
            }
        }
        
        public static string BrokenCode {
            get {
                return ResourceManager.GetString("BrokenCode", resourceCulture);
            }
        }
        
        public static string BtnCheckVersion {
            get {
                return ResourceManager.GetString("BtnCheckVersion", resourceCulture);
            }
        }
        
        public static string BtnCopyOK {
            get {
                return ResourceManager.GetString("BtnCopyOK", resourceCulture);
            }
        }
        
        public static string BtnCopyOn {
            get {
                return ResourceManager.GetString("BtnCopyOn", resourceCulture);
            }
        }
        
        public static string BtNotUse {
            get {
                return ResourceManager.GetString("BtNotUse", resourceCulture);
            }
        }
        
        public static string BuiltBuzzer {
            get {
                return ResourceManager.GetString("BuiltBuzzer", resourceCulture);
            }
        }
        
        public static string BuiltInAlarmBtn {
            get {
                return ResourceManager.GetString("BuiltInAlarmBtn", resourceCulture);
            }
        }
        
        public static string BuiltInSiren {
            get {
                return ResourceManager.GetString("BuiltInSiren", resourceCulture);
            }
        }
        
        public static string BusTAN {
            get {
                return ResourceManager.GetString("BusTAN", resourceCulture);
            }
        }
        
        public static string BusType {
            get {
                return ResourceManager.GetString("BusType", resourceCulture);
            }
        }
        
        public static string ButtonBacklight {
            get {
                return ResourceManager.GetString("ButtonBacklight", resourceCulture);
            }
        }
        
        public static string ButtonFunctions {
            get {
                return ResourceManager.GetString("ButtonFunctions", resourceCulture);
            }
        }
        
        public static string ByImpulse {
            get {
                return ResourceManager.GetString("ByImpulse", resourceCulture);
            }
        }
        
        public static string ByLevel {
            get {
                return ResourceManager.GetString("ByLevel", resourceCulture);
            }
        }
        
        public static string Bypass {
            get {
                return ResourceManager.GetString("Bypass", resourceCulture);
            }
        }
        
        public static string Calls {
            get {
                return ResourceManager.GetString("Calls", resourceCulture);
            }
        }
        
        public static string Camera {
            get {
                return ResourceManager.GetString("Camera", resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string CantOpenSocket {
            get {
                return ResourceManager.GetString("CantOpenSocket", resourceCulture);
            }
        }
        
        public static string CantReadAddress {
            get {
                return ResourceManager.GetString("CantReadAddress", resourceCulture);
            }
        }
        
        public static string CantReadConfigEventsPresent {
            get {
                return ResourceManager.GetString("CantReadConfigEventsPresent", resourceCulture);
            }
        }
        
        public static string CCP {
            get {
                return ResourceManager.GetString("CCP", resourceCulture);
            }
        }
        
        public static string CCPNum {
            get {
                return ResourceManager.GetString("CCPNum", resourceCulture);
            }
        }
        
        public static string ChangeList {
            get {
                return ResourceManager.GetString("ChangeList", resourceCulture);
            }
        }
        
        public static string ChangePassword {
            get {
                return ResourceManager.GetString("ChangePassword", resourceCulture);
            }
        }
        
        public static string Channel {
            get {
                return ResourceManager.GetString("Channel", resourceCulture);
            }
        }
        
        public static string CheckBoxQuickStart {
            get {
                return ResourceManager.GetString("CheckBoxQuickStart", resourceCulture);
            }
        }
        
        public static string ChecksumErrorRemote {
            get {
                return ResourceManager.GetString("ChecksumErrorRemote", resourceCulture);
            }
        }
        
        public static string CheckVersion {
            get {
                return ResourceManager.GetString("CheckVersion", resourceCulture);
            }
        }
        
        public static string CheckVersionConnect {
            get {
                return ResourceManager.GetString("CheckVersionConnect", resourceCulture);
            }
        }
        
        public static string ClosePort {
            get {
                return ResourceManager.GetString("ClosePort", resourceCulture);
            }
        }
        
        public static string CloudServerAddressName {
            get {
                return ResourceManager.GetString("CloudServerAddressName", resourceCulture);
            }
        }
        
        public static string CloudServerDefault {
            get {
                return ResourceManager.GetString("CloudServerDefault", resourceCulture);
            }
        }
        
        public static string CMS_ID {
            get {
                return ResourceManager.GetString("CMS_ID", resourceCulture);
            }
        }
        
        public static string CmsSockets {
            get {
                return ResourceManager.GetString("CmsSockets", resourceCulture);
            }
        }
        
        public static string Code {
            get {
                return ResourceManager.GetString("Code", resourceCulture);
            }
        }
        
        public static string CodeCID {
            get {
                return ResourceManager.GetString("CodeCID", resourceCulture);
            }
        }
        
        public static string CodecInitialization {
            get {
                return ResourceManager.GetString("CodecInitialization", resourceCulture);
            }
        }
        
        public static string CodesAndKeysOfGroup {
            get {
                return ResourceManager.GetString("CodesAndKeysOfGroup", resourceCulture);
            }
        }
        
        public static string Combine {
            get {
                return ResourceManager.GetString("Combine", resourceCulture);
            }
        }
        
        public static string CommonArmDisarm {
            get {
                return ResourceManager.GetString("CommonArmDisarm", resourceCulture);
            }
        }
        
        public static string CompareConfigs {
            get {
                return ResourceManager.GetString("CompareConfigs", resourceCulture);
            }
        }
        
        public static string CompatibilitySetting {
            get {
                return ResourceManager.GetString("CompatibilitySetting", resourceCulture);
            }
        }
        
        public static string CompliteConfigSession {
            get {
                return ResourceManager.GetString("CompliteConfigSession", resourceCulture);
            }
        }
        
        public static string CompNameWithCU {
            get {
                return ResourceManager.GetString("CompNameWithCU", resourceCulture);
            }
        }
        
        public static string ComPortBusy {
            get {
                return ResourceManager.GetString("ComPortBusy", resourceCulture);
            }
        }
        
        public static string ComPortDoContinue {
            get {
                return ResourceManager.GetString("ComPortDoContinue", resourceCulture);
            }
        }
        
        public static string ComPortNotSet {
            get {
                return ResourceManager.GetString("ComPortNotSet", resourceCulture);
            }
        }
        
        public static string ConfFiles {
            get {
                return ResourceManager.GetString("ConfFiles", resourceCulture);
            }
        }
        
        public static string ConfigNotDevice {
            get {
                return ResourceManager.GetString("ConfigNotDevice", resourceCulture);
            }
        }
        
        public static string Configuration {
            get {
                return ResourceManager.GetString("Configuration", resourceCulture);
            }
        }
        
        public static string ConfigurationsAreEquals {
            get {
                return ResourceManager.GetString("ConfigurationsAreEquals", resourceCulture);
            }
        }
        
        public static string ConfigurationsDifferent {
            get {
                return ResourceManager.GetString("ConfigurationsDifferent", resourceCulture);
            }
        }
        
        public static string Configurator {
            get {
                return ResourceManager.GetString("Configurator", resourceCulture);
            }
        }
        
        public static string Confirm {
            get {
                return ResourceManager.GetString("Confirm", resourceCulture);
            }
        }
        
        public static string ConfirmationRequired {
            get {
                return ResourceManager.GetString("ConfirmationRequired", resourceCulture);
            }
        }
        
        public static string ConfirmKeychain {
            get {
                return ResourceManager.GetString("ConfirmKeychain", resourceCulture);
            }
        }
        
        public static string ConfirmKeychainLine {
            get {
                return ResourceManager.GetString("ConfirmKeychainLine", resourceCulture);
            }
        }
        
        public static string ConfirmNewPassword {
            get {
                return ResourceManager.GetString("ConfirmNewPassword", resourceCulture);
            }
        }
        
        public static string CongratulationsBasicSetupIsComplete {
            get {
                return ResourceManager.GetString("CongratulationsBasicSetupIsComplete", resourceCulture);
            }
        }
        
        public static string ConnectedDeviceNotSuitForThisDefConfig {
            get {
                return ResourceManager.GetString("ConnectedDeviceNotSuitForThisDefConfig", resourceCulture);
            }
        }
        
        public static string ConnectGtLnkViaUsb {
            get {
                return ResourceManager.GetString("ConnectGtLnkViaUsb", resourceCulture);
            }
        }
        
        public static string ConnectGtpViaUsbToContinue {
            get {
                return ResourceManager.GetString("ConnectGtpViaUsbToContinue", resourceCulture);
            }
        }
        
        public static string Connection {
            get {
                return ResourceManager.GetString("Connection", resourceCulture);
            }
        }
        
        public static string ConnectionPanel {
            get {
                return ResourceManager.GetString("ConnectionPanel", resourceCulture);
            }
        }
        
        public static string ConnectionSettingsMessage {
            get {
                return ResourceManager.GetString("ConnectionSettingsMessage", resourceCulture);
            }
        }
        
        public static string ConnectionType {
            get {
                return ResourceManager.GetString("ConnectionType", resourceCulture);
            }
        }
        
        public static string Connector {
            get {
                return ResourceManager.GetString("Connector", resourceCulture);
            }
        }
        
        public static string ConnectorUndefined {
            get {
                return ResourceManager.GetString("ConnectorUndefined", resourceCulture);
            }
        }
        
        public static string ControlOfGroupOperatingMode {
            get {
                return ResourceManager.GetString("ControlOfGroupOperatingMode", resourceCulture);
            }
        }
        
        public static string ControlPanel {
            get {
                return ResourceManager.GetString("ControlPanel", resourceCulture);
            }
        }
        
        public static string ControlPanelOutputs {
            get {
                return ResourceManager.GetString("ControlPanelOutputs", resourceCulture);
            }
        }
        
        public static string ControlPanelTestPeriod {
            get {
                return ResourceManager.GetString("ControlPanelTestPeriod", resourceCulture);
            }
        }
        
        public static string ControlPanelTestsMonitoring {
            get {
                return ResourceManager.GetString("ControlPanelTestsMonitoring", resourceCulture);
            }
        }
        
        public static string ControlPanelType {
            get {
                return ResourceManager.GetString("ControlPanelType", resourceCulture);
            }
        }
        
        public static string CoordinateSendingPeriod {
            get {
                return ResourceManager.GetString("CoordinateSendingPeriod", resourceCulture);
            }
        }
        
        public static string CopyThisId {
            get {
                return ResourceManager.GetString("CopyThisId", resourceCulture);
            }
        }
        
        public static string CopyToClipboard {
            get {
                return ResourceManager.GetString("CopyToClipboard", resourceCulture);
            }
        }
        
        public static string CRCNotValid {
            get {
                return ResourceManager.GetString("CRCNotValid", resourceCulture);
            }
        }
        
        public static string Create {
            get {
                return ResourceManager.GetString("Create", resourceCulture);
            }
        }
        
        public static string CriticalFailWriteKeys {
            get {
                return ResourceManager.GetString("CriticalFailWriteKeys", resourceCulture);
            }
        }
        
        public static string CrowRieltaLun_R_Using00 {
            get {
                return ResourceManager.GetString("CrowRieltaLun_R_Using00", resourceCulture);
            }
        }
        
        public static string CrowRieltaLun_R_Using01 {
            get {
                return ResourceManager.GetString("CrowRieltaLun_R_Using01", resourceCulture);
            }
        }
        
        public static string CrowRieltaLun_R_Using02 {
            get {
                return ResourceManager.GetString("CrowRieltaLun_R_Using02", resourceCulture);
            }
        }
        
        public static string CrowRieltaLun_R_Using03 {
            get {
                return ResourceManager.GetString("CrowRieltaLun_R_Using03", resourceCulture);
            }
        }
        
        public static string CrowSupport32 {
            get {
                return ResourceManager.GetString("CrowSupport32", resourceCulture);
            }
        }
        
        public static string CrowVideo {
            get {
                return ResourceManager.GetString("CrowVideo", resourceCulture);
            }
        }
        
        public static string CrowVideoN {
            get {
                return ResourceManager.GetString("CrowVideoN", resourceCulture);
            }
        }
        
        public static string CSDChannel {
            get {
                return ResourceManager.GetString("CSDChannel", resourceCulture);
            }
        }
        
        public static string CurrentOperator {
            get {
                return ResourceManager.GetString("CurrentOperator", resourceCulture);
            }
        }
        
        public static string DatabaseAccessException {
            get {
                return ResourceManager.GetString("DatabaseAccessException", resourceCulture);
            }
        }
        
        public static string Day {
            get {
                return ResourceManager.GetString("Day", resourceCulture);
            }
        }
        
        public static string December {
            get {
                return ResourceManager.GetString("December", resourceCulture);
            }
        }
        
        public static string Default {
            get {
                return ResourceManager.GetString("Default", resourceCulture);
            }
        }
        
        public static int Default_Dummy_TestTimeout {
            get {
                object obj = ResourceManager.GetObject("Default_Dummy_TestTimeout", resourceCulture);
                return ((int)(obj));
            }
        }
        
        public static string Defaults {
            get {
                return ResourceManager.GetString("Defaults", resourceCulture);
            }
        }
        
        public static string DefaultSettingsMessage {
            get {
                return ResourceManager.GetString("DefaultSettingsMessage", resourceCulture);
            }
        }
        
        public static string DelayArmingLessTimeoutAlarm {
            get {
                return ResourceManager.GetString("DelayArmingLessTimeoutAlarm", resourceCulture);
            }
        }
        
        public static string DelayFirstTest {
            get {
                return ResourceManager.GetString("DelayFirstTest", resourceCulture);
            }
        }
        
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        public static string DeliveryNotificationCms {
            get {
                return ResourceManager.GetString("DeliveryNotificationCms", resourceCulture);
            }
        }
        
        public static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        public static string DetectFire2 {
            get {
                return ResourceManager.GetString("DetectFire2", resourceCulture);
            }
        }
        
        public static string DetectorType {
            get {
                return ResourceManager.GetString("DetectorType", resourceCulture);
            }
        }
        
        public static string Device {
            get {
                return ResourceManager.GetString("Device", resourceCulture);
            }
        }
        
        public static string DeviceAcceptReadCommand {
            get {
                return ResourceManager.GetString("DeviceAcceptReadCommand", resourceCulture);
            }
        }
        
        public static string DeviceAlreadyConfig {
            get {
                return ResourceManager.GetString("DeviceAlreadyConfig", resourceCulture);
            }
        }
        
        public static string DeviceArmed {
            get {
                return ResourceManager.GetString("DeviceArmed", resourceCulture);
            }
        }
        
        public static string DeviceDoesNotEvenOnce {
            get {
                return ResourceManager.GetString("DeviceDoesNotEvenOnce", resourceCulture);
            }
        }
        
        public static string DeviceErrorCompatibile {
            get {
                return ResourceManager.GetString("DeviceErrorCompatibile", resourceCulture);
            }
        }
        
        public static string DeviceErrorCompatibileBoot {
            get {
                return ResourceManager.GetString("DeviceErrorCompatibileBoot", resourceCulture);
            }
        }
        
        public static string DeviceErrorId {
            get {
                return ResourceManager.GetString("DeviceErrorId", resourceCulture);
            }
        }
        
        public static string DeviceErrorSupport {
            get {
                return ResourceManager.GetString("DeviceErrorSupport", resourceCulture);
            }
        }
        
        public static string DeviceInitiateRemoteConnection {
            get {
                return ResourceManager.GetString("DeviceInitiateRemoteConnection", resourceCulture);
            }
        }
        
        public static string DeviceNotCapatibleError {
            get {
                return ResourceManager.GetString("DeviceNotCapatibleError", resourceCulture);
            }
        }
        
        public static string DeviceNotFound {
            get {
                return ResourceManager.GetString("DeviceNotFound", resourceCulture);
            }
        }
        
        public static string DeviceOff {
            get {
                return ResourceManager.GetString("DeviceOff", resourceCulture);
            }
        }
        
        public static string DevicePhoneOrIp {
            get {
                return ResourceManager.GetString("DevicePhoneOrIp", resourceCulture);
            }
        }
        
        public static string DeviceReadError {
            get {
                return ResourceManager.GetString("DeviceReadError", resourceCulture);
            }
        }
        
        public static string DeviceTamper {
            get {
                return ResourceManager.GetString("DeviceTamper", resourceCulture);
            }
        }
        
        public static string DeviceType {
            get {
                return ResourceManager.GetString("DeviceType", resourceCulture);
            }
        }
        
        public static string DeviceUsesInAstraRI {
            get {
                return ResourceManager.GetString("DeviceUsesInAstraRI", resourceCulture);
            }
        }
        
        public static string DevIdExists {
            get {
                return ResourceManager.GetString("DevIdExists", resourceCulture);
            }
        }
        
        public static string Direct {
            get {
                return ResourceManager.GetString("Direct", resourceCulture);
            }
        }
        
        public static string Disarmed {
            get {
                return ResourceManager.GetString("Disarmed", resourceCulture);
            }
        }
        
        public static string DisArmedFilter {
            get {
                return ResourceManager.GetString("DisArmedFilter", resourceCulture);
            }
        }
        
        public static string DisarmFail {
            get {
                return ResourceManager.GetString("DisarmFail", resourceCulture);
            }
        }
        
        public static string Disarming {
            get {
                return ResourceManager.GetString("Disarming", resourceCulture);
            }
        }
        
        public static string Disarming2 {
            get {
                return ResourceManager.GetString("Disarming2", resourceCulture);
            }
        }
        
        public static string DisarmingByUserKey {
            get {
                return ResourceManager.GetString("DisarmingByUserKey", resourceCulture);
            }
        }
        
        public static string DisarmingOnly {
            get {
                return ResourceManager.GetString("DisarmingOnly", resourceCulture);
            }
        }
        
        public static string DisarmStart {
            get {
                return ResourceManager.GetString("DisarmStart", resourceCulture);
            }
        }
        
        public static string DisconnectUsbAndConnectBatteryAndMainPower {
            get {
                return ResourceManager.GetString("DisconnectUsbAndConnectBatteryAndMainPower", resourceCulture);
            }
        }
        
        public static string Display {
            get {
                return ResourceManager.GetString("Display", resourceCulture);
            }
        }
        
        public static string DisplayForGroup {
            get {
                return ResourceManager.GetString("DisplayForGroup", resourceCulture);
            }
        }
        
        public static string DoNotTturnOffGtp {
            get {
                return ResourceManager.GetString("DoNotTturnOffGtp", resourceCulture);
            }
        }
        
        public static string DontForgetIncludeSimCCP {
            get {
                return ResourceManager.GetString("DontForgetIncludeSimCCP", resourceCulture);
            }
        }
        
        public static string DoorBell {
            get {
                return ResourceManager.GetString("DoorBell", resourceCulture);
            }
        }
        
        public static string DoublingZones {
            get {
                return ResourceManager.GetString("DoublingZones", resourceCulture);
            }
        }
        
        public static string DoublingZonesHint {
            get {
                return ResourceManager.GetString("DoublingZonesHint", resourceCulture);
            }
        }
        
        public static string DownLoadComplete {
            get {
                return ResourceManager.GetString("DownLoadComplete", resourceCulture);
            }
        }
        
        public static string DownLoadError {
            get {
                return ResourceManager.GetString("DownLoadError", resourceCulture);
            }
        }
        
        public static string DownloadLastConfigFromSite {
            get {
                return ResourceManager.GetString("DownloadLastConfigFromSite", resourceCulture);
            }
        }
        
        public static string Dozor {
            get {
                return ResourceManager.GetString("Dozor", resourceCulture);
            }
        }
        
        public static string DozorCamera {
            get {
                return ResourceManager.GetString("DozorCamera", resourceCulture);
            }
        }
        
        public static string DTMFAuto {
            get {
                return ResourceManager.GetString("DTMFAuto", resourceCulture);
            }
        }
        
        public static string DTMFBase {
            get {
                return ResourceManager.GetString("DTMFBase", resourceCulture);
            }
        }
        
        public static string DTMFModem {
            get {
                return ResourceManager.GetString("DTMFModem", resourceCulture);
            }
        }
        
        public static string DurationFireSiren {
            get {
                return ResourceManager.GetString("DurationFireSiren", resourceCulture);
            }
        }
        
        public static string DurationMedicalSiren {
            get {
                return ResourceManager.GetString("DurationMedicalSiren", resourceCulture);
            }
        }
        
        public static string DurationOfSirenSignal {
            get {
                return ResourceManager.GetString("DurationOfSirenSignal", resourceCulture);
            }
        }
        
        public static string DurationResetSensors {
            get {
                return ResourceManager.GetString("DurationResetSensors", resourceCulture);
            }
        }
        
        public static string DurationSecSiren {
            get {
                return ResourceManager.GetString("DurationSecSiren", resourceCulture);
            }
        }
        
        public static string DuresPswdOpen {
            get {
                return ResourceManager.GetString("DuresPswdOpen", resourceCulture);
            }
        }
        
        public static string EightyPercent {
            get {
                return ResourceManager.GetString("EightyPercent", resourceCulture);
            }
        }
        
        public static string EmbeddedLind25 {
            get {
                return ResourceManager.GetString("EmbeddedLind25", resourceCulture);
            }
        }
        
        public static string EmptyCommandError {
            get {
                return ResourceManager.GetString("EmptyCommandError", resourceCulture);
            }
        }
        
        public static string EmptyGroupId {
            get {
                return ResourceManager.GetString("EmptyGroupId", resourceCulture);
            }
        }
        
        public static string Enable {
            get {
                return ResourceManager.GetString("Enable", resourceCulture);
            }
        }
        
        public static string EnableAkbControl {
            get {
                return ResourceManager.GetString("EnableAkbControl", resourceCulture);
            }
        }
        
        public static string EnableAlternatveTesting {
            get {
                return ResourceManager.GetString("EnableAlternatveTesting", resourceCulture);
            }
        }
        
        public static string EnableOneOfSimCard {
            get {
                return ResourceManager.GetString("EnableOneOfSimCard", resourceCulture);
            }
        }
        
        public static string EnablePowerControl {
            get {
                return ResourceManager.GetString("EnablePowerControl", resourceCulture);
            }
        }
        
        public static string EnableRemoteConfigRs232 {
            get {
                return ResourceManager.GetString("EnableRemoteConfigRs232", resourceCulture);
            }
        }
        
        public static string EnableRemoteConfigUSB {
            get {
                return ResourceManager.GetString("EnableRemoteConfigUSB", resourceCulture);
            }
        }
        
        public static string EnableRemoteConfigWithoutPass {
            get {
                return ResourceManager.GetString("EnableRemoteConfigWithoutPass", resourceCulture);
            }
        }
        
        public static string EnableRemotePhoto {
            get {
                return ResourceManager.GetString("EnableRemotePhoto", resourceCulture);
            }
        }
        
        public static string EnableRoaming {
            get {
                return ResourceManager.GetString("EnableRoaming", resourceCulture);
            }
        }
        
        public static string EnableSyncTimeFromPCN {
            get {
                return ResourceManager.GetString("EnableSyncTimeFromPCN", resourceCulture);
            }
        }
        
        public static string EnableTerminal {
            get {
                return ResourceManager.GetString("EnableTerminal", resourceCulture);
            }
        }
        
        public static string Encrypt {
            get {
                return ResourceManager.GetString("Encrypt", resourceCulture);
            }
        }
        
        public static string EncryptionKey {
            get {
                return ResourceManager.GetString("EncryptionKey", resourceCulture);
            }
        }
        
        public static string EncryptionKeyId {
            get {
                return ResourceManager.GetString("EncryptionKeyId", resourceCulture);
            }
        }
        
        public static string EndTime {
            get {
                return ResourceManager.GetString("EndTime", resourceCulture);
            }
        }
        
        public static string EnterIpOrDomain {
            get {
                return ResourceManager.GetString("EnterIpOrDomain", resourceCulture);
            }
        }
        
        public static string EnterName {
            get {
                return ResourceManager.GetString("EnterName", resourceCulture);
            }
        }
        
        public static string EnterNewPassword {
            get {
                return ResourceManager.GetString("EnterNewPassword", resourceCulture);
            }
        }
        
        public static string EnterNumberRange {
            get {
                return ResourceManager.GetString("EnterNumberRange", resourceCulture);
            }
        }
        
        public static string EnterOldPassword {
            get {
                return ResourceManager.GetString("EnterOldPassword", resourceCulture);
            }
        }
        
        public static string EnterPassword {
            get {
                return ResourceManager.GetString("EnterPassword", resourceCulture);
            }
        }
        
        public static string EnterRadioDeviceId {
            get {
                return ResourceManager.GetString("EnterRadioDeviceId", resourceCulture);
            }
        }
        
        public static string EnterWirelessDeviceNumber {
            get {
                return ResourceManager.GetString("EnterWirelessDeviceNumber", resourceCulture);
            }
        }
        
        public static string EntryDelay {
            get {
                return ResourceManager.GetString("EntryDelay", resourceCulture);
            }
        }
        
        public static string EraseEventJournal {
            get {
                return ResourceManager.GetString("EraseEventJournal", resourceCulture);
            }
        }
        
        public static string EraseFailed {
            get {
                return ResourceManager.GetString("EraseFailed", resourceCulture);
            }
        }
        
        public static string EraseFailure {
            get {
                return ResourceManager.GetString("EraseFailure", resourceCulture);
            }
        }
        
        public static string EraseInfo {
            get {
                return ResourceManager.GetString("EraseInfo", resourceCulture);
            }
        }
        
        public static string EraseSuccess {
            get {
                return ResourceManager.GetString("EraseSuccess", resourceCulture);
            }
        }
        
        public static string ErrorAccessToPort {
            get {
                return ResourceManager.GetString("ErrorAccessToPort", resourceCulture);
            }
        }
        
        public static string ErrorCrc {
            get {
                return ResourceManager.GetString("ErrorCrc", resourceCulture);
            }
        }
        
        public static string ErrorMessage {
            get {
                return ResourceManager.GetString("ErrorMessage", resourceCulture);
            }
        }
        
        public static string ErrorNoEventsByGPRSChannel {
            get {
                return ResourceManager.GetString("ErrorNoEventsByGPRSChannel", resourceCulture);
            }
        }
        
        public static string ErrorSendToDevice {
            get {
                return ResourceManager.GetString("ErrorSendToDevice", resourceCulture);
            }
        }
        
        public static string ErrorSharingViolation {
            get {
                return ResourceManager.GetString("ErrorSharingViolation", resourceCulture);
            }
        }
        
        public static string ErrorVerBootM3 {
            get {
                return ResourceManager.GetString("ErrorVerBootM3", resourceCulture);
            }
        }
        
        public static string ErrorWritingToDevice {
            get {
                return ResourceManager.GetString("ErrorWritingToDevice", resourceCulture);
            }
        }
        
        public static string EventDate {
            get {
                return ResourceManager.GetString("EventDate", resourceCulture);
            }
        }
        
        public static string EventDescription {
            get {
                return ResourceManager.GetString("EventDescription", resourceCulture);
            }
        }
        
        public static string EventId {
            get {
                return ResourceManager.GetString("EventId", resourceCulture);
            }
        }
        
        public static string EventJournal {
            get {
                return ResourceManager.GetString("EventJournal", resourceCulture);
            }
        }
        
        public static string Events {
            get {
                return ResourceManager.GetString("Events", resourceCulture);
            }
        }
        
        public static string EventsFilter {
            get {
                return ResourceManager.GetString("EventsFilter", resourceCulture);
            }
        }
        
        public static string EventTime {
            get {
                return ResourceManager.GetString("EventTime", resourceCulture);
            }
        }
        
        public static string EventType {
            get {
                return ResourceManager.GetString("EventType", resourceCulture);
            }
        }
        
        public static string ExecChangeAfterRestart {
            get {
                return ResourceManager.GetString("ExecChangeAfterRestart", resourceCulture);
            }
        }
        
        public static string Exit {
            get {
                return ResourceManager.GetString("Exit", resourceCulture);
            }
        }
        
        public static string ExitArmDisarm {
            get {
                return ResourceManager.GetString("ExitArmDisarm", resourceCulture);
            }
        }
        
        public static string ExitDelay {
            get {
                return ResourceManager.GetString("ExitDelay", resourceCulture);
            }
        }
        
        public static string ExitDelayOuts {
            get {
                return ResourceManager.GetString("ExitDelayOuts", resourceCulture);
            }
        }
        
        public static string ExitTimeOuts {
            get {
                return ResourceManager.GetString("ExitTimeOuts", resourceCulture);
            }
        }
        
        public static string ExtanderNum {
            get {
                return ResourceManager.GetString("ExtanderNum", resourceCulture);
            }
        }
        
        public static string ExtendedSmsTitle {
            get {
                return ResourceManager.GetString("ExtendedSmsTitle", resourceCulture);
            }
        }
        
        public static string Extender {
            get {
                return ResourceManager.GetString("Extender", resourceCulture);
            }
        }
        
        public static string ExtenderDescription {
            get {
                return ResourceManager.GetString("ExtenderDescription", resourceCulture);
            }
        }
        
        public static string ExtenderE {
            get {
                return ResourceManager.GetString("ExtenderE", resourceCulture);
            }
        }
        
        public static string ExtenderH {
            get {
                return ResourceManager.GetString("ExtenderH", resourceCulture);
            }
        }
        
        public static string Extenders {
            get {
                return ResourceManager.GetString("Extenders", resourceCulture);
            }
        }
        
        public static string ExtenderType {
            get {
                return ResourceManager.GetString("ExtenderType", resourceCulture);
            }
        }
        
        public static string ExtenderType_Lun11E {
            get {
                return ResourceManager.GetString("ExtenderType_Lun11E", resourceCulture);
            }
        }
        
        public static string ExtenderType_Lun11H {
            get {
                return ResourceManager.GetString("ExtenderType_Lun11H", resourceCulture);
            }
        }
        
        public static string External {
            get {
                return ResourceManager.GetString("External", resourceCulture);
            }
        }
        
        public static string External1 {
            get {
                return ResourceManager.GetString("External1", resourceCulture);
            }
        }
        
        public static string ExtrnAlarmBtn {
            get {
                return ResourceManager.GetString("ExtrnAlarmBtn", resourceCulture);
            }
        }
        
        public static string FailureFire {
            get {
                return ResourceManager.GetString("FailureFire", resourceCulture);
            }
        }
        
        public static string February {
            get {
                return ResourceManager.GetString("February", resourceCulture);
            }
        }
        
        public static string Field {
            get {
                return ResourceManager.GetString("Field", resourceCulture);
            }
        }
        
        public static string FieldCannotBeEmpty {
            get {
                return ResourceManager.GetString("FieldCannotBeEmpty", resourceCulture);
            }
        }
        
        public static string FiftyPercent {
            get {
                return ResourceManager.GetString("FiftyPercent", resourceCulture);
            }
        }
        
        public static string FileCorrupted {
            get {
                return ResourceManager.GetString("FileCorrupted", resourceCulture);
            }
        }
        
        public static string FileMissing {
            get {
                return ResourceManager.GetString("FileMissing", resourceCulture);
            }
        }
        
        public static string FileNotConfig {
            get {
                return ResourceManager.GetString("FileNotConfig", resourceCulture);
            }
        }
        
        public static string FileNotOpened {
            get {
                return ResourceManager.GetString("FileNotOpened", resourceCulture);
            }
        }
        
        public static string FileSystemError {
            get {
                return ResourceManager.GetString("FileSystemError", resourceCulture);
            }
        }
        
        public static string FileVersion {
            get {
                return ResourceManager.GetString("FileVersion", resourceCulture);
            }
        }
        
        public static string Filter {
            get {
                return ResourceManager.GetString("Filter", resourceCulture);
            }
        }
        
        public static string Finish_6 {
            get {
                return ResourceManager.GetString("Finish_6", resourceCulture);
            }
        }
        
        public static string Fire {
            get {
                return ResourceManager.GetString("Fire", resourceCulture);
            }
        }
        
        public static string FireAlarmBtn {
            get {
                return ResourceManager.GetString("FireAlarmBtn", resourceCulture);
            }
        }
        
        public static string FireDetection {
            get {
                return ResourceManager.GetString("FireDetection", resourceCulture);
            }
        }
        
        public static string FireExitIndicator {
            get {
                return ResourceManager.GetString("FireExitIndicator", resourceCulture);
            }
        }
        
        public static string FireFirstAlarm {
            get {
                return ResourceManager.GetString("FireFirstAlarm", resourceCulture);
            }
        }
        
        public static string FireOnSecondTrigger {
            get {
                return ResourceManager.GetString("FireOnSecondTrigger", resourceCulture);
            }
        }
        
        public static string FirePassword {
            get {
                return ResourceManager.GetString("FirePassword", resourceCulture);
            }
        }
        
        public static string FireSecondAlarm {
            get {
                return ResourceManager.GetString("FireSecondAlarm", resourceCulture);
            }
        }
        
        public static string FireSubsistem {
            get {
                return ResourceManager.GetString("FireSubsistem", resourceCulture);
            }
        }
        
        public static string FireTwoOrMore {
            get {
                return ResourceManager.GetString("FireTwoOrMore", resourceCulture);
            }
        }
        
        public static string Firmware {
            get {
                return ResourceManager.GetString("Firmware", resourceCulture);
            }
        }
        
        public static string FirmwareFileMissing {
            get {
                return ResourceManager.GetString("FirmwareFileMissing", resourceCulture);
            }
        }
        
        public static string FirmwareIsOutOfDate {
            get {
                return ResourceManager.GetString("FirmwareIsOutOfDate", resourceCulture);
            }
        }
        
        public static string FirmwareUpdate {
            get {
                return ResourceManager.GetString("FirmwareUpdate", resourceCulture);
            }
        }
        
        public static string FirmwareUpdateFail {
            get {
                return ResourceManager.GetString("FirmwareUpdateFail", resourceCulture);
            }
        }
        
        public static string FirmwareUpgrade {
            get {
                return ResourceManager.GetString("FirmwareUpgrade", resourceCulture);
            }
        }
        
        public static string First {
            get {
                return ResourceManager.GetString("First", resourceCulture);
            }
        }
        
        public static string FirstPhoneNum {
            get {
                return ResourceManager.GetString("FirstPhoneNum", resourceCulture);
            }
        }
        
        public static string FiveShoot {
            get {
                return ResourceManager.GetString("FiveShoot", resourceCulture);
            }
        }
        
        public static string ForbiddenCharacter {
            get {
                return ResourceManager.GetString("ForbiddenCharacter", resourceCulture);
            }
        }
        
        public static string ForbiddenInConfiguration {
            get {
                return ResourceManager.GetString("ForbiddenInConfiguration", resourceCulture);
            }
        }
        
        public static string ForceUserCode {
            get {
                return ResourceManager.GetString("ForceUserCode", resourceCulture);
            }
        }
        
        public static string Forth {
            get {
                return ResourceManager.GetString("Forth", resourceCulture);
            }
        }
        
        public static string FortyPercent {
            get {
                return ResourceManager.GetString("FortyPercent", resourceCulture);
            }
        }
        
        public static string FourShoot {
            get {
                return ResourceManager.GetString("FourShoot", resourceCulture);
            }
        }
        
        public static string Frequency {
            get {
                return ResourceManager.GetString("Frequency", resourceCulture);
            }
        }
        
        public static string Friday {
            get {
                return ResourceManager.GetString("Friday", resourceCulture);
            }
        }
        
        public static string FTPTrouble {
            get {
                return ResourceManager.GetString("FTPTrouble", resourceCulture);
            }
        }
        
        public static string Function {
            get {
                return ResourceManager.GetString("Function", resourceCulture);
            }
        }
        
        public static string G1G2V2V1 {
            get {
                return ResourceManager.GetString("G1G2V2V1", resourceCulture);
            }
        }
        
        public static string G1V1G2V2 {
            get {
                return ResourceManager.GetString("G1V1G2V2", resourceCulture);
            }
        }
        
        public static string GasDetector4_20 {
            get {
                return ResourceManager.GetString("GasDetector4_20", resourceCulture);
            }
        }
        
        public static string GeneralAlarm {
            get {
                return ResourceManager.GetString("GeneralAlarm", resourceCulture);
            }
        }
        
        public static string GPRSChannel {
            get {
                return ResourceManager.GetString("GPRSChannel", resourceCulture);
            }
        }
        
        public static string Grif {
            get {
                return ResourceManager.GetString("Grif", resourceCulture);
            }
        }
        
        public static string Group {
            get {
                return ResourceManager.GetString("Group", resourceCulture);
            }
        }
        
        public static string Group1 {
            get {
                return ResourceManager.GetString("Group1", resourceCulture);
            }
        }
        
        public static string Group2 {
            get {
                return ResourceManager.GetString("Group2", resourceCulture);
            }
        }
        
        public static string GroupAlarm {
            get {
                return ResourceManager.GetString("GroupAlarm", resourceCulture);
            }
        }
        
        public static string GroupDescription {
            get {
                return ResourceManager.GetString("GroupDescription", resourceCulture);
            }
        }
        
        public static string GroupLogicAnd {
            get {
                return ResourceManager.GetString("GroupLogicAnd", resourceCulture);
            }
        }
        
        public static string GroupLogicOR {
            get {
                return ResourceManager.GetString("GroupLogicOR", resourceCulture);
            }
        }
        
        public static string GroupLogicUsual {
            get {
                return ResourceManager.GetString("GroupLogicUsual", resourceCulture);
            }
        }
        
        public static string GroupNum {
            get {
                return ResourceManager.GetString("GroupNum", resourceCulture);
            }
        }
        
        public static string GroupNumOwnZones {
            get {
                return ResourceManager.GetString("GroupNumOwnZones", resourceCulture);
            }
        }
        
        public static string Groups {
            get {
                return ResourceManager.GetString("Groups", resourceCulture);
            }
        }
        
        public static string GroupsArmed {
            get {
                return ResourceManager.GetString("GroupsArmed", resourceCulture);
            }
        }
        
        public static string GroupsDescription {
            get {
                return ResourceManager.GetString("GroupsDescription", resourceCulture);
            }
        }
        
        public static string GroupsFire {
            get {
                return ResourceManager.GetString("GroupsFire", resourceCulture);
            }
        }
        
        public static string GroupsOpen {
            get {
                return ResourceManager.GetString("GroupsOpen", resourceCulture);
            }
        }
        
        public static string GroupType {
            get {
                return ResourceManager.GetString("GroupType", resourceCulture);
            }
        }
        
        public static string GSMDelay {
            get {
                return ResourceManager.GetString("GSMDelay", resourceCulture);
            }
        }
        
        public static string GSMJammingDetected {
            get {
                return ResourceManager.GetString("GSMJammingDetected", resourceCulture);
            }
        }
        
        public static string Gtl_blow {
            get {
                return ResourceManager.GetString("Gtl_blow", resourceCulture);
            }
        }
        
        public static string Gtl_breaking {
            get {
                return ResourceManager.GetString("Gtl_breaking", resourceCulture);
            }
        }
        
        public static string Gtl_flooding {
            get {
                return ResourceManager.GetString("Gtl_flooding", resourceCulture);
            }
        }
        
        public static string Gtl_keyPress {
            get {
                return ResourceManager.GetString("Gtl_keyPress", resourceCulture);
            }
        }
        
        public static string Gtl_movement {
            get {
                return ResourceManager.GetString("Gtl_movement", resourceCulture);
            }
        }
        
        public static string Gtl_reedSwitch {
            get {
                return ResourceManager.GetString("Gtl_reedSwitch", resourceCulture);
            }
        }
        
        public static string Gtl_smoke {
            get {
                return ResourceManager.GetString("Gtl_smoke", resourceCulture);
            }
        }
        
        public static string Gtl_tamper {
            get {
                return ResourceManager.GetString("Gtl_tamper", resourceCulture);
            }
        }
        
        public static string Gtl_tilt {
            get {
                return ResourceManager.GetString("Gtl_tilt", resourceCulture);
            }
        }
        
        public static string Gtp_Id_ForCMS_4 {
            get {
                return ResourceManager.GetString("Gtp_Id_ForCMS_4", resourceCulture);
            }
        }
        
        public static string HandshakeDelay {
            get {
                return ResourceManager.GetString("HandshakeDelay", resourceCulture);
            }
        }
        
        public static string HandshakeTimeout {
            get {
                return ResourceManager.GetString("HandshakeTimeout", resourceCulture);
            }
        }
        
        public static string High {
            get {
                return ResourceManager.GetString("High", resourceCulture);
            }
        }
        
        public static string HighLevel {
            get {
                return ResourceManager.GetString("HighLevel", resourceCulture);
            }
        }
        
        public static string HighTemperature {
            get {
                return ResourceManager.GetString("HighTemperature", resourceCulture);
            }
        }
        
        public static string Hours {
            get {
                return ResourceManager.GetString("Hours", resourceCulture);
            }
        }
        
        public static string IdCopied {
            get {
                return ResourceManager.GetString("IdCopied", resourceCulture);
            }
        }
        
        public static string Identifier {
            get {
                return ResourceManager.GetString("Identifier", resourceCulture);
            }
        }
        
        public static string Ignition {
            get {
                return ResourceManager.GetString("Ignition", resourceCulture);
            }
        }
        
        public static string IgnitionInput {
            get {
                return ResourceManager.GetString("IgnitionInput", resourceCulture);
            }
        }
        
        public static string ImeiValueWaiting {
            get {
                return ResourceManager.GetString("ImeiValueWaiting", resourceCulture);
            }
        }
        
        public static string ImprovedSharpness {
            get {
                return ResourceManager.GetString("ImprovedSharpness", resourceCulture);
            }
        }
        
        public static string IncompatibleFirmware {
            get {
                return ResourceManager.GetString("IncompatibleFirmware", resourceCulture);
            }
        }
        
        public static string IncorrectCOMPort {
            get {
                return ResourceManager.GetString("IncorrectCOMPort", resourceCulture);
            }
        }
        
        public static string IncorrectFormatData {
            get {
                return ResourceManager.GetString("IncorrectFormatData", resourceCulture);
            }
        }
        
        public static string IncorrectNewPassword {
            get {
                return ResourceManager.GetString("IncorrectNewPassword", resourceCulture);
            }
        }
        
        public static string IncorrectPassword {
            get {
                return ResourceManager.GetString("IncorrectPassword", resourceCulture);
            }
        }
        
        public static string IncorrectPasswordLenth {
            get {
                return ResourceManager.GetString("IncorrectPasswordLenth", resourceCulture);
            }
        }
        
        public static string IndicationAllSensorsOff {
            get {
                return ResourceManager.GetString("IndicationAllSensorsOff", resourceCulture);
            }
        }
        
        public static string InitiateCCPConnection {
            get {
                return ResourceManager.GetString("InitiateCCPConnection", resourceCulture);
            }
        }
        
        public static string InitiatedRemoteConnection {
            get {
                return ResourceManager.GetString("InitiatedRemoteConnection", resourceCulture);
            }
        }
        
        public static string InputFrom {
            get {
                return ResourceManager.GetString("InputFrom", resourceCulture);
            }
        }
        
        public static string Instant {
            get {
                return ResourceManager.GetString("Instant", resourceCulture);
            }
        }
        
        public static string InterfaceLanguage {
            get {
                return ResourceManager.GetString("InterfaceLanguage", resourceCulture);
            }
        }
        
        public static string InteriorLighting {
            get {
                return ResourceManager.GetString("InteriorLighting", resourceCulture);
            }
        }
        
        public static string Internal {
            get {
                return ResourceManager.GetString("Internal", resourceCulture);
            }
        }
        
        public static string Internal1 {
            get {
                return ResourceManager.GetString("Internal1", resourceCulture);
            }
        }
        
        public static string Intrusion {
            get {
                return ResourceManager.GetString("Intrusion", resourceCulture);
            }
        }
        
        public static string InvalidCharacters {
            get {
                return ResourceManager.GetString("InvalidCharacters", resourceCulture);
            }
        }
        
        public static string InvalidCharacters1to16 {
            get {
                return ResourceManager.GetString("InvalidCharacters1to16", resourceCulture);
            }
        }
        
        public static string InvalidCharactersAllowedNum {
            get {
                return ResourceManager.GetString("InvalidCharactersAllowedNum", resourceCulture);
            }
        }
        
        public static string InvalidCharactersOnlyNumbers {
            get {
                return ResourceManager.GetString("InvalidCharactersOnlyNumbers", resourceCulture);
            }
        }
        
        public static string InvalidCharactersOnlyNumbers_Plus {
            get {
                return ResourceManager.GetString("InvalidCharactersOnlyNumbers_Plus", resourceCulture);
            }
        }
        
        public static string Inverse {
            get {
                return ResourceManager.GetString("Inverse", resourceCulture);
            }
        }
        
        public static string Inversion {
            get {
                return ResourceManager.GetString("Inversion", resourceCulture);
            }
        }
        
        public static string InversionNO {
            get {
                return ResourceManager.GetString("InversionNO", resourceCulture);
            }
        }
        
        public static string InversionNС {
            get {
                return ResourceManager.GetString("InversionNС", resourceCulture);
            }
        }
        
        public static string IP1 {
            get {
                return ResourceManager.GetString("IP1", resourceCulture);
            }
        }
        
        public static string IP2 {
            get {
                return ResourceManager.GetString("IP2", resourceCulture);
            }
        }
        
        public static string IP3 {
            get {
                return ResourceManager.GetString("IP3", resourceCulture);
            }
        }
        
        public static string IP4 {
            get {
                return ResourceManager.GetString("IP4", resourceCulture);
            }
        }
        
        public static string IP5 {
            get {
                return ResourceManager.GetString("IP5", resourceCulture);
            }
        }
        
        public static string IP6 {
            get {
                return ResourceManager.GetString("IP6", resourceCulture);
            }
        }
        
        public static string IPAddress {
            get {
                return ResourceManager.GetString("IPAddress", resourceCulture);
            }
        }
        
        public static string IPAddressDozor {
            get {
                return ResourceManager.GetString("IPAddressDozor", resourceCulture);
            }
        }
        
        public static string IPLanCom {
            get {
                return ResourceManager.GetString("IPLanCom", resourceCulture);
            }
        }
        
        public static string IpOctetsSeparateDot {
            get {
                return ResourceManager.GetString("IpOctetsSeparateDot", resourceCulture);
            }
        }
        
        public static string IPWifi {
            get {
                return ResourceManager.GetString("IPWifi", resourceCulture);
            }
        }
        
        public static string IsCSDProtocol {
            get {
                return ResourceManager.GetString("IsCSDProtocol", resourceCulture);
            }
        }
        
        public static int Jablotron {
            get {
                object obj = ResourceManager.GetObject("Jablotron", resourceCulture);
                return ((int)(obj));
            }
        }
        
        public static string JammingSiren {
            get {
                return ResourceManager.GetString("JammingSiren", resourceCulture);
            }
        }
        
        public static string January {
            get {
                return ResourceManager.GetString("January", resourceCulture);
            }
        }
        
        public static string JournalOfEvent {
            get {
                return ResourceManager.GetString("JournalOfEvent", resourceCulture);
            }
        }
        
        public static string JPEGQuality {
            get {
                return ResourceManager.GetString("JPEGQuality", resourceCulture);
            }
        }
        
        public static string July {
            get {
                return ResourceManager.GetString("July", resourceCulture);
            }
        }
        
        public static string June {
            get {
                return ResourceManager.GetString("June", resourceCulture);
            }
        }
        
        public static string KeepConnection {
            get {
                return ResourceManager.GetString("KeepConnection", resourceCulture);
            }
        }
        
        public static string Key {
            get {
                return ResourceManager.GetString("Key", resourceCulture);
            }
        }
        
        public static string Keyboard {
            get {
                return ResourceManager.GetString("Keyboard", resourceCulture);
            }
        }
        
        public static string KeyboardLCD {
            get {
                return ResourceManager.GetString("KeyboardLCD", resourceCulture);
            }
        }
        
        public static string KeyboardLED {
            get {
                return ResourceManager.GetString("KeyboardLED", resourceCulture);
            }
        }
        
        public static string KeyboardNum {
            get {
                return ResourceManager.GetString("KeyboardNum", resourceCulture);
            }
        }
        
        public static string Keyboards {
            get {
                return ResourceManager.GetString("Keyboards", resourceCulture);
            }
        }
        
        public static string KeyboardZone {
            get {
                return ResourceManager.GetString("KeyboardZone", resourceCulture);
            }
        }
        
        public static string Keychain {
            get {
                return ResourceManager.GetString("Keychain", resourceCulture);
            }
        }
        
        public static string Keychain_8 {
            get {
                return ResourceManager.GetString("Keychain_8", resourceCulture);
            }
        }
        
        public static string KeyDescription {
            get {
                return ResourceManager.GetString("KeyDescription", resourceCulture);
            }
        }
        
        public static string Keypad {
            get {
                return ResourceManager.GetString("Keypad", resourceCulture);
            }
        }
        
        public static string KeyProtectCopy {
            get {
                return ResourceManager.GetString("KeyProtectCopy", resourceCulture);
            }
        }
        
        public static string KeySecret {
            get {
                return ResourceManager.GetString("KeySecret", resourceCulture);
            }
        }
        
        public static string KeysPasswords {
            get {
                return ResourceManager.GetString("KeysPasswords", resourceCulture);
            }
        }
        
        public static string KissOffDuration {
            get {
                return ResourceManager.GetString("KissOffDuration", resourceCulture);
            }
        }
        
        public static string KZShortcut {
            get {
                return ResourceManager.GetString("KZShortcut", resourceCulture);
            }
        }
        
        public static string LanCom {
            get {
                return ResourceManager.GetString("LanCom", resourceCulture);
            }
        }
        
        public static string LanComDelay {
            get {
                return ResourceManager.GetString("LanComDelay", resourceCulture);
            }
        }
        
        public static string LanComTest {
            get {
                return ResourceManager.GetString("LanComTest", resourceCulture);
            }
        }
        
        public static string Last {
            get {
                return ResourceManager.GetString("Last", resourceCulture);
            }
        }
        
        public static string LeadAcid {
            get {
                return ResourceManager.GetString("LeadAcid", resourceCulture);
            }
        }
        
        public static string LeastOneIP {
            get {
                return ResourceManager.GetString("LeastOneIP", resourceCulture);
            }
        }
        
        public static string LengthDataRecordCannotExceed {
            get {
                return ResourceManager.GetString("LengthDataRecordCannotExceed", resourceCulture);
            }
        }
        
        public static string LfuFileBroken {
            get {
                return ResourceManager.GetString("LfuFileBroken", resourceCulture);
            }
        }
        
        public static string LfuFilterDialog {
            get {
                return ResourceManager.GetString("LfuFilterDialog", resourceCulture);
            }
        }
        
        public static string LightIndication {
            get {
                return ResourceManager.GetString("LightIndication", resourceCulture);
            }
        }
        
        public static string Lind {
            get {
                return ResourceManager.GetString("Lind", resourceCulture);
            }
        }
        
        public static string Lind120 {
            get {
                return ResourceManager.GetString("Lind120", resourceCulture);
            }
        }
        
        public static string LindAddress {
            get {
                return ResourceManager.GetString("LindAddress", resourceCulture);
            }
        }
        
        public static string LindEM {
            get {
                return ResourceManager.GetString("LindEM", resourceCulture);
            }
        }
        
        public static string LindNotificationSound {
            get {
                return ResourceManager.GetString("LindNotificationSound", resourceCulture);
            }
        }
        
        public static string LindNotificationSound9M3 {
            get {
                return ResourceManager.GetString("LindNotificationSound9M3", resourceCulture);
            }
        }
        
        public static string LindTM {
            get {
                return ResourceManager.GetString("LindTM", resourceCulture);
            }
        }
        
        public static string Line3EOL {
            get {
                return ResourceManager.GetString("Line3EOL", resourceCulture);
            }
        }
        
        public static string LineEOL {
            get {
                return ResourceManager.GetString("LineEOL", resourceCulture);
            }
        }
        
        public static string LineEOLNormalClose {
            get {
                return ResourceManager.GetString("LineEOLNormalClose", resourceCulture);
            }
        }
        
        public static string LineEOLNormalOpenClose {
            get {
                return ResourceManager.GetString("LineEOLNormalOpenClose", resourceCulture);
            }
        }
        
        public static string LineNormalClose {
            get {
                return ResourceManager.GetString("LineNormalClose", resourceCulture);
            }
        }
        
        public static string LineNormalClose2EOL {
            get {
                return ResourceManager.GetString("LineNormalClose2EOL", resourceCulture);
            }
        }
        
        public static string LineNormalCloseDouble {
            get {
                return ResourceManager.GetString("LineNormalCloseDouble", resourceCulture);
            }
        }
        
        public static string LineNormalOpen {
            get {
                return ResourceManager.GetString("LineNormalOpen", resourceCulture);
            }
        }
        
        public static string LineNormalOpen2EOL {
            get {
                return ResourceManager.GetString("LineNormalOpen2EOL", resourceCulture);
            }
        }
        
        public static string LineNormalOpenDouble {
            get {
                return ResourceManager.GetString("LineNormalOpenDouble", resourceCulture);
            }
        }
        
        public static string LineSensorDual {
            get {
                return ResourceManager.GetString("LineSensorDual", resourceCulture);
            }
        }
        
        public static string LineType {
            get {
                return ResourceManager.GetString("LineType", resourceCulture);
            }
        }
        
        public static string LoadConfigBin {
            get {
                return ResourceManager.GetString("LoadConfigBin", resourceCulture);
            }
        }
        
        public static string LoadDefaultsMessage {
            get {
                return ResourceManager.GetString("LoadDefaultsMessage", resourceCulture);
            }
        }
        
        public static string LogicAnd {
            get {
                return ResourceManager.GetString("LogicAnd", resourceCulture);
            }
        }
        
        public static string LogicOr {
            get {
                return ResourceManager.GetString("LogicOr", resourceCulture);
            }
        }
        
        public static string LossCommunicationWithDevice {
            get {
                return ResourceManager.GetString("LossCommunicationWithDevice", resourceCulture);
            }
        }
        
        public static string LossConnection {
            get {
                return ResourceManager.GetString("LossConnection", resourceCulture);
            }
        }
        
        public static string Low {
            get {
                return ResourceManager.GetString("Low", resourceCulture);
            }
        }
        
        public static string LowBatteryWarning {
            get {
                return ResourceManager.GetString("LowBatteryWarning", resourceCulture);
            }
        }
        
        public static string LowerLimitBalanceSms {
            get {
                return ResourceManager.GetString("LowerLimitBalanceSms", resourceCulture);
            }
        }
        
        public static string LowLevel {
            get {
                return ResourceManager.GetString("LowLevel", resourceCulture);
            }
        }
        
        public static string LowSensivity {
            get {
                return ResourceManager.GetString("LowSensivity", resourceCulture);
            }
        }
        
        public static string Lun11 {
            get {
                return ResourceManager.GetString("Lun11", resourceCulture);
            }
        }
        
        public static string Lun11M {
            get {
                return ResourceManager.GetString("Lun11M", resourceCulture);
            }
        }
        
        public static string Lun11M10_5G {
            get {
                return ResourceManager.GetString("Lun11M10_5G", resourceCulture);
            }
        }
        
        public static string Lun11M3 {
            get {
                return ResourceManager.GetString("Lun11M3", resourceCulture);
            }
        }
        
        public static string Lun11M5 {
            get {
                return ResourceManager.GetString("Lun11M5", resourceCulture);
            }
        }
        
        public static string Lun11M8 {
            get {
                return ResourceManager.GetString("Lun11M8", resourceCulture);
            }
        }
        
        public static string Lun11M9 {
            get {
                return ResourceManager.GetString("Lun11M9", resourceCulture);
            }
        }
        
        public static string Lun19 {
            get {
                return ResourceManager.GetString("Lun19", resourceCulture);
            }
        }
        
        public static string Lun21 {
            get {
                return ResourceManager.GetString("Lun21", resourceCulture);
            }
        }
        
        public static string Lun23 {
            get {
                return ResourceManager.GetString("Lun23", resourceCulture);
            }
        }
        
        public static string Lun25 {
            get {
                return ResourceManager.GetString("Lun25", resourceCulture);
            }
        }
        
        public static string Lun25M2 {
            get {
                return ResourceManager.GetString("Lun25M2", resourceCulture);
            }
        }
        
        public static string Lun25M2_smaller_v29 {
            get {
                return ResourceManager.GetString("Lun25M2_smaller_v29", resourceCulture);
            }
        }
        
        public static string Lun27C {
            get {
                return ResourceManager.GetString("Lun27C", resourceCulture);
            }
        }
        
        public static string Lun29 {
            get {
                return ResourceManager.GetString("Lun29", resourceCulture);
            }
        }
        
        public static string Lun29C {
            get {
                return ResourceManager.GetString("Lun29C", resourceCulture);
            }
        }
        
        public static string Lun29Cm2 {
            get {
                return ResourceManager.GetString("Lun29Cm2", resourceCulture);
            }
        }
        
        public static string LunAirEnergy {
            get {
                return ResourceManager.GetString("LunAirEnergy", resourceCulture);
            }
        }
        
        public static string LunTK {
            get {
                return ResourceManager.GetString("LunTK", resourceCulture);
            }
        }
        
        public static string LunTKm2 {
            get {
                return ResourceManager.GetString("LunTKm2", resourceCulture);
            }
        }
        
        public static string MainBoard {
            get {
                return ResourceManager.GetString("MainBoard", resourceCulture);
            }
        }
        
        public static string MainGateway {
            get {
                return ResourceManager.GetString("MainGateway", resourceCulture);
            }
        }
        
        public static string March {
            get {
                return ResourceManager.GetString("March", resourceCulture);
            }
        }
        
        public static string MasterGroup {
            get {
                return ResourceManager.GetString("MasterGroup", resourceCulture);
            }
        }
        
        public static string MasterGroupTwo {
            get {
                return ResourceManager.GetString("MasterGroupTwo", resourceCulture);
            }
        }
        
        public static string MasterPassIncorrect {
            get {
                return ResourceManager.GetString("MasterPassIncorrect", resourceCulture);
            }
        }
        
        public static int MaxDevicess {
            get {
                object obj = ResourceManager.GetObject("MaxDevicess", resourceCulture);
                return ((int)(obj));
            }
        }
        
        public static int MaxExtenders {
            get {
                object obj = ResourceManager.GetObject("MaxExtenders", resourceCulture);
                return ((int)(obj));
            }
        }
        
        public static string MaximumNumberCharactersRange {
            get {
                return ResourceManager.GetString("MaximumNumberCharactersRange", resourceCulture);
            }
        }
        
        public static string MaxSensivity {
            get {
                return ResourceManager.GetString("MaxSensivity", resourceCulture);
            }
        }
        
        public static string May {
            get {
                return ResourceManager.GetString("May", resourceCulture);
            }
        }
        
        public static string MedicalBtn {
            get {
                return ResourceManager.GetString("MedicalBtn", resourceCulture);
            }
        }
        
        public static string MinSensivity {
            get {
                return ResourceManager.GetString("MinSensivity", resourceCulture);
            }
        }
        
        public static string Minutes {
            get {
                return ResourceManager.GetString("Minutes", resourceCulture);
            }
        }
        
        public static string MobilePhones {
            get {
                return ResourceManager.GetString("MobilePhones", resourceCulture);
            }
        }
        
        public static string Mode {
            get {
                return ResourceManager.GetString("Mode", resourceCulture);
            }
        }
        
        public static string ModeExpert {
            get {
                return ResourceManager.GetString("ModeExpert", resourceCulture);
            }
        }
        
        public static string ModemSend {
            get {
                return ResourceManager.GetString("ModemSend", resourceCulture);
            }
        }
        
        public static string ModuleType {
            get {
                return ResourceManager.GetString("ModuleType", resourceCulture);
            }
        }
        
        public static string Monday {
            get {
                return ResourceManager.GetString("Monday", resourceCulture);
            }
        }
        
        public static string MonitoringInDisarmedMode {
            get {
                return ResourceManager.GetString("MonitoringInDisarmedMode", resourceCulture);
            }
        }
        
        public static string Month {
            get {
                return ResourceManager.GetString("Month", resourceCulture);
            }
        }
        
        public static string MotionSensorRecoveryTimeout {
            get {
                return ResourceManager.GetString("MotionSensorRecoveryTimeout", resourceCulture);
            }
        }
        
        public static string MountingOption {
            get {
                return ResourceManager.GetString("MountingOption", resourceCulture);
            }
        }
        
        public static string MRV {
            get {
                return ResourceManager.GetString("MRV", resourceCulture);
            }
        }
        
        public static string Msg000_SensorRestored {
            get {
                return ResourceManager.GetString("Msg000_SensorRestored", resourceCulture);
            }
        }
        
        public static string Msg001_SensorAlarm {
            get {
                return ResourceManager.GetString("Msg001_SensorAlarm", resourceCulture);
            }
        }
        
        public static string Msg002_SensorFault {
            get {
                return ResourceManager.GetString("Msg002_SensorFault", resourceCulture);
            }
        }
        
        public static string Msg003_BatteryOk {
            get {
                return ResourceManager.GetString("Msg003_BatteryOk", resourceCulture);
            }
        }
        
        public static string Msg004_BatteryFault {
            get {
                return ResourceManager.GetString("Msg004_BatteryFault", resourceCulture);
            }
        }
        
        public static string Msg005_AcPowerOk {
            get {
                return ResourceManager.GetString("Msg005_AcPowerOk", resourceCulture);
            }
        }
        
        public static string Msg006_AcPowerFault {
            get {
                return ResourceManager.GetString("Msg006_AcPowerFault", resourceCulture);
            }
        }
        
        public static string Msg007_TamperOk {
            get {
                return ResourceManager.GetString("Msg007_TamperOk", resourceCulture);
            }
        }
        
        public static string Msg008_TamperAlarm {
            get {
                return ResourceManager.GetString("Msg008_TamperAlarm", resourceCulture);
            }
        }
        
        public static string Msg009_Arming {
            get {
                return ResourceManager.GetString("Msg009_Arming", resourceCulture);
            }
        }
        
        public static string Msg010_Disarming {
            get {
                return ResourceManager.GetString("Msg010_Disarming", resourceCulture);
            }
        }
        
        public static string Msg011_ArmingWithPeople {
            get {
                return ResourceManager.GetString("Msg011_ArmingWithPeople", resourceCulture);
            }
        }
        
        public static string Msg012_QuickArming {
            get {
                return ResourceManager.GetString("Msg012_QuickArming", resourceCulture);
            }
        }
        
        public static string Msg013_DisarmingFault {
            get {
                return ResourceManager.GetString("Msg013_DisarmingFault", resourceCulture);
            }
        }
        
        public static string Msg014_RegularTest {
            get {
                return ResourceManager.GetString("Msg014_RegularTest", resourceCulture);
            }
        }
        
        public static string Msg015_DeviceStart {
            get {
                return ResourceManager.GetString("Msg015_DeviceStart", resourceCulture);
            }
        }
        
        public static string Msg016_BatteryDischarged {
            get {
                return ResourceManager.GetString("Msg016_BatteryDischarged", resourceCulture);
            }
        }
        
        public static string Msg017_Alarm {
            get {
                return ResourceManager.GetString("Msg017_Alarm", resourceCulture);
            }
        }
        
        public static string Msg018_FireAlarm {
            get {
                return ResourceManager.GetString("Msg018_FireAlarm", resourceCulture);
            }
        }
        
        public static string Msg019_FireReset {
            get {
                return ResourceManager.GetString("Msg019_FireReset", resourceCulture);
            }
        }
        
        public static string Msg020_ArmingByKeyfob {
            get {
                return ResourceManager.GetString("Msg020_ArmingByKeyfob", resourceCulture);
            }
        }
        
        public static string Msg021_DisarmingByKeyfob {
            get {
                return ResourceManager.GetString("Msg021_DisarmingByKeyfob", resourceCulture);
            }
        }
        
        public static string Msg022_StayHomeByKeyfob {
            get {
                return ResourceManager.GetString("Msg022_StayHomeByKeyfob", resourceCulture);
            }
        }
        
        public static string Msg023_ArmStartByKeyfob {
            get {
                return ResourceManager.GetString("Msg023_ArmStartByKeyfob", resourceCulture);
            }
        }
        
        public static string Msg024_SensorTamperOk {
            get {
                return ResourceManager.GetString("Msg024_SensorTamperOk", resourceCulture);
            }
        }
        
        public static string Msg025_SensorTamperAlarm {
            get {
                return ResourceManager.GetString("Msg025_SensorTamperAlarm", resourceCulture);
            }
        }
        
        public static string Msg026_RadioReceiverFault {
            get {
                return ResourceManager.GetString("Msg026_RadioReceiverFault", resourceCulture);
            }
        }
        
        public static string Msg027_RadioReceiverOk {
            get {
                return ResourceManager.GetString("Msg027_RadioReceiverOk", resourceCulture);
            }
        }
        
        public static string Msg028_BruteforceUserPwd {
            get {
                return ResourceManager.GetString("Msg028_BruteforceUserPwd", resourceCulture);
            }
        }
        
        public static string Msg029_BruteforceSysPwd {
            get {
                return ResourceManager.GetString("Msg029_BruteforceSysPwd", resourceCulture);
            }
        }
        
        public static string Msg030_DisarmUnderDuress {
            get {
                return ResourceManager.GetString("Msg030_DisarmUnderDuress", resourceCulture);
            }
        }
        
        public static string Msg031_LowSimBalance {
            get {
                return ResourceManager.GetString("Msg031_LowSimBalance", resourceCulture);
            }
        }
        
        public static string Msg032_Am11_LinkError {
            get {
                return ResourceManager.GetString("Msg032_Am11_LinkError", resourceCulture);
            }
        }
        
        public static string Msg033_Am11_LinkOk {
            get {
                return ResourceManager.GetString("Msg033_Am11_LinkOk", resourceCulture);
            }
        }
        
        public static string Msg034_LindTmLinkError {
            get {
                return ResourceManager.GetString("Msg034_LindTmLinkError", resourceCulture);
            }
        }
        
        public static string Msg035_LindTmLinkOk {
            get {
                return ResourceManager.GetString("Msg035_LindTmLinkOk", resourceCulture);
            }
        }
        
        public static string Msg036_TanBusError {
            get {
                return ResourceManager.GetString("Msg036_TanBusError", resourceCulture);
            }
        }
        
        public static string Msg037_TanBusOk {
            get {
                return ResourceManager.GetString("Msg037_TanBusOk", resourceCulture);
            }
        }
        
        public static string Msg038_JammingAlarm {
            get {
                return ResourceManager.GetString("Msg038_JammingAlarm", resourceCulture);
            }
        }
        
        public static string Msg039_FireSensorRestored {
            get {
                return ResourceManager.GetString("Msg039_FireSensorRestored", resourceCulture);
            }
        }
        
        public static string Msg040_FireSingleTrigger {
            get {
                return ResourceManager.GetString("Msg040_FireSingleTrigger", resourceCulture);
            }
        }
        
        public static string Msg041_FireBreakage {
            get {
                return ResourceManager.GetString("Msg041_FireBreakage", resourceCulture);
            }
        }
        
        public static string Msg042_FireShortcut {
            get {
                return ResourceManager.GetString("Msg042_FireShortcut", resourceCulture);
            }
        }
        
        public static string Msg043_ArmingStart {
            get {
                return ResourceManager.GetString("Msg043_ArmingStart", resourceCulture);
            }
        }
        
        public static string Msg044_SimBalanceError {
            get {
                return ResourceManager.GetString("Msg044_SimBalanceError", resourceCulture);
            }
        }
        
        public static string Msg045_RemoteConfComplete {
            get {
                return ResourceManager.GetString("Msg045_RemoteConfComplete", resourceCulture);
            }
        }
        
        public static string Msg046_UnconditionalArming {
            get {
                return ResourceManager.GetString("Msg046_UnconditionalArming", resourceCulture);
            }
        }
        
        public static string Msg047_Lind_LinkError {
            get {
                return ResourceManager.GetString("Msg047_Lind_LinkError", resourceCulture);
            }
        }
        
        public static string Msg048_Lind_LinkOk {
            get {
                return ResourceManager.GetString("Msg048_Lind_LinkOk", resourceCulture);
            }
        }
        
        public static string Msg049_AlarmFromKeyfob {
            get {
                return ResourceManager.GetString("Msg049_AlarmFromKeyfob", resourceCulture);
            }
        }
        
        public static string Msg050_AlarmEndByKeyfob {
            get {
                return ResourceManager.GetString("Msg050_AlarmEndByKeyfob", resourceCulture);
            }
        }
        
        public static string Msg051_OutputIsTurnedOff {
            get {
                return ResourceManager.GetString("Msg051_OutputIsTurnedOff", resourceCulture);
            }
        }
        
        public static string Msg052_OutputIsTurnedOn {
            get {
                return ResourceManager.GetString("Msg052_OutputIsTurnedOn", resourceCulture);
            }
        }
        
        public static string Msg053_WirelessZone_mask {
            get {
                return ResourceManager.GetString("Msg053_WirelessZone_mask", resourceCulture);
            }
        }
        
        public static string Msg054_WirelessZone_fault {
            get {
                return ResourceManager.GetString("Msg054_WirelessZone_fault", resourceCulture);
            }
        }
        
        public static string Msg055_Lind25_27_LinkError {
            get {
                return ResourceManager.GetString("Msg055_Lind25_27_LinkError", resourceCulture);
            }
        }
        
        public static string Msg056_Lind25_27_LinkOk {
            get {
                return ResourceManager.GetString("Msg056_Lind25_27_LinkOk", resourceCulture);
            }
        }
        
        public static string Msg057_ProgrammingEnded {
            get {
                return ResourceManager.GetString("Msg057_ProgrammingEnded", resourceCulture);
            }
        }
        
        public static string Msg058_ProgrammingStarted {
            get {
                return ResourceManager.GetString("Msg058_ProgrammingStarted", resourceCulture);
            }
        }
        
        public static string Msg059_FireAccessEnded {
            get {
                return ResourceManager.GetString("Msg059_FireAccessEnded", resourceCulture);
            }
        }
        
        public static string Msg060_FireAccessStarted {
            get {
                return ResourceManager.GetString("Msg060_FireAccessStarted", resourceCulture);
            }
        }
        
        public static string Msg061_BypassChanged {
            get {
                return ResourceManager.GetString("Msg061_BypassChanged", resourceCulture);
            }
        }
        
        public static string Msg062_BypassTurnedOff {
            get {
                return ResourceManager.GetString("Msg062_BypassTurnedOff", resourceCulture);
            }
        }
        
        public static string Msg063_BypassTurnedOn {
            get {
                return ResourceManager.GetString("Msg063_BypassTurnedOn", resourceCulture);
            }
        }
        
        public static string Msg064_DisarmigStart {
            get {
                return ResourceManager.GetString("Msg064_DisarmigStart", resourceCulture);
            }
        }
        
        public static string Msg065_PanicButton {
            get {
                return ResourceManager.GetString("Msg065_PanicButton", resourceCulture);
            }
        }
        
        public static string Msg066_SensorBatteryOk {
            get {
                return ResourceManager.GetString("Msg066_SensorBatteryOk", resourceCulture);
            }
        }
        
        public static string Msg067_SensorBatteryFault {
            get {
                return ResourceManager.GetString("Msg067_SensorBatteryFault", resourceCulture);
            }
        }
        
        public static string Msg068_SirenBatteryOk {
            get {
                return ResourceManager.GetString("Msg068_SirenBatteryOk", resourceCulture);
            }
        }
        
        public static string Msg069_SirenTamperOk {
            get {
                return ResourceManager.GetString("Msg069_SirenTamperOk", resourceCulture);
            }
        }
        
        public static string Msg070_SirenLinkOk {
            get {
                return ResourceManager.GetString("Msg070_SirenLinkOk", resourceCulture);
            }
        }
        
        public static string Msg071_SirenBatteryError {
            get {
                return ResourceManager.GetString("Msg071_SirenBatteryError", resourceCulture);
            }
        }
        
        public static string Msg072_SirenTamperError {
            get {
                return ResourceManager.GetString("Msg072_SirenTamperError", resourceCulture);
            }
        }
        
        public static string Msg073_SirenLinkError {
            get {
                return ResourceManager.GetString("Msg073_SirenLinkError", resourceCulture);
            }
        }
        
        public static string Msg074_SensorLinkOk {
            get {
                return ResourceManager.GetString("Msg074_SensorLinkOk", resourceCulture);
            }
        }
        
        public static string Msg075_SensorLinkError {
            get {
                return ResourceManager.GetString("Msg075_SensorLinkError", resourceCulture);
            }
        }
        
        public static string Msg076_FireBtnByKeypad {
            get {
                return ResourceManager.GetString("Msg076_FireBtnByKeypad", resourceCulture);
            }
        }
        
        public static string Msg077_PanicBtnByKeypad {
            get {
                return ResourceManager.GetString("Msg077_PanicBtnByKeypad", resourceCulture);
            }
        }
        
        public static string Msg078_Autoarming {
            get {
                return ResourceManager.GetString("Msg078_Autoarming", resourceCulture);
            }
        }
        
        public static string Msg079_RadioSystemJamming {
            get {
                return ResourceManager.GetString("Msg079_RadioSystemJamming", resourceCulture);
            }
        }
        
        public static string Msg080_PanelShutdown {
            get {
                return ResourceManager.GetString("Msg080_PanelShutdown", resourceCulture);
            }
        }
        
        public static string Msg081_TamperLindTmOk {
            get {
                return ResourceManager.GetString("Msg081_TamperLindTmOk", resourceCulture);
            }
        }
        
        public static string Msg082_TamperLindTmAlarm {
            get {
                return ResourceManager.GetString("Msg082_TamperLindTmAlarm", resourceCulture);
            }
        }
        
        public static string Msg083_ArmingFromPhone {
            get {
                return ResourceManager.GetString("Msg083_ArmingFromPhone", resourceCulture);
            }
        }
        
        public static string Msg084_DisarmingFromPhone {
            get {
                return ResourceManager.GetString("Msg084_DisarmingFromPhone", resourceCulture);
            }
        }
        
        public static string Msg085_UpdateDownloaded {
            get {
                return ResourceManager.GetString("Msg085_UpdateDownloaded", resourceCulture);
            }
        }
        
        public static string Msg086_UpdServerNotAvail {
            get {
                return ResourceManager.GetString("Msg086_UpdServerNotAvail", resourceCulture);
            }
        }
        
        public static string Msg087_UpdMissingOnSrvr {
            get {
                return ResourceManager.GetString("Msg087_UpdMissingOnSrvr", resourceCulture);
            }
        }
        
        public static string Msg088_UpdMissing {
            get {
                return ResourceManager.GetString("Msg088_UpdMissing", resourceCulture);
            }
        }
        
        public static string Msg089_UpdSuccessful {
            get {
                return ResourceManager.GetString("Msg089_UpdSuccessful", resourceCulture);
            }
        }
        
        public static string Msg090_UpdIsIncompatible {
            get {
                return ResourceManager.GetString("Msg090_UpdIsIncompatible", resourceCulture);
            }
        }
        
        public static string Msg091_UpdDownloadingFail {
            get {
                return ResourceManager.GetString("Msg091_UpdDownloadingFail", resourceCulture);
            }
        }
        
        public static string Msg092_ServerLinkError {
            get {
                return ResourceManager.GetString("Msg092_ServerLinkError", resourceCulture);
            }
        }
        
        public static string Msg093_AutoArmingFailure {
            get {
                return ResourceManager.GetString("Msg093_AutoArmingFailure", resourceCulture);
            }
        }
        
        public static string Msg094_MedicalAlarm {
            get {
                return ResourceManager.GetString("Msg094_MedicalAlarm", resourceCulture);
            }
        }
        
        public static string Msg095_ForcedAccess {
            get {
                return ResourceManager.GetString("Msg095_ForcedAccess", resourceCulture);
            }
        }
        
        public static string Msg096_FireZoneRestore {
            get {
                return ResourceManager.GetString("Msg096_FireZoneRestore", resourceCulture);
            }
        }
        
        public static string Msg097_OutputSwitched {
            get {
                return ResourceManager.GetString("Msg097_OutputSwitched", resourceCulture);
            }
        }
        
        public static string Msg098_AutoarmingStayHome {
            get {
                return ResourceManager.GetString("Msg098_AutoarmingStayHome", resourceCulture);
            }
        }
        
        public static string Msg099_SystemTrouble {
            get {
                return ResourceManager.GetString("Msg099_SystemTrouble", resourceCulture);
            }
        }
        
        public static string Msg100_SystemRestore {
            get {
                return ResourceManager.GetString("Msg100_SystemRestore", resourceCulture);
            }
        }
        
        public static string Msg101_PanelLinkError {
            get {
                return ResourceManager.GetString("Msg101_PanelLinkError", resourceCulture);
            }
        }
        
        public static string Msg102_PanelLinkOk {
            get {
                return ResourceManager.GetString("Msg102_PanelLinkOk", resourceCulture);
            }
        }
        
        public static string Msg103_FireRestore {
            get {
                return ResourceManager.GetString("Msg103_FireRestore", resourceCulture);
            }
        }
        
        public static string Msg104_SirenTrouble {
            get {
                return ResourceManager.GetString("Msg104_SirenTrouble", resourceCulture);
            }
        }
        
        public static string Msg105_SirenRestore {
            get {
                return ResourceManager.GetString("Msg105_SirenRestore", resourceCulture);
            }
        }
        
        public static string Msg106_MedicalAlarm {
            get {
                return ResourceManager.GetString("Msg106_MedicalAlarm", resourceCulture);
            }
        }
        
        public static string Msg107_UserCodeBruteForcing {
            get {
                return ResourceManager.GetString("Msg107_UserCodeBruteForcing", resourceCulture);
            }
        }
        
        public static string Msg108_AutoArming {
            get {
                return ResourceManager.GetString("Msg108_AutoArming", resourceCulture);
            }
        }
        
        public static string Msg109_AutoDisarming {
            get {
                return ResourceManager.GetString("Msg109_AutoDisarming", resourceCulture);
            }
        }
        
        public static string Msg110_LancomLinkError {
            get {
                return ResourceManager.GetString("Msg110_LancomLinkError", resourceCulture);
            }
        }
        
        public static string Msg111_LancomLinkOk {
            get {
                return ResourceManager.GetString("Msg111_LancomLinkOk", resourceCulture);
            }
        }
        
        public static string Msg112_WiFiLinkError {
            get {
                return ResourceManager.GetString("Msg112_WiFiLinkError", resourceCulture);
            }
        }
        
        public static string Msg113_WiFiLinkOk {
            get {
                return ResourceManager.GetString("Msg113_WiFiLinkOk", resourceCulture);
            }
        }
        
        public static string Msg114_ZoneTamper {
            get {
                return ResourceManager.GetString("Msg114_ZoneTamper", resourceCulture);
            }
        }
        
        public static string Msg115_ZoneTamperRestored {
            get {
                return ResourceManager.GetString("Msg115_ZoneTamperRestored", resourceCulture);
            }
        }
        
        public static string Msg116_ZoneFault {
            get {
                return ResourceManager.GetString("Msg116_ZoneFault", resourceCulture);
            }
        }
        
        public static string Msg117_ZoneRestored {
            get {
                return ResourceManager.GetString("Msg117_ZoneRestored", resourceCulture);
            }
        }
        
        public static string Msg118_WirelessOutputLinkError {
            get {
                return ResourceManager.GetString("Msg118_WirelessOutputLinkError", resourceCulture);
            }
        }
        
        public static string Msg119_WirelessOutputLinkOk {
            get {
                return ResourceManager.GetString("Msg119_WirelessOutputLinkOk", resourceCulture);
            }
        }
        
        public static string MustBeFullNameCompany {
            get {
                return ResourceManager.GetString("MustBeFullNameCompany", resourceCulture);
            }
        }
        
        public static string MustBeIncludedOneSimCard {
            get {
                return ResourceManager.GetString("MustBeIncludedOneSimCard", resourceCulture);
            }
        }
        
        public static string MustBeRegularPasswordOrPair {
            get {
                return ResourceManager.GetString("MustBeRegularPasswordOrPair", resourceCulture);
            }
        }
        
        public static string NeedUpdateConfigurator {
            get {
                return ResourceManager.GetString("NeedUpdateConfigurator", resourceCulture);
            }
        }
        
        public static string Network {
            get {
                return ResourceManager.GetString("Network", resourceCulture);
            }
        }
        
        public static string NetworkConnections {
            get {
                return ResourceManager.GetString("NetworkConnections", resourceCulture);
            }
        }
        
        public static string NetworkType {
            get {
                return ResourceManager.GetString("NetworkType", resourceCulture);
            }
        }
        
        public static string NewOperator {
            get {
                return ResourceManager.GetString("NewOperator", resourceCulture);
            }
        }
        
        public static string NewVersionAvailable {
            get {
                return ResourceManager.GetString("NewVersionAvailable", resourceCulture);
            }
        }
        
        public static string Next {
            get {
                return ResourceManager.GetString("Next", resourceCulture);
            }
        }
        
        public static string NextQkSt {
            get {
                return ResourceManager.GetString("NextQkSt", resourceCulture);
            }
        }
        
        public static string NinetyPercent {
            get {
                return ResourceManager.GetString("NinetyPercent", resourceCulture);
            }
        }
        
        public static string No_ {
            get {
                return ResourceManager.GetString("No_", resourceCulture);
            }
        }
        
        public static string NoConnectCloudServe {
            get {
                return ResourceManager.GetString("NoConnectCloudServe", resourceCulture);
            }
        }
        
        public static string NoConnectionToDevice {
            get {
                return ResourceManager.GetString("NoConnectionToDevice", resourceCulture);
            }
        }
        
        public static string NoData {
            get {
                return ResourceManager.GetString("NoData", resourceCulture);
            }
        }
        
        public static string NoDescriptionFile {
            get {
                return ResourceManager.GetString("NoDescriptionFile", resourceCulture);
            }
        }
        
        public static string NoFirmwareFiles {
            get {
                return ResourceManager.GetString("NoFirmwareFiles", resourceCulture);
            }
        }
        
        public static string NoGroup {
            get {
                return ResourceManager.GetString("NoGroup", resourceCulture);
            }
        }
        
        public static string NoOwnTests {
            get {
                return ResourceManager.GetString("NoOwnTests", resourceCulture);
            }
        }
        
        public static string NormaAKB {
            get {
                return ResourceManager.GetString("NormaAKB", resourceCulture);
            }
        }
        
        public static string NormallyClosed {
            get {
                return ResourceManager.GetString("NormallyClosed", resourceCulture);
            }
        }
        
        public static string NormallyOpen {
            get {
                return ResourceManager.GetString("NormallyOpen", resourceCulture);
            }
        }
        
        public static string NormalZone {
            get {
                return ResourceManager.GetString("NormalZone", resourceCulture);
            }
        }
        
        public static string NormaPow {
            get {
                return ResourceManager.GetString("NormaPow", resourceCulture);
            }
        }
        
        public static string NormaSiren {
            get {
                return ResourceManager.GetString("NormaSiren", resourceCulture);
            }
        }
        
        public static string NormSensor {
            get {
                return ResourceManager.GetString("NormSensor", resourceCulture);
            }
        }
        
        public static string NormTamper {
            get {
                return ResourceManager.GetString("NormTamper", resourceCulture);
            }
        }
        
        public static string NoSettingsFile {
            get {
                return ResourceManager.GetString("NoSettingsFile", resourceCulture);
            }
        }
        
        public static string NoSiren {
            get {
                return ResourceManager.GetString("NoSiren", resourceCulture);
            }
        }
        
        public static string NoSpacesAllowed {
            get {
                return ResourceManager.GetString("NoSpacesAllowed", resourceCulture);
            }
        }
        
        public static string NotAlternativeTesting {
            get {
                return ResourceManager.GetString("NotAlternativeTesting", resourceCulture);
            }
        }
        
        public static string NotApplicable {
            get {
                return ResourceManager.GetString("NotApplicable", resourceCulture);
            }
        }
        
        public static string NotConnected {
            get {
                return ResourceManager.GetString("NotConnected", resourceCulture);
            }
        }
        
        public static string NotSizeConfig {
            get {
                return ResourceManager.GetString("NotSizeConfig", resourceCulture);
            }
        }
        
        public static string NotUse {
            get {
                return ResourceManager.GetString("NotUse", resourceCulture);
            }
        }
        
        public static string NotUsed {
            get {
                return ResourceManager.GetString("NotUsed", resourceCulture);
            }
        }
        
        public static string NotUseVoiceChannel {
            get {
                return ResourceManager.GetString("NotUseVoiceChannel", resourceCulture);
            }
        }
        
        public static string NotVandalReader {
            get {
                return ResourceManager.GetString("NotVandalReader", resourceCulture);
            }
        }
        
        public static string NotVandalReaderL23 {
            get {
                return ResourceManager.GetString("NotVandalReaderL23", resourceCulture);
            }
        }
        
        public static string NotVandalReaderL25 {
            get {
                return ResourceManager.GetString("NotVandalReaderL25", resourceCulture);
            }
        }
        
        public static string November {
            get {
                return ResourceManager.GetString("November", resourceCulture);
            }
        }
        
        public static string NumAttemptsConnection {
            get {
                return ResourceManager.GetString("NumAttemptsConnection", resourceCulture);
            }
        }
        
        public static string NumAttemptsSendMessage {
            get {
                return ResourceManager.GetString("NumAttemptsSendMessage", resourceCulture);
            }
        }
        
        public static string NumberAttemptsSendMessage {
            get {
                return ResourceManager.GetString("NumberAttemptsSendMessage", resourceCulture);
            }
        }
        
        public static string NumberAttemptsToDial {
            get {
                return ResourceManager.GetString("NumberAttemptsToDial", resourceCulture);
            }
        }
        
        public static string NumberFramesInMemory {
            get {
                return ResourceManager.GetString("NumberFramesInMemory", resourceCulture);
            }
        }
        
        public static string NumberOfCharactersMustBe {
            get {
                return ResourceManager.GetString("NumberOfCharactersMustBe", resourceCulture);
            }
        }
        
        public static string NumberOfExtenders {
            get {
                return ResourceManager.GetString("NumberOfExtenders", resourceCulture);
            }
        }
        
        public static string NumberOfKeyboards {
            get {
                return ResourceManager.GetString("NumberOfKeyboards", resourceCulture);
            }
        }
        
        public static string NumberOfLinds {
            get {
                return ResourceManager.GetString("NumberOfLinds", resourceCulture);
            }
        }
        
        public static string NumberOfOutputs {
            get {
                return ResourceManager.GetString("NumberOfOutputs", resourceCulture);
            }
        }
        
        public static string NumberOfPictures {
            get {
                return ResourceManager.GetString("NumberOfPictures", resourceCulture);
            }
        }
        
        public static string NumberOfPicturesGreaterThan0 {
            get {
                return ResourceManager.GetString("NumberOfPicturesGreaterThan0", resourceCulture);
            }
        }
        
        public static string NumberOfPicturesMemoryFrames {
            get {
                return ResourceManager.GetString("NumberOfPicturesMemoryFrames", resourceCulture);
            }
        }
        
        public static string NumberOfSirens {
            get {
                return ResourceManager.GetString("NumberOfSirens", resourceCulture);
            }
        }
        
        public static string NumberOfZones {
            get {
                return ResourceManager.GetString("NumberOfZones", resourceCulture);
            }
        }
        
        public static string NumberPulses {
            get {
                return ResourceManager.GetString("NumberPulses", resourceCulture);
            }
        }
        
        public static string NumbersAssigned {
            get {
                return ResourceManager.GetString("NumbersAssigned", resourceCulture);
            }
        }
        
        public static string NumberTestAttempts {
            get {
                return ResourceManager.GetString("NumberTestAttempts", resourceCulture);
            }
        }
        
        public static string ObjectName {
            get {
                return ResourceManager.GetString("ObjectName", resourceCulture);
            }
        }
        
        public static string OctetsMustBeBeetwen {
            get {
                return ResourceManager.GetString("OctetsMustBeBeetwen", resourceCulture);
            }
        }
        
        public static string OctetsMustBeNum {
            get {
                return ResourceManager.GetString("OctetsMustBeNum", resourceCulture);
            }
        }
        
        public static string October {
            get {
                return ResourceManager.GetString("October", resourceCulture);
            }
        }
        
        public static string Off {
            get {
                return ResourceManager.GetString("Off", resourceCulture);
            }
        }
        
        public static string Offline {
            get {
                return ResourceManager.GetString("Offline", resourceCulture);
            }
        }
        
        public static string OfflineWorkMode {
            get {
                return ResourceManager.GetString("OfflineWorkMode", resourceCulture);
            }
        }
        
        public static string OldConfigText {
            get {
                return ResourceManager.GetString("OldConfigText", resourceCulture);
            }
        }
        
        public static string On {
            get {
                return ResourceManager.GetString("On", resourceCulture);
            }
        }
        
        public static string OneShoot {
            get {
                return ResourceManager.GetString("OneShoot", resourceCulture);
            }
        }
        
        public static string Online {
            get {
                return ResourceManager.GetString("Online", resourceCulture);
            }
        }
        
        public static string OnlyAlarm {
            get {
                return ResourceManager.GetString("OnlyAlarm", resourceCulture);
            }
        }
        
        public static string OnlyBootAssign {
            get {
                return ResourceManager.GetString("OnlyBootAssign", resourceCulture);
            }
        }
        
        public static string Open {
            get {
                return ResourceManager.GetString("Open", resourceCulture);
            }
        }
        
        public static string OpenPort {
            get {
                return ResourceManager.GetString("OpenPort", resourceCulture);
            }
        }
        
        public static string OperatorSettingsError {
            get {
                return ResourceManager.GetString("OperatorSettingsError", resourceCulture);
            }
        }
        
        public static string OrComment {
            get {
                return ResourceManager.GetString("OrComment", resourceCulture);
            }
        }
        
        public static string OrdinalNum {
            get {
                return ResourceManager.GetString("OrdinalNum", resourceCulture);
            }
        }
        
        public static string Original {
            get {
                return ResourceManager.GetString("Original", resourceCulture);
            }
        }
        
        public static string JALVELOR_Group {
            get {
                return ResourceManager.GetString("JALVELOR_Group", resourceCulture);
            }
        }
        
        public static string Other {
            get {
                return ResourceManager.GetString("Other", resourceCulture);
            }
        }
        
        public static string Other1 {
            get {
                return ResourceManager.GetString("Other1", resourceCulture);
            }
        }
        
        public static string OtherTypesEvents {
            get {
                return ResourceManager.GetString("OtherTypesEvents", resourceCulture);
            }
        }
        
        public static string OutAlarmOverall {
            get {
                return ResourceManager.GetString("OutAlarmOverall", resourceCulture);
            }
        }
        
        public static string OutArmed {
            get {
                return ResourceManager.GetString("OutArmed", resourceCulture);
            }
        }
        
        public static string OutArmed_3 {
            get {
                return ResourceManager.GetString("OutArmed_3", resourceCulture);
            }
        }
        
        public static string OutArmedAway {
            get {
                return ResourceManager.GetString("OutArmedAway", resourceCulture);
            }
        }
        
        public static string OutArmedGroup1 {
            get {
                return ResourceManager.GetString("OutArmedGroup1", resourceCulture);
            }
        }
        
        public static string OutArmedGroup2 {
            get {
                return ResourceManager.GetString("OutArmedGroup2", resourceCulture);
            }
        }
        
        public static string OutArmingDisarmingPulse {
            get {
                return ResourceManager.GetString("OutArmingDisarmingPulse", resourceCulture);
            }
        }
        
        public static string OutBySchedule {
            get {
                return ResourceManager.GetString("OutBySchedule", resourceCulture);
            }
        }
        
        public static string OutdatedBootloader {
            get {
                return ResourceManager.GetString("OutdatedBootloader", resourceCulture);
            }
        }
        
        public static string OutdatedFirmware {
            get {
                return ResourceManager.GetString("OutdatedFirmware", resourceCulture);
            }
        }
        
        public static string OutdatedVersion {
            get {
                return ResourceManager.GetString("OutdatedVersion", resourceCulture);
            }
        }
        
        public static string OutFire {
            get {
                return ResourceManager.GetString("OutFire", resourceCulture);
            }
        }
        
        public static string OutFire2 {
            get {
                return ResourceManager.GetString("OutFire2", resourceCulture);
            }
        }
        
        public static string OutFireSensorSupply {
            get {
                return ResourceManager.GetString("OutFireSensorSupply", resourceCulture);
            }
        }
        
        public static string OutGroupAlarm {
            get {
                return ResourceManager.GetString("OutGroupAlarm", resourceCulture);
            }
        }
        
        public static string OutGroupAlarm1 {
            get {
                return ResourceManager.GetString("OutGroupAlarm1", resourceCulture);
            }
        }
        
        public static string OutGroupAlarm2 {
            get {
                return ResourceManager.GetString("OutGroupAlarm2", resourceCulture);
            }
        }
        
        public static string OutGroupAlarmBlink {
            get {
                return ResourceManager.GetString("OutGroupAlarmBlink", resourceCulture);
            }
        }
        
        public static string OutGroupAlarmBlink_M2 {
            get {
                return ResourceManager.GetString("OutGroupAlarmBlink_M2", resourceCulture);
            }
        }
        
        public static string OutLedGroup1 {
            get {
                return ResourceManager.GetString("OutLedGroup1", resourceCulture);
            }
        }
        
        public static string OutLedGroup2 {
            get {
                return ResourceManager.GetString("OutLedGroup2", resourceCulture);
            }
        }
        
        public static string OutLedGroupAlarm1 {
            get {
                return ResourceManager.GetString("OutLedGroupAlarm1", resourceCulture);
            }
        }
        
        public static string OutLedGroupAlarm2 {
            get {
                return ResourceManager.GetString("OutLedGroupAlarm2", resourceCulture);
            }
        }
        
        public static string OutPcnControl {
            get {
                return ResourceManager.GetString("OutPcnControl", resourceCulture);
            }
        }
        
        public static string OutPcnControl_2 {
            get {
                return ResourceManager.GetString("OutPcnControl_2", resourceCulture);
            }
        }
        
        public static string OutPcnControl1 {
            get {
                return ResourceManager.GetString("OutPcnControl1", resourceCulture);
            }
        }
        
        public static string Output {
            get {
                return ResourceManager.GetString("Output", resourceCulture);
            }
        }
        
        public static string OutputControl {
            get {
                return ResourceManager.GetString("OutputControl", resourceCulture);
            }
        }
        
        public static string OutputFrom {
            get {
                return ResourceManager.GetString("OutputFrom", resourceCulture);
            }
        }
        
        public static string OutputNum {
            get {
                return ResourceManager.GetString("OutputNum", resourceCulture);
            }
        }
        
        public static string OutputNumber {
            get {
                return ResourceManager.GetString("OutputNumber", resourceCulture);
            }
        }
        
        public static string Outputs {
            get {
                return ResourceManager.GetString("Outputs", resourceCulture);
            }
        }
        
        public static string OutputsRemoteControl {
            get {
                return ResourceManager.GetString("OutputsRemoteControl", resourceCulture);
            }
        }
        
        public static string OutputType {
            get {
                return ResourceManager.GetString("OutputType", resourceCulture);
            }
        }
        
        public static string OutReady {
            get {
                return ResourceManager.GetString("OutReady", resourceCulture);
            }
        }
        
        public static string OutReady_13 {
            get {
                return ResourceManager.GetString("OutReady_13", resourceCulture);
            }
        }
        
        public static string OutRemoteLED {
            get {
                return ResourceManager.GetString("OutRemoteLED", resourceCulture);
            }
        }
        
        public static string OutRemoteLED_1 {
            get {
                return ResourceManager.GetString("OutRemoteLED_1", resourceCulture);
            }
        }
        
        public static string OutRemoteLEDAndArm_M2 {
            get {
                return ResourceManager.GetString("OutRemoteLEDAndArm_M2", resourceCulture);
            }
        }
        
        public static string OutRemoteLedDelay {
            get {
                return ResourceManager.GetString("OutRemoteLedDelay", resourceCulture);
            }
        }
        
        public static string OutRemoteLedDelayAlarm {
            get {
                return ResourceManager.GetString("OutRemoteLedDelayAlarm", resourceCulture);
            }
        }
        
        public static string OutsDescription {
            get {
                return ResourceManager.GetString("OutsDescription", resourceCulture);
            }
        }
        
        public static string OutSiren {
            get {
                return ResourceManager.GetString("OutSiren", resourceCulture);
            }
        }
        
        public static string OutSirenPM_M2 {
            get {
                return ResourceManager.GetString("OutSirenPM_M2", resourceCulture);
            }
        }
        
        public static int OutsPerLun {
            get {
                object obj = ResourceManager.GetObject("OutsPerLun", resourceCulture);
                return ((int)(obj));
            }
        }
        
        public static string OutsUsingLun11m9 {
            get {
                return ResourceManager.GetString("OutsUsingLun11m9", resourceCulture);
            }
        }
        
        public static string OutsUsingLun19 {
            get {
                return ResourceManager.GetString("OutsUsingLun19", resourceCulture);
            }
        }
        
        public static string OutsUsingLun25m2 {
            get {
                return ResourceManager.GetString("OutsUsingLun25m2", resourceCulture);
            }
        }
        
        public static string OutTrouble {
            get {
                return ResourceManager.GetString("OutTrouble", resourceCulture);
            }
        }
        
        public static string OutUnderDures_M2 {
            get {
                return ResourceManager.GetString("OutUnderDures_M2", resourceCulture);
            }
        }
        
        public static string OutZone {
            get {
                return ResourceManager.GetString("OutZone", resourceCulture);
            }
        }
        
        public static string OutZoneRepeat {
            get {
                return ResourceManager.GetString("OutZoneRepeat", resourceCulture);
            }
        }
        
        public static string OutZoneRepeatBlink {
            get {
                return ResourceManager.GetString("OutZoneRepeatBlink", resourceCulture);
            }
        }
        
        public static string OutZoneRepeatBlink_M2 {
            get {
                return ResourceManager.GetString("OutZoneRepeatBlink_M2", resourceCulture);
            }
        }
        
        public static string OVFCode {
            get {
                return ResourceManager.GetString("OVFCode", resourceCulture);
            }
        }
        
        public static string OwnOutputs {
            get {
                return ResourceManager.GetString("OwnOutputs", resourceCulture);
            }
        }
        
        public static string Panel {
            get {
                return ResourceManager.GetString("Panel", resourceCulture);
            }
        }
        
        public static string PanelNum {
            get {
                return ResourceManager.GetString("PanelNum", resourceCulture);
            }
        }
        
        public static string PanicButtonKeyFobKeyBoard {
            get {
                return ResourceManager.GetString("PanicButtonKeyFobKeyBoard", resourceCulture);
            }
        }
        
        public static string RenveTro {
            get {
                return ResourceManager.GetString("RenveTro", resourceCulture);
            }
        }
        
        public static string PassedNum {
            get {
                return ResourceManager.GetString("PassedNum", resourceCulture);
            }
        }
        
        public static string PassForConfig {
            get {
                return ResourceManager.GetString("PassForConfig", resourceCulture);
            }
        }
        
        public static string PassForRemoteConfig {
            get {
                return ResourceManager.GetString("PassForRemoteConfig", resourceCulture);
            }
        }
        
        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        public static string PasswordCantDublicates {
            get {
                return ResourceManager.GetString("PasswordCantDublicates", resourceCulture);
            }
        }
        
        public static string PasswordForce {
            get {
                return ResourceManager.GetString("PasswordForce", resourceCulture);
            }
        }
        
        public static string PasswordInstaller {
            get {
                return ResourceManager.GetString("PasswordInstaller", resourceCulture);
            }
        }
        
        public static string PasswordIsUse {
            get {
                return ResourceManager.GetString("PasswordIsUse", resourceCulture);
            }
        }
        
        public static string PasswordWiFi {
            get {
                return ResourceManager.GetString("PasswordWiFi", resourceCulture);
            }
        }
        
        public static string PCBId {
            get {
                return ResourceManager.GetString("PCBId", resourceCulture);
            }
        }
        
        public static string Pcn_LanCom {
            get {
                return ResourceManager.GetString("Pcn_LanCom", resourceCulture);
            }
        }
        
        public static string Pcn_LanWifi {
            get {
                return ResourceManager.GetString("Pcn_LanWifi", resourceCulture);
            }
        }
        
        public static string Pcn_SIM1 {
            get {
                return ResourceManager.GetString("Pcn_SIM1", resourceCulture);
            }
        }
        
        public static string Pcn_SIM2 {
            get {
                return ResourceManager.GetString("Pcn_SIM2", resourceCulture);
            }
        }
        
        public static string Pcn_TK17 {
            get {
                return ResourceManager.GetString("Pcn_TK17", resourceCulture);
            }
        }
        
        public static string Pcn_Wifi {
            get {
                return ResourceManager.GetString("Pcn_Wifi", resourceCulture);
            }
        }
        
        public static string PcnBanned {
            get {
                return ResourceManager.GetString("PcnBanned", resourceCulture);
            }
        }
        
        public static string PcnLocked {
            get {
                return ResourceManager.GetString("PcnLocked", resourceCulture);
            }
        }
        
        public static string PcnLockedVoiceOff {
            get {
                return ResourceManager.GetString("PcnLockedVoiceOff", resourceCulture);
            }
        }
        
        public static string PCNViewText1 {
            get {
                return ResourceManager.GetString("PCNViewText1", resourceCulture);
            }
        }
        
        public static string PCNViewText11 {
            get {
                return ResourceManager.GetString("PCNViewText11", resourceCulture);
            }
        }
        
        public static string PCNViewText11_lun11m8 {
            get {
                return ResourceManager.GetString("PCNViewText11_lun11m8", resourceCulture);
            }
        }
        
        public static string PCNViewText12 {
            get {
                return ResourceManager.GetString("PCNViewText12", resourceCulture);
            }
        }
        
        public static string PCNViewText13 {
            get {
                return ResourceManager.GetString("PCNViewText13", resourceCulture);
            }
        }
        
        public static string PCNViewText14 {
            get {
                return ResourceManager.GetString("PCNViewText14", resourceCulture);
            }
        }
        
        public static string PCNViewText15 {
            get {
                return ResourceManager.GetString("PCNViewText15", resourceCulture);
            }
        }
        
        public static string PeriodInactiveSimTest {
            get {
                return ResourceManager.GetString("PeriodInactiveSimTest", resourceCulture);
            }
        }
        
        public static string PeriodLanComTest {
            get {
                return ResourceManager.GetString("PeriodLanComTest", resourceCulture);
            }
        }
        
        public static string PeriodSendCSDTest {
            get {
                return ResourceManager.GetString("PeriodSendCSDTest", resourceCulture);
            }
        }
        
        public static string PeriodSendCSDVoice {
            get {
                return ResourceManager.GetString("PeriodSendCSDVoice", resourceCulture);
            }
        }
        
        public static string PeriodSendGPRSTest {
            get {
                return ResourceManager.GetString("PeriodSendGPRSTest", resourceCulture);
            }
        }
        
        public static string PeriodSendTest {
            get {
                return ResourceManager.GetString("PeriodSendTest", resourceCulture);
            }
        }
        
        public static string PeriodSendTestLanWiFi {
            get {
                return ResourceManager.GetString("PeriodSendTestLanWiFi", resourceCulture);
            }
        }
        
        public static string PeriodSendTestSMS {
            get {
                return ResourceManager.GetString("PeriodSendTestSMS", resourceCulture);
            }
        }
        
        public static string PeriodSendTestWiFi {
            get {
                return ResourceManager.GetString("PeriodSendTestWiFi", resourceCulture);
            }
        }
        
        public static string PeriodSendVoiceTest {
            get {
                return ResourceManager.GetString("PeriodSendVoiceTest", resourceCulture);
            }
        }
        
        public static string PeriodTest {
            get {
                return ResourceManager.GetString("PeriodTest", resourceCulture);
            }
        }
        
        public static string PeriodTestingCSDGreaterGPRS {
            get {
                return ResourceManager.GetString("PeriodTestingCSDGreaterGPRS", resourceCulture);
            }
        }
        
        public static string PeriodTestingInactiveSimMustBe0 {
            get {
                return ResourceManager.GetString("PeriodTestingInactiveSimMustBe0", resourceCulture);
            }
        }
        
        public static string PeriodTestingSim1LessSim2 {
            get {
                return ResourceManager.GetString("PeriodTestingSim1LessSim2", resourceCulture);
            }
        }
        
        public static string PeriodTestingVoiceGreaterGPRS {
            get {
                return ResourceManager.GetString("PeriodTestingVoiceGreaterGPRS", resourceCulture);
            }
        }
        
        public static string Permission {
            get {
                return ResourceManager.GetString("Permission", resourceCulture);
            }
        }
        
        public static string PetFilter {
            get {
                return ResourceManager.GetString("PetFilter", resourceCulture);
            }
        }
        
        public static string PetImmune {
            get {
                return ResourceManager.GetString("PetImmune", resourceCulture);
            }
        }
        
        public static string Phoenix {
            get {
                return ResourceManager.GetString("Phoenix", resourceCulture);
            }
        }
        
        public static string PhoneAlreadyExists {
            get {
                return ResourceManager.GetString("PhoneAlreadyExists", resourceCulture);
            }
        }
        
        public static string PhoneNumber {
            get {
                return ResourceManager.GetString("PhoneNumber", resourceCulture);
            }
        }
        
        public static string PhoneNumSentInternet {
            get {
                return ResourceManager.GetString("PhoneNumSentInternet", resourceCulture);
            }
        }
        
        public static string PictureRate {
            get {
                return ResourceManager.GetString("PictureRate", resourceCulture);
            }
        }
        
        public static string PicturesOfEvents {
            get {
                return ResourceManager.GetString("PicturesOfEvents", resourceCulture);
            }
        }
        
        public static string PleaseEnterIp {
            get {
                return ResourceManager.GetString("PleaseEnterIp", resourceCulture);
            }
        }
        
        public static string PM_Alarm_Common {
            get {
                return ResourceManager.GetString("PM_Alarm_Common", resourceCulture);
            }
        }
        
        public static string PM_Alarm_Group1 {
            get {
                return ResourceManager.GetString("PM_Alarm_Group1", resourceCulture);
            }
        }
        
        public static string PM_Alarm_Group2 {
            get {
                return ResourceManager.GetString("PM_Alarm_Group2", resourceCulture);
            }
        }
        
        public static string PM_Armed_Group1 {
            get {
                return ResourceManager.GetString("PM_Armed_Group1", resourceCulture);
            }
        }
        
        public static string PM_Armed_Group2 {
            get {
                return ResourceManager.GetString("PM_Armed_Group2", resourceCulture);
            }
        }
        
        public static string PM_ExtLed_Group1 {
            get {
                return ResourceManager.GetString("PM_ExtLed_Group1", resourceCulture);
            }
        }
        
        public static string PM_ExtLed_Group2 {
            get {
                return ResourceManager.GetString("PM_ExtLed_Group2", resourceCulture);
            }
        }
        
        public static string PM_PCN {
            get {
                return ResourceManager.GetString("PM_PCN", resourceCulture);
            }
        }
        
        public static string PM_Siren {
            get {
                return ResourceManager.GetString("PM_Siren", resourceCulture);
            }
        }
        
        public static string PM_Siren_wAck {
            get {
                return ResourceManager.GetString("PM_Siren_wAck", resourceCulture);
            }
        }
        
        public static string PM_User_Group1 {
            get {
                return ResourceManager.GetString("PM_User_Group1", resourceCulture);
            }
        }
        
        public static string PM_User_Group2 {
            get {
                return ResourceManager.GetString("PM_User_Group2", resourceCulture);
            }
        }
        
        public static string Polarity {
            get {
                return ResourceManager.GetString("Polarity", resourceCulture);
            }
        }
        
        public static string Port {
            get {
                return ResourceManager.GetString("Port", resourceCulture);
            }
        }
        
        public static string PortCU {
            get {
                return ResourceManager.GetString("PortCU", resourceCulture);
            }
        }
        
        public static string PowerOffCode {
            get {
                return ResourceManager.GetString("PowerOffCode", resourceCulture);
            }
        }
        
        public static string PowerOnCode {
            get {
                return ResourceManager.GetString("PowerOnCode", resourceCulture);
            }
        }
        
        public static string PowerSavingModeWhenMobileServiceUnavailable {
            get {
                return ResourceManager.GetString("PowerSavingModeWhenMobileServiceUnavailable", resourceCulture);
            }
        }
        
        public static string PowerSupply {
            get {
                return ResourceManager.GetString("PowerSupply", resourceCulture);
            }
        }
        
        public static string PrefferedDNS {
            get {
                return ResourceManager.GetString("PrefferedDNS", resourceCulture);
            }
        }
        
        public static string Previous {
            get {
                return ResourceManager.GetString("Previous", resourceCulture);
            }
        }
        
        public static string PriorityChannels {
            get {
                return ResourceManager.GetString("PriorityChannels", resourceCulture);
            }
        }
        
        public static string ProcessingDelayAfterSwitchingOn {
            get {
                return ResourceManager.GetString("ProcessingDelayAfterSwitchingOn", resourceCulture);
            }
        }
        
        public static string ProcType {
            get {
                return ResourceManager.GetString("ProcType", resourceCulture);
            }
        }
        
        public static string ProtectAccidentalPressButton {
            get {
                return ResourceManager.GetString("ProtectAccidentalPressButton", resourceCulture);
            }
        }
        
        public static string ProtectionAndSecurity {
            get {
                return ResourceManager.GetString("ProtectionAndSecurity", resourceCulture);
            }
        }
        
        public static string Protocol {
            get {
                return ResourceManager.GetString("Protocol", resourceCulture);
            }
        }
        
        public static string Pulse {
            get {
                return ResourceManager.GetString("Pulse", resourceCulture);
            }
        }
        
        public static string PulseDialing {
            get {
                return ResourceManager.GetString("PulseDialing", resourceCulture);
            }
        }
        
        public static string QuickArming {
            get {
                return ResourceManager.GetString("QuickArming", resourceCulture);
            }
        }
        
        public static string QuickSetting {
            get {
                return ResourceManager.GetString("QuickSetting", resourceCulture);
            }
        }
        
        public static string QuickSystemSetupWizard {
            get {
                return ResourceManager.GetString("QuickSystemSetupWizard", resourceCulture);
            }
        }
        
        public static string QuickZone {
            get {
                return ResourceManager.GetString("QuickZone", resourceCulture);
            }
        }
        
        public static string Quiet {
            get {
                return ResourceManager.GetString("Quiet", resourceCulture);
            }
        }
        
        public static string RadioDeviceAdded {
            get {
                return ResourceManager.GetString("RadioDeviceAdded", resourceCulture);
            }
        }
        
        public static string RadioDevices {
            get {
                return ResourceManager.GetString("RadioDevices", resourceCulture);
            }
        }
        
        public static string RadioDeviceType {
            get {
                return ResourceManager.GetString("RadioDeviceType", resourceCulture);
            }
        }
        
        public static string RadioID {
            get {
                return ResourceManager.GetString("RadioID", resourceCulture);
            }
        }
        
        public static string RadioKeyFob {
            get {
                return ResourceManager.GetString("RadioKeyFob", resourceCulture);
            }
        }
        
        public static string RadioOutputs {
            get {
                return ResourceManager.GetString("RadioOutputs", resourceCulture);
            }
        }
        
        public static string RadioSirens {
            get {
                return ResourceManager.GetString("RadioSirens", resourceCulture);
            }
        }
        
        public static string RadioSubsystem {
            get {
                return ResourceManager.GetString("RadioSubsystem", resourceCulture);
            }
        }
        
        public static string RadioSystem {
            get {
                return ResourceManager.GetString("RadioSystem", resourceCulture);
            }
        }
        
        public static string Radiozones {
            get {
                return ResourceManager.GetString("Radiozones", resourceCulture);
            }
        }
        
        public static string Rate0_3 {
            get {
                return ResourceManager.GetString("Rate0_3", resourceCulture);
            }
        }
        
        public static string Rate0_5 {
            get {
                return ResourceManager.GetString("Rate0_5", resourceCulture);
            }
        }
        
        public static string Rate1 {
            get {
                return ResourceManager.GetString("Rate1", resourceCulture);
            }
        }
        
        public static string Rate1_4 {
            get {
                return ResourceManager.GetString("Rate1_4", resourceCulture);
            }
        }
        
        public static string Rate2 {
            get {
                return ResourceManager.GetString("Rate2", resourceCulture);
            }
        }
        
        public static string Rate5 {
            get {
                return ResourceManager.GetString("Rate5", resourceCulture);
            }
        }
        
        public static string RC_60 {
            get {
                return ResourceManager.GetString("RC_60", resourceCulture);
            }
        }
        
        public static string RC_60_9 {
            get {
                return ResourceManager.GetString("RC_60_9", resourceCulture);
            }
        }
        
        public static string Read {
            get {
                return ResourceManager.GetString("Read", resourceCulture);
            }
        }
        
        public static string ReadAddress {
            get {
                return ResourceManager.GetString("ReadAddress", resourceCulture);
            }
        }
        
        public static string ReadConfig {
            get {
                return ResourceManager.GetString("ReadConfig", resourceCulture);
            }
        }
        
        public static string ReadConfiguration {
            get {
                return ResourceManager.GetString("ReadConfiguration", resourceCulture);
            }
        }
        
        public static string ReadConfigurationWOPCN {
            get {
                return ResourceManager.GetString("ReadConfigurationWOPCN", resourceCulture);
            }
        }
        
        public static string ReaderLunAir {
            get {
                return ResourceManager.GetString("ReaderLunAir", resourceCulture);
            }
        }
        
        public static string ReadErrorDeviceArmed {
            get {
                return ResourceManager.GetString("ReadErrorDeviceArmed", resourceCulture);
            }
        }
        
        public static string ReadErrorGroupArmed {
            get {
                return ResourceManager.GetString("ReadErrorGroupArmed", resourceCulture);
            }
        }
        
        public static string ReaderTM_Lind_RFID25 {
            get {
                return ResourceManager.GetString("ReaderTM_Lind_RFID25", resourceCulture);
            }
        }
        
        public static string ReadEventJournal {
            get {
                return ResourceManager.GetString("ReadEventJournal", resourceCulture);
            }
        }
        
        public static string ReadIMEI {
            get {
                return ResourceManager.GetString("ReadIMEI", resourceCulture);
            }
        }
        
        public static string ReadKey {
            get {
                return ResourceManager.GetString("ReadKey", resourceCulture);
            }
        }
        
        public static string ReadKeyConfiguration {
            get {
                return ResourceManager.GetString("ReadKeyConfiguration", resourceCulture);
            }
        }
        
        public static string ReadKeysWOPCN {
            get {
                return ResourceManager.GetString("ReadKeysWOPCN", resourceCulture);
            }
        }
        
        public static string ReadSimParam {
            get {
                return ResourceManager.GetString("ReadSimParam", resourceCulture);
            }
        }
        
        public static string Ready {
            get {
                return ResourceManager.GetString("Ready", resourceCulture);
            }
        }
        
        public static string ReadyQkSt {
            get {
                return ResourceManager.GetString("ReadyQkSt", resourceCulture);
            }
        }
        
        public static string ReceivedUnknownData {
            get {
                return ResourceManager.GetString("ReceivedUnknownData", resourceCulture);
            }
        }
        
        public static string RecipientNumber {
            get {
                return ResourceManager.GetString("RecipientNumber", resourceCulture);
            }
        }
        
        public static string RecognizeAnswerSignal {
            get {
                return ResourceManager.GetString("RecognizeAnswerSignal", resourceCulture);
            }
        }
        
        public static string RecognizeBusySignal {
            get {
                return ResourceManager.GetString("RecognizeBusySignal", resourceCulture);
            }
        }
        
        public static string ReducingSIM_card_balance {
            get {
                return ResourceManager.GetString("ReducingSIM_card_balance", resourceCulture);
            }
        }
        
        public static string ReedSwitchTilt {
            get {
                return ResourceManager.GetString("ReedSwitchTilt", resourceCulture);
            }
        }
        
        public static string RemoteActionComplete {
            get {
                return ResourceManager.GetString("RemoteActionComplete", resourceCulture);
            }
        }
        
        public static string RemoteConf19 {
            get {
                return ResourceManager.GetString("RemoteConf19", resourceCulture);
            }
        }
        
        public static string RemoteConfigDisabled {
            get {
                return ResourceManager.GetString("RemoteConfigDisabled", resourceCulture);
            }
        }
        
        public static string RemoteConfigErrorTryAgain {
            get {
                return ResourceManager.GetString("RemoteConfigErrorTryAgain", resourceCulture);
            }
        }
        
        public static string RemoteConfigNonSet {
            get {
                return ResourceManager.GetString("RemoteConfigNonSet", resourceCulture);
            }
        }
        
        public static string RemoteConfiguration {
            get {
                return ResourceManager.GetString("RemoteConfiguration", resourceCulture);
            }
        }
        
        public static string RemoteConfigurationDisabled {
            get {
                return ResourceManager.GetString("RemoteConfigurationDisabled", resourceCulture);
            }
        }
        
        public static string RemoteConnectionEstablished {
            get {
                return ResourceManager.GetString("RemoteConnectionEstablished", resourceCulture);
            }
        }
        
        public static string RemoteControl {
            get {
                return ResourceManager.GetString("RemoteControl", resourceCulture);
            }
        }
        
        public static string RemoteDevId {
            get {
                return ResourceManager.GetString("RemoteDevId", resourceCulture);
            }
        }
        
        public static string RemoteLEDAndArm {
            get {
                return ResourceManager.GetString("RemoteLEDAndArm", resourceCulture);
            }
        }
        
        public static string RemoteLedGgroup {
            get {
                return ResourceManager.GetString("RemoteLedGgroup", resourceCulture);
            }
        }
        
        public static string RemoteReadKeysCommand {
            get {
                return ResourceManager.GetString("RemoteReadKeysCommand", resourceCulture);
            }
        }
        
        public static string RemoteRequest {
            get {
                return ResourceManager.GetString("RemoteRequest", resourceCulture);
            }
        }
        
        public static string RemoteRequestCode {
            get {
                return ResourceManager.GetString("RemoteRequestCode", resourceCulture);
            }
        }
        
        public static string RemoteRequestCodeForce {
            get {
                return ResourceManager.GetString("RemoteRequestCodeForce", resourceCulture);
            }
        }
        
        public static string RemoteRequestKey {
            get {
                return ResourceManager.GetString("RemoteRequestKey", resourceCulture);
            }
        }
        
        public static string RemoteUpdate {
            get {
                return ResourceManager.GetString("RemoteUpdate", resourceCulture);
            }
        }
        
        public static string RemoteUpdateApn {
            get {
                return ResourceManager.GetString("RemoteUpdateApn", resourceCulture);
            }
        }
        
        public static string RemoteVerApp {
            get {
                return ResourceManager.GetString("RemoteVerApp", resourceCulture);
            }
        }
        
        public static string RemoteVerBoot {
            get {
                return ResourceManager.GetString("RemoteVerBoot", resourceCulture);
            }
        }
        
        public static string RemoteWriteKeysCommand {
            get {
                return ResourceManager.GetString("RemoteWriteKeysCommand", resourceCulture);
            }
        }
        
        public static string Repeater {
            get {
                return ResourceManager.GetString("Repeater", resourceCulture);
            }
        }
        
        public static string Repeater1 {
            get {
                return ResourceManager.GetString("Repeater1", resourceCulture);
            }
        }
        
        public static string RepeaterSH {
            get {
                return ResourceManager.GetString("RepeaterSH", resourceCulture);
            }
        }
        
        public static string RepeaterSH_L19 {
            get {
                return ResourceManager.GetString("RepeaterSH_L19", resourceCulture);
            }
        }
        
        public static string RequestCheckBalance {
            get {
                return ResourceManager.GetString("RequestCheckBalance", resourceCulture);
            }
        }
        
        public static string ReseCodeCid {
            get {
                return ResourceManager.GetString("ReseCodeCid", resourceCulture);
            }
        }
        
        public static string Resolution320x240 {
            get {
                return ResourceManager.GetString("Resolution320x240", resourceCulture);
            }
        }
        
        public static string Resolution360x288 {
            get {
                return ResourceManager.GetString("Resolution360x288", resourceCulture);
            }
        }
        
        public static string Resolution640x480 {
            get {
                return ResourceManager.GetString("Resolution640x480", resourceCulture);
            }
        }
        
        public static string Resolution720x576 {
            get {
                return ResourceManager.GetString("Resolution720x576", resourceCulture);
            }
        }
        
        public static string Restore {
            get {
                return ResourceManager.GetString("Restore", resourceCulture);
            }
        }
        
        public static string ReturnToMainSim {
            get {
                return ResourceManager.GetString("ReturnToMainSim", resourceCulture);
            }
        }
        
        public static string RevPCB {
            get {
                return ResourceManager.GetString("RevPCB", resourceCulture);
            }
        }
        
        public static string Ritm {
            get {
                return ResourceManager.GetString("Ritm", resourceCulture);
            }
        }
        
        public static string RITMProtocol {
            get {
                return ResourceManager.GetString("RITMProtocol", resourceCulture);
            }
        }
        
        public static string RuleSortingChannels {
            get {
                return ResourceManager.GetString("RuleSortingChannels", resourceCulture);
            }
        }
        
        public static string Saturday {
            get {
                return ResourceManager.GetString("Saturday", resourceCulture);
            }
        }
        
        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        public static string SaveGtpSettings {
            get {
                return ResourceManager.GetString("SaveGtpSettings", resourceCulture);
            }
        }
        
        public static string Schedule {
            get {
                return ResourceManager.GetString("Schedule", resourceCulture);
            }
        }
        
        public static string ScheduleMayNotWork {
            get {
                return ResourceManager.GetString("ScheduleMayNotWork", resourceCulture);
            }
        }
        
        public static string ScheduleTimeFormat {
            get {
                return ResourceManager.GetString("ScheduleTimeFormat", resourceCulture);
            }
        }
        
        public static string Second {
            get {
                return ResourceManager.GetString("Second", resourceCulture);
            }
        }
        
        public static string SecondPhoneNum {
            get {
                return ResourceManager.GetString("SecondPhoneNum", resourceCulture);
            }
        }
        
        public static string Seconds {
            get {
                return ResourceManager.GetString("Seconds", resourceCulture);
            }
        }
        
        public static string SecondTriggerAlarm {
            get {
                return ResourceManager.GetString("SecondTriggerAlarm", resourceCulture);
            }
        }
        
        public static string SecurityCompany {
            get {
                return ResourceManager.GetString("SecurityCompany", resourceCulture);
            }
        }
        
        public static string SecurityModeWiFi {
            get {
                return ResourceManager.GetString("SecurityModeWiFi", resourceCulture);
            }
        }
        
        public static string SelectCMS_1 {
            get {
                return ResourceManager.GetString("SelectCMS_1", resourceCulture);
            }
        }
        
        public static string SelectionRs232 {
            get {
                return ResourceManager.GetString("SelectionRs232", resourceCulture);
            }
        }
        
        public static string SendArmed {
            get {
                return ResourceManager.GetString("SendArmed", resourceCulture);
            }
        }
        
        public static string SendArmingFast {
            get {
                return ResourceManager.GetString("SendArmingFast", resourceCulture);
            }
        }
        
        public static string SendCodeInterference {
            get {
                return ResourceManager.GetString("SendCodeInterference", resourceCulture);
            }
        }
        
        public static string SendDisarmed {
            get {
                return ResourceManager.GetString("SendDisarmed", resourceCulture);
            }
        }
        
        public static string SendDisarmingFall {
            get {
                return ResourceManager.GetString("SendDisarmingFall", resourceCulture);
            }
        }
        
        public static string SendEventThrough {
            get {
                return ResourceManager.GetString("SendEventThrough", resourceCulture);
            }
        }
        
        public static string SendFire {
            get {
                return ResourceManager.GetString("SendFire", resourceCulture);
            }
        }
        
        public static string SendImageOnAlarmButton {
            get {
                return ResourceManager.GetString("SendImageOnAlarmButton", resourceCulture);
            }
        }
        
        public static string SendPowerOff {
            get {
                return ResourceManager.GetString("SendPowerOff", resourceCulture);
            }
        }
        
        public static string SendPowerOn {
            get {
                return ResourceManager.GetString("SendPowerOn", resourceCulture);
            }
        }
        
        public static string SendResetFire {
            get {
                return ResourceManager.GetString("SendResetFire", resourceCulture);
            }
        }
        
        public static string SendStayAtHome {
            get {
                return ResourceManager.GetString("SendStayAtHome", resourceCulture);
            }
        }
        
        public static string SendTamperWlrsAlarm {
            get {
                return ResourceManager.GetString("SendTamperWlrsAlarm", resourceCulture);
            }
        }
        
        public static string SendTamperWlrsRestore {
            get {
                return ResourceManager.GetString("SendTamperWlrsRestore", resourceCulture);
            }
        }
        
        public static string SendTestWhenSessionStarted {
            get {
                return ResourceManager.GetString("SendTestWhenSessionStarted", resourceCulture);
            }
        }
        
        public static string Sensitivity {
            get {
                return ResourceManager.GetString("Sensitivity", resourceCulture);
            }
        }
        
        public static string SensitivityAUDIO {
            get {
                return ResourceManager.GetString("SensitivityAUDIO", resourceCulture);
            }
        }
        
        public static string SensitivityPIR {
            get {
                return ResourceManager.GetString("SensitivityPIR", resourceCulture);
            }
        }
        
        public static string SensorAutorestoreTimeout {
            get {
                return ResourceManager.GetString("SensorAutorestoreTimeout", resourceCulture);
            }
        }
        
        public static string SensorLossTimeout {
            get {
                return ResourceManager.GetString("SensorLossTimeout", resourceCulture);
            }
        }
        
        public static string SensorMode {
            get {
                return ResourceManager.GetString("SensorMode", resourceCulture);
            }
        }
        
        public static string SensorMotion {
            get {
                return ResourceManager.GetString("SensorMotion", resourceCulture);
            }
        }
        
        public static string SensorSettings {
            get {
                return ResourceManager.GetString("SensorSettings", resourceCulture);
            }
        }
        
        public static string SensorSettingsCrow {
            get {
                return ResourceManager.GetString("SensorSettingsCrow", resourceCulture);
            }
        }
        
        public static string SensorShock {
            get {
                return ResourceManager.GetString("SensorShock", resourceCulture);
            }
        }
        
        public static string SensorTilt {
            get {
                return ResourceManager.GetString("SensorTilt", resourceCulture);
            }
        }
        
        public static string SensorTiltMotion {
            get {
                return ResourceManager.GetString("SensorTiltMotion", resourceCulture);
            }
        }
        
        public static string SensorType {
            get {
                return ResourceManager.GetString("SensorType", resourceCulture);
            }
        }
        
        public static string September {
            get {
                return ResourceManager.GetString("September", resourceCulture);
            }
        }
        
        public static string ServerSntpIp {
            get {
                return ResourceManager.GetString("ServerSntpIp", resourceCulture);
            }
        }
        
        public static string ServerUpdateIp {
            get {
                return ResourceManager.GetString("ServerUpdateIp", resourceCulture);
            }
        }
        
        public static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }
        
        public static string SettingsMessage {
            get {
                return ResourceManager.GetString("SettingsMessage", resourceCulture);
            }
        }
        
        public static string SettingWiFi_3 {
            get {
                return ResourceManager.GetString("SettingWiFi_3", resourceCulture);
            }
        }
        
        public static string SetVoltage15V {
            get {
                return ResourceManager.GetString("SetVoltage15V", resourceCulture);
            }
        }
        
        public static string SeventyPercent {
            get {
                return ResourceManager.GetString("SeventyPercent", resourceCulture);
            }
        }
        
        public static string ShockSensitivity {
            get {
                return ResourceManager.GetString("ShockSensitivity", resourceCulture);
            }
        }
        
        public static string ShockSensorSensitivity {
            get {
                return ResourceManager.GetString("ShockSensorSensitivity", resourceCulture);
            }
        }
        
        public static string SignalStrength {
            get {
                return ResourceManager.GetString("SignalStrength", resourceCulture);
            }
        }
        
        public static string SilentPanicButton {
            get {
                return ResourceManager.GetString("SilentPanicButton", resourceCulture);
            }
        }
        
        public static string SIMCard1 {
            get {
                return ResourceManager.GetString("SIMCard1", resourceCulture);
            }
        }
        
        public static string SIMCard2 {
            get {
                return ResourceManager.GetString("SIMCard2", resourceCulture);
            }
        }
        
        public static string SimCardDataError {
            get {
                return ResourceManager.GetString("SimCardDataError", resourceCulture);
            }
        }
        
        public static string SimCards {
            get {
                return ResourceManager.GetString("SimCards", resourceCulture);
            }
        }
        
        public static string SirenConfirmation {
            get {
                return ResourceManager.GetString("SirenConfirmation", resourceCulture);
            }
        }
        
        public static string SirenConfirmationAdd {
            get {
                return ResourceManager.GetString("SirenConfirmationAdd", resourceCulture);
            }
        }
        
        public static string SirenControl {
            get {
                return ResourceManager.GetString("SirenControl", resourceCulture);
            }
        }
        
        public static string SirenControl_Lun25m2 {
            get {
                return ResourceManager.GetString("SirenControl_Lun25m2", resourceCulture);
            }
        }
        
        public static string SirenDuration {
            get {
                return ResourceManager.GetString("SirenDuration", resourceCulture);
            }
        }
        
        public static string SirenKeyboard {
            get {
                return ResourceManager.GetString("SirenKeyboard", resourceCulture);
            }
        }
        
        public static string SirenKeyboard1 {
            get {
                return ResourceManager.GetString("SirenKeyboard1", resourceCulture);
            }
        }
        
        public static string SirenOutputMode {
            get {
                return ResourceManager.GetString("SirenOutputMode", resourceCulture);
            }
        }
        
        public static string SirenPM {
            get {
                return ResourceManager.GetString("SirenPM", resourceCulture);
            }
        }
        
        public static string Sirens {
            get {
                return ResourceManager.GetString("Sirens", resourceCulture);
            }
        }
        
        public static string SirensUsingLun11m9 {
            get {
                return ResourceManager.GetString("SirensUsingLun11m9", resourceCulture);
            }
        }
        
        public static string SirensUsingLun19 {
            get {
                return ResourceManager.GetString("SirensUsingLun19", resourceCulture);
            }
        }
        
        public static string SirensUsingLun25m2 {
            get {
                return ResourceManager.GetString("SirensUsingLun25m2", resourceCulture);
            }
        }
        
        public static string SixtyPercent {
            get {
                return ResourceManager.GetString("SixtyPercent", resourceCulture);
            }
        }
        
        public static string SleepMode {
            get {
                return ResourceManager.GetString("SleepMode", resourceCulture);
            }
        }
        
        public static string Smoke {
            get {
                return ResourceManager.GetString("Smoke", resourceCulture);
            }
        }
        
        public static string SmsModeSelect {
            get {
                return ResourceManager.GetString("SmsModeSelect", resourceCulture);
            }
        }
        
        public static string SmsTestDisable {
            get {
                return ResourceManager.GetString("SmsTestDisable", resourceCulture);
            }
        }
        
        public static string SmsText {
            get {
                return ResourceManager.GetString("SmsText", resourceCulture);
            }
        }
        
        public static string Sound {
            get {
                return ResourceManager.GetString("Sound", resourceCulture);
            }
        }
        
        public static string SoundLevel {
            get {
                return ResourceManager.GetString("SoundLevel", resourceCulture);
            }
        }
        
        public static string SoundTest {
            get {
                return ResourceManager.GetString("SoundTest", resourceCulture);
            }
        }
        
        public static string Speakerphone {
            get {
                return ResourceManager.GetString("Speakerphone", resourceCulture);
            }
        }
        
        public static string SpecifyDevice {
            get {
                return ResourceManager.GetString("SpecifyDevice", resourceCulture);
            }
        }
        
        public static string SpecifyTimeEvents {
            get {
                return ResourceManager.GetString("SpecifyTimeEvents", resourceCulture);
            }
        }
        
        public static string StandardMode {
            get {
                return ResourceManager.GetString("StandardMode", resourceCulture);
            }
        }
        
        public static string StartDisarming {
            get {
                return ResourceManager.GetString("StartDisarming", resourceCulture);
            }
        }
        
        public static string StartTime {
            get {
                return ResourceManager.GetString("StartTime", resourceCulture);
            }
        }
        
        public static string State220andCMS {
            get {
                return ResourceManager.GetString("State220andCMS", resourceCulture);
            }
        }
        
        public static string StateGtLink {
            get {
                return ResourceManager.GetString("StateGtLink", resourceCulture);
            }
        }
        
        public static string StayHomeSchedule {
            get {
                return ResourceManager.GetString("StayHomeSchedule", resourceCulture);
            }
        }
        
        public static string Step_1_SelectCMS {
            get {
                return ResourceManager.GetString("Step_1_SelectCMS", resourceCulture);
            }
        }
        
        public static string Step_2_AddRadioDevice {
            get {
                return ResourceManager.GetString("Step_2_AddRadioDevice", resourceCulture);
            }
        }
        
        public static string Step_3_GtpIdForCMS {
            get {
                return ResourceManager.GetString("Step_3_GtpIdForCMS", resourceCulture);
            }
        }
        
        public static string Step_3_SettingWiFi {
            get {
                return ResourceManager.GetString("Step_3_SettingWiFi", resourceCulture);
            }
        }
        
        public static string Step_4_SaveGtpSettings {
            get {
                return ResourceManager.GetString("Step_4_SaveGtpSettings", resourceCulture);
            }
        }
        
        public static string Step_4_UpdateGtp {
            get {
                return ResourceManager.GetString("Step_4_UpdateGtp", resourceCulture);
            }
        }
        
        public static string Step_5_GtpIsReadyToUse {
            get {
                return ResourceManager.GetString("Step_5_GtpIsReadyToUse", resourceCulture);
            }
        }
        
        public static string StrConfigRd {
            get {
                return ResourceManager.GetString("StrConfigRd", resourceCulture);
            }
        }
        
        public static string StrConfigWr {
            get {
                return ResourceManager.GetString("StrConfigWr", resourceCulture);
            }
        }
        
        public static string SubnetMask {
            get {
                return ResourceManager.GetString("SubnetMask", resourceCulture);
            }
        }
        
        public static string SummerTime {
            get {
                return ResourceManager.GetString("SummerTime", resourceCulture);
            }
        }
        
        public static string Sunday {
            get {
                return ResourceManager.GetString("Sunday", resourceCulture);
            }
        }
        
        public static string Switch {
            get {
                return ResourceManager.GetString("Switch", resourceCulture);
            }
        }
        
        public static string SynchronizationExtra {
            get {
                return ResourceManager.GetString("SynchronizationExtra", resourceCulture);
            }
        }
        
        public static string SystemArmed {
            get {
                return ResourceManager.GetString("SystemArmed", resourceCulture);
            }
        }
        
        public static string SystemPswdSelection {
            get {
                return ResourceManager.GetString("SystemPswdSelection", resourceCulture);
            }
        }
        
        public static string Tampere {
            get {
                return ResourceManager.GetString("Tampere", resourceCulture);
            }
        }
        
        public static string TamperForSensors {
            get {
                return ResourceManager.GetString("TamperForSensors", resourceCulture);
            }
        }
        
        public static string TamperTurnOff {
            get {
                return ResourceManager.GetString("TamperTurnOff", resourceCulture);
            }
        }
        
        public static string TCP {
            get {
                return ResourceManager.GetString("TCP", resourceCulture);
            }
        }
        
        public static string TcpSUR_GARD {
            get {
                return ResourceManager.GetString("TcpSUR_GARD", resourceCulture);
            }
        }
        
        public static string TelephoneLinePullUp {
            get {
                return ResourceManager.GetString("TelephoneLinePullUp", resourceCulture);
            }
        }
        
        public static string TemperatureThreshold {
            get {
                return ResourceManager.GetString("TemperatureThreshold", resourceCulture);
            }
        }
        
        public static string TerminalDescription {
            get {
                return ResourceManager.GetString("TerminalDescription", resourceCulture);
            }
        }
        
        public static string TestButton {
            get {
                return ResourceManager.GetString("TestButton", resourceCulture);
            }
        }
        
        public static string TestPeriod {
            get {
                return ResourceManager.GetString("TestPeriod", resourceCulture);
            }
        }
        
        public static string TestPeriodTout {
            get {
                return ResourceManager.GetString("TestPeriodTout", resourceCulture);
            }
        }
        
        public static string Third {
            get {
                return ResourceManager.GetString("Third", resourceCulture);
            }
        }
        
        public static string ThirtyPercent {
            get {
                return ResourceManager.GetString("ThirtyPercent", resourceCulture);
            }
        }
        
        public static string ThreeShoot {
            get {
                return ResourceManager.GetString("ThreeShoot", resourceCulture);
            }
        }
        
        public static string ThroughPassageOrAlarm {
            get {
                return ResourceManager.GetString("ThroughPassageOrAlarm", resourceCulture);
            }
        }
        
        public static string Thursday {
            get {
                return ResourceManager.GetString("Thursday", resourceCulture);
            }
        }
        
        public static string Time {
            get {
                return ResourceManager.GetString("Time", resourceCulture);
            }
        }
        
        public static string TimeDifferent {
            get {
                return ResourceManager.GetString("TimeDifferent", resourceCulture);
            }
        }
        
        public static string TimeFilter {
            get {
                return ResourceManager.GetString("TimeFilter", resourceCulture);
            }
        }
        
        public static string TimeHold {
            get {
                return ResourceManager.GetString("TimeHold", resourceCulture);
            }
        }
        
        public static string TimeOut {
            get {
                return ResourceManager.GetString("TimeOut", resourceCulture);
            }
        }
        
        public static string TimeoutBeforeDialing {
            get {
                return ResourceManager.GetString("TimeoutBeforeDialing", resourceCulture);
            }
        }
        
        public static string TimeoutLossRadioSensor {
            get {
                return ResourceManager.GetString("TimeoutLossRadioSensor", resourceCulture);
            }
        }
        
        public static string TimeoutLossWirelessDevice {
            get {
                return ResourceManager.GetString("TimeoutLossWirelessDevice", resourceCulture);
            }
        }
        
        public static string TimeoutReturnToMainSim {
            get {
                return ResourceManager.GetString("TimeoutReturnToMainSim", resourceCulture);
            }
        }
        
        public static string TimeToBeep {
            get {
                return ResourceManager.GetString("TimeToBeep", resourceCulture);
            }
        }
        
        public static string TimeToPush {
            get {
                return ResourceManager.GetString("TimeToPush", resourceCulture);
            }
        }
        
        public static string TimeZoneOffsetCCP {
            get {
                return ResourceManager.GetString("TimeZoneOffsetCCP", resourceCulture);
            }
        }
        
        public static string TimeZoneToUTC {
            get {
                return ResourceManager.GetString("TimeZoneToUTC", resourceCulture);
            }
        }
        
        public static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
        
        public static string TK7 {
            get {
                return ResourceManager.GetString("TK7", resourceCulture);
            }
        }
        
        public static string To {
            get {
                return ResourceManager.GetString("To", resourceCulture);
            }
        }
        
        public static string Touchtone {
            get {
                return ResourceManager.GetString("Touchtone", resourceCulture);
            }
        }
        
        public static string ToUseSimCard {
            get {
                return ResourceManager.GetString("ToUseSimCard", resourceCulture);
            }
        }
        
        public static string ToUseTurnOffWiFi {
            get {
                return ResourceManager.GetString("ToUseTurnOffWiFi", resourceCulture);
            }
        }
        
        public static string ToUseWirelessZones {
            get {
                return ResourceManager.GetString("ToUseWirelessZones", resourceCulture);
            }
        }
        
        public static string TransmitterType {
            get {
                return ResourceManager.GetString("TransmitterType", resourceCulture);
            }
        }
        
        public static string Trouble {
            get {
                return ResourceManager.GetString("Trouble", resourceCulture);
            }
        }
        
        public static string TroubleSensor {
            get {
                return ResourceManager.GetString("TroubleSensor", resourceCulture);
            }
        }
        
        public static string Tuesday {
            get {
                return ResourceManager.GetString("Tuesday", resourceCulture);
            }
        }
        
        public static string TurningOff {
            get {
                return ResourceManager.GetString("TurningOff", resourceCulture);
            }
        }
        
        public static string TurningOn {
            get {
                return ResourceManager.GetString("TurningOn", resourceCulture);
            }
        }
        
        public static string TurnOff {
            get {
                return ResourceManager.GetString("TurnOff", resourceCulture);
            }
        }
        
        public static string TurnOffExternalPower {
            get {
                return ResourceManager.GetString("TurnOffExternalPower", resourceCulture);
            }
        }
        
        public static string TurnOn {
            get {
                return ResourceManager.GetString("TurnOn", resourceCulture);
            }
        }
        
        public static string TurnOnGPRS {
            get {
                return ResourceManager.GetString("TurnOnGPRS", resourceCulture);
            }
        }
        
        public static string TurnOnSpeakerphoneAutomatically {
            get {
                return ResourceManager.GetString("TurnOnSpeakerphoneAutomatically", resourceCulture);
            }
        }
        
        public static string TwentyPercent {
            get {
                return ResourceManager.GetString("TwentyPercent", resourceCulture);
            }
        }
        
        public static string TwoShoot {
            get {
                return ResourceManager.GetString("TwoShoot", resourceCulture);
            }
        }
        
        public static string Type {
            get {
                return ResourceManager.GetString("Type", resourceCulture);
            }
        }
        
        public static string TypeCMS {
            get {
                return ResourceManager.GetString("TypeCMS", resourceCulture);
            }
        }
        
        public static string TypeControl {
            get {
                return ResourceManager.GetString("TypeControl", resourceCulture);
            }
        }
        
        public static string TypeDTFMGenerator {
            get {
                return ResourceManager.GetString("TypeDTFMGenerator", resourceCulture);
            }
        }
        
        public static string TypeOfArming {
            get {
                return ResourceManager.GetString("TypeOfArming", resourceCulture);
            }
        }
        
        public static string TypesOfAlarms {
            get {
                return ResourceManager.GetString("TypesOfAlarms", resourceCulture);
            }
        }
        
        public static string UDP {
            get {
                return ResourceManager.GetString("UDP", resourceCulture);
            }
        }
        
        public static string UnderDures {
            get {
                return ResourceManager.GetString("UnderDures", resourceCulture);
            }
        }
        
        public static string UndoChanges {
            get {
                return ResourceManager.GetString("UndoChanges", resourceCulture);
            }
        }
        
        public static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }
        
        public static string UnknownAddress {
            get {
                return ResourceManager.GetString("UnknownAddress", resourceCulture);
            }
        }
        
        public static string UnknownCommand {
            get {
                return ResourceManager.GetString("UnknownCommand", resourceCulture);
            }
        }
        
        public static string UnknownParameters {
            get {
                return ResourceManager.GetString("UnknownParameters", resourceCulture);
            }
        }
        
        public static string UnknownParams {
            get {
                return ResourceManager.GetString("UnknownParams", resourceCulture);
            }
        }
        
        public static string UpdateAndWriteSettings_5 {
            get {
                return ResourceManager.GetString("UpdateAndWriteSettings_5", resourceCulture);
            }
        }
        
        public static string UpdateConfiguratorToWork {
            get {
                return ResourceManager.GetString("UpdateConfiguratorToWork", resourceCulture);
            }
        }
        
        public static string UpdateDeviceConnected {
            get {
                return ResourceManager.GetString("UpdateDeviceConnected", resourceCulture);
            }
        }
        
        public static string UpdateDeviceFirmware {
            get {
                return ResourceManager.GetString("UpdateDeviceFirmware", resourceCulture);
            }
        }
        
        public static string UpdateError {
            get {
                return ResourceManager.GetString("UpdateError", resourceCulture);
            }
        }
        
        public static string UpdateMode {
            get {
                return ResourceManager.GetString("UpdateMode", resourceCulture);
            }
        }
        
        public static string UpdatingFirmware {
            get {
                return ResourceManager.GetString("UpdatingFirmware", resourceCulture);
            }
        }
        
        public static string UpdCheckForUpdates {
            get {
                return ResourceManager.GetString("UpdCheckForUpdates", resourceCulture);
            }
        }
        
        public static string UpdConnectUpdateServer {
            get {
                return ResourceManager.GetString("UpdConnectUpdateServer", resourceCulture);
            }
        }
        
        public static string UpdErrMasseg00 {
            get {
                return ResourceManager.GetString("UpdErrMasseg00", resourceCulture);
            }
        }
        
        public static string UpdErrMasseg01 {
            get {
                return ResourceManager.GetString("UpdErrMasseg01", resourceCulture);
            }
        }
        
        public static string UpdLatestVersion {
            get {
                return ResourceManager.GetString("UpdLatestVersion", resourceCulture);
            }
        }
        
        public static string UpdLossConnectServer {
            get {
                return ResourceManager.GetString("UpdLossConnectServer", resourceCulture);
            }
        }
        
        public static string UpdNewVersion {
            get {
                return ResourceManager.GetString("UpdNewVersion", resourceCulture);
            }
        }
        
        public static string UpdNotRequired {
            get {
                return ResourceManager.GetString("UpdNotRequired", resourceCulture);
            }
        }
        
        public static string UpdRunTheUpdate {
            get {
                return ResourceManager.GetString("UpdRunTheUpdate", resourceCulture);
            }
        }
        
        public static string UpdTitleWnd {
            get {
                return ResourceManager.GetString("UpdTitleWnd", resourceCulture);
            }
        }
        
        public static string UpdTitleWndErr {
            get {
                return ResourceManager.GetString("UpdTitleWndErr", resourceCulture);
            }
        }
        
        public static string UpdUnableConnectServer {
            get {
                return ResourceManager.GetString("UpdUnableConnectServer", resourceCulture);
            }
        }
        
        public static string UpdUpdateFailed {
            get {
                return ResourceManager.GetString("UpdUpdateFailed", resourceCulture);
            }
        }
        
        public static string UpTo10kg {
            get {
                return ResourceManager.GetString("UpTo10kg", resourceCulture);
            }
        }
        
        public static string UpTo20kg {
            get {
                return ResourceManager.GetString("UpTo20kg", resourceCulture);
            }
        }
        
        public static string UpTo40kg {
            get {
                return ResourceManager.GetString("UpTo40kg", resourceCulture);
            }
        }
        
        public static string UriJalvelor {
            get {
                return ResourceManager.GetString("UriJalvelor", resourceCulture);
            }
        }
        
        public static string Use {
            get {
                return ResourceManager.GetString("Use", resourceCulture);
            }
        }
        
        public static string UseAlarmsLimit {
            get {
                return ResourceManager.GetString("UseAlarmsLimit", resourceCulture);
            }
        }
        
        public static string UsedGroups {
            get {
                return ResourceManager.GetString("UsedGroups", resourceCulture);
            }
        }
        
        public static string UseDHCP {
            get {
                return ResourceManager.GetString("UseDHCP", resourceCulture);
            }
        }
        
        public static string UsedOnlyBindingCMS {
            get {
                return ResourceManager.GetString("UsedOnlyBindingCMS", resourceCulture);
            }
        }
        
        public static string UsePanicButtonKeyFob {
            get {
                return ResourceManager.GetString("UsePanicButtonKeyFob", resourceCulture);
            }
        }
        
        public static string UserConfigRadionetwork {
            get {
                return ResourceManager.GetString("UserConfigRadionetwork", resourceCulture);
            }
        }
        
        public static string UserDescription {
            get {
                return ResourceManager.GetString("UserDescription", resourceCulture);
            }
        }
        
        public static string UserName {
            get {
                return ResourceManager.GetString("UserName", resourceCulture);
            }
        }
        
        public static string UserPswdSelection {
            get {
                return ResourceManager.GetString("UserPswdSelection", resourceCulture);
            }
        }
        
        public static string Users {
            get {
                return ResourceManager.GetString("Users", resourceCulture);
            }
        }
        
        public static string UserTemplates {
            get {
                return ResourceManager.GetString("UserTemplates", resourceCulture);
            }
        }
        
        public static string UseSIMCard {
            get {
                return ResourceManager.GetString("UseSIMCard", resourceCulture);
            }
        }
        
        public static string ValidRange {
            get {
                return ResourceManager.GetString("ValidRange", resourceCulture);
            }
        }
        
        public static string Value {
            get {
                return ResourceManager.GetString("Value", resourceCulture);
            }
        }
        
        public static string ValueMustBeInTheRange {
            get {
                return ResourceManager.GetString("ValueMustBeInTheRange", resourceCulture);
            }
        }
        
        public static string VandalReader {
            get {
                return ResourceManager.GetString("VandalReader", resourceCulture);
            }
        }
        
        public static string VandalReaderL23 {
            get {
                return ResourceManager.GetString("VandalReaderL23", resourceCulture);
            }
        }
        
        public static string VandalReaderL25 {
            get {
                return ResourceManager.GetString("VandalReaderL25", resourceCulture);
            }
        }
        
        public static string Version {
            get {
                return ResourceManager.GetString("Version", resourceCulture);
            }
        }
        
        public static string VersionNotSupported {
            get {
                return ResourceManager.GetString("VersionNotSupported", resourceCulture);
            }
        }
        
        public static string Vibration {
            get {
                return ResourceManager.GetString("Vibration", resourceCulture);
            }
        }
        
        public static string VibrationSensitivity {
            get {
                return ResourceManager.GetString("VibrationSensitivity", resourceCulture);
            }
        }
        
        public static string VoiceChannel {
            get {
                return ResourceManager.GetString("VoiceChannel", resourceCulture);
            }
        }
        
        public static string VoiceCSDChannel {
            get {
                return ResourceManager.GetString("VoiceCSDChannel", resourceCulture);
            }
        }
        
        public static string VoiceFirstPCNOrlan {
            get {
                return ResourceManager.GetString("VoiceFirstPCNOrlan", resourceCulture);
            }
        }
        
        public static string VoiceFirstQueryOrlan {
            get {
                return ResourceManager.GetString("VoiceFirstQueryOrlan", resourceCulture);
            }
        }
        
        public static string VoiceSecondPCNOrlan {
            get {
                return ResourceManager.GetString("VoiceSecondPCNOrlan", resourceCulture);
            }
        }
        
        public static string VoiceSecondQueryOrlan {
            get {
                return ResourceManager.GetString("VoiceSecondQueryOrlan", resourceCulture);
            }
        }
        
        public static string VPN {
            get {
                return ResourceManager.GetString("VPN", resourceCulture);
            }
        }
        
        public static string WaitDialing {
            get {
                return ResourceManager.GetString("WaitDialing", resourceCulture);
            }
        }
        
        public static string WaitingForConfirmation {
            get {
                return ResourceManager.GetString("WaitingForConfirmation", resourceCulture);
            }
        }
        
        public static string WaitingRemote {
            get {
                return ResourceManager.GetString("WaitingRemote", resourceCulture);
            }
        }
        
        public static string WaitingTimeIsReady {
            get {
                return ResourceManager.GetString("WaitingTimeIsReady", resourceCulture);
            }
        }
        
        public static string WaitingTimeReTriggering {
            get {
                return ResourceManager.GetString("WaitingTimeReTriggering", resourceCulture);
            }
        }
        
        public static string WantCloseSetupWizard {
            get {
                return ResourceManager.GetString("WantCloseSetupWizard", resourceCulture);
            }
        }
        
        public static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
        
        public static string WarningText {
            get {
                return ResourceManager.GetString("WarningText", resourceCulture);
            }
        }
        
        public static string WebModeUTC {
            get {
                return ResourceManager.GetString("WebModeUTC", resourceCulture);
            }
        }
        
        public static string WebPcnModeEnable {
            get {
                return ResourceManager.GetString("WebPcnModeEnable", resourceCulture);
            }
        }
        
        public static string Wednesday {
            get {
                return ResourceManager.GetString("Wednesday", resourceCulture);
            }
        }
        
        public static string Wifi {
            get {
                return ResourceManager.GetString("Wifi", resourceCulture);
            }
        }
        
        public static string WifiCannotBeUsed {
            get {
                return ResourceManager.GetString("WifiCannotBeUsed", resourceCulture);
            }
        }
        
        public static string WiFiDelay {
            get {
                return ResourceManager.GetString("WiFiDelay", resourceCulture);
            }
        }
        
        public static string WiFiTest {
            get {
                return ResourceManager.GetString("WiFiTest", resourceCulture);
            }
        }
        
        public static string WiFiType {
            get {
                return ResourceManager.GetString("WiFiType", resourceCulture);
            }
        }
        
        public static string WifiUsing {
            get {
                return ResourceManager.GetString("WifiUsing", resourceCulture);
            }
        }
        
        public static string WirelesReceiver_AstraRIM {
            get {
                return ResourceManager.GetString("WirelesReceiver_AstraRIM", resourceCulture);
            }
        }
        
        public static string WirelesReciver_Ajax {
            get {
                return ResourceManager.GetString("WirelesReciver_Ajax", resourceCulture);
            }
        }
        
        public static string WirelesReciver_AjaxMRR101 {
            get {
                return ResourceManager.GetString("WirelesReciver_AjaxMRR101", resourceCulture);
            }
        }
        
        public static string WirelesReciver_Astra {
            get {
                return ResourceManager.GetString("WirelesReciver_Astra", resourceCulture);
            }
        }
        
        public static string WirelesReciver_Crow {
            get {
                return ResourceManager.GetString("WirelesReciver_Crow", resourceCulture);
            }
        }
        
        public static string WirelesReciver_R433Visonic {
            get {
                return ResourceManager.GetString("WirelesReciver_R433Visonic", resourceCulture);
            }
        }
        
        public static string WirelesReciver_Rielta {
            get {
                return ResourceManager.GetString("WirelesReciver_Rielta", resourceCulture);
            }
        }
        
        public static string WirelesReciver_RieltaRK {
            get {
                return ResourceManager.GetString("WirelesReciver_RieltaRK", resourceCulture);
            }
        }
        
        public static string WirelesReciver_Roiscok {
            get {
                return ResourceManager.GetString("WirelesReciver_Roiscok", resourceCulture);
            }
        }
        
        public static string WirelesReciver_ViSonic {
            get {
                return ResourceManager.GetString("WirelesReciver_ViSonic", resourceCulture);
            }
        }
        
        public static string WirelesReciver_Р433МJablotron {
            get {
                return ResourceManager.GetString("WirelesReciver_Р433МJablotron", resourceCulture);
            }
        }
        
        public static string WirelessDeviceType {
            get {
                return ResourceManager.GetString("WirelessDeviceType", resourceCulture);
            }
        }
        
        public static string WirelessDeviceTypeNotRecognized {
            get {
                return ResourceManager.GetString("WirelessDeviceTypeNotRecognized", resourceCulture);
            }
        }
        
        public static string WirelesZones_Unused {
            get {
                return ResourceManager.GetString("WirelesZones_Unused", resourceCulture);
            }
        }
        
        public static string WndConfigError {
            get {
                return ResourceManager.GetString("WndConfigError", resourceCulture);
            }
        }
        
        public static string WndConfigFileErrors {
            get {
                return ResourceManager.GetString("WndConfigFileErrors", resourceCulture);
            }
        }
        
        public static string WndFixed {
            get {
                return ResourceManager.GetString("WndFixed", resourceCulture);
            }
        }
        
        public static string WndInternalError {
            get {
                return ResourceManager.GetString("WndInternalError", resourceCulture);
            }
        }
        
        public static string WndMissingConfigParam {
            get {
                return ResourceManager.GetString("WndMissingConfigParam", resourceCulture);
            }
        }
        
        public static string WndMissingSchemaFile {
            get {
                return ResourceManager.GetString("WndMissingSchemaFile", resourceCulture);
            }
        }
        
        public static string WndOldVerConfig {
            get {
                return ResourceManager.GetString("WndOldVerConfig", resourceCulture);
            }
        }
        
        public static string WndOutdatedVersion {
            get {
                return ResourceManager.GetString("WndOutdatedVersion", resourceCulture);
            }
        }
        
        public static string WorkMode {
            get {
                return ResourceManager.GetString("WorkMode", resourceCulture);
            }
        }
        
        public static string WorkOnRITMProtocol {
            get {
                return ResourceManager.GetString("WorkOnRITMProtocol", resourceCulture);
            }
        }
        
        public static string Write {
            get {
                return ResourceManager.GetString("Write", resourceCulture);
            }
        }
        
        public static string WriteAccepted {
            get {
                return ResourceManager.GetString("WriteAccepted", resourceCulture);
            }
        }
        
        public static string WriteAddress {
            get {
                return ResourceManager.GetString("WriteAddress", resourceCulture);
            }
        }
        
        public static string WriteAll {
            get {
                return ResourceManager.GetString("WriteAll", resourceCulture);
            }
        }
        
        public static string WriteConfig {
            get {
                return ResourceManager.GetString("WriteConfig", resourceCulture);
            }
        }
        
        public static string WriteConfiguration {
            get {
                return ResourceManager.GetString("WriteConfiguration", resourceCulture);
            }
        }
        
        public static string WriteConfigWOPCN {
            get {
                return ResourceManager.GetString("WriteConfigWOPCN", resourceCulture);
            }
        }
        
        public static string WriteDisabledCurrentCannelLan {
            get {
                return ResourceManager.GetString("WriteDisabledCurrentCannelLan", resourceCulture);
            }
        }
        
        public static string WriteError {
            get {
                return ResourceManager.GetString("WriteError", resourceCulture);
            }
        }
        
        public static string WriteErrorDeviceArmed {
            get {
                return ResourceManager.GetString("WriteErrorDeviceArmed", resourceCulture);
            }
        }
        
        public static string WriteErrorDeviceHasAlarms {
            get {
                return ResourceManager.GetString("WriteErrorDeviceHasAlarms", resourceCulture);
            }
        }
        
        public static string WriteErrorDeviceHasEvents {
            get {
                return ResourceManager.GetString("WriteErrorDeviceHasEvents", resourceCulture);
            }
        }
        
        public static string WriteErrorLostConnectionWithDevice {
            get {
                return ResourceManager.GetString("WriteErrorLostConnectionWithDevice", resourceCulture);
            }
        }
        
        public static string WriteErrorRs232 {
            get {
                return ResourceManager.GetString("WriteErrorRs232", resourceCulture);
            }
        }
        
        public static string WriteKeyConfiguration {
            get {
                return ResourceManager.GetString("WriteKeyConfiguration", resourceCulture);
            }
        }
        
        public static string WriteKeysConfig {
            get {
                return ResourceManager.GetString("WriteKeysConfig", resourceCulture);
            }
        }
        
        public static string WriteKeysWOPCN {
            get {
                return ResourceManager.GetString("WriteKeysWOPCN", resourceCulture);
            }
        }
        
        public static string WriteMainConfig {
            get {
                return ResourceManager.GetString("WriteMainConfig", resourceCulture);
            }
        }
        
        public static string WriteSuccessfully {
            get {
                return ResourceManager.GetString("WriteSuccessfully", resourceCulture);
            }
        }
        
        public static string WriteWasSuccessful {
            get {
                return ResourceManager.GetString("WriteWasSuccessful", resourceCulture);
            }
        }
        
        public static string WrlsReceiver {
            get {
                return ResourceManager.GetString("WrlsReceiver", resourceCulture);
            }
        }
        
        public static string WrlsReceiverRestore {
            get {
                return ResourceManager.GetString("WrlsReceiverRestore", resourceCulture);
            }
        }
        
        public static string WrlsReceiverTrouble {
            get {
                return ResourceManager.GetString("WrlsReceiverTrouble", resourceCulture);
            }
        }
        
        public static string WrlsSensor {
            get {
                return ResourceManager.GetString("WrlsSensor", resourceCulture);
            }
        }
        
        public static string WrongAddress {
            get {
                return ResourceManager.GetString("WrongAddress", resourceCulture);
            }
        }
        
        public static string WrongCompatibility1 {
            get {
                return ResourceManager.GetString("WrongCompatibility1", resourceCulture);
            }
        }
        
        public static string WrongCompatibility2 {
            get {
                return ResourceManager.GetString("WrongCompatibility2", resourceCulture);
            }
        }
        
        public static string WrongCompatibility3 {
            get {
                return ResourceManager.GetString("WrongCompatibility3", resourceCulture);
            }
        }
        
        public static string X3_Out {
            get {
                return ResourceManager.GetString("X3_Out", resourceCulture);
            }
        }
        
        public static string X6_Out {
            get {
                return ResourceManager.GetString("X6_Out", resourceCulture);
            }
        }
        
        public static string Zone {
            get {
                return ResourceManager.GetString("Zone", resourceCulture);
            }
        }
        
        public static string Zone2 {
            get {
                return ResourceManager.GetString("Zone2", resourceCulture);
            }
        }
        
        public static string Zone24Hour {
            get {
                return ResourceManager.GetString("Zone24Hour", resourceCulture);
            }
        }
        
        public static string Zone2TiltLunAir {
            get {
                return ResourceManager.GetString("Zone2TiltLunAir", resourceCulture);
            }
        }
        
        public static string Zone3 {
            get {
                return ResourceManager.GetString("Zone3", resourceCulture);
            }
        }
        
        public static string ZoneAlarm {
            get {
                return ResourceManager.GetString("ZoneAlarm", resourceCulture);
            }
        }
        
        public static string ZoneArmingEdge {
            get {
                return ResourceManager.GetString("ZoneArmingEdge", resourceCulture);
            }
        }
        
        public static string ZoneDelayed {
            get {
                return ResourceManager.GetString("ZoneDelayed", resourceCulture);
            }
        }
        
        public static string ZoneDelayedAlarm {
            get {
                return ResourceManager.GetString("ZoneDelayedAlarm", resourceCulture);
            }
        }
        
        public static string ZoneDescription {
            get {
                return ResourceManager.GetString("ZoneDescription", resourceCulture);
            }
        }
        
        public static string ZoneDescriptions {
            get {
                return ResourceManager.GetString("ZoneDescriptions", resourceCulture);
            }
        }
        
        public static string ZoneFire {
            get {
                return ResourceManager.GetString("ZoneFire", resourceCulture);
            }
        }
        
        public static string ZoneFire_5 {
            get {
                return ResourceManager.GetString("ZoneFire_5", resourceCulture);
            }
        }
        
        public static string ZoneKeyboard {
            get {
                return ResourceManager.GetString("ZoneKeyboard", resourceCulture);
            }
        }
        
        public static string ZoneNum {
            get {
                return ResourceManager.GetString("ZoneNum", resourceCulture);
            }
        }
        
        public static string ZonePassage {
            get {
                return ResourceManager.GetString("ZonePassage", resourceCulture);
            }
        }
        
        public static string ZoneRepeater {
            get {
                return ResourceManager.GetString("ZoneRepeater", resourceCulture);
            }
        }
        
        public static string Zones {
            get {
                return ResourceManager.GetString("Zones", resourceCulture);
            }
        }
        
        public static string ZonesDelayReactivation {
            get {
                return ResourceManager.GetString("ZonesDelayReactivation", resourceCulture);
            }
        }
        
        public static string ZonesOfAdresSensor {
            get {
                return ResourceManager.GetString("ZonesOfAdresSensor", resourceCulture);
            }
        }
        
        public static string ZonesOfExtenders {
            get {
                return ResourceManager.GetString("ZonesOfExtenders", resourceCulture);
            }
        }
        
        public static string ZoneStayAtHome {
            get {
                return ResourceManager.GetString("ZoneStayAtHome", resourceCulture);
            }
        }
        
        public static string ZoneStayAtHome_6 {
            get {
                return ResourceManager.GetString("ZoneStayAtHome_6", resourceCulture);
            }
        }
        
        public static string ZoneThroughOrAlarm {
            get {
                return ResourceManager.GetString("ZoneThroughOrAlarm", resourceCulture);
            }
        }
        
        public static string ZoneThroughOrAlarm_12 {
            get {
                return ResourceManager.GetString("ZoneThroughOrAlarm_12", resourceCulture);
            }
        }
        
        public static string ZoneType {
            get {
                return ResourceManager.GetString("ZoneType", resourceCulture);
            }
        }
        
        public static string Pcn_Dummy {
            get {
                return ResourceManager.GetString("Pcn_Dummy", resourceCulture);
            }
        }
    }
}
