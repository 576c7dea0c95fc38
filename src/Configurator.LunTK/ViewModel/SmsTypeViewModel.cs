/*
 * Exposes one SMS event-type checkbox for one phone. The flag is bit (Number − 1) of
 * SmsConfig.FilterSet[phone] in the working configuration. The same bit read from the original
 * configuration lets IsChangedSmsType report whether the user altered it. All instances built for
 * one phone read and write the same FilterSet entry directly.
 */
using System.Diagnostics;
using NorbeRex.LunTK.Model;

namespace NorbeRex.LunTK.ViewModel
{
    public class SmsTypeViewModel  : DecoratorViewModelBase
    {
        /// <summary>
        /// Index into FilterSet, fixed for the instance; Number picks the bit and is expected to be
        /// 1 or more.
        /// </summary>
        readonly int _phoneN;
        string _textN;

        public int Number { get; set; }

        public SmsTypeViewModel(BaseLunTKConfigurationProxy model, int phone, int sms, string text) : base(model)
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
                var model = _model as LunTKConfigurationProxy;
                // A stored value above int.MaxValue, such as 0xFFFFFFFF, is rewritten to 0 during
                // the read, so every bit then reads as cleared and the getter can change the
                // model; a proxy of another type gives false.
                if (model != null  && model.Configuration.SmsConfig.FilterSet[_phoneN] > int.MaxValue)
                    model.Configuration.SmsConfig.FilterSet[_phoneN] = 0;
                return model != null && (model.Configuration.SmsConfig.FilterSet[_phoneN] & (1 << (Number - 1))) != 0;
            }
            set
            {
                Debug.Print("<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<< Sms: [{0}][{1}][{2}]", _phoneN, Number, value);
                if (value)
                {
                    var model = _model as LunTKConfigurationProxy;
                    if (model != null)
                        model.Configuration.SmsConfig.FilterSet[_phoneN] |= (uint)(1 << (Number - 1));
                }
                else
                {
                    var model = _model as LunTKConfigurationProxy;
                    if (model != null)
                        model.Configuration.SmsConfig.FilterSet[_phoneN] &= ~(uint)(1 << (Number - 1));
                }
                OnPropertyChanged("IsChangedSmsType");
            }
        }

        public bool OriginalSmsType
        {
            get
            {
                var ori = _model.GetOriginalLunConfigurationProxy() as LunTKConfigurationProxy;
                if (ori != null && ori.Configuration.SmsConfig.FilterSet[_phoneN] > int.MaxValue)
                    ori.Configuration.SmsConfig.FilterSet[_phoneN] = 0;
                return ori != null && ((ori.Configuration.SmsConfig.FilterSet[_phoneN] & (ulong)(1 << (Number - 1))) > 0);
            }
        }

        public bool IsChangedSmsType
        {
            get
            {
                // Reading OriginalSmsType also applies the same reset to the original
                // configuration's entry.
                return !SmsType.Equals(OriginalSmsType);
            }
        }
    }
}
