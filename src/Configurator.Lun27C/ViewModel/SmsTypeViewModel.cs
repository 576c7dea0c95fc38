/*
 * Represents one SMS event type for one recipient as a single bit of that recipient's FilterSet
 * word, with the label text held locally. SmsType reads and writes bit Number-1 of
 * FilterSet[_phoneN] in the working configuration. OriginalSmsType reads the same bit from the
 * original copy, and IsChangedSmsType compares the two.
 */
using NorbeRex.Lun27C.Model;

namespace NorbeRex.Lun27C.ViewModel
{
    public class SmsTypeViewModel : DecoratorViewModelBase
    {
        /// <summary>
        /// One-based, so bit Number-1 is used. Subtraction binds tighter than the shift, so Number
        /// 3 gives mask 1 &lt;&lt; 2 = 4.
        /// </summary>
        public int Number { get; set; }

        private readonly int _phoneN;

        private string _textN;

        public SmsTypeViewModel(BaseLun27CConfigurationProxy model, int phone, int sms, string text)
			: base(model)
        {
            _phoneN = phone;
            Number = sms;
            _textN = text;
        }

        /// <summary>
        /// The text is held only in this object. Nothing here writes it into the configuration.
        /// </summary>
        public string SmsText
        {
            get 
            {
                return _textN;
            }
            set
            {
                _textN = value;
            }
        }

        public bool SmsType
        {
            get
            {
                var configProxy = _model as Lun27CConfigurationProxy;
                // A value above int.MaxValue, which means its top bit is set, is reset to 0 in the
                // configuration before the bit is tested.
                if (configProxy != null && (configProxy.Configuration.SmsConfig.FilterSet[_phoneN] > int.MaxValue))
                    configProxy.Configuration.SmsConfig.FilterSet[_phoneN] = 0;
                return configProxy != null && (configProxy.Configuration.SmsConfig.FilterSet[_phoneN] & (1 << Number - 1)) != 0;
            }
            set
            {
                var configProxy = _model as Lun27CConfigurationProxy;
                if (value)
                {
                    // If the model is not a Lun27CConfigurationProxy, nothing is written, but the
                    // change notification is still raised.
                    if (configProxy != null) configProxy.Configuration.SmsConfig.FilterSet[_phoneN] |= (uint)(1 << Number - 1);
                } 
                else
                {
                    if (configProxy != null) configProxy.Configuration.SmsConfig.FilterSet[_phoneN] &= ~(uint)(1 << Number - 1);
                }
                OnPropertyChanged("IsChangedSmsType");
            }
        }

        public bool OriginalSmsType
        {
            get
            {
                var configProxy = _model.GetOriginalLunConfigurationProxy() as Lun27CConfigurationProxy;
                if (configProxy != null && (configProxy.Configuration.SmsConfig.FilterSet[_phoneN] > int.MaxValue))
                    configProxy.Configuration.SmsConfig.FilterSet[_phoneN] = 0;
                return configProxy != null && ((configProxy.Configuration.SmsConfig.FilterSet[_phoneN] & (1 << Number - 1)) > 0);
            }
        }

        public bool IsChangedSmsType
        {
            get { return !SmsType.Equals(OriginalSmsType); }
        }
    }
}
