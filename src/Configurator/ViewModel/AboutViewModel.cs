using NorbeRex.SharedResources;
using Configurator.CommonViewModel;

namespace Configurator.ViewModel
{
    //класс реализующий модель страницы "О программе"
    public class AboutViewModel
    {
        public AboutViewModel()
        {
            
        }
    }
}
