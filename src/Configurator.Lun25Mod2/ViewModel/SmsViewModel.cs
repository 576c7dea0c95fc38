/*
 * Represents one SMS recipient slot: its enable flag, dial number, call-to-owner flag and
 * call-only-on-alarm flag. Each is read from or written to one bit or entry of the shared
 * SmsConfig, and Origin* twins read the original configuration so IsChanged* can flag edits. The
 * constructor takes a 0-based slot index and stores it 1-based, so every bit test uses _number -
 * 1. While the slot is enabled it holds one SmsTypeViewModel per event name. Toggling Enabled or
 * Call raises an event carrying the 0-based index so the owning page can refresh.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Languages;
using NorbeRex.Lun25Mod2.Model;
using NorbeRex.SharedResources;

namespace NorbeRex.Lun25Mod2.ViewModel
{
    /// <summary>
    ///     The SmsViewModel class
    /// </summary>
    public class SmsViewModel : Lun25m2ViewModelBase
    {
        /// <summary>
        /// 1-based slot number: slot index 2 is stored as 3 and tests bit 2 (mask 4) of each
        /// per-phone byte.
        /// </summary>
        private int _number;
        public ObservableCollection<SmsTypeViewModel> Smss
        {
            get { return _smss; }
        }

        /// <summary>
        ///     listSms - имена событий в смс
        /// </summary>
        private static Dictionary<int, string> _listSms;


        /// <summary>
        /// Initializes the <see cref="SmsViewModel"/> class.
        /// </summary>
        static SmsViewModel()
        {
            _listSms = new Dictionary<int, string>
            {
                { 0, Language.ArmedDisarmed },
                { 1, Language.AlarmSensor},
                { 2, Language.NormSensor },
                { 3, Language.State220andCMS },
                { 4, Language.ReducingSIM_card_balance },
                { 5, Language.OtherTypesEvents }
            };
        }

        private readonly ObservableCollection<SmsTypeViewModel> _smss = new ObservableCollection<SmsTypeViewModel>();

        /// <summary>
        ///     Initializes a new instance of the SmsViewModel class
        /// </summary>
        /// <param name="model"></param>
        public SmsViewModel(BaseLun25m2ConfigurationProxy model, int number)
            : base(model)
        {
            // Stored 1-based before CalculateSmsEvent runs, since both the enable test and each
            // child's FilterSet index derive from it.
            _number = number + 1;
            CalculateSmsEvent();
            Update();
        }

        private void CalculateSmsEvent()
        {
            // Rebuilds the child list from scratch; a disabled slot ends with an empty list, so
            // its event checkboxes disappear.
            _smss.Clear();
            if (!Enabled) return;

            var model = _model as Lun25m2ConfigurationProxy;
            // index runs 1 to 6 and becomes the child's Number. index - 1 fetches its label, and
            // _number - 1 picks this phone's FilterSet entry.
            for (byte index = 0x01; index <= _listSms.Count; ++index)
            {
                _smss.Add(new SmsTypeViewModel(model, _number - 1, index, _listSms[index - 1]));
            }
        }

        public int Number
        {
            get { return _number; }
        }
        public event EventHandler<GenericEventArgs<int>> EventSmsChanged;
        public event EventHandler<GenericEventArgs<int>> EventCallChanged;

        public bool Enabled
        {
            get
            {
                var config = ((Lun25m2ConfigurationProxy)_model).Configuration;
                return (config.SmsConfig.PhoneEnableBits & (1 << (_number - 1))) > 0;
            }
            set
            {
                var config = ((Lun25m2ConfigurationProxy)_model).Configuration;
                if (value)
                    config.SmsConfig.PhoneEnableBits |= (byte)(1 << (_number - 1));
                else
                    config.SmsConfig.PhoneEnableBits &= (byte)~(1 << (_number - 1));
                // The child list is rebuilt after the bit changes so it matches the new enable
                // state, then the listener gets the 0-based slot index.
                CalculateSmsEvent();
                OnPropertyChanged("IsChangedEnabled");
                if (EventSmsChanged != null) EventSmsChanged(this, new GenericEventArgs<int>(Number - 1));
            }
        }

        public bool OriginEnabled
        {
            get
            {
                var model = (Lun25m2ConfigurationProxy)_model.GetOriginalLunConfigurationProxy();
                // Reads the same bit from the original configuration, so after the user toggles a
                // slot IsChangedEnabled is true until both agree.
                return (model.Configuration.SmsConfig.PhoneEnableBits & (1 << (_number - 1))) > 0;
            }
        }

        public bool IsChangedEnabled
        {
            get
            {
                // Reading this also rebuilds the child list, so any binding that evaluates it
                // refreshes the event checkboxes as a side effect.
                CalculateSmsEvent();
                return !Enabled.Equals(OriginEnabled);
            }
        }

        public string PhoneNumber
        {
            get
            {
                var phone = ((Lun25m2ConfigurationProxy)_model).Configuration.SmsConfig.Phone_numbers[_number - 1].NumberForDial;
                // A null stored number reads as empty, so the comparison in IsChangedPhoneNumber
                // never calls Equals on null.
                return phone ?? string.Empty;
            }
            set
            {
                ((Lun25m2ConfigurationProxy)_model).Configuration.SmsConfig.Phone_numbers[_number - 1].NumberForDial = value;
                OnPropertyChanged("IsChangedPhoneNumber");
            }
        }

        public bool IsChangedPhoneNumber
        {
            get { return !PhoneNumber.Equals(OriginPhoneNumber); }
        }

        public string OriginPhoneNumber
        {
            get
            {
                var phone = ((Lun25m2ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.SmsConfig.Phone_numbers[_number - 1].NumberForDial;
                return phone ?? string.Empty;
            }
        }

        public bool Call
        {
            get
            {
                var config = ((Lun25m2ConfigurationProxy)_model).Configuration;
                return (config.SmsConfig.CallToOwnerBits & (1 << (_number - 1))) > 0;
            }
            set
            {
                // Call-to-owner bit for this slot. The change is forwarded to the owning page,
                // which recomputes its status image.
                var config = ((Lun25m2ConfigurationProxy)_model).Configuration;
                if (value)
                    config.SmsConfig.CallToOwnerBits |= (byte)(1 << (_number - 1));
                else
                    config.SmsConfig.CallToOwnerBits &= (byte)~(1 << (_number - 1));
                OnPropertyChanged("IsChangedCall");
                if (EventCallChanged != null) EventCallChanged(this, new GenericEventArgs<int>(Number - 1));
            }
        }

        public bool OriginCall
        {
            get
            {
                var origin = (Lun25m2ConfigurationProxy)_model.GetOriginalLunConfigurationProxy();
                return (origin.Configuration.SmsConfig.CallToOwnerBits & (1 << (_number - 1))) > 0;
            }
        }

        public bool IsChangedCall
        {
            get
            {
                return !Call.Equals(OriginCall);
            }
        }

        public bool AlarmCall
        {
            get
            {
                var config = ((Lun25m2ConfigurationProxy)_model).Configuration;
                return (config.SmsConfig.CallOnlyOnAlarmBits & (1 << (_number - 1))) > 0;
            }
            set
            {
                // Call-only-on-alarm bit; unlike Call and Enabled, this setter raises no event to
                // the owner.
                var config = ((Lun25m2ConfigurationProxy)_model).Configuration;
                if (value)
                    config.SmsConfig.CallOnlyOnAlarmBits |= (byte)(1 << (_number - 1));
                else
                    config.SmsConfig.CallOnlyOnAlarmBits &= (byte)~(1 << (_number - 1));
                OnPropertyChanged("IsChangedAlarmCall");
            }
        }

        public bool IsChangedAlarmCall
        {
            get
            {
                return !AlarmCall.Equals(OriginAlarmCall);
            }
        }

        public bool OriginAlarmCall
        {
            get
            {
                var origin = (Lun25m2ConfigurationProxy)_model.GetOriginalLunConfigurationProxy();
                return (origin.Configuration.SmsConfig.CallOnlyOnAlarmBits & (1 << (_number - 1))) > 0;
            }
        }
    }
}
