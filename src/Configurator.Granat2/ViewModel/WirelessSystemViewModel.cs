/*
 * Binds the wireless-subsystem options in the Common block: the device link test timeout and three
 * flags packed in the SendOutsSensors byte. Bit 0 is the interference-code flag, while bits 1 and
 * 2 each sit behind a pair of radio-button properties. Each radio pair shares one cached field
 * that Update reloads from the bits before refreshing bindings, so the constructor's Update and
 * any later Update keep the cache and the configuration aligned.
 */
using System;
using System.Windows;
using NorbeRex.Granat2.Model;
using NorbeRex.SharedResources;

namespace NorbeRex.Granat2.ViewModel
{
    public class WirelessSystemViewModel : SimBaseViewModel
    {
        private Granat2ConfigurationProxy ConfigProxy
        {
            get
            {
                return _model as Granat2ConfigurationProxy;
            }
        }
        private Granat2ConfigurationProxy ConfigProxyOrig
        {
            get
            {
                return _model.GetOriginalLunConfigurationProxy() as Granat2ConfigurationProxy;
            }
        }

        public WirelessSystemViewModel(BaseGranat2ConfigurationProxy model)
            : base(model)
        {
            _model.CloneWirelessSystem();
            Update();
        }

        #region property

        public UInt32 TestTimeoutWrlsConnect
        {
            get
            {
                var val = ConfigProxy.Configuration.Common.WirelessDeviceLinkTimeout;
                // Stored values outside 5 to 60 read as 5: a raw 0 or 120 displays 5, while 30
                // displays 30. The original getter clamps the same way, so an out-of-range
                // original and a stored 5 compare as unchanged.
                return (uint)((val >= 5 && val <= 60) ? val : 5);
            }
            set
            {
                // The cast keeps only the low byte, so 300 is stored as 44; no range check happens
                // on write.
                ConfigProxy.Configuration.Common.WirelessDeviceLinkTimeout = (byte)value;
                OnPropertyChanged("IsChangedTestTimeoutWrlsConnect");
            }
        }
        public UInt32 OriginalTestTimeoutWrlsConnect
        {
            get
            {
                var val = ConfigProxyOrig.Configuration.Common.WirelessDeviceLinkTimeout;
                return (uint)((val >= 5 && val <= 60) ? val : 5);
            }
        }
        public bool IsChangedTestTimeoutWrlsConnect
        {
            get { return !TestTimeoutWrlsConnect.Equals(OriginalTestTimeoutWrlsConnect); }
        }
        
        public bool SendInterferenceCode
        {
            get { return ((ConfigProxy.Configuration.Common.SendOutsSensors & 0x1) > 0); }
            set
            {
                // The 0xFE mask clears bit 0 only, keeping the radio-mode bits 1 and 2 intact.
                if(value)
                    ConfigProxy.Configuration.Common.SendOutsSensors |= 0x1;
                else
                    ConfigProxy.Configuration.Common.SendOutsSensors &= 0xFE;
                OnPropertyChanged("IsChangedSendInterferenceCode");
            }
        }
        public bool OriginalSendInterferenceCode
        {
            get { return ((ConfigProxyOrig.Configuration.Common.SendOutsSensors & 0x1) > 0); }
        }
        public bool IsChangedSendInterferenceCode
        {
            get { return !SendInterferenceCode.Equals(OriginalSendInterferenceCode); }
        }
        
        private bool _rdBtModeActive;
        public bool RdBtModeStandard
        {
            // Standard is the negation of the Active flag; setting Standard to true turns Active
            // off, and setting it to false is ignored, leaving the change to the Active setter.
            get => !_rdBtModeActive;
            set
            {
                if(value) RdBtModeActive = false;
            }
        }
        public bool RdBtModeActive
        {
            get => _rdBtModeActive;
            set
            {
                // The cache and bit 1 are updated together, and both halves of the pair are
                // re-announced so the two radio buttons stay mutually exclusive; these setters
                // raise no IsChanged name.
                _rdBtModeActive = value;
                if(value)
                    ConfigProxy.Configuration.Common.SendOutsSensors |= 0x2;
                else
                    ConfigProxy.Configuration.Common.SendOutsSensors &= 0xFD;
                OnPropertyChanged("RdBtModeActive");
                OnPropertyChanged("RdBtModeStandard");
            }
        }

        private bool _rdBtSensorsModeActive;
        public bool RdBtSensorsModeStandard
        {
            get => !_rdBtSensorsModeActive;
            set
            {
                if (value) RdBtSensorsModeActive = false;
            }
        }
        public bool RdBtSensorsModeActive
        {
            get => _rdBtSensorsModeActive;
            set
            {
                // Same scheme on bit 2, with mask 0xFB to clear it.
                _rdBtSensorsModeActive = value;
                if (value)
                    ConfigProxy.Configuration.Common.SendOutsSensors |= 0x4;
                else
                    ConfigProxy.Configuration.Common.SendOutsSensors &= 0xFB;
                OnPropertyChanged("RdBtSensorsModeActive");
                OnPropertyChanged("RdBtSensorsModeStandard");
            }
        }
        #endregion property

        public override void Update()
        {
            // Reloads the caches from bits 1 and 2, since the radio getters read only the cached
            // fields, not the configuration.
            _rdBtModeActive = (ConfigProxy.Configuration.Common.SendOutsSensors & 0x2) > 0;
            _rdBtSensorsModeActive = (ConfigProxy.Configuration.Common.SendOutsSensors & 0x4) > 0;
            base.UpdateBinding(this);
            base.Update();
        }
    }
}
