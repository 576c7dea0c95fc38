/*
 * Lun11M user mobile phone view model that adds no behaviour and forwards the configuration proxy
 * and group view model unchanged to its base constructor.
 */
#region

using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.ViewModel;

#endregion

namespace NorbeRex.Lun11M.ViewModel
{
    public class Lun11MUserMobilePhoneViewModel : UserMobilePhoneViewModel
    {
        public Lun11MUserMobilePhoneViewModel(BaseLun11ConfigurationProxy model, GroupViewModel group) : base(model,
            group)
        {
        }
    }
}
