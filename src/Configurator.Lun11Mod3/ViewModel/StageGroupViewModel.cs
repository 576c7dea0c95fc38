/*
 * View model for one group tab of the stage schedule, whose tab colour comes from that group's
 * schedule entry and from the currently selected group in the shared global variables. The 1-based
 * Number maps back to the zero-based GroupSchedule index, and Update only refreshes bindings.
 */
using System.Collections.ObjectModel;
using System.Windows.Media;
using Languages;
using NorbeRex.Lun11Mod3.Model;
using NorbeRex.Lun11Mod3.Model.Enums;

namespace NorbeRex.Lun11Mod3.ViewModel
{
    /// <summary>
    ///     The StageGroupViewModel class
    /// </summary>
    public class StageGroupViewModel : DecoratorViewModelBase
    {
        /// <summary>
        /// _varG - структура содержит глобальные переменные
        /// </summary>
        private VariablesGglobal _varG;

        /// <summary>
        /// ConfigProxy - модель настроек прибора.
        /// </summary>
        private Lun11M3ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun11M3ConfigurationProxy; }
        }

        private readonly ObservableCollection<StageViewModel> _group = new ObservableCollection<StageViewModel>();

        /// <summary>
        ///     Initializes a new instance of the StageGroupViewModel class
        /// </summary>
        /// <param name="varG"></param>
        /// <param name="model"></param>
        /// <param name="number"></param>
        public StageGroupViewModel(VariablesGglobal varG, BaseLun11M3ConfigurationProxy model, byte number)
            : base(model)
        {
            _varG = varG;
            // A zero-based argument is stored 1-based; TabColor subtracts one again to index
            // GroupSchedule.
            Number = number + 1;
            Update();
        }

        public int Number { get; private set; }

        /// <summary>
        /// Stage items
        /// </summary>
        public ObservableCollection<StageViewModel> GroupStage
        {
            get { return _group; }
        }

        /// <summary>
        /// White by default; light green when the group's armDisable or disarmDisable differs from
        /// 0xff. For the selected group (NumGroup equal to the zero-based index), light green turns
        /// into green and white into light sky blue.
        /// </summary>
        public Brush TabColor
        {
            get
            {
                var data = ConfigProxy.Configuration;
                SolidColorBrush bkgn = Brushes.White;
                var group = Number - 1;
                if (data.GroupSchedule[@group].armDisable != 0xff)
                    bkgn = Brushes.LightGreen;
                else if (data.GroupSchedule[@group].disarmDisable != 0xff)
                    bkgn = Brushes.LightGreen;
                if (_varG.NumGroup == @group)
                {
                    if (bkgn == Brushes.LightGreen)
                        return Brushes.Green;
                    bkgn = Brushes.LightSkyBlue;
                }
                return bkgn;
            }
        }

        /// <summary>
        /// Refreshes the bindings of this object, so TabColor is re-read after a schedule or
        /// selection change.
        /// </summary>
        public override void Update()
        {
            UpdateBinding(this);
        }
    }
}
