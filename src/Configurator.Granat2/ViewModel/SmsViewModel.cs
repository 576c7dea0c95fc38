/*
 * Defines the view model for one SMS recipient and, beside it, a small holder for one SMS type's
 * number and text. SmsViewModel stores a one-based recipient number, exposes a collection of
 * SmsTypeViewModel items and calls Update once from its constructor. A static table maps
 * event-type codes 0 to 5 to localized names.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Languages;
using NorbeRex.Granat2.Model;
using NorbeRex.SharedResources;

namespace NorbeRex.Granat2.ViewModel
{
    public class SmsTypeViewModel : DecoratorViewModelBase
    {
        private readonly int _phoneN;
        private string _textN;

        public int Number { get; set; }

        /// <summary>
        /// phone is kept privately, sms becomes the public Number, and the text is stored exactly
        /// as given.
        /// </summary>
        public SmsTypeViewModel(BaseGranat2ConfigurationProxy model, int phone, int sms, string text)
            : base(model)
        {
            _phoneN = phone;
            Number = sms;
            _textN = text;
        }

        public string SmsText
        {
            get { return _textN; }
            // The setter stores the new text without raising any property change.
            set
            {
                _textN = value;
            }
        }
    }


    /// <summary>
    /// Телефон
    /// </summary>
    public class SmsViewModel : Granat2ViewModelBase
    {
        private int _number;

        private static Dictionary<int, string> _listSms;

        // Прокси доступа к конфигурации прибора 
        private Granat2ConfigurationProxy ConfigProxy => _model as Granat2ConfigurationProxy;

        // Прокси доступа к конфигурации прибора 
        // с оригинальными значениями параметров
        private Granat2ConfigurationProxy ConfigProxyOrig =>
            _model.GetOriginalLunConfigurationProxy() as Granat2ConfigurationProxy;

        public ObservableCollection<SmsTypeViewModel> Smss
        {
            get { return _diction; }
        }


        private readonly ObservableCollection<SmsTypeViewModel> _diction =
            new ObservableCollection<SmsTypeViewModel>();

        static SmsViewModel()
        {
            // Built once in the static constructor, so the localized names are read when the type
            // is first used and shared by every instance.
            _listSms = new Dictionary<int, string>
                {
                    { 0, Language.ArmedDisarmed },
                    { 1, Language.AlarmSensor },
                    { 2, Language.NormSensor },
                    { 3, Language.State220andCMS },
                    { 4, Language.ReducingSIM_card_balance },
                    { 5, Language.OtherTypesEvents },
                };
        }

        public int Number => _number;

        public SmsViewModel(BaseGranat2ConfigurationProxy model, int number)
            : base(model)
        {
            // Stores the index plus one, so index 0 gives Number 1.
            _number = number + 1;
            CalculateSmsEvent();
            Update();
        }

        private void CalculateSmsEvent()
        {
        }


        #region Событие "Смс о событиях"

        /// <summary>
        /// Событие "Сообщение о событии"
        /// </summary>
        public event EventHandler<GenericEventArgs<int>> EventSmsChanged;
        /// <summary>
        /// Событие "Сообщение о событии"
        /// </summary>
        public event EventHandler<GenericEventArgs<int>> EventCallChanged;

        #endregion
    }
}
