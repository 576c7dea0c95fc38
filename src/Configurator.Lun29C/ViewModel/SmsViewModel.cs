/*
 * Presents one SMS recipient. The constructor's zero-based index is stored as the 1-based _number.
 * Recipient n owns bit n - 1 of PhoneEnableBits, CallToOwnerBits and CallOnlyOnAlarmBits, and
 * entry n - 1 of Phone_numbers and FilterSet. Each value has an Original counterpart read from the
 * original proxy and an IsChanged comparison. While the recipient is enabled, Smss holds one
 * SmsTypeViewModel per entry of _listSms. EventSmsChanged and EventCallChanged pass the zero-based
 * index to the owner.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using Languages;
using NorbeRex.Lun29C.Model;
using NorbeRex.SharedResources;

namespace NorbeRex.Lun29C.ViewModel
{
    public class SmsViewModel : Lun29CViewModelBase
    {
		private Lun29CConfigurationProxy ConfigProxy 
		{ 
			get 
			{
				return _model as Lun29CConfigurationProxy;
			} 
		}

		private Lun29CConfigurationProxy ConfigProxyOrig
		{
			get
			{
				return _model.GetOriginalLunConfigurationProxy() as Lun29CConfigurationProxy;
			}
		}

		public ObservableCollection<SmsTypeViewModel> Smss
		{
			get { return _smss; }
		}

		/// <summary>
		/// Keys 0..5 only set the caption order. CalculateSmsEvent passes key + 1 as the type
		/// number, so key 0 maps to bit 0 of the filter word.
		/// </summary>
		private static Dictionary<int, string> _listSms = new Dictionary<int, string>
		{
            {0, Language.ArmedDisarmed}, 
			{1, Language.AlarmSensor}, 
			{2, Language.NormSensor},
			{3, Language.State220andCMS}, 
			{4, Language.ReducingSIM_card_balance},
			{5, Language.OtherTypesEvents}
		};

        private readonly ObservableCollection<SmsTypeViewModel> _smss = new ObservableCollection<SmsTypeViewModel>();

		public SmsViewModel(BaseLun29CConfigurationProxy model, int number)
			: base(model)
        {
            // Stored 1-based: index 2 becomes 3, and every bit test for this recipient then uses 1
            // << (_number - 1) = 4.
            _number = number + 1;
            CalculateSmsEvent();
            Update();
        }

        private int _number;

        /// <summary>
        /// Rebuilds the list from scratch each time. A disabled recipient gets an empty list, so
        /// toggling Enabled adds or removes all six types at once.
        /// </summary>
        private void CalculateSmsEvent()
        {
            _smss.Clear();
            if(!Enabled) return;
            for (byte i = 1; i <= _listSms.Count;i++)
            {
                _smss.Add(new SmsTypeViewModel(ConfigProxy, _number - 1, i, _listSms[i-1]));
            }

        } 

		public int Number
		{
			get { return _number; }
		}

		public event EventHandler<GenericEventArgs<int>> EventSmsChanged;
        public event EventHandler<GenericEventArgs<int>> EventCallChanged;

        #region Enabled control properties and methods

        public bool Enabled
        {
            get
            {
				// A bit set equal to 255 is reset to 0 before the read, so this getter can write
				// to the model, and an all-set byte reads as every recipient disabled.
				if (ConfigProxy != null && ConfigProxy.Configuration.SmsConfig.PhoneEnableBits == 255) ConfigProxy.Configuration.SmsConfig.PhoneEnableBits = 0;
				return (ConfigProxy.Configuration.SmsConfig.PhoneEnableBits & (1 << _number - 1)) > 0;
            }
            set
            {
				// Changes only this recipient's bit. For _number 3 the set mask is 4 and the clear
				// mask is (byte)~4 = 251.
				if (value) ConfigProxy.Configuration.SmsConfig.PhoneEnableBits |= (byte)(1 << _number - 1);
				else ConfigProxy.Configuration.SmsConfig.PhoneEnableBits &= (byte)~(1 << _number - 1);
                
                // The type list is rebuilt first, then IsChangedEnabled is raised, and finally
                // owners receive the zero-based index through EventSmsChanged.
                CalculateSmsEvent();
                OnPropertyChanged("IsChangedEnabled");
                if (EventSmsChanged != null) EventSmsChanged(this, new GenericEventArgs<int>(Number - 1)); 
            }
        }

        public bool OriginEnabled
        {
			get { return (ConfigProxyOrig.Configuration.SmsConfig.PhoneEnableBits & (1 << _number - 1)) > 0; }          
        }

        public bool IsChangedEnabled
        {
            get
            {
                // Reading this property also rebuilds Smss, so every evaluation replaces the type
                // view models.
                CalculateSmsEvent();
                return !Enabled.Equals(OriginEnabled);
            }
        }
        #endregion

        #region Phone NUMBER control properties and methods


        public string PhoneNumber
        {
            get
            {
                var numbForDial = ConfigProxy.Configuration.SmsConfig.Phone_numbers[_number - 1].NumberForDial;
                if (!string.IsNullOrEmpty(numbForDial))
                {
                    // A number whose first byte under the default encoding is 255 reads as empty.
                    // Unlike the SIM balance getter, this one leaves the stored value unchanged.
                    var res = Encoding.Default.GetBytes(numbForDial);
                    if (res[0] == 255) return string.Empty;
                }

                return numbForDial ?? string.Empty;
            }
            set 
            { 
                ConfigProxy.Configuration.SmsConfig.Phone_numbers[_number - 1].NumberForDial = value;
                OnPropertyChanged("IsChangedPhoneNumber");
            }
        }

        public string OriginPhoneNumber
        {
            get
            {
				var numbForDial = ConfigProxyOrig.Configuration.SmsConfig.Phone_numbers[_number - 1].NumberForDial;
				if (!string.IsNullOrEmpty(numbForDial))
				{
					var res = Encoding.Default.GetBytes(numbForDial);
					if (res[0] == 255) return string.Empty;
				}
				return numbForDial ?? string.Empty;
            }
        }

        public bool IsChangedPhoneNumber
        {
            get
            {
                return !PhoneNumber.Equals(OriginPhoneNumber);
            }
        }

        #endregion

        #region Call control properties and methods

        public bool Call
        {
            get
            {
				// The getter resets a 255 byte to 0. It also stores its result in
				// IsEnableAlarmCall and raises that change, so reading Call keeps the flag in
				// step.
				if (ConfigProxy != null && ConfigProxy.Configuration.SmsConfig.CallToOwnerBits == 255) ConfigProxy.Configuration.SmsConfig.CallToOwnerBits = 0;
				IsEnableAlarmCall = (ConfigProxy.Configuration.SmsConfig.CallToOwnerBits & (1 << _number - 1)) > 0;
                OnPropertyChanged("IsEnableAlarmCall");
                return IsEnableAlarmCall;
            }
            set
            {
				if (value) ConfigProxy.Configuration.SmsConfig.CallToOwnerBits |= (byte)(1 << _number - 1);
				else ConfigProxy.Configuration.SmsConfig.CallToOwnerBits &= (byte)~(1 << _number - 1);
                OnPropertyChanged("IsChangedCall");
                // Owners receive the zero-based index, the same value that was passed to the
                // constructor.
                if (EventCallChanged != null) EventCallChanged(this, new GenericEventArgs<int>(Number - 1));
            }
        }

        public bool OriginCall
        {
			get { return (ConfigProxyOrig.Configuration.SmsConfig.CallToOwnerBits & (1 << _number - 1)) > 0; }          
        }

        public bool IsChangedCall
        {
            get
            {
                return !Call.Equals(OriginCall);
            }
        }

        /// <summary>
        /// Written only by the Call getter.
        /// </summary>
        public bool IsEnableAlarmCall { get; protected set; }
        #endregion

        #region AlarmCall control properties and methods

        public bool AlarmCall
        {
            get
            {
				// Same 255-to-0 reset as the other bit sets.
				if (ConfigProxy != null && ConfigProxy.Configuration.SmsConfig.CallOnlyOnAlarmBits == 255) ConfigProxy.Configuration.SmsConfig.CallOnlyOnAlarmBits = 0;
				return (ConfigProxy.Configuration.SmsConfig.CallOnlyOnAlarmBits & (1 << _number - 1)) > 0;
            }
            set
            {
				if (value) ConfigProxy.Configuration.SmsConfig.CallOnlyOnAlarmBits |= (byte)(1 << _number - 1);
				else ConfigProxy.Configuration.SmsConfig.CallOnlyOnAlarmBits &= (byte)~(1 << _number - 1);
                OnPropertyChanged("IsChangedAlarmCall");
            }
        }

        public bool OriginAlarmCall
        {
			get { return (ConfigProxyOrig.Configuration.SmsConfig.CallOnlyOnAlarmBits & (1 << _number - 1)) > 0; }          
        }

        public bool IsChangedAlarmCall
        {
            get { return !AlarmCall.Equals(OriginAlarmCall); }
        }
        #endregion
    }
}
