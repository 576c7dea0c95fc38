using Configurator.CommonViewModel;

namespace Configurator.ViewModel
{
    //класс модели представления для класса GoToDownLoadNewVersion
    public class GoToDownloadNewVersionViewModel : ViewModelBase
    {
        public GoToDownloadNewVersionViewModel()
        {
        }
    }
}
