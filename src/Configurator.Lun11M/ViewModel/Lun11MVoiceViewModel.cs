/*
 * Reuses the base voice settings and adds one configuration rule for the moment Enabled is
 * switched off.
 */
using System.Collections.ObjectModel;
using Configurator.CommonViewModel;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.ViewModel;
using NorbeRex.Lun11M.Model;

namespace NorbeRex.Lun11M.ViewModel
{
    public class Lun11MVoiceViewModel : VoiceViewModel
    {
        public Lun11MVoiceViewModel(BaseLun11ConfigurationProxy model, byte simNumber, ObservableCollection<OperatorViewModel> operators)
            : base(model, simNumber, operators)
        {
        }

        public Lun11MVoiceViewModel(BaseLun11ConfigurationProxy model, byte simNumber = 0)
            : base(model, simNumber)
        {
        }

        public Lun11MVoiceViewModel(BaseLun11ConfigurationProxy model)
            : this(model, 0)
        {
        }

        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
                // Runs after the base setter. Turning Enabled off also sets AltTestingModeEnable
                // to 0 in the Lun11M configuration, and turning it on leaves that field as it is.
                if (!value)
                {
                    ((Lun11MConfigurationProxy)this._model).Configuration.AltTestingModeEnable = 0;
                }
            }
        }
    }
}
