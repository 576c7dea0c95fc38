/*
 * Wraps one configuration model in a collection of three remote configuration view models, built
 * in the constructor before the model's remote config is cloned and the base Update runs.
 */
using System.Collections.ObjectModel;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.ViewModel;

namespace NorbeRex.Lun19.ViewModel
{
    public class RemoteConfigsViewModel : Lun11ViewModelBase
    {
        private ObservableCollection<RemoteConfigViewModel> _remoteConfigCollection;

        public RemoteConfigsViewModel(BaseLun11ConfigurationProxy model)
            : base(model)
        {
            _remoteConfigCollection = new ObservableCollection<RemoteConfigViewModel>();
            // Item indices run 0 to 2, and all three items share the same model.
            for (int i = 0; i < 3; i++)
            {
                _remoteConfigCollection.Add(new RemoteConfigViewModel(model, i));
            }
            _model.CloneRemoteConfig();

            Update();
        }

        /// <summary>
        /// Every get returns the same collection instance.
        /// </summary>
        public ObservableCollection<RemoteConfigViewModel> RemoteConfig
        {
            get
            {
                return _remoteConfigCollection;
            }
        }
    }
}
