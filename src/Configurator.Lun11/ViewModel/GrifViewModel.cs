/*
 * Declares a view model type that adds no state or behaviour to ViewModelBase.
 */
using Configurator.CommonViewModel;
using Languages;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.Model.Enums;
using NorbeRex.SharedResources;

namespace NorbeRex.Lun11.ViewModel
{
    public class GrifViewModel : ViewModelBase
    {
        #region Constructor

        /// <summary>
        /// Does nothing beyond the implicit ViewModelBase constructor call.
        /// </summary>
        public GrifViewModel()
        {
        }

        #endregion
    }
}
