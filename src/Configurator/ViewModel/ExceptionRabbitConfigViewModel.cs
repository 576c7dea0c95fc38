using Configurator.CommonViewModel;

namespace Configurator.ViewModel
{
    //класс модели представления для окна вывода ошибки при работе с удаленными устройствами
    public class ExceptionRabbitConfigViewModel : ViewModelBase
    {
        public string ErrMainTask { get; set; }

        public string RabbitConfigError
        {
            get { return Languages.Language.RemoteConfigErrorTryAgain; }
        }

        public ExceptionRabbitConfigViewModel(string str)
        {
            ErrMainTask =  str;
        }

    }
}
