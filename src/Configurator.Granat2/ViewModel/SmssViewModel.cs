/*
 * Groups five SMS recipient view models into one section and relays their events to the section's
 * own state. The constructor builds recipients for indexes 0 to 4 and subscribes to each one's SMS
 * and call events. It then sets the icon, calls CloneSms on the model and runs Update. A
 * recipient's SMS event moves ListSelectedIndex to the value it carries, and both events end with
 * RaiseUpdated.
 */
using NorbeRex.Granat2.Model;
using System.Collections.ObjectModel;
using NorbeRex.SharedResources;

namespace NorbeRex.Granat2.ViewModel
{
    public class SmssViewModel : SimBaseViewModel
    {
        // Прокси доступа к конфигурации прибора 
        private Granat2ConfigurationProxy ConfigProxy => _model as Granat2ConfigurationProxy;

        // Прокси доступа к конфигурации прибора 
        // с оригинальными значениями параметров
        private Granat2ConfigurationProxy ConfigProxyOrig =>
            _model.GetOriginalLunConfigurationProxy() as Granat2ConfigurationProxy;

        private readonly ObservableCollection<SmsViewModel> _smsRecipients =
            new ObservableCollection<SmsViewModel>();

        private int _listSelectedIndex;
        private string _smsChecked;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="model"> - прокси</param>
        public SmssViewModel(BaseGranat2ConfigurationProxy model)
            : base(model)
        {
            _listSelectedIndex = 0;
            _smsChecked = "Visible";

            // Indexes 0 to 4 give recipients numbered 1 to 5, since SmsViewModel adds one.
            for (int i = 0; i < 5; i++)
            {
                var smsViewModel = new SmsViewModel(model, i);
                smsViewModel.EventSmsChanged += OnSmsChanged;
                smsViewModel.EventCallChanged += OnCallChanged;
                _smsRecipients.Add(smsViewModel);
            }

            ChangeImagePath();
            _model.CloneSms();
            Update();
        }

        /// <summary>
        /// Проверка выбора радиокнопки
        /// </summary>
        /// <returns></returns>
        public int ListSelectedIndex
        {
            get { return _listSelectedIndex; }
            set
            {
                // Stores the value silently; the setter raises no notification, so code that
                // changes the index must announce it itself, as OnSmsChanged does.
                _listSelectedIndex = value;
            }
        }

        public string SmsChecked
        {
            get { return _smsChecked; }
            set
            {
                _smsChecked = value;
            }
        }

        private void OnSmsChanged(object sender, GenericEventArgs<int> e)
        {
            // Writes the backing field and then announces ListSelectedIndex explicitly, because
            // the field write alone would not reach the view.
            _listSelectedIndex = e.Value;
            OnPropertyChanged("ListSelectedIndex");

            ChangeImagePath();
            RaiseUpdated();
        }

        private void OnCallChanged(object sender, GenericEventArgs<int> e)
        {
            ChangeImagePath();
            RaiseUpdated();
        }

        /// <summary>
        /// Адресаты уведомлений SMS
        /// </summary>
        public ObservableCollection<SmsViewModel> SmsRecipients
        {
            get { return _smsRecipients; }
        }

        /// <summary>
        /// Смена пиктографической иконки состояния данных раздела
        /// </summary>
        protected override void ChangeImagePath()
        {
        }

        public override void Update()
        {
            ChangeImagePath();
            // Refresh is raised after the icon update and before the bindings on this object are
            // updated.
            RaiseRefreshed();
            UpdateBinding(this);
        }
    }
}
