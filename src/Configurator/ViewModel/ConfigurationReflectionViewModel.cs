/*
 * Pairs a display name with a configuration object, which it keeps in a private read-only field.
 */
using Configurator.CommonViewModel;

namespace Configurator.ViewModel
{
    internal class ConfigurationReflectionViewModel : ViewModelBase
    {
        private readonly object _configuration;

        public ConfigurationReflectionViewModel(string name, object configuration)
        {
            DisplayName = name;
            _configuration = configuration;
        }
    }
}
