/*
 * Lun11M master group view model that adds no behaviour and passes the configuration proxy and
 * group number unchanged to its base class.
 */
#region

using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.ViewModel;

#endregion

namespace NorbeRex.Lun11M.ViewModel
{
    public class Lun11MMasterGroupViewModel : MasterGroupViewModel
    {
        public Lun11MMasterGroupViewModel(BaseLun11ConfigurationProxy model, byte group) : base(model, group)
        {
        }
    }
}
