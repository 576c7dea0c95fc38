/*
 * Adds no behavior of its own; all key handling comes from the shared KeyViewModel base class.
 */
using NorbeRex.Lun11.ViewModel;
using NorbeRex.Lun11.Model;
using System;

namespace NorbeRex.Lun11M.ViewModel
{
    public class Lun11MKeyViewModel : KeyViewModel
    {
        /// <summary>
        /// Requires a Lun11MGroupViewModel group; all three arguments pass unchanged to the base
        /// constructor.
        /// </summary>
        public Lun11MKeyViewModel(Lun11ConfigurationProxy model, Lun11MGroupViewModel group, Func<uint> onReadKey)
            : base(model, group, onReadKey)
        {
        }       
    }
}
