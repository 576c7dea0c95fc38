/*
 * Drives the group operating-mode tab. It holds one StageGroupViewModel per group for the tabs,
 * seven StageViewModel items for the selected group, and that group's schedule-mode flag. The
 * selected group lives in the shared VariablesGglobal NumGroup, which SelectIndTab writes, so all
 * these view models read the same group. Each check change in a stage item and each tab change
 * calls Update to refresh the bindings. IsSetTextStage returns an empty string when the time-sync
 * and channel settings pass its checks, and the TurnOnGPRS text otherwise.
 */
using System;
using System.Collections.ObjectModel;
using Languages;
using NorbeRex.Lun11Mod3.Model;
using NorbeRex.Lun11Mod3.Model.Enums;
using NorbeRex.SharedResources;

namespace NorbeRex.Lun11Mod3.ViewModel
{
    /// <summary>
    ///     The StageGroupsViewModel class
    /// </summary>
    public class StageGroupsViewModel : Lun11M3ViewModelBase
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

        /// <summary>
        /// ConfigProxyOrig - исходная модель настроек прибора.
        /// </summary>
        private Lun11M3ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun11M3ConfigurationProxy; }
        }

        private readonly ObservableCollection<StageGroupViewModel> _groupStageTab = new ObservableCollection<StageGroupViewModel>();

        private readonly ObservableCollection<StageViewModel> _groupStage = new ObservableCollection<StageViewModel>();

        /// <summary>
        /// Initializes a new instance of the StageGroupsViewModel class
        /// </summary>
        /// <param name="varG"></param>
        /// <param name="model"></param>
        public StageGroupsViewModel(VariablesGglobal varG, BaseLun11M3ConfigurationProxy model)
            : base(model)
        {
            _varG = varG;

            // Stage items are numbered 1 to 7, and a check change in any of them triggers Update.
            for (var i = 1; i < 8; i++)
            {
                var vm = new StageViewModel(varG, _model, i);
                vm.OnCheckedChanged += OnCheckedChangedEvent;
                _groupStage.Add(vm);
            }
            // Tabs are numbered 0 to 15, which matches the 16 bits of the ushort scheduleMode mask
            // indexed by NumGroup.
            for (byte i = 0; i < 16; i++)
            {
                var vm = new StageGroupViewModel(_varG, model, i);
                _groupStageTab.Add(vm);
            }

            _model.CloneGroupStage();
            Update();
        }

        /// <summary>
        /// Tabs filling
        /// </summary>
        public ObservableCollection<StageGroupViewModel> GroupsStageTab
        {
            get { return _groupStageTab; }
        }

        private void OnCheckedChangeGroupdEvent(object sender, GenericEventArgs<int> e)
        {
            OnPropertyChanged("EnableScheduleModeGroup");
        }

        private int _selectInd;

        /// <summary>
        /// TabControl selected index
        /// </summary>
        public int SelectIndTab
        {
            get { return _selectInd; }
            set
            {
                _selectInd = value;
                // The tab index is stored as the shared group number before Update runs, so every
                // property below reads the newly selected group.
                _varG.NumGroup = (byte)value;
                OnPropertyChanged("SelectIndTab");
                Update();
            }
        }



        /// <summary>
        /// Stage items
        /// </summary>
        public ObservableCollection<StageViewModel> GroupStage
        {
            get { return _groupStage; }
        }

        /// <summary>
        /// Наименование таба
        /// </summary>
        public string TextScheduleMode
        {
            get
            {
                // The group number is shown one-based, so tab index 0 gives 1.
                return string.Format(Language.ControlOfGroupOperatingMode, _varG.NumGroup + 1);
            }
        }

        private void OnCheckedChangedEvent(object sender, GenericEventArgs<int> e)
        {
            Update();
        }

        /// <summary>
        /// Текст ошибки настроек
        /// </summary>
        public string IsSetTextStage
        {
            get
            {
                var data = ConfigProxy.Configuration;
                // ntp starts true only when both SntpDisable and TimeSyncEnable are zero.
                var ntp = data.SntpDisable == 0 && data.TimeSyncEnable == 0;
                var wcpPcn = data.WebPcnModeEnable;
                // When WebPcnModeEnable equals 2, only the first three priority slots are checked.
                // A slot passes only if it holds None or Sim2, that SIM's GPRS bit 0 is set and
                // ntp holds. The channel's numeric value is used as the Sims index.
                if (wcpPcn == 2)
                {
                    for (var i = 0; i < 3; i++)
                    {
                        var channel = (ChannelTypesEnum)data.ChannelPrior[i];
                        if ((channel == ChannelTypesEnum.None || channel == ChannelTypesEnum.Sim2))
                        {

                            if ((data.Sims[(byte)channel].GPRS.WorkSettings & 0x01) > 0 &&
                                ntp)
                            {
                                return "";
                            }
                        }
                    }
                    return Language.TurnOnGPRS;
                }

                // Otherwise, when both WebPcnModeEnable and ritm_enable are zero, ntp is
                // recomputed. It then needs bit 0 of SntpDisable set and TimeSyncEnable equal to
                // 1.
                if (data.WebPcnModeEnable == 0 && data.ritm_enable == 0)
                    ntp = (data.SntpDisable & 0x01) == 1 && data.TimeSyncEnable == 1;
                for (var i = 0; i < 3; i++)
                {
                    var channel = (ChannelTypesEnum)data.ChannelPrior[i];
                    if ((channel == ChannelTypesEnum.None || channel == ChannelTypesEnum.Sim2))
                    {
                        if ((data.Sims[(byte)channel].GPRS.WorkSettings & 0x01) > 0 &&
                            ntp)
                        {
                            return "";
                        }
                    }
                    else
                    {
                        // A LanCom slot passes when ntp holds and either Lancom or WifiConfig is
                        // enabled. The first passing slot among the three ends the check with an
                        // empty string.
                        if (channel == ChannelTypesEnum.LanCom && ntp)
                        {
                            if (data.Lancom.Enable == 1 || data.WifiConfig.Enable == 1)
                                return "";
                        }
                        
                    }
                }

                return Language.TurnOnGPRS;
            }
        }

        public bool EnableScheduleModeGroup
        {
            get
            {
                var data = ConfigProxy.Configuration;
                var armEvents = data.GroupSchedule[_varG.NumGroup].armDisable;
                var disarmEvents = data.GroupSchedule[_varG.NumGroup].disarmDisable;


                // Only the low seven bits of the selected group's armDisable and disarmDisable are
                // tested. Any set bit among them makes this property false.
                var stateEnableScheadule = (armEvents & 127) == 0 && (disarmEvents & 127) == 0
                    ? "Visible"
                    : "Collapsed";

                if (stateEnableScheadule == "Collapsed")
                {
                    // Reading this property also writes: it sets the group's scheduleMode bit in
                    // both the current and the original configuration. ScheduleModeGroup therefore
                    // becomes false without showing as a change. Group 2, for example, sets mask
                    // 4.
                    ConfigProxy.Configuration.scheduleMode |= (ushort)(1 << _varG.NumGroup);
                    ConfigProxyOrig.Configuration.scheduleMode |= (ushort)(1 << _varG.NumGroup);

                    OnPropertyChanged("ScheduleModeGroup");
                    OnPropertyChanged("IsChangedScheduleModeGroup");

                    return false;
                }
                return true;
            }
        }

        public bool ScheduleModeGroup
        {
            get
            {
                // A clear bit means true, so setting true clears bit NumGroup and setting false
                // sets it.
                return (ConfigProxy.Configuration.scheduleMode & (1 << _varG.NumGroup)) == 0;
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.scheduleMode &= (ushort)~(1 << _varG.NumGroup);
                else
                    ConfigProxy.Configuration.scheduleMode |= (ushort)(1 << _varG.NumGroup);
                OnPropertyChanged("IsChangedScheduleModeGroup");
            }
        }

        public bool OriginalScheduleModeGroup
        {
            get
            {
                return (ConfigProxyOrig.Configuration.scheduleMode & (1 << _varG.NumGroup)) == 0;
            }
        }

        public bool IsChangedScheduleModeGroup
        {
            get { return (!ScheduleModeGroup.Equals(OriginalScheduleModeGroup)); }
        }

        public override void Update()
        {
            UpdateBinding(this);
        }
    }
}
