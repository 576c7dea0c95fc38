/*
 * View models for a weekly group schedule editor. One model exists per schedule group, and one per
 * weekday reads and writes that day's arm and disarm times and disable bits in the current
 * configuration, comparing each against the original configuration to flag changes. A day model
 * has no group of its own: it always works on the group index held in the shared VariablesGglobal.
 * Times are stored as minutes since midnight and shown as "HH:mm" text. Each group has one disable
 * byte per kind, with bit (day − 1) for each weekday. Day models also validate their text through
 * IDataErrorInfo and raise OnCheckedChanged when an arm or disarm disable bit is toggled.
 */
namespace NorbeRex.Granat2.ViewModel {
    #region #using Directives

    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Globalization;
    using System.Windows.Media;
    using NorbeRex.Granat2.Model;
    using Languages;
    using SharedResources;
    using SharedResources.Extensions;

    #endregion //using Directives

    /// <summary>
    ///     Основная вью-модель для группы расписания
    /// </summary>
    public class StageGroupViewModel : DecoratorViewModelBase {
        /// <summary>
        /// Yields null when the model given to the constructor is not a Granat2ConfigurationProxy.
        /// </summary>
        private Granat2ConfigurationProxy ConfigProxy {
            get { return _model as Granat2ConfigurationProxy; }
        }

        #region Fields

        private readonly VariablesGglobal _varG;

        private readonly ObservableCollection<StageViewModel> _group =
            new ObservableCollection<StageViewModel>();

        #endregion //Fields
        #region Ctor

        /// <summary>
        /// number is a zero-based byte index, but Number is stored one-based; TabColor subtracts
        /// one again to index GroupSchedule. Example: number 0 shows as group 1 and reads
        /// GroupSchedule[0].
        /// </summary>
        public StageGroupViewModel(VariablesGglobal varG, BaseGranat2ConfigurationProxy model, Byte number) : base(model) {
            _varG = varG;
            Number = number + 1;
            Update();
        }

        #endregion //Ctor
        #region Public Properties

        public Int32 Number { get; private set; }

        public ObservableCollection<StageViewModel> GroupStage {
            get { return _group; }
        }

        /// <summary>
        /// White by default. The tab turns light green when the group's armDisable byte is nonzero,
        /// or else when its disarmDisable byte is nonzero. If this group is the one selected in
        /// _varG.NumGroup, light green becomes Green and white becomes LightSkyBlue. Example:
        /// armDisable 0x04 with the group selected gives Green.
        /// </summary>
        public Brush TabColor {
            get {
                var confLogic = ConfigProxy.Configuration;
                var color = Brushes.White;
                var num = Number - 1;
                if ((confLogic.GroupSchedule[num].armDisable > 0)) color = Brushes.LightGreen;
                else
                    if ((confLogic.GroupSchedule[num].disarmDisable > 0)) color = Brushes.LightGreen;
                if (_varG.NumGroup == num) {
                    if (color == Brushes.LightGreen) return Brushes.Green;
                    color = Brushes.LightSkyBlue;
                }
                return color;
            }
        }
        #endregion //Public Properties
        #region Methods

        public override void Update() {
            base.UpdateBinding(this);
        }

        #endregion //Methods
    }

    /// <summary>
    ///     Отдельный день из группы расписаний
    /// </summary>
    public class StageViewModel : DecoratorViewModelBase, IDataErrorInfo {

        #region Properties

        private Granat2ConfigurationProxy ConfigProxy {
            get { return _model as Granat2ConfigurationProxy; }
        }
        private Granat2ConfigurationProxy ConfigProxyOrig {
            get { return _model.GetOriginalLunConfigurationProxy() as Granat2ConfigurationProxy; }
        }

        #endregion //Properties
        #region Methods

        /// <summary>
        /// config picks the current or the original proxy, and the group always comes from
        /// _varG.NumGroup. dayWeek is a zero-based index into timeArm or timeDisarm. The stored
        /// minutes are split into hours and minutes, each padded to two digits, so 450 becomes
        /// "07:30".
        /// </summary>
        private String GetScheduleTime(Int32 dayWeek, ArmDis arm, ConfProxy config) {
            var confLogic = config == ConfProxy.CnfgProxy ? ConfigProxy : ConfigProxyOrig;
            var schedule = arm == ArmDis.Arm ? confLogic.Configuration.GroupSchedule[_varG.NumGroup].timeArm[dayWeek] : confLogic.Configuration.GroupSchedule[_varG.NumGroup].timeDisarm[dayWeek];
            var hour = schedule / 60;
            var min = schedule % 60;
            return hour.ToString("D2") + ":" + min.ToString("D2");
        }

