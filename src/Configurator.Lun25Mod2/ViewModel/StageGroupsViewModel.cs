/*
 * Drives the weekly arm/disarm schedule page: one shared set of seven day rows and two group tabs,
 * all reading the group index held in the shared VariablesGglobal. Selecting a tab writes that
 * index and refreshes bindings, so the same day rows then show the other group's GroupSchedule
 * entry. A group's scheduleMode bit is tied to whether any day has a disable bit set.
 * IsSetTextStage checks whether a prioritized SIM with GPRS on (or, outside WorkMode 1, Wi-Fi)
 * meets the time-sync flag condition, and returns a hint otherwise.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Media;
using NorbeRex.SharedResources.Extensions;
using NorbeRex.Lun25Mod2.Model;
using NorbeRex.Lun25Mod2.Model.Enums;
using NorbeRex.SharedResources;

namespace NorbeRex.Lun25Mod2.ViewModel
{
    public class StageGroupsViewModel : Lun25m2ViewModelBase
    {
        private VariablesGglobal _varG;
         private Lun25m2ConfigurationProxy ConfigProxy { get { return _model as Lun25m2ConfigurationProxy; } }
        private Lun25m2ConfigurationProxy ConfigProxyOrig { get { return _model.GetOriginalLunConfigurationProxy() as Lun25m2ConfigurationProxy; } }

        private readonly ObservableCollection<StageGroupViewModel> _groupStageTab = new ObservableCollection<StageGroupViewModel>();
        private readonly ObservableCollection<StageViewModel> _groupStage = new ObservableCollection<StageViewModel>();

        public StageGroupsViewModel(VariablesGglobal varG, BaseLun25m2ConfigurationProxy model)
            : base(model)
        {
            _varG = varG;
            // Days are numbered 1 to 7, and every row's toggle triggers Update so page-level
            // bindings follow the new bits.
            for (int i = 1; i < 8; i++)
            {
                StageViewModel stage = new StageViewModel(varG, _model, i);
                stage.OnCheckedChanged += new EventHandler<GenericEventArgs<int>>(OnCheckedChangedEvent);
                _groupStage.Add(stage);
            }

            // Tab numbers 0 and 1 become group numbers 1 and 2 inside each tab.
            for (byte i = 0; i < 2; i++)
            {
                var stage = new StageGroupViewModel(_varG, model, i);
                _groupStageTab.Add(stage);
            }
            _model.CloneGroupStage();
            Update();
        }
     
        public ObservableCollection<StageGroupViewModel> GroupsStageTab { get { return _groupStageTab; } }

        void OnCheckedChangeGroupdEvent(object sender, GenericEventArgs<int> e)
        {
            OnPropertyChanged("EnableScheduleModeGroup");
        }
        private int _selectInd;
        public int SelectIndTab
        {
            get { return _selectInd; }
            set
            {
                _selectInd = value;
                // Every day row and tab reads _varG.NumGroup, so this write is what switches the
                // page to the selected group.
                _varG.NumGroup = (byte)value;
                OnPropertyChanged("SelectIndTab");
                Update();
            }
        }

        public ObservableCollection<StageViewModel> GroupStage { get { return _groupStage; } }
        public string TextScheduleMode
        {
            get
            {
                // NumGroup is 0-based, so group 0 displays as 1.
                return string.Format(Languages.Language.ControlOfGroupOperatingMode, _varG.NumGroup + 1);
            }
        }

        void OnCheckedChangedEvent(object sender, GenericEventArgs<int> e)
        {
           
            Update();
            
        }
        public string IsSetTextStage
        {
            get
            {
                Lun25m2Configuration conf = ConfigProxy.Configuration;
                // In WorkMode 1 the check passes only when SntpDisable and TimeSyncEnable are both
                // 0 and one of the first three priority channels is a SIM whose GPRS WorkSettings
                // bit 0 is set.
                bool pcn = conf.SntpDisable == 0 && conf.TimeSyncEnable == 0;
                if (conf.WorkMode == 1)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        ChannelTypesEnum priorIndex = (ChannelTypesEnum)conf.ChannelPrior[i];
                        if (priorIndex == ChannelTypesEnum.Sim1 || priorIndex == ChannelTypesEnum.Sim2)
                        {
                            bool g = (conf.Sims[(byte)priorIndex].GPRS.WorkSettings & 0x01) > 0;
                            if (g & pcn) return string.Empty;
                        }
                    }
                    return Languages.Language.TurnOnGPRS;//включите gprs
                }
                else
                {
                    // In other modes, PcnType 0 flips the requirement to both flags being 1, and a
                    // Wi-Fi channel in the first three priorities also passes. For example,
                    // PcnType 0 with both flags at 1 and ChannelPrior starting with Wifi returns
                    // empty.
                    if (conf.PcnType == 0) pcn=conf.SntpDisable == 1 && conf.TimeSyncEnable == 1;

                    for (int i = 0; i < 3; i++)
                    {
                        ChannelTypesEnum priorIndex = (ChannelTypesEnum)conf.ChannelPrior[i];
                        if (priorIndex == ChannelTypesEnum.Sim1 || priorIndex == ChannelTypesEnum.Sim2)
                        {
                            bool g = (conf.Sims[(byte)priorIndex].GPRS.WorkSettings & 0x01) > 0;
                            if (g & pcn) return string.Empty;
                        }
                        else  if (priorIndex == ChannelTypesEnum.Wifi && pcn)
                        {
                            return string.Empty;                            
                        }
                    }
                }
                return Languages.Language.TurnOnGPRS;//включите gprs
            }
        }

        public bool EnableScheduleModeGroup
        {
            get
            {
                Lun25m2Configuration conf = ConfigProxy.Configuration;
                byte armDisable = conf.GroupSchedule[_varG.NumGroup].armDisable;
                byte disarmDisable = conf.GroupSchedule[_varG.NumGroup].disarmDisable;

                // Only the low seven bits, one per day, count: armDisable 0x80 still leaves the
                // switch visible, while 0x01 hides it.
                string visibility = (((armDisable & 0x7f) != 0) || ((disarmDisable & 0x7f) != 0)) ? 
                    "Collapsed" : "Visible";
                if (visibility == "Collapsed")
                {
                    // When hidden, the group's scheduleMode bit is forced on in both the current
                    // and original configurations. ScheduleModeGroup then reads false without
                    // IsChangedScheduleModeGroup reporting an edit, so reading this property
                    // writes the configuration.
                    ConfigProxy.Configuration.scheduleMode |= (byte)(0x1 << _varG.NumGroup);
                    ConfigProxyOrig.Configuration.scheduleMode |= (byte)(0x1 << _varG.NumGroup);
                    OnPropertyChanged("ScheduleModeGroup");
                    OnPropertyChanged("IsChangedScheduleModeGroup");
                    return false;
                }
                else return true;

            }
        }

        public bool ScheduleModeGroup
        {
            get
            {
                // A clear bit means true: scheduleMode 0b10 makes group 0 true and group 1 false.
                return (ConfigProxy.Configuration.scheduleMode & (0x01 << _varG.NumGroup)) == 0;
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.scheduleMode &= (byte)~(0x01 << _varG.NumGroup);
                else
                    ConfigProxy.Configuration.scheduleMode |= (byte)(0x01 << _varG.NumGroup);
                OnPropertyChanged("IsChangedScheduleModeGroup");
            }
        }

        public bool OriginalScheduleModeGroup
        {
            get { return (ConfigProxyOrig.Configuration.scheduleMode & (0x01 << _varG.NumGroup)) == 0; }
        }

        public bool IsChangedScheduleModeGroup
        {
            get { return !ScheduleModeGroup.Equals(OriginalScheduleModeGroup); }
        }

        public override void Update()
        {
            UpdateBinding(this);
        }
    }

    /// <summary>
    /// One group tab; its colour reflects that group's schedule bytes and whether it is the
    /// selected group.
    /// </summary>
    public class StageGroupViewModel : DecoratorViewModelBase
    {
        private VariablesGglobal _varG;
        private Lun25m2ConfigurationProxy ConfigProxy { get { return _model as Lun25m2ConfigurationProxy; } }
       
        private readonly ObservableCollection<StageViewModel> _group = new ObservableCollection<StageViewModel>();

        public StageGroupViewModel(VariablesGglobal varG, BaseLun25m2ConfigurationProxy model, byte number) : base(model)
        {
            _varG = varG;
            // Stored 1-based; TabColor subtracts 1 to index GroupSchedule and compare with
            // NumGroup.
            Number = number + 1;
            Update();
        }

        public int Number { get; private set; }

        public ObservableCollection<StageViewModel> GroupStage { get { return _group; } }

        public Brush TabColor
        {
            get
            {
                  // White by default, and light green when either the arm or disarm byte differs
                  // from 0xff, meaning at least one bit is clear. The selected tab turns dark
                  // green if it is light green, otherwise light sky blue.
                  Lun25m2Configuration conf = ConfigProxy.Configuration;
                  Brush col = System.Windows.Media.Brushes.White;
                  int i = Number - 1;
                if (conf.GroupSchedule[i].armDisable !=0xff) col = Brushes.LightGreen;
                else if(conf.GroupSchedule[i].disarmDisable != 0xff) col = Brushes.LightGreen;
                if (_varG.NumGroup == i)
                {
                    if(col == Brushes.LightGreen)return System.Windows.Media.Brushes.Green;
                    col = System.Windows.Media.Brushes.LightSkyBlue;
                }
                return col;
            }
        }

      
        public override void Update()
        {
            UpdateBinding(this);
        }
    }
}
