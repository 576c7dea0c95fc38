/*
 * Wraps one SIM slot's settings for the Lun11M unit. Toggling the slot clears the alternate
 * testing mode flag, applies the base enable logic, then turns Dozor off when bit 0 of GSMSettings
 * is clear on both SIM 0 and SIM 1.
 */
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.ViewModel;
using NorbeRex.Lun11M.Model;
namespace NorbeRex.Lun11M.ViewModel
{
    public class Lun11MSimViewModel : SimViewModel
    {

        public bool IsExpanded
        {
            get 
            {
                return true;
            }
        }


        public Lun11MSimViewModel(BaseLun11ConfigurationProxy model) : this(model, 0) { }

        public Lun11MSimViewModel(BaseLun11ConfigurationProxy model, byte simNumber) : base(model, simNumber) { }

        public override bool Enabled
        {
            get { return base.Enabled; }
            set
            {
                ((Lun11MConfigurationProxy)_model).Configuration.AltTestingModeEnable = 0;
                base.Enabled = value;
                // Runs after base.Enabled so the check sees whatever the base setter wrote.
                DisableDozorIfSimsDisabled();
                RaiseUpdated();
            }
        }

        private void DisableDozorIfSimsDisabled()
        {
            if (((((Lun11ConfigurationProxy)_model).Configuration.Sims[0].GSMSettings & 1) <= 0)
                && (((((Lun11ConfigurationProxy)_model).Configuration.Sims[1].GSMSettings & 1) <= 0)))
            {
                // The view model is not kept, so only the effects of its Enabled setter remain.
                new Lun11MDozorViewModel(_model) { Enabled = false };
            }
        }
    }
}
