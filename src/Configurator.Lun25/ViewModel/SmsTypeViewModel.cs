/*
 * Exposes one checkbox for each pair of recipient phone and SMS event type, backed by a single bit
 * of that phone's FilterSet entry in the live configuration. SmsType reads and writes the bit, and
 * OriginalSmsType reads the same bit from the original configuration copy. IsChangedSmsType
 * compares the two so the view can mark edited boxes.
 */
using NorbeRex.Lun25.Model;

namespace NorbeRex.Lun25.ViewModel
{
    /// <summary>
    ///     The SmsTypeViewModel class
    /// </summary>
    public class SmsTypeViewModel : DecoratorViewModelBase
    {
        /// <summary>
        /// Index of the recipient phone in FilterSet; SmsViewModel passes its zero-based recipient
        /// index here.
        /// </summary>
        private readonly int _phoneN;
        private string _textN;

        /// <summary>
        /// One-based event number; bit Number - 1 of the filter word belongs to it, so Number 3
        /// maps to mask 0x04.
        /// </summary>
        public int Number { get; set; }

        /// <summary>
        ///     Initializes a new instance of the SmsTypeViewModel class
        /// </summary>
        /// <param name="model"></param>
        /// <param name="phone"></param>
        /// <param name="sms"></param>
        /// <param name="text"></param>
        public SmsTypeViewModel(BaseLun25ConfigurationProxy model,int phone, int sms, string text)
            :base(model)
        {
            _phoneN = phone;
            Number = sms;
            _textN = text;
        }

        public string SmsText
        {
            get { return _textN; }
            set { _textN = value; }
        }

        public bool SmsType
        {
            get
            {
                var model = _model as Lun25ConfigurationProxy;
                // Reads false when the model is not a Lun25ConfigurationProxy, instead of touching
                // FilterSet.
                return model != null && (model.Configuration.SmsConfig.FilterSet[_phoneN] & (1 << (Number - 1))) != 0;
            }
            set
            {
                System.Diagnostics.Debug.Print("<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<< Sms: [{0}][{1}][{2}]", _phoneN, Number, value);
                if (value)
                {
                    var model = _model as Lun25ConfigurationProxy;
                    if (model != null) model.Configuration.SmsConfig.FilterSet[_phoneN] |= (uint) (1 << (Number - 1));
                }
                else
                {
                    var model = _model as Lun25ConfigurationProxy;
                    if (model != null) model.Configuration.SmsConfig.FilterSet[_phoneN] &= (uint) ~(1 << (Number - 1));
                }
                // Raised after either branch, so the edit marker refreshes whether the bit was set
                // or cleared.
                OnPropertyChanged("IsChangedSmsType");
            }
        }

        public bool OriginalSmsType
        {
            get
            {
                var model = _model.GetOriginalLunConfigurationProxy() as Lun25ConfigurationProxy;
                return model != null && (model.Configuration.SmsConfig.FilterSet[_phoneN] & (1 << (Number - 1))) > 0;
            }
        }

        public bool IsChangedSmsType
        {
            get { return !SmsType.Equals(OriginalSmsType); }
        }
    }
}