        #endregion //Methods
        #region Ctor

        /// <summary>
        /// Values 1 to 7 map Monday to Sunday onto localized names; any other value leaves DaysWeek
        /// null. The times are cached only when ConfigProxy is available, so otherwise _armTime and
        /// _disTime start as null.
        /// </summary>
        public StageViewModel(VariablesGglobal varG, BaseGranat2ConfigurationProxy model, Int32 numDays)
            : base(model) {
            _varG = varG;
            switch (numDays) {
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
                    DaysWeek = Language.Thursday;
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
            if (ConfigProxy != null) {
                _armTime = GetScheduleTime(Number - 1, ArmDis.Arm, ConfProxy.CnfgProxy);
                _disTime = GetScheduleTime(Number - 1, ArmDis.Disarm, ConfProxy.CnfgProxy);
            }
        }

        #endregion //Ctor
        #region Local variables

        /// <summary>
        /// Last text shown or typed, which may be invalid; the indexer validates these cached
        /// strings rather than the configuration.
        /// </summary>
        private String _armTime;
        private String _disTime;
        private readonly VariablesGglobal _varG;
        #endregion //Local variables
        #region Public Properties

        public String DaysWeek { get; set; }

        public Int32 Number { get; set; }

        /// <summary>
        /// Mirrors whether this day's arm disable bit is set; written by the ArmScheduleDisable
        /// setter and recomputed in Update.
        /// </summary>
        private bool _isChangedArmScheduleByDayDisable;

        public bool IsChangedArmScheduleByDayDisable {
            get { return _isChangedArmScheduleByDayDisable; }
            set { _isChangedArmScheduleByDayDisable = value; }
        }

        #region EventHandler

        /// <summary>
        /// Raised with the zero-based day index after the arm or disarm disable bit changes through
        /// its setter.
        /// </summary>
        public event EventHandler<GenericEventArgs<Int32>> OnCheckedChanged;

        #endregion  //EventHandler

        #region ArmScheduleDisable

        /// <summary>
        /// Tests bit Number - 1 of the selected group's armDisable byte. In C#, subtraction binds
        /// tighter than &lt;&lt;, so 1 &lt;&lt; Number - 1 means 1 &lt;&lt; (Number - 1). Example:
        /// Wednesday, Number 3, gives mask 4.
        /// </summary>
        public Boolean ArmScheduleDisable {
            get {
                return (ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].armDisable & (1 << Number - 1)) > 0;
            }
            set {
                if (value == false) {
                    // The inverted mask is cast to byte so that only this day's bit is cleared.
                    // Example: 0x05 with mask 4 becomes 0x01.
                    ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].armDisable &= (byte)~(1 << Number - 1);
                    _isChangedArmScheduleByDayDisable = false;
                }
                else {
                    ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].armDisable |= (byte)(1 << Number - 1);
                    _isChangedArmScheduleByDayDisable = true;
                }
                // Notifies the dependent properties, whose getters recompute from the bits, before
                // invoking listeners.
                OnPropertyChanged("IsChangedArmScheduleDisable");
                OnPropertyChanged("IsChangedArmScheduleByDayDisable");

