/*
 * Exposes one SMS phone-number slot of a Lun19 configuration for editing. The slot number picks
 * both an entry of Phone_numbers and one bit in each of three byte masks: enabled numbers,
 * call-to-owner and call-only-on-alarm. Each edited value has an Origin twin that reads the same
 * place from the original configuration proxy, and an IsChanged property that compares the two.
 * Setters raise the matching IsChanged notification so the view can mark edits, and changing
 * Enabled also raises EventSmsChanged with the zero-based slot index.
 */
using System;
using System.Windows;
using Configurator.Lun19.Model;
using NorbeRex.Lun11.Model;
using NorbeRex.SharedResources;

namespace NorbeRex.Lun19.ViewModel
{
    public class SMSConfigViewModel : SimBaseViewModel
    {
        /// <summary>
        /// One-based slot number; every bit and array access uses _number - 1.
        /// </summary>
        private int _number;

        public SMSConfigViewModel(BaseLun11ConfigurationProxy model, int number)
            : base(model)
        {
            // The caller passes a zero-based index, stored here as one-based. For example, 2
            // becomes 3, which maps to Phone_numbers[2] and mask bit 1 << 2 = 4; Update runs after
            // this so the refreshed bindings read the right slot.
            _number = number + 1;
            Update();
        }

        public int Number
        {
            get { return _number; }
        }
        public event EventHandler<GenericEventArgs<int>> EventSmsChanged;

        #region Properties

        #region Model proxy properties

        private Lun19ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun19ConfigurationProxy; }
        }

        private Lun19ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun19ConfigurationProxy; }
        }

        #endregion

        #region Номер телефона

        public bool Enabled
        {
            // Tests this slot's bit in the byte mask, so slots 1 to 8 each own one bit.
            get { return (ConfigProxy.Configuration.SMSConfiguration.EnableNumbers & (1 << (_number - 1))) > 0; }

            set
            {
                if (value)
                    ConfigProxy.Configuration.SMSConfiguration.EnableNumbers |= (byte)(1 << (_number - 1));
                else
                {
                    // Clears only this slot's bit: for slot 3, ~4 cast to byte is 0xFB, which
                    // leaves the other bits as they were.
                    ConfigProxy.Configuration.SMSConfiguration.EnableNumbers &= (byte)~(1 << (_number - 1));
                }
                OnPropertyChanged("IsChangedEnabled");
                // Sends the zero-based index, the same form the constructor receives.
                if (EventSmsChanged != null) EventSmsChanged(this, new GenericEventArgs<int>(Number - 1));
            }
        }

        public bool OriginEnabled
        {
            get { return (ConfigProxyOrig.Configuration.SMSConfiguration.EnableNumbers & (1 << (_number - 1))) > 0; }
        }

        public bool IsChangedEnabled
        {
            get { return !Enabled.Equals(OriginEnabled); }
        }

        public string PhoneNumber
        {
            // A null number reads as empty, so IsChangedPhoneNumber can call Equals without a null
            // check, and a null number and an empty one compare as unchanged.
            get { return ConfigProxy.Configuration.SMSConfiguration.Phone_numbers[_number - 1].NumberForDial ?? string.Empty; }
            set
            {
                ConfigProxy.Configuration.SMSConfiguration.Phone_numbers[_number - 1].NumberForDial = value;
                OnPropertyChanged("IsChangedPhoneNumber");
            }
        }

        public string OriginPhoneNumber
        {
            get { return ConfigProxyOrig.Configuration.SMSConfiguration.Phone_numbers[_number - 1].NumberForDial ?? string.Empty; }
        }

        public bool IsChangedPhoneNumber
        {
            get { return !PhoneNumber.Equals(OriginPhoneNumber); }
        }

        public bool Call
        {
            get
            {
                // A mask of 0xFF is rewritten to 0 in the live configuration before the bit is
                // read, so reading this property can change the data it reports on.
                if (ConfigProxy != null && ConfigProxy.Configuration.SmsConf.CallToOwnerBits == 0xFF)
                    ConfigProxy.Configuration.SmsConf.CallToOwnerBits = 0;
                // The getter also copies the bit into IsEnableAlarmCall and notifies for it, so
                // every read of Call, including the one inside IsChangedCall, keeps that property
                // in step.
                IsEnableAlarmCall = ((ConfigProxy.Configuration.SmsConf.CallToOwnerBits & (1 << (_number - 1)))) > 0;
                OnPropertyChanged("IsEnableAlarmCall");
                return IsEnableAlarmCall;
            }
            set
            {
                if (value) 
                    ConfigProxy.Configuration.SmsConf.CallToOwnerBits |= (byte)(1 << (_number - 1));
                else
                    ConfigProxy.Configuration.SmsConf.CallToOwnerBits &= (byte)~(1 << (_number - 1));
                OnPropertyChanged("IsChangedCall");
            }
        }

        public bool OriginCall
        {
            get 
            {                
                return ((ConfigProxyOrig.Configuration.SmsConf.CallToOwnerBits & (1 << (_number - 1)))) > 0;
            }
        }

        public bool IsChangedCall
        {
            get { return !Call.Equals(OriginCall); }
        }

        /// <summary>
        /// Written only as a side effect of reading Call.
        /// </summary>
        public bool IsEnableAlarmCall { get; protected set; }

        public bool AlarmCall
        {
            get
            {
                // Applies the same 0xFF-to-0 reset as Call, here to the call-only-on-alarm mask.
                if (ConfigProxy != null && ConfigProxy.Configuration.SmsConf.CallOnlyOnAlarmBits == 0xFF)
                    ConfigProxy.Configuration.SmsConf.CallOnlyOnAlarmBits = 0;
                return ((ConfigProxy.Configuration.SmsConf.CallOnlyOnAlarmBits & (1 << (_number - 1)))) > 0;
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.SmsConf.CallOnlyOnAlarmBits |= (byte)(1 << (_number - 1));
                else
                    ConfigProxy.Configuration.SmsConf.CallOnlyOnAlarmBits &= (byte)~(1 << (_number - 1));
                OnPropertyChanged("IsChangedAlarmCall");
            }
        }

        public bool OriginAlarmCall
        {
            get 
            {
                return ((ConfigProxyOrig.Configuration.SmsConf.CallOnlyOnAlarmBits & (1 << (_number - 1)))) > 0;
            }
        }

        public bool IsChangedAlarmCall
        {
            get { return !AlarmCall.Equals(OriginAlarmCall); }
        }


        #endregion

        

        #endregion

        public override void Update()
        {
            ChangeImagePath();
            RaiseRefreshed();
            UpdateBinding(this);
        }
}
}
