/*
 * Shows one event-type flag for one phone slot as a bindable bool, stored as a single bit in that
 * slot's word of FilterSet. Reads and writes go to the editable configuration proxy. The model's
 * original proxy supplies the value used to detect a change. The SmsType setter raises
 * IsChangedSmsType, whose getter compares the live bit with the original bit.
 */
using Configurator.CommonViewModel;
using NorbeRex.Lun23.Model;

namespace NorbeRex.Lun23.ViewModel
{
    public class SmsTypeViewModel : DecoratorViewModelBase
    {
        /// <summary>
        /// Zero-based phone slot, used directly as the index into FilterSet.
        /// </summary>
        private readonly int _phoneN;
        private string _textN;

        /// <summary>
        /// One-based event type: bit Number - 1 holds its flag, so type 1 uses mask 1 and type 6
        /// uses mask 32.
        /// </summary>
        public int Number { get; set; }

        public SmsTypeViewModel(BaseLun23ConfigurationProxy model, int phone, int sms, string text)
            : base(model)
        {
            _phoneN = phone;
            Number = sms;
            _textN = text;
        }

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
                // A filter word with bit 31 set is reset to 0 before the test, so reading this
                // property can change the model. Example: Number 3 gives mask 4, and a word of 0x5
                // yields 5 & 4 = 4, which is true.
                var cfg = _model as Lun23ConfigurationProxy;
                if (cfg != null &&
                    cfg.Configuration.SmsConfig.FilterSet[_phoneN] > 0x7FFFFFFF)
                    cfg.Configuration.SmsConfig.FilterSet[_phoneN] = 0;

                return cfg != null &&
                       (cfg.Configuration.SmsConfig.FilterSet[_phoneN] & (1 << (Number - 1))) != 0;
            }
            set
            {
                if (value)
                {
                    var cfg = _model as Lun23ConfigurationProxy;
                    if (cfg != null)
                        cfg.Configuration.SmsConfig.FilterSet[_phoneN] |= (uint)1 << (Number - 1);
                }
                else
                {
                    var cfg = _model as Lun23ConfigurationProxy;
                    if (cfg != null)
                        cfg.Configuration.SmsConfig.FilterSet[_phoneN] &= ~((uint)1 << (Number - 1));
                }
                OnPropertyChanged("IsChangedSmsType");
            }
        }
        
        public bool OriginalSmsType
        {
            get
            {
                // Applies the same reset and bit test to the original configuration; the empty
                // setter makes this side read-only.
                var cfg = _model.GetOriginalLunConfigurationProxy() as Lun23ConfigurationProxy;
                if (cfg != null && 
                    cfg.Configuration.SmsConfig.FilterSet[_phoneN] > 0x7FFFFFFF)
                    cfg.Configuration.SmsConfig.FilterSet[_phoneN] = 0;

                return cfg != null && 
                    ((cfg.Configuration.SmsConfig.FilterSet[_phoneN]) & (1 << (Number - 1))) > 0;
            }
            set { }
        }

        public bool IsChangedSmsType
        {
            get { return SmsType != OriginalSmsType;}
        }
    }
}