                if (OnCheckedChanged != null) OnCheckedChanged(this, new GenericEventArgs<Int32>(Number - 1));
            }
        }
        /// <summary>
        /// True when the current bit differs from the same bit in the original configuration.
        /// </summary>
        public Boolean IsChangedArmScheduleDisable {
            get {
                return !ArmScheduleDisable.Equals(OriginalArmScheduleDisable);
            }
        }
        public Boolean OriginalArmScheduleDisable {
            get {
                return (ConfigProxyOrig.Configuration.GroupSchedule[_varG.NumGroup].armDisable & (1 << Number - 1)) > 0;
            }
        }

        #endregion  //ArmScheduleDisable

        #region ArmTime

        /// <summary>
        /// Время постановки
        /// </summary>
        public String ArmTime {
            // Normally reloads the text from the configuration, overwriting the cache. After a
            // failed set, the first read re-parses the cached text; if it is still invalid, the
            // catch returns the typed text so the user sees what was entered. The flag is already
            // cleared, so the next read shows the stored time again.
            get {
                try {
                    if (_exceptionArmTime) {
                        _exceptionArmTime = false;
                        var pTime = DateTime.ParseExact(_armTime, "HH:mm", CultureInfo.InvariantCulture);
                    }
                    _armTime = GetScheduleTime(Number - 1, ArmDis.Arm, ConfProxy.CnfgProxy);
                    return _armTime;
                }
                catch (Exception) { return _armTime; }
            }
            // The text is cached before parsing so that the indexer can validate it even when
            // parsing fails. On success it is converted to minutes, so "07:30" becomes 450 and
            // goes into the selected group's timeArm[Number - 1]. On failure nothing is written
            // and _exceptionArmTime is set.
            set {
                try {
                    _armTime = value;
                    var pTime = DateTime.ParseExact(value, "HH:mm", CultureInfo.InvariantCulture);
                    ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].timeArm[Number - 1] = (ushort)(pTime.Hour * 60 + pTime.Minute);
                    OnPropertyChanged("IsChangedArmTime");
                }
                catch (Exception) { _exceptionArmTime = true; }

            }
        }

        public String OriginalArmTime {
            get {
                return GetScheduleTime(Number - 1, ArmDis.Arm, ConfProxy.CnfgProxyOrig);
            }
        }

        /// <summary>
        /// Both sides are formatted from stored minutes, so this compares the current and original
        /// values as "HH:mm" strings.
        /// </summary>
        public Boolean IsChangedArmTime {
            get {
                return !ArmTime.Equals(OriginalArmTime);
            }
        }


        #endregion //ArmTime

        #region AtHomeArmScheduleDisable

        /// <summary>
        /// Uses the same bit layout in athomeDisable. Unlike the arm and disarm toggles, it keeps
        /// no by-day flag and raises no OnCheckedChanged.
        /// </summary>
        public Boolean AtHomeArmScheduleDisable {
            get {
                return (ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].athomeDisable & (1 << Number - 1)) > 0;
            }
            set {
                if (value == false) {
                    ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].athomeDisable &= (byte)~(1 << Number - 1);
                }

                else {
                    ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].athomeDisable |= (byte)(1 << Number - 1);
                }
                OnPropertyChanged("IsChangedAtHomeArmScheduleDisable");
            }
        }

        public Boolean IsChangedAtHomeArmScheduleDisable {
            get {
                return !AtHomeArmScheduleDisable.Equals(OriginalAtHomeArmScheduleDisable);
            }
        }
        public Boolean OriginalAtHomeArmScheduleDisable {
            get {
                return (ConfigProxyOrig.Configuration.GroupSchedule[_varG.NumGroup].athomeDisable & (1 << Number - 1)) > 0;
            }
        }
        #endregion  //AtHomeArmScheduleDisable

        #region DisarmScheduleByDayDisable

        /// <summary>
        /// Mirrors whether this day's disarm disable bit is set; written by the
        /// DisarmScheduleDisable setter and recomputed in Update.
        /// </summary>
        public Boolean IsChangedDisarmScheduleByDayDisable {
            get {
                return _isChangedDisarmScheduleByDayDisable;
            }
            set {
                _isChangedDisarmScheduleByDayDisable = value;
            }
        }

        #endregion //DisarmScheduleByDayDisable

        #region DisarmScheduleDisable

        /// <summary>
        /// Same bit scheme as ArmScheduleDisable, applied to the disarmDisable byte of the group in
        /// _varG.NumGroup.
        /// </summary>
        public Boolean DisarmScheduleDisable {
            get {
                return (ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].disarmDisable & (1 << Number - 1)) > 0;
            }
            set {
                if (value == false) {
                    ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].disarmDisable &= (byte)~(1 << Number - 1);
                    _isChangedDisarmScheduleByDayDisable = false;

                }
                else {
                    ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].disarmDisable |= (byte)(1 << Number - 1);
                    _isChangedDisarmScheduleByDayDisable = true;
                }
                OnPropertyChanged("IsChangedDisarmScheduleDisable");
                OnPropertyChanged("IsChangedDisarmScheduleByDayDisable");

                if (OnCheckedChanged != null) OnCheckedChanged(this, new GenericEventArgs<Int32>(Number - 1));
            }
        }

        public Boolean IsChangedDisarmScheduleDisable {
            get {
                return !DisarmScheduleDisable.Equals(OriginalDisarmScheduleDisable);
            }
        }


        public Boolean OriginalDisarmScheduleDisable {
            get {
                return (ConfigProxyOrig.Configuration.GroupSchedule[_varG.NumGroup].disarmDisable & (1 << Number - 1)) > 0;
            }
        }



        #endregion //DisarmScheduleDisable

        #region DisTime

        /// <summary>
        /// Время снятия 
        /// </summary>
        public String DisTime {
            // Same recovery scheme as ArmTime: one read after a failed set may return the invalid
            // typed text, and later reads reload from the configuration.
            get {
                try {
                    if (_exceptionDisTime) {
                        _exceptionDisTime = false;
                        var pTime = DateTime.ParseExact(_disTime, "HH:mm", CultureInfo.InvariantCulture);
                    }
                    _disTime = GetScheduleTime(Number - 1, ArmDis.Disarm, ConfProxy.CnfgProxy);
                    return _disTime;
                }
                catch (Exception) { return _disTime; }
            }
            // Caches the text first, then writes minutes into timeDisarm[Number - 1]. If parsing
            // fails it only sets _exceptionDisTime.
            set {
                try {
                    _disTime = value;
                    var pTime = DateTime.ParseExact(value, "HH:mm", CultureInfo.InvariantCulture);
                    ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].timeDisarm[Number - 1] = (ushort)(pTime.Hour * 60 + pTime.Minute);
                    OnPropertyChanged("IsChangedDisTime");
                }
                catch (Exception) { _exceptionDisTime = true; }

            }
        }

        public String OriginalDisTime {
            get {
                return GetScheduleTime(Number - 1, ArmDis.Disarm, ConfProxy.CnfgProxyOrig);
            }
        }
        /// <summary>
        /// Compares the current and original disarm times as formatted strings.
        /// </summary>
        public Boolean IsChangedDisTime {
            get {
                return !DisTime.Equals(OriginalDisTime);
            }
        }


        #endregion //DisTime

        #endregion //Public Properties
        #region Local Data

        /// <summary>
        /// Set when a time setter fails to parse and consumed by the next read of that getter.
        /// </summary>
        private Boolean _exceptionArmTime;
        private Boolean _exceptionDisTime;
        private Boolean _isChangedDisarmScheduleByDayDisable;
        /// <summary>
        /// Remembers that the indexer reported equal arm and disarm texts, so the first later check
        /// that finds them different calls Update once.
        /// </summary>
        private Boolean _onceUpdate = false;
        #endregion //Local Data
        #region Methods

        /// <summary>
        /// Recomputes both by-day flags from the current bits, then passes this model to the base
        /// UpdateBinding. Example: armDisable 0x01 gives true for Monday and false for other days.
        /// </summary>
        public override void Update() {
            _isChangedArmScheduleByDayDisable = true;
            if ((ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].armDisable & (byte)(1 << (Number - 1))) == 0) _isChangedArmScheduleByDayDisable = false;

            _isChangedDisarmScheduleByDayDisable = true;
            if ((ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].disarmDisable & (byte)(1 << Number - 1)) == 0) _isChangedDisarmScheduleByDayDisable = false;
            base.UpdateBinding(this);
        }

        /// <summary>
        /// IDataErrorInfo lookup. For ArmTime or DisTime, the cached text must parse as "HH:mm", or
        /// ScheduleTimeFormat is returned. For any column, identical cached arm and disarm texts
        /// return TimeDifferent. null means no error.
        /// </summary>
        public String this[String columnName] {
            get {
                var x = columnName;
                String pTime = null;
                if (x == "ArmTime" || x == "DisTime") pTime = x == "ArmTime" ? _armTime : _disTime;
                if (pTime != null)
                    try { DateTime time = DateTime.ParseExact(pTime, "HH:mm", CultureInfo.InvariantCulture); }
                    catch (Exception) { return Language.ScheduleTimeFormat; }
                // Compares the cached strings, not the stored minutes, so this check follows what
                // was last shown or typed.
                if (_armTime == _disTime) {
                    _onceUpdate = true;
                    return Language.TimeDifferent;
                }
                else {
                    if (_onceUpdate) {
                        _onceUpdate = false;
                        Update();
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Passes an empty column name, which skips the format check, so only the equal-times rule
        /// applies.
        /// </summary>
        public String Error {
            get { return this[""]; }
        }

        #endregion //Methods
    }
}
