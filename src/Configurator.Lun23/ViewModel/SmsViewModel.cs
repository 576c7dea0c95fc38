/*
 * Shows one SMS recipient slot: its dial number, whether the slot is enabled, and two call
 * options. Each flag is one bit of a byte shared by all slots, and the slot's one-based number
 * picks the bit. The constructor builds one SmsTypeViewModel for each of six localized event
 * labels, so those children edit this slot's filter word. Each editable property has an Origin
 * counterpart that reads the original proxy, plus an IsChanged property that compares the two.
 * Setters raise only the IsChanged notification, not the property's own.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Configurator.CommonViewModel;
using Languages;
using NorbeRex.Lun23.Model;

namespace NorbeRex.Lun23.ViewModel
{
    public class SmsViewModel : Lun23ViewModelBase
    {
        private readonly ObservableCollection<SmsTypeViewModel> _smss = new ObservableCollection<SmsTypeViewModel>();
        /// <summary>
        /// One-based slot number, one more than the index passed in; bit _number - 1 belongs to
        /// this slot.
        /// </summary>
        private int _number;
        /// <summary>
        /// Keys 0 to 5 map event types to labels; the constructor looks up type i under key i - 1.
        /// </summary>
        private static Dictionary<int, string> _listSms;

        static SmsViewModel()
        {
            _listSms = new Dictionary<int, string>
            {
                {  0, Language.ArmedDisarmed },
                {  1, Language.AlarmSensor },
                {  2, Language.NormSensor },
                {  3, Language.State220andCMS },
                {  4, Language.ReducingSIM_card_balance },
                {  5, Language.OtherTypesEvents },
            };
        }

        /// <summary>
        /// Both proxies are resolved from _model on every access and are null when the cast fails.
        /// </summary>
        private Lun23ConfigurationProxy ConfigProxy { get { return _model as Lun23ConfigurationProxy; } }
        private Lun23ConfigurationProxy ConfigProxyOrig { get { return _model.GetOriginalLunConfigurationProxy() as Lun23ConfigurationProxy; } }

        public ObservableCollection<SmsTypeViewModel> Smss
        {
            get { return _smss; }
        }

        public SmsViewModel(BaseLun23ConfigurationProxy model, int number)
            : base(model)
        {
            // This slot stores a one-based number, but its children receive the zero-based index
            // because they index FilterSet with it. Example: index 2 gives _number 3 and mask 4,
            // while the children read FilterSet[2].
            _number = number + 1;
            // Builds types 1 to 6 in key order, so Smss follows the label order.
            for (byte i = 1; i <= _listSms.Count; i++)
            {
                _smss.Add(new SmsTypeViewModel(model, number, i, _listSms[i - 1]));
            }

            Update();
        }


        public bool Enabled
        {
            get
            {

                // A byte of 0xFF reads as no phones enabled and is reset to 0 before the bit test.
                if (ConfigProxy != null &&
                    ConfigProxy.Configuration.SmsConfig.PhoneEnableBits == 0xFF)
                    ConfigProxy.Configuration.SmsConfig.PhoneEnableBits = 0;
                return (ConfigProxy.Configuration.SmsConfig.PhoneEnableBits & (1 << (_number - 1))) > 0;
            }
            set
            {
                // The result is cast back to a byte, so only bits for slots 1 to 8 are kept.
                // Example: bits 0x01 with _number 3 become 0x05 when set, and 0x05 becomes 0x01
                // when cleared.
                if (value)
                    ConfigProxy.Configuration.SmsConfig.PhoneEnableBits = (byte)(ConfigProxy.Configuration.SmsConfig.PhoneEnableBits | (1 << (_number - 1)));
                else
                    ConfigProxy.Configuration.SmsConfig.PhoneEnableBits = (byte)(ConfigProxy.Configuration.SmsConfig.PhoneEnableBits & ~(1 << (_number - 1)));
                OnPropertyChanged("IsChangedEnabled");
            }
        }

        public bool IsChangedEnabled
        {
            get { return !Enabled.Equals(OriginEnabled); }
        }

        public bool OriginEnabled
        {
            get
            {
                // Applies the same 0xFF reset as Enabled to the original configuration, so both
                // sides are read the same way.
                if (ConfigProxyOrig != null && ConfigProxyOrig.Configuration.SmsConfig.PhoneEnableBits == 0xFF)
                    ConfigProxyOrig.Configuration.SmsConfig.PhoneEnableBits = 0;
                return (ConfigProxyOrig.Configuration.SmsConfig.PhoneEnableBits & (1 << (_number - 1))) > 0;
            }
        }

        public int Number
        {
            get { return _number; }
        }

        public string PhoneNumber
        {
            get
            {
                // Phone_numbers is indexed from zero, hence _number - 1.
                var readonly_value =
                    ConfigProxy.Configuration.SmsConfig.Phone_numbers[_number - 1].NumberForDial;
                if (!string.IsNullOrEmpty(readonly_value))
                {
                    // The number is encoded with the default code page and only its first byte is
                    // checked. A leading 0xFF is cleared to empty in the model and returned as
                    // empty, and a null number also comes back empty.
                    byte[] Arr = System.Text.Encoding.Default.GetBytes(readonly_value);
                    if (Arr[0] == 0xFF)
                    {
                        ConfigProxy.Configuration.SmsConfig.Phone_numbers[_number - 1].NumberForDial =
                            string.Empty;
                        return string.Empty;
                    }
                }
                return readonly_value ?? string.Empty;
            }
            set
            {
                ConfigProxy.Configuration.SmsConfig.Phone_numbers[_number - 1].NumberForDial =
                    value;
                OnPropertyChanged("IsChangedPhoneNumber");
            }
        }

        public bool IsChangedPhoneNumber
        {
            // Both sides map null and leading-0xFF numbers to empty strings, so these cases
            // compare equal to an empty number.
            get { return !PhoneNumber.Equals(OriginPhoneNumber); }
        }

        public string OriginPhoneNumber
        {
            get
            {
                var readonly_value = ConfigProxyOrig.Configuration.SmsConfig.Phone_numbers[_number - 1].NumberForDial;
                if (!string.IsNullOrEmpty(readonly_value))
                {
                    var Arr = System.Text.Encoding.Default.GetBytes(readonly_value);
                    if (Arr[0] == 0xFF)
                    {
                        ConfigProxyOrig.Configuration.SmsConfig.Phone_numbers[_number - 1].NumberForDial =
                            string.Empty;
                        return string.Empty;
                    }
                }
                return readonly_value ?? string.Empty;
            }
        }

        public bool Call
        {
            get
            {
                // As with Enabled, a CallToOwnerBits value of 0xFF reads as all cleared and is
                // reset to 0.
                if (ConfigProxy != null &&
                    ConfigProxy.Configuration.SmsConfig.CallToOwnerBits == 0xFF)
                    ConfigProxy.Configuration.SmsConfig.CallToOwnerBits = 0;
                return (ConfigProxy.Configuration.SmsConfig.CallToOwnerBits & (1 << (_number - 1))) > 0;
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.SmsConfig.CallToOwnerBits = (byte)(ConfigProxy.Configuration.SmsConfig.CallToOwnerBits | (1 << (_number - 1)));
                else
                    ConfigProxy.Configuration.SmsConfig.CallToOwnerBits = (byte)(ConfigProxy.Configuration.SmsConfig.CallToOwnerBits & ~(1 << (_number - 1)));
                OnPropertyChanged("IsChangedCall");
            }
        }

        public bool IsChangedCall
        {
            get { return !Call.Equals(OriginCall); }
        }

        public bool OriginCall
        {
            // Reads the original bit directly, with no 0xFF reset.
            get { return (ConfigProxyOrig.Configuration.SmsConfig.CallToOwnerBits & (1 << (_number - 1))) > 0; }
        }

        public bool AlarmCall
        {
            get
            {
                // Applies the same 0xFF reset to CallOnlyOnAlarmBits; the setter then changes only
                // this slot's bit.
                if (ConfigProxy != null &&
                    ConfigProxy.Configuration.SmsConfig.CallOnlyOnAlarmBits == 0xFF)
                    ConfigProxy.Configuration.SmsConfig.CallOnlyOnAlarmBits = 0;
                return (ConfigProxy.Configuration.SmsConfig.CallOnlyOnAlarmBits & (1 << (_number - 1))) > 0;
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.SmsConfig.CallOnlyOnAlarmBits = (byte)(ConfigProxy.Configuration.SmsConfig.CallOnlyOnAlarmBits | (1 << (_number - 1)));
                else
                    ConfigProxy.Configuration.SmsConfig.CallOnlyOnAlarmBits = (byte)(ConfigProxy.Configuration.SmsConfig.CallOnlyOnAlarmBits & ~(1 << (_number - 1)));
                OnPropertyChanged("IsChangedAlarmCall");
            }
        }

        public bool IsChangedAlarmCall
        {
            get { return !AlarmCall.Equals(OriginAlarmCall); }
        }

        public bool OriginAlarmCall
        {
            get { return (ConfigProxyOrig.Configuration.SmsConfig.CallOnlyOnAlarmBits & (1 << (_number - 1))) > 0; }
        }
    }
}
