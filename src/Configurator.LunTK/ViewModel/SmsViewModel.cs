/*
 * Edits one phone slot of the SMS configuration: its enable flag, dial number, owner-call flag and
 * alarm-only-call flag, each kept as one bit or one array entry chosen by the slot. Every setting
 * pairs a current getter with an Origin getter on the original configuration and an IsChanged
 * getter that compares the two, and each setter raises the matching IsChanged notification. While
 * the slot is enabled, Smss holds six SmsTypeViewModel children, one per event label, each editing
 * one bit of this phone's FilterSet entry. The list is rebuilt whenever Enabled is set or
 * IsChangedEnabled is read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Languages;
using NorbeRex.LunTK.Model;
using NorbeRex.SharedResources;

namespace NorbeRex.LunTK.ViewModel
{
    public class SmsViewModel : LunTKViewModelBase
    {
        private LunTKConfigurationProxy ConfigProxy
        {
            get { return _model as LunTKConfigurationProxy; }
        }

        #region Private Fields
        /// <summary>
        /// One-based slot number; masks use _number − 1, so slot 1 maps to mask 1 and slot 3 to
        /// mask 4.
        /// </summary>
        int _number;
        /// <summary>
        /// Labels for keys 0 to 5; their count fixes how many SmsTypeViewModel children are
        /// created.
        /// </summary>
        static readonly Dictionary<int, string> _listSms;

        private LunTKConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as LunTKConfigurationProxy; }
        }

        readonly ObservableCollection<SmsTypeViewModel> _smss = new ObservableCollection<SmsTypeViewModel>(); 
        #endregion // Private Fields

        public ObservableCollection<SmsTypeViewModel> Smss
        {
            get { return _smss; }
        }

        static SmsViewModel()
        {
            _listSms = new Dictionary<int, string>
            {
                {0, Language.ArmedDisarmed},
                {1, Language.AlarmSensor},
                {2, Language.NormSensor},
                {3, Language.State220andCMS},
                {4, Language.ReducingSIM_card_balance},
                {5, Language.OtherTypesEvents}
            };
        }

        #region Constructors
        public SmsViewModel(BaseLunTKConfigurationProxy model, int number)
            : base(model)
        {
            // The constructor argument is zero-based and is stored one-based. It must be set
            // before CalculateSmsEvent runs, because that method reads Enabled through it.
            _number = number + 1;
            CalculateSmsEvent();
            Update();

        }
        void CalculateSmsEvent()
        {
            _smss.Clear();
            // A disabled slot leaves Smss empty after the clear.
            if (!Enabled) return;
                // Children get Number 1 to 6 and label _listSms[Number − 1], so child 1 edits
                // FilterSet bit 0 with the first label.
                for (byte i = 1; i <= _listSms.Count; i++)
                {
                    _smss.Add(new SmsTypeViewModel(ConfigProxy, _number - 1, i, _listSms[i - 1]));
                }
        }
        #endregion // Constructors

        #region Properties
        public int Number
        {
            get { return _number; }
        }

        public event EventHandler<GenericEventArgs<int>> EventSmsChanged;
        public event EventHandler<GenericEventArgs<int>> EventCallChanged;

        #endregion // Properties

        public bool Enabled
        {
            get
            {
                // A value of 255 in PhoneEnableBits is rewritten to 0 during the read, so every
                // slot then reads as disabled. CallToOwnerBits and CallOnlyOnAlarmBits follow the
                // same rule below.
                if (ConfigProxy != null && ConfigProxy.Configuration.SmsConfig.PhoneEnableBits == 255)
                    ConfigProxy.Configuration.SmsConfig.PhoneEnableBits = 0;
                return (ConfigProxy.Configuration.SmsConfig.PhoneEnableBits & (1 << (_number - 1))) > 0;
            }
            set
            {
                // Only this slot's bit changes: for slot 2, setting ORs in 2 and clearing ANDs
                // with 0xFD.
                if (value) ConfigProxy.Configuration.SmsConfig.PhoneEnableBits |= (byte)(1 << (_number - 1));
                else ConfigProxy.Configuration.SmsConfig.PhoneEnableBits &= (byte)~(1 << (_number - 1));
                CalculateSmsEvent();
                OnPropertyChanged("IsChangedEnabled");

                // Subscribers receive the zero-based slot index, the same value that was passed to
                // the constructor.
                if (EventSmsChanged != null)
                    EventSmsChanged(this, new GenericEventArgs<int>(Number - 1));

            }
        }
        public bool OriginEnabled
        {
            get
            {
                return (ConfigProxyOrig.Configuration.SmsConfig.PhoneEnableBits & (1 << (_number - 1))) > 0;
            }
        }
        public bool IsChangedEnabled
        {
            get
            {
                // Reading this flag also rebuilds Smss, so the children follow the current enable
                // state.
                CalculateSmsEvent();
                return !Enabled.Equals(OriginEnabled);
            }
        }

        public string PhoneNumber
        {
            get
            {
                var sms = ConfigProxy.Configuration.SmsConfig;
                var str = sms.Phone_numbers[_number - 1].NumberForDial;
                if (!string.IsNullOrEmpty(str))
                {
                    // A number whose first byte in the system default encoding is 255 is shown as
                    // empty. Null is also shown as empty.
                    var bytes = System.Text.Encoding.Default.GetBytes(str);
                    if (bytes[0] == 255)
                        return string.Empty;
                }
                return str ?? string.Empty;
            }
            set
            {
                // The value is stored as given; the 255 check applies only on read.
                ConfigProxy.Configuration.SmsConfig.Phone_numbers[_number - 1].NumberForDial = value;
                OnPropertyChanged("IsChangedPhoneNumber");
            }
        }
        public string OriginPhoneNumber
        {
            get
            {
                var sms = ConfigProxyOrig.Configuration.SmsConfig;
                var str = sms.Phone_numbers[_number - 1].NumberForDial;
                if (!string.IsNullOrEmpty(str))
                {
                    var bytes = System.Text.Encoding.Default.GetBytes(str);
                    if (bytes[0] == 255)
                        return string.Empty;
                }
                return str ?? string.Empty;
            }
        }
        public bool IsChangedPhoneNumber
        {
            get
            {
                return !PhoneNumber.Equals(OriginPhoneNumber);
            }
        }

        #region Call
        public bool Call
        {
            get
            {
                if (ConfigProxy != null && ConfigProxy.Configuration.SmsConfig.CallToOwnerBits == 255)
                    ConfigProxy.Configuration.SmsConfig.CallToOwnerBits = 0;
                // IsEnableAlarmCall is refreshed and announced only when Call is read, so it
                // tracks the last read rather than the last write.
                IsEnableAlarmCall = (ConfigProxy.Configuration.SmsConfig.CallToOwnerBits & (1 << (_number - 1))) > 0;
                OnPropertyChanged("IsEnableAlarmCall");
                return IsEnableAlarmCall;
            }
            set
            {
                if (value) ConfigProxy.Configuration.SmsConfig.CallToOwnerBits |= (byte)(1 << (_number - 1));
                else ConfigProxy.Configuration.SmsConfig.CallToOwnerBits &= (byte)~(1 << (_number - 1));
                OnPropertyChanged("IsChangedCall");

                // Like EventSmsChanged, this passes the zero-based slot index.
                if (EventCallChanged != null)
                    EventCallChanged(this, new GenericEventArgs<int>(Number - 1));
            }
        }
        public bool OriginCall
        {
            get
            {
                return (ConfigProxyOrig.Configuration.SmsConfig.CallToOwnerBits & (1 << (_number - 1))) > 0;
            }
        }
        public bool IsChangedCall
        {
            get
            {
                return !Call.Equals(OriginCall);
            }
        }

        /// <summary>
        /// Assigned only by the Call getter or by derived classes.
        /// </summary>
        public bool IsEnableAlarmCall { get; protected set; }
        #endregion
        
        #region AlarmCall
        public bool AlarmCall
        {
            get
            {
                if (ConfigProxy != null && ConfigProxy.Configuration.SmsConfig.CallOnlyOnAlarmBits == 255)
                    ConfigProxy.Configuration.SmsConfig.CallOnlyOnAlarmBits = 0;
                return (ConfigProxy.Configuration.SmsConfig.CallOnlyOnAlarmBits & (1 << (_number - 1))) > 0;
            }
            set
            {
                if (value) ConfigProxy.Configuration.SmsConfig.CallOnlyOnAlarmBits |= (byte)(1 << (_number - 1));
                else ConfigProxy.Configuration.SmsConfig.CallOnlyOnAlarmBits &= (byte)~(1 << (_number - 1));
                OnPropertyChanged("IsChangedAlarmCall");
            }
        }
        public bool OriginAlarmCall
        {
            get
            {
                return (ConfigProxyOrig.Configuration.SmsConfig.CallOnlyOnAlarmBits & (1 << (_number - 1))) > 0;
            }
        }
        public bool IsChangedAlarmCall
        {
            get
            {
                return !AlarmCall.Equals(OriginAlarmCall);
            }
        }
        #endregion
    }
}
