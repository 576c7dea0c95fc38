/*
 * Drives the per-group arm and disarm schedule page. Seven StageViewModel rows and 32
 * StageGroupViewModel tabs are built once, and the selected tab index is pushed into the shared
 * VariablesGglobal.NumGroup, which every group-dependent property here reads. The schedule-mode
 * flag of a group is bit NumGroup of the 32-bit scheduleMode word, compared against the original
 * proxy for change marking. Any stage check change or tab switch re-reads the bindings through
 * Update.
 */
using System;
using Languages;
using NorbeRex.Granat2.Model;
using System.Collections.ObjectModel;
using NorbeRex.SharedResources;

namespace NorbeRex.Granat2.ViewModel
{
    /// <summary>
    /// Класс пост (группа)
    /// </summary>
    public class StageGroupsViewModel : Granat2ViewModelBase
    {
        private VariablesGglobal _varG;
        private int _selectInd;

        // Прокси доступа к конфигурации прибора 
        private Granat2ConfigurationProxy ConfigProxy => _model as Granat2ConfigurationProxy;

        // Прокси доступа к конфигурации прибора 
        // с оригинальными значениями параметров
        private Granat2ConfigurationProxy ConfigProxyOrig =>
            _model.GetOriginalLunConfigurationProxy() as Granat2ConfigurationProxy;

        /// <summary>
        /// Список вкладок групп
        /// </summary>
        private readonly ObservableCollection<StageGroupViewModel> _groupStageTab =
            new ObservableCollection<StageGroupViewModel>();


        /// <summary>
        /// Список стадий постановки/снятия
        /// </summary>
        private readonly ObservableCollection<StageViewModel> _groupStage =
            new ObservableCollection<StageViewModel>();


        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="varG"> - общие переменные</param>
        /// <param name="model"> - прокси</param>
        public StageGroupsViewModel(VariablesGglobal varG, BaseGranat2ConfigurationProxy model)
            : base(model)
        {
            _varG = varG;

            // Stages are numbered 1 to 7, not from 0; each row's check change triggers a binding
            // refresh through OnCheckedChangedEvent.
            for (int i = 1; i < 8; i++)
            {
                // Каждая стадия имеет свой ViewModel
                var stage = new StageViewModel(varG, _model, i);
                stage.OnCheckedChanged += OnCheckedChangedEvent;
                _groupStage.Add(stage);
            }

            // One tab per group, indices 0 to 31, matching the 32 bits of scheduleMode.
            for (byte i = 0; i < 32; i++)
            {
                var group = new StageGroupViewModel(_varG, model, i);
                _groupStageTab.Add(group);
            }

            _model.CloneGroupStage();
            Update();
        }

        #region Данные для представления

        #region ListView

        public ObservableCollection<StageGroupViewModel> GroupsStageTab
        {
            get { return _groupStageTab; }
        }

        private void OnCheckedChangeGroupdEvent(object sender, GenericEventArgs<int> e)
        {
            OnPropertyChanged("EnableScheduleModeGroup");
        }


        /// <summary>
        /// Данные о выбранной вкладке
        /// </summary>
        public int SelectIndTab
        {
            get { return _selectInd; }
            set
            {
                #region Вычисление и сохранение(шлюз) признака доступности таба

                _selectInd = value;
                // The tab index is cast to byte and stored in the shared state that the other view
                // models read; with 32 tabs it stays within 0 to 31.
                _varG.NumGroup = (byte)value;

                #endregion

                OnPropertyChanged("SelectIndTab");
                Update();
            }
        }

        #endregion

        /// <summary>
        /// Стадии постановки/снятия для элемента list
        /// </summary>
        public ObservableCollection<StageViewModel> GroupStage
        {
            get { return _groupStage; }
        }

        /// <summary>
        /// The shown group number is one-based: NumGroup 0 formats as 1.
        /// </summary>
        public string TextScheduleMode => String.Format(Language.ControlOfGroupOperatingMode, _varG.NumGroup + 1);

        private void OnCheckedChangedEvent(object sender, GenericEventArgs<int> e)
        {
            Update();
        }

        public bool EnableScheduleModeGroup
        {
            get
            {
                var hwConfig = ConfigProxy.Configuration;
                var arm = hwConfig.GroupSchedule[_varG.NumGroup].armDisable;
                var disarm = hwConfig.GroupSchedule[_varG.NumGroup].disarmDisable;
                // Schedule mode is offered only when both armDisable and disarmDisable have all
                // low seven bits set (value & 0x7F equals 0x7F); for example arm 0x7F with disarm
                // 0x3F gives Collapsed.
                var tst = !((arm & 0x7F) != 0x7F || (disarm & 0x7F) != 0x7F) ? "Visible" : "Collapsed";

                if (tst == "Collapsed")
                {
                    // When schedule mode is not offered, the group's bit is cleared in both the
                    // working and the original configuration, so IsChangedScheduleModeGroup stays
                    // false, and both dependent properties are re-announced; reading this getter
                    // therefore changes configuration state.
                    ConfigProxy.Configuration.scheduleMode &= ~((uint)0x0001 << _varG.NumGroup);
                    ConfigProxyOrig.Configuration.scheduleMode &= ~((uint)0x0001 << _varG.NumGroup);

                    OnPropertyChanged("ScheduleModeGroup");
                    OnPropertyChanged("IsChangedScheduleModeGroup");

                    return false;
                }
                return true;
            }
        }

        public bool ScheduleModeGroup
        {
            // The group mask is 1 shifted left by NumGroup: group 3 tests 0x8.
            get { return (ConfigProxy.Configuration.scheduleMode & ((uint)0x0001 << _varG.NumGroup)) > 0; }
            set
            {
                // False clears only this group's bit and true sets it, leaving the other 31 groups
                // untouched.
                if (value == false)
                    ConfigProxy.Configuration.scheduleMode &= ~((uint)0x0001 << _varG.NumGroup);
                else
                    ConfigProxy.Configuration.scheduleMode |= ((uint)0x0001 << _varG.NumGroup);
                OnPropertyChanged("IsChangedScheduleModeGroup");
            }
        }
        public bool OriginalScheduleModeGroup =>
            (ConfigProxyOrig.Configuration.scheduleMode & ((uint)0x0001 << _varG.NumGroup)) > 0;

        public bool IsChangedScheduleModeGroup => (!ScheduleModeGroup.Equals(OriginalScheduleModeGroup));

        public override void Update()
        {
            UpdateBinding(this);
        }

        #endregion
    }
}
