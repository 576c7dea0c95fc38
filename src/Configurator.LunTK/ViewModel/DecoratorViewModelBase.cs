/*
 * Base view model that keeps the configuration proxy given to its proxy constructor and, on
 * Update, rebinds itself through UpdateBinding.
 */
using NorbeRex.LunTK.Model;
using Configurator.CommonViewModel;

namespace NorbeRex.LunTK.ViewModel
{
    public class DecoratorViewModelBase : ViewModelBase
    {
        #region Data

        /// <summary>
        /// Readonly, so only the proxy constructor sets it; the parameterless and display-name
        /// constructors leave it null.
        /// </summary>
        protected readonly BaseLunTKConfigurationProxy _model;

        #endregion

        #region Constructors
        public DecoratorViewModelBase()
        {
        }
        protected DecoratorViewModelBase(string displayName)
            : base(displayName)
        {
        }
        protected DecoratorViewModelBase(BaseLunTKConfigurationProxy model) : base(string.Empty)
        {
            _model = model;
        }
        #endregion

        #region ViewModelBase Members
        public override void Update()
        {
            this.UpdateBinding(this);
        }
        #endregion // ViewModelBase Members

    }
}
