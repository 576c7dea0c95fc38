/*
 * Lun11M SIM view model that adds no behaviour and forwards each constructor argument unchanged to
 * its base class.
 */
#region

using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.ViewModel;

#endregion

namespace NorbeRex.Lun11M.ViewModel
{
    public class Lun11MSimBaseViewModel : SimBaseViewModel
    {
        /// <summary>
        /// Chains to the two-argument constructor with SIM number 0.
        /// </summary>
        public Lun11MSimBaseViewModel(BaseLun11ConfigurationProxy model) : this(model, 0)
        {
        }

        public Lun11MSimBaseViewModel(BaseLun11ConfigurationProxy model, byte simNumber) : base(model, simNumber)
        {
        }
    }
}
