using NorbeRex.GtLink.Model;
using Configurator.CommonViewModel;

namespace NorbeRex.GtLink.ViewModel
{
    /// <summary>
    /// View model for the wireless system screen. Its constructor calls CloneWirelessSystem on the
    /// model before the first Update. In GtLinkConfigurationProxy that call copies no fields.
    /// Update rebinds this view model before running the base Update.
    /// </summary>
    public class WirelessSystemViewModel : GtLinkViewModelBase
    {
        #region Fields
        private GtLinkConfigurationProxy ConfigProxy { get { return _model as GtLinkConfigurationProxy; } }
        private GtLinkConfigurationProxy ConfigProxyOrig { get { return _model.GetOriginalGtLinkConfigurationProxy() as GtLinkConfigurationProxy; } }

        #endregion

        #region Properties

        #endregion

        #region Events
        #endregion
        #region Constructors
        public WirelessSystemViewModel(BaseGtLinkConfigurationProxy model)
            : base(model)
        {
            _model.CloneWirelessSystem();
            Update();
        }
        #endregion
        #region Properties
        #endregion
        #region Methods
        public override void Update()
        {
            UpdateBinding(this);
            base.Update();
        }
        #endregion
    }
}
