/*
 * Edits the weekly arm and disarm schedule of each group. The page view model builds seven day
 * rows and one tab per group. The selected tab index is stored in the shared
 * VariablesGglobal.NumGroup, and every day row reads and writes GroupSchedule at that index, so
 * switching tabs re-points all rows to another group. Per group, armDisable, disarmDisable and
 * athomeDisable are bit masks with bit (day - 1) per weekday; a cleared bit shows as a checked
 * disable box. timeArm and timeDisarm hold minutes since midnight per day, and day rows report
 * checkbox changes through OnCheckedChanged so the page refreshes.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Media;
using Configurator.Lun19.Model;
using Configurator.Lun19.Model.Consts;
using Languages;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.ViewModel;
using NorbeRex.Lun19.Model;
using NorbeRex.SharedResources;
using Configurator.Lun19.Model.Enum;

namespace NorbeRex.Lun19.ViewModel
{
    /// <summary>
    /// Вьюмодед для графика постановки и снятия под охрану
    /// </summary>

    public class StageGroupsViewModel : Lun11ViewModelBase
    {
        /// <summary>
        /// Shared selection state; its NumGroup picks the group that every row and tab works with.
        /// </summary>
        private VariablesGglobal _varG;

        #region Model proxy properties

        private Lun19ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun19ConfigurationProxy; }
        }

        private Lun19ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun19ConfigurationProxy; }
        }

        #endregion

        /// <summary>
        /// Day rows are numbered 1 to 7, and each row's checkbox event makes this page refresh.
        /// Tabs get zero-based numbers up to Lun19Consts.MaxGroups. CloneGroupStage runs after all
        /// rows and tabs exist, then Update refreshes the bindings.
        /// </summary>
        public StageGroupsViewModel(VariablesGglobal varG, BaseLun11ConfigurationProxy model)
            : base(model)
        {
            _varG = varG;

            //Создаем стадии графика
            for (int i = 1; i < 8; i++)
            {
                StageViewModel stage = new StageViewModel(varG, _model, i);
                stage.OnCheckedChanged +=OnCheckedChangedEvent;
                _groupStage.Add(stage);
            }

            //Создаем таб. с группами графика
            for (byte i = 0; i < Lun19Consts.MaxGroups; i++)
            {

                StageGroupViewModel stageGroup = new StageGroupViewModel(_varG, model, i);
                _groupStageTab.Add(stageGroup);
            }
            _model.CloneGroupStage();
            Update();
        }

        #region Events

        // Таб. с группами
        private readonly ObservableCollection<StageGroupViewModel> _groupStageTab = new ObservableCollection<StageGroupViewModel>();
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
        /// Writing the tab index also selects the group for every day row through NumGroup; the
        /// cast to byte keeps only the low 8 bits.
        /// </summary>
        public int SelectIndTab
        {
            get { return _selectInd; }
            set
            {
                _selectInd = value;
                _varG.NumGroup = (byte)value;
                OnPropertyChanged("SelectIndTab");
                Update();
            }
        }
        //Стадии графика
        private readonly ObservableCollection<StageViewModel> _groupStage = new ObservableCollection<StageViewModel>();
        public ObservableCollection<StageViewModel> GroupStage
        {
            get { return _groupStage; }
        }
        #endregion

        public string TextScheduleMode
        {
            // The group number is shown 1-based.
            get { return string.Format(Language.ControlOfGroupOperatingMode, _varG.NumGroup + 1); }
        }


       

        private void OnCheckedChangedEvent(object sender, GenericEventArgs<int> e)
        {
            Update();
        }
        /// <summary>
        /// Returns empty text when at least one of the first three priority slots can carry the
        /// transfer, otherwise the TurnOnGPRS message.
        /// </summary>
        public String IsSetTextStage
        {
            get
            {
                Lun19Configuration config = ConfigProxy.Configuration;
                // GPRS counts as available only when ARC_tymesync_enable is 0; for PRO in backup
                // mode the flag is recomputed below.
                bool EnableGPRS = config.CommonConfiguration.ARC_tymesync_enable == 0;
                if (config.ArcConfiguration.WorkMode == (byte)Configurator.Lun19.Model.WorkModeStructEnum.ModeDUALPATH)
                {
                    //проверка вкл. ли gprs
                    for (int j = 0; j < 3; j++)
                    {

                        // The channel code is used as the index into Sims, so the SIM slot read is
                        // the one whose index equals the Sim1 or Sim2 code.
                        ChannelTypesEnum channelNum = (ChannelTypesEnum)(config.ArcConfiguration.ChannelPriority[j]);
                        if (channelNum == ChannelTypesEnum.Sim1 || channelNum == ChannelTypesEnum.Sim2)
                        {
                            // Bit 0x01 of WorkSettings marks GPRS as on; the non-short-circuit &
                            // evaluates both sides but gives the same result as &&.
                            if (((config.Sims[(int)channelNum].GprsConfiguration.WorkSettings & 0x01) > 0) & (EnableGPRS))
                            {
                                return "";
                            }
                        }
                    }
                    // In dual path mode only SIM slots are considered; a LAN/WiFi slot never
                    // clears the message.
                    return Language.TurnOnGPRS;
                }
                else
                {
                    //для PRO проверка 
                    if(config.ArcConfiguration.PCN_Type == (byte) PCN_Types_Enum.PRO) EnableGPRS = config.CommonConfiguration.ARC_tymesync_enable >= 1;
                    //проверка вкл. ли gprs или lan
                    for (int j = 0; j < 3; j++)
                    {

                        // In backup mode SIM slots use the same test, and a LAN/WiFi slot counts
                        // when GPRS is available and the LanWifi mode is Lan or LanWifi. For PRO
                        // the flag was set to ARC_tymesync_enable >= 1, the reverse of the
                        // default. Example: PRO, flag 1, first slot LanWiFi, mode Lan gives empty
                        // text.
                        ChannelTypesEnum channelNum = (ChannelTypesEnum)(config.ArcConfiguration.ChannelPriority[j]);
                        if (channelNum == ChannelTypesEnum.Sim1 || channelNum == ChannelTypesEnum.Sim2)
                        {
                            if (((config.Sims[(int)channelNum].GprsConfiguration.WorkSettings & 0x01) > 0) & (EnableGPRS))
                            {
                                return "";
                            }
                        }
                        else if (channelNum == ChannelTypesEnum.LanWiFi & EnableGPRS)
                        {
                            if (config.LanWifi.WorkMode == (byte)LanWifiWorkModeEnum.Lan ||
                                config.LanWifi.WorkMode == (byte)LanWifiWorkModeEnum.LanWifi)
                                return "";
                        }
                    }
                    return Language.TurnOnGPRS;
                }
            }
        }

        /// <summary>
        /// Refreshes only this page's bindings; tabs and day rows have their own Update.
        /// </summary>
        public override void Update()
        {
            UpdateBinding(this);
        }

 
    }

#region Таб. с группами

    /// <summary>
    /// One tab per group; Number is 1-based and TabColor shows whether the group has any disabled
    /// day and whether it is selected.
    /// </summary>
    public class StageGroupViewModel : DecoratorViewModelBase
    {
        

        #region Model proxy properties

        VariablesGglobal _varG;

        private Lun19ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun19ConfigurationProxy; }
        }
        #endregion
        readonly ObservableCollection<StageViewModel> _group = new ObservableCollection<StageViewModel>();
        public StageGroupViewModel(VariablesGglobal varG,BaseLun11ConfigurationProxy model, byte number) : base(model)
        {
            _varG = varG;
            Number = number + 1;
            Update();
        }
        public int Number { get; private set; }
        public ObservableCollection<StageViewModel> GroupStage
        {
            get { return _group; }
        }

        public Brush TabColor
        {
            get
            {
                Lun19Configuration config = ConfigProxy.Configuration;

                SolidColorBrush Color = Brushes.White;
                int i = Number - 1;
                // 127 has all seven day bits set, meaning no day is disabled; any other arm or
                // disarm mask marks the group light green.
                if (config.GroupSchedule[i].armDisable != 127)
                    Color = Brushes.LightGreen;
                else if (config.GroupSchedule[i].disarmDisable != 127)
                    Color = Brushes.LightGreen;

                // The selected tab turns dark green when it would be light green, otherwise sky
                // blue; unselected tabs stay white or light green.
                if (_varG.NumGroup == i)
                {
                    if (Color == Brushes.LightGreen)
                        return Brushes.Green;
                    Color = Brushes.LightSkyBlue;
                }
                return Color;
            }
        }
        public override void Update()
        {
            UpdateBinding(this);  
        }
    }
#endregion

#region Таймы дней

    /// <summary>
    /// One weekday row of the selected group's schedule; Number is the 1-based day, and Number - 1
    /// is both the array index and the bit position.
    /// </summary>
    public class StageViewModel : DecoratorViewModelBase, IDataErrorInfo
    {

        /// <summary>
        /// Last text loaded or typed for the arm time; kept even when it fails to parse so
        /// validation can report it.
        /// </summary>
        private string _armTime;
        private string _disTime;
        private VariablesGglobal _varG;
        /// <summary>
        /// Set while the arm and disarm texts are equal, so the first indexer call after they
        /// differ again runs one Update.
        /// </summary>
        private bool _onceUpdate;

        #region Model proxy properties

        private Lun19ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun19ConfigurationProxy; }
        }

        private Lun19ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun19ConfigurationProxy; }
        }

        #endregion
        private string GetScheduleTime(int dayWeek, ArmDis arm, ConfProxy config)
        {
            // A ConfProxy value of 0 reads the current proxy, any other value reads the original.
            Lun19ConfigurationProxy cnfg = (byte)config == 0 ? ConfigProxy : ConfigProxyOrig;
            UInt16 intArm = arm == ArmDis.Arm
                ? cnfg.Configuration.GroupSchedule[_varG.NumGroup].timeArm[dayWeek]
                : cnfg.Configuration.GroupSchedule[_varG.NumGroup].timeDisarm[dayWeek];
            // Example: 510 minutes gives "08:30"; values above 1439 give hours past 23, so 1500
            // gives "25:00".
            int hour = intArm / 60;
            int min = intArm % 60;
            return hour.ToString("D2") + ":" + min.ToString("D2");
        }
        public StageViewModel(VariablesGglobal varG, BaseLun11ConfigurationProxy model, int numDays)
            : base(model)
        {
            _varG = varG;
            // Numbers outside 1 to 7 leave DaysWeek null.
            switch (numDays)
            {
                case 1:
                    DaysWeek = Language.Monday;
                    break;
                case 2:
                    DaysWeek = Language.Tuesday;
                    break;

                case 3:
                    DaysWeek = Language.Wednesday;
                    break;

                case 4:
                    DaysWeek =Language.Thursday;
                    break;

                case 5:
                    DaysWeek = Language.Friday;
                    break;

                case 6:
                    DaysWeek = Language.Saturday;
                    break;

                case 7:
                    DaysWeek = Language.Sunday;
                    break;
            }
            Number = numDays;

            // The initial texts are cached only when the model is a LUN-19 proxy.
            if (ConfigProxy != null)
            {

                _armTime = GetScheduleTime(Number-1, ArmDis.Arm, ConfProxy.CnfgProxy);
                _disTime = GetScheduleTime(Number-1, ArmDis.Disarm, ConfProxy.CnfgProxy);
            }
        }

        public string DaysWeek { get; set; }

        public int Number { get; set; }

        #region Properties for binding

        /// <summary>
        /// True while this day's arm bit is cleared; set by the checkbox setter and rebuilt by
        /// Update.
        /// </summary>
        private bool _isChangedArmScheduleByDayDisable = false;
        /// <summary>
        /// свойство нужно для того чтоб записывалась стадия графика на которую поставили CheckBox
        /// </summary>
        public bool IsChangedArmScheduleByDayDisable
        {
            get
            {
                return _isChangedArmScheduleByDayDisable;
            }
            set
            {
                _isChangedArmScheduleByDayDisable = value;
            }
        }
        public event EventHandler<GenericEventArgs<int>> OnCheckedChanged;

        /// <summary>
        /// Запрет постановки по графику
        /// </summary>
        public bool ArmScheduleDisable
        {
            get 
            {
                // True when the day's bit is cleared. Example: Number 3 tests bit 0x04.
                return (ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].armDisable & (1 << (Number - 1))) <= 0; 
            }

            set
            {
                if (value)
                {
                    // Clears the day's bit. Example: Number 3 with mask 0x7F gives 0x7B.
                    ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].armDisable &= (byte)~(1 << (Number - 1));
                    _isChangedArmScheduleByDayDisable = true;
                }
                else
                {
                    ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].armDisable |= (byte)(1 << (Number - 1));
                    _isChangedArmScheduleByDayDisable = false;
                    
                }
                OnPropertyChanged("IsChangedArmScheduleDisable");
                OnPropertyChanged("IsChangedArmScheduleByDayDisable");
                // Reports the zero-based day; the page's handler refreshes its bindings.
                if (OnCheckedChanged != null) OnCheckedChanged(this, new GenericEventArgs<int>(Number-1));
            }
        }

        public bool IsChangedArmScheduleDisable
        {
            get { return !ArmScheduleDisable.Equals(OriginalArmScheduleDisable); }
        }

        public bool OriginalArmScheduleDisable
        {
            get
            {
                return (ConfigProxyOrig.Configuration.GroupSchedule[_varG.NumGroup].armDisable &
                        (1 << (Number - 1))) <= 0;
            }
        }

        /// <summary>
        /// Время постановки по графику
        /// </summary>
        public string ArmTime
        {
            get
            {
                try
                {
                    // After a failed set, the first read parses the rejected text again; the parse
                    // throws and the catch returns that text, so the box keeps showing it. The
                    // flag is cleared before parsing, so later reads reload from the
                    // configuration.
                    if (_exceptionArmTime)
                    {
                        _exceptionArmTime = false;
                        DateTime test = DateTime.ParseExact(_armTime, "HH:mm",
                                                            System.Globalization.CultureInfo.InvariantCulture);
                    }
                    // Otherwise the cache is replaced with the stored time, discarding any earlier
                    // text.
                    _armTime = GetScheduleTime(Number - 1, ArmDis.Arm, ConfProxy.CnfgProxy);
                    return _armTime;
                }
                catch (Exception)
                {
                    return _armTime;
                }
            }

            set
            {
                try
                {
                    // Cached before parsing so the validation indexer sees the typed text even
                    // when parsing fails.
                    _armTime = value;
                    var time = DateTime.ParseExact(value, "HH:mm",
                                                    System.Globalization.CultureInfo.InvariantCulture);
                    // Stored as minutes since midnight: "08:30" gives 8 * 60 + 30 = 510.
                    ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].timeArm[Number - 1] =
                        (UInt16)(time.Hour * 60 + time.Minute);
                    OnPropertyChanged("IsChangedArmTime");
            }
                catch (Exception)
                {
                    // A parse failure leaves the configuration unchanged and marks the next read
                    // to return the rejected text.
                    _exceptionArmTime = true;
                }
            }
        }

        /// <summary>
        /// Оригинальное время постановки по графику
        /// </summary>
        public string OriginalArmTime
        {
            get
            {
                // Formatted from the original proxy in the same way as the current time.
                return GetScheduleTime(Number - 1, ArmDis.Arm, ConfProxy.CnfgProxyOrig);
            }
            set { }
        }

        /// <summary>
        /// Было ли изменено время постановке по графику
        /// </summary>
        public bool IsChangedArmTime
        {
            // Compares the formatted text of both proxies.
            get { return !ArmTime.Equals(OriginalArmTime); }
        }

        private bool _exceptionArmTime = false;

        /// <summary>
        /// Запрет постановки по графику в режиме "Дома"
        /// </summary>
        public bool AtHomeArmScheduleDisable
        {
            get 
            {
                // Same bit layout as armDisable, but changes raise no OnCheckedChanged event.
                return (ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].athomeDisable & (1 << (Number - 1)))
                        <= 0;
            }

            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].athomeDisable &= (byte)~(1 << (Number - 1));
                }
                else
                {
                    ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].athomeDisable |= (byte)(1 << (Number - 1));
                }
                OnPropertyChanged("IsChangedAtHomeArmScheduleDisable");
            }
        }

        /// <summary>
        /// Было ли изменено "Запрет постановки по графику в режиме "Дома""
        /// </summary>
        public bool IsChangedAtHomeArmScheduleDisable
        {
            get { return !AtHomeArmScheduleDisable.Equals(OriginalAtHomeArmScheduleDisable); }
        }

        /// <summary>
        /// Оригинальное "Запрет постановки по графику в режиме "Дома""
        /// </summary>
        public bool OriginalAtHomeArmScheduleDisable
        {
            get
            {
                return (ConfigProxyOrig.Configuration.GroupSchedule[_varG.NumGroup].athomeDisable &
                        (1 << (Number - 1))) <= 0;
            }
        }

        private bool _isChangedDisarmScheduleByDayDisable = false;

        /// <summary>
        /// свойство нужно для того чтоб записывалась стадия графика на которую поставили CheckBox
        /// </summary>
        public bool IsChangedDisarmScheduleByDayDisable
        {
            get
            {
                return _isChangedDisarmScheduleByDayDisable;
            }
            set
            {
                _isChangedDisarmScheduleByDayDisable = value;
            }
        }
        /// <summary>
        /// Запрет снятия по графику
        /// </summary>
        public bool DisarmScheduleDisable
        {
            get
            {
                return (ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].disarmDisable & (1 << (Number - 1))) <= 0;
            }

            set
            {
                if (value)
                {
                    // Clears the day's bit and marks the row, mirroring the arm setter.
                    ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].disarmDisable &= (byte)~(1 << (Number - 1));
                    _isChangedDisarmScheduleByDayDisable = true;
                }
                else
                {
                    _isChangedDisarmScheduleByDayDisable = false;
                    ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].disarmDisable |= (byte)(1 << (Number - 1));
                    
                }
                OnPropertyChanged("IsChangedDisarmScheduleDisable");
                OnPropertyChanged("IsChangedDisarmScheduleByDayDisable");
                // Reports the zero-based day so the page refreshes, as for the arm checkbox.
                if (OnCheckedChanged != null) OnCheckedChanged(this, new GenericEventArgs<int>(Number-1));
            }
        }

        /// <summary>
        /// Было ли изменено  "Запрет снятия по графику"
        /// </summary>
        public bool IsChangedDisarmScheduleDisable
        {
            get { return !DisarmScheduleDisable.Equals(OriginalDisarmScheduleDisable); }
        }

        /// <summary>
        /// Оригинальное значение "Запрет снятия по графику"
        /// </summary>
        public bool OriginalDisarmScheduleDisable
        {
            get
            {
                return (ConfigProxyOrig.Configuration.GroupSchedule[_varG.NumGroup].disarmDisable &
                        (1 << (Number - 1))) <= 0;
            }
        }

        /// <summary>
        /// Время снятия по графику
        /// </summary>
        public string DisTime
        {
            get
            {
                try
                {
                    // Same recovery as ArmTime: only the first read after a failed set returns the
                    // rejected text.
                    if (_exceptionDisTime)
                    {
                        _exceptionDisTime = false;
                        DateTime test = DateTime.ParseExact(_disTime, "HH:mm",
                                                            System.Globalization.CultureInfo.InvariantCulture);
                    }
                    _disTime = GetScheduleTime(Number - 1, ArmDis.Disarm, ConfProxy.CnfgProxy);
                    return _disTime;
                }
                catch (Exception)
                {
                    return _disTime;
                }

            }
            set
            {
                try
                {
                    _disTime = value;
                    var time = DateTime.ParseExact(value, "HH:mm",
                                                    System.Globalization.CultureInfo.InvariantCulture);
                    // Minutes since midnight, like the arm time.
                    ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].timeDisarm[Number - 1] =
                        (UInt16)(time.Hour * 60 + time.Minute);
                    OnPropertyChanged("IsChangedDisTime");
                
                }
                catch (Exception)
                {
                    _exceptionDisTime = true;
                }
            }
        }

        /// <summary>
        /// Оригинальное время снятия по графику
        /// </summary>
        public string OriginalDisTime
        {
            get
            {
                // Formatted from the original proxy in the same way as the current time.
                return GetScheduleTime(Number - 1, ArmDis.Disarm, ConfProxy.CnfgProxyOrig);
            }
        }

        /// <summary>
        /// Было ли изменено время снятия по графику
        /// </summary>
        public bool IsChangedDisTime
        {
            get { return !DisTime.Equals(OriginalDisTime); }
        }

        private bool _exceptionDisTime = false;


        #endregion

        public override void Update()
        {
            // Both flags are rebuilt from the masks, so after a tab switch they describe the newly
            // selected group.
            _isChangedArmScheduleByDayDisable = false;
            if ((ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].armDisable &
                        (byte)(1 << (Number - 1))) == 0)
                _isChangedArmScheduleByDayDisable = true;

            _isChangedDisarmScheduleByDayDisable = false;
            if ((ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].disarmDisable &
                        (byte)(1 << (Number - 1))) == 0)
                _isChangedDisarmScheduleByDayDisable = true;
            UpdateBinding(this);
        }

        #region IDataErrorInfo Members

        public string this[string columnName]
        {
            get
            {
                string fieldValue = null;
                // Only the two time columns are format-checked, against the cached text rather
                // than the stored minutes.
                if (columnName == "ArmTime" || columnName == "DisTime")
                    fieldValue = columnName == "ArmTime" ? _armTime : _disTime;
                if (fieldValue != null)
                {
                    try
                    {
                        DateTime test = DateTime.ParseExact(fieldValue, "HH:mm",
                                                        System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch (Exception)
                    {
                        
                           return Language.ScheduleTimeFormat;
                    }
                }
                // Runs for every column name, including the empty one from Error. Equal arm and
                // disarm text is an error. Example: "08:00" and "08:00" return TimeDifferent.
                if (_armTime == _disTime)
                {
                    _onceUpdate = true;
                    return Language.TimeDifferent;
                }
                else
                {
                    // The first call after the times differ again runs Update once, so bindings
                    // still showing the old error are refreshed.
                    if (_onceUpdate)
                    {
                        _onceUpdate = false;
                        Update();
                    }
                    return null;
                }
            }
        }

        #endregion

        public string Error
        {
            // Reports the equal-times check, since an empty name skips only the format part.
            get { return this[""]; }
        }
    }

    #endregion
}
