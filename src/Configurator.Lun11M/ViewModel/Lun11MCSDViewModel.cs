/*
 * Lun11M variant of the CSD settings view model. Its constructors pass straight to the base. The
 * only added behaviour is that switching the section off also clears the alternative testing mode
 * flag in the Lun11M configuration.
 */
using System.Collections.ObjectModel;
using System.Windows;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.ViewModel;
using Configurator.CommonViewModel;
using NorbeRex.Lun11M.Model.ConstantsLun11M;
using NorbeRex.Lun11M.Model;

namespace NorbeRex.Lun11M.ViewModel
{
    public class Lun11MCSDViewModel : CSDViewModel
    {
        public Lun11MCSDViewModel(BaseLun11ConfigurationProxy model, byte simNumber, ObservableCollection<OperatorViewModel> operators)
            : base(model, simNumber, operators)
        {
        }

        /// <summary>
        /// Uses SIM number 0 and the base constructor that takes no operator list.
        /// </summary>
        public Lun11MCSDViewModel(BaseLun11ConfigurationProxy model)
            : this(model, 0)
        {
        }

        public Lun11MCSDViewModel(BaseLun11ConfigurationProxy model, byte simNumber)
            : base(model, simNumber)
        {
        }

        public override bool Enabled
        {
            get { return base.Enabled; }
            set
            {
                base.Enabled = value;
                if(!value)
                {
                    (_model as Lun11MConfigurationProxy).Configuration.AltTestingModeEnable = 0;
                }
            } 
        }
    }
}
