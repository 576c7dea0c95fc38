/*
 * Edits one weekday of the selected group's schedule: the arm, disarm and at-home day bits plus
 * the arm and disarm times. Each value is read live from GroupSchedule[NumGroup] and compared with
 * the original copy for the IsChanged properties, so the same row follows whichever group
 * VariablesGglobal currently names. Times are stored as minutes since midnight and shown as HH:MM
 * text. The text fields _armTime and _disTime keep the last shown or typed value, so rejected
 * input can be reported through IDataErrorInfo. Toggling the arm or disarm day bit raises
 * OnCheckedChanged with the zero-based day, which the owning StageGroupsViewModel answers with its
 * own Update.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using NorbeRex.Lun25.Model;
using NorbeRex.SharedResources;

namespace NorbeRex.Lun25.ViewModel
{
    public class StageViewModel : DecoratorViewModelBase, IDataErrorInfo
    {
        
        #region Private Members
        /// <summary>
        /// Last arm time text shown or typed; it can hold invalid input until the next successful
        /// read.
        /// </summary>
        private string _armTime { get; set; }
        private string _disTime { get; set; }

        private Lun25ConfigurationProxy ConfigProxy  {get {return _model as Lun25ConfigurationProxy;}}
        private Lun25ConfigurationProxy ConfigProxyOrig {get {return _model.GetOriginalLunConfigurationProxy() as Lun25ConfigurationProxy;}}

        private readonly VariablesGglobal _varG;
        /// <summary>
        /// Mirrors whether the arm bit for this day is clear; it is set by the setter and
        /// recomputed by Update, not compared with the original.
        /// </summary>
        private bool _isChangedArmScheduleByDayDisable = false;

        /// <summary>
        /// Set when the last ArmTime entry failed to parse; the next read uses it to return the
        /// rejected text once.
        /// </summary>
        private bool _exceptionArmTime = false;
        private bool _exceptionDisTime = false;

        private bool _isChangedDisarmScheduleByDayDisable = false;

        /// <summary>
        /// Set while the indexer reports equal arm and disarm times, so the first later check that
        /// finds them different calls Update once.
        /// </summary>
        private bool _onceUpdate = false;
        #endregion

        #region Private Methods
        /// <summary>
        /// Picks the live or original configuration, reads the stored minute count for the day, and
        /// splits it into hours and minutes; for example 450 gives 7 and 30, shown as "07:30".
        /// </summary>
        private string GetScheduleTime(int dayWeek, ArmDis arm, ConfProxy config)
        {
            Lun25ConfigurationProxy cm;

            if (config == ConfProxy.CnfgProxy)
            cm = ConfigProxy;

            else
            cm = ConfigProxyOrig;

            UInt16 time = arm == ArmDis.Arm
                            ? cm.Configuration.GroupSchedule[_varG.NumGroup].timeArm[dayWeek]
                            : cm.Configuration.GroupSchedule[_varG.NumGroup].timeDisarm[dayWeek];

            int h = time/60;
            int m = time%60;

            return h.ToString("D2") + ":" + m.ToString("D2");
        }
        #endregion

        #region Constructor
        public StageViewModel(VariablesGglobal varG, BaseLun25ConfigurationProxy model,int numDays ) :
            base(model)
        {
            _varG = varG;
            // Numbers 1 to 7 map to Monday through Sunday; any other value leaves DaysWeek null
            // while Number still takes it.
            switch (numDays)
            {
                case 1:
                    DaysWeek = Languages.Language.Monday;
                    break;
                case 2:
                    DaysWeek = Languages.Language.Tuesday;
                    break;
                case 3:
                    DaysWeek = Languages.Language.Wednesday;
                    break;
                case 4:
                    DaysWeek = Languages.Language.Thursday;
                    break;
                case 5:
                    DaysWeek = Languages.Language.Friday;
                    break;
                case 6:
                    DaysWeek = Languages.Language.Saturday;
                    break;
                case 7:
                    DaysWeek = Languages.Language.Sunday;
                    break;
            }

            Number = numDays;
            // Caches the initial texts only when the model is a Lun25ConfigurationProxy; otherwise
            // both stay null.
            if (ConfigProxy != null)
            {
                _armTime = GetScheduleTime(Number - 1, ArmDis.Arm, ConfProxy.CnfgProxy);
                _disTime = GetScheduleTime(Number - 1, ArmDis.Disarm, ConfProxy.CnfgProxy);
            }
            
        }

        #endregion

        public string DaysWeek { get; set; }
        public int Number { get; set; }

        public bool IsChangedArmScheduleByDayDisable
        {

            get { return _isChangedArmScheduleByDayDisable; }

            set
            {
                _isChangedArmScheduleByDayDisable = value;
            }
        }

        public event EventHandler<GenericEventArgs<int>> OnCheckedChanged;

        public bool ArmScheduleDisable
        {

            get
            {
                // True while this day's bit in armDisable is clear; day 3 (Wednesday) tests mask
                // 0x04.
                return (ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].armDisable & (1 << (Number - 1))) > 0 ? false : true;
            }
            set
            {
                // True clears the bit and false sets it, keeping the flag in step with what the
                // getter will return.
                if (value)
                {
                    ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].armDisable &= (Byte)~(1 << (Number - 1));
                    _isChangedArmScheduleByDayDisable = true;
                }
                else
                {
                    ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].armDisable |= (Byte) (1 << (Number - 1));
                    _isChangedArmScheduleByDayDisable = false;
                }
                OnPropertyChanged("IsChangedArmScheduleDisable");
                OnPropertyChanged("IsChangedArmScheduleByDayDisable");
                // Sent last, after the notifications, with the zero-based day index.
                if (OnCheckedChanged != null) OnCheckedChanged(this,new GenericEventArgs<int>(Number-1));
                
            } 
        }

        public bool IsChangedArmScheduleDisable
        {
            get
            {
                return !ArmScheduleDisable.Equals(OriginalArmScheduleDisable);
            }
        }
        public bool OriginalArmScheduleDisable
        {
            get
            {
                return (ConfigProxyOrig.Configuration.GroupSchedule[_varG.NumGroup].armDisable & (1 << (Number - 1))) > 0 ? false : true;
            }
        }
     
        public string ArmTime
        {
            get
            {
                try
                {
                    // After a failed entry, the rejected text is parsed again. That parse throws,
                    // so the catch returns the text with the flag already reset, and the following
                    // read reloads from the configuration.
                    if (_exceptionArmTime)
                    {
                        _exceptionArmTime = false;
                        DateTime t1 = DateTime.ParseExact(_armTime, "HH:mm", CultureInfo.InvariantCulture);
                    }
                    // Without a pending failure, the cached text is replaced with the live value
                    // on every read.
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
                    // Stored before parsing so the validation indexer sees what was typed, even
                    // when it is invalid.
                    _armTime = value;
                    DateTime t1 = DateTime.ParseExact(value, "HH:mm", CultureInfo.InvariantCulture);
                    // Saves minutes since midnight; for example "07:30" becomes 7 * 60 + 30 = 450.
                    // Nothing is written when parsing fails.
                    ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].timeArm[Number - 1] = (UInt16)(t1.Hour * 60 + t1.Minute);
                    OnPropertyChanged("IsChangedArmTime");
                }
                catch (Exception)
                {
                    _exceptionArmTime = true;
                }
                
            }
        }
        public string OriginalArmTime
        {
            get
            {
                return GetScheduleTime(Number - 1, ArmDis.Arm, ConfProxy.CnfgProxyOrig);
            }
            set
            {
            }
        }
        public bool IsChangedArmTime
        {
            get
            {
                // Compares the formatted texts; reading ArmTime here also refreshes _armTime from
                // the configuration.
                return !ArmTime.Equals(OriginalArmTime);
            }
        }


        public bool AtHomeArmScheduleDisable
        {

            get
            {
                // At-home days use the same bit layout, but their setter raises no
                // OnCheckedChanged and tracks no flag.
                return (ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].athomeDisable & (1 << (Number - 1))) > 0 ? false : true;
            }
            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].athomeDisable &= (Byte)~(1 << (Number - 1));
                    
                }
                else
                {
                    ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].athomeDisable |= (Byte)(1 << (Number - 1));
                }
                OnPropertyChanged("IsChangedAtHomeArmScheduleDisable");
            }  
        }

        public bool IsChangedAtHomeArmScheduleDisable
        {
            get
            {
                return !AtHomeArmScheduleDisable.Equals(OriginalAtHomeArmScheduleDisable);
            }
        }
        public bool OriginalAtHomeArmScheduleDisable
        {
            get
            {
                return (ConfigProxyOrig.Configuration.GroupSchedule[_varG.NumGroup].athomeDisable & (1 << (Number - 1))) > 0 ? false : true;
            }
        }

        public bool IsChangedDisarmScheduleByDayDisable
        {
            
            get { return _isChangedDisarmScheduleByDayDisable; }

            set
            {
                _isChangedDisarmScheduleByDayDisable = value;
            }
        }

        public bool DisarmScheduleDisable
        {
            get
            {
                return (ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].disarmDisable & (1 << (Number - 1))) > 0 ? false : true;
            }
            set
            {
                // Same scheme as ArmScheduleDisable, applied to the disarmDisable byte and its own
                // flag.
                if (value)
                {
                    ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].disarmDisable &= (Byte)~(1 << (Number - 1));
                    _isChangedDisarmScheduleByDayDisable = true;
                }
                else
                {
                    ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].disarmDisable |= (Byte)(1 << (Number - 1));
                    _isChangedDisarmScheduleByDayDisable = false;
                }
                OnPropertyChanged("IsChangedDisarmScheduleDisable");
                OnPropertyChanged("IsChangedDisarmScheduleByDayDisable");
                if (OnCheckedChanged != null) OnCheckedChanged(this, new GenericEventArgs<int>(Number - 1));
            } 
        }

        public bool IsChangedDisarmScheduleDisable
        {
            get
            {
                return !DisarmScheduleDisable.Equals(OriginalDisarmScheduleDisable);
            }
        }
        public bool OriginalDisarmScheduleDisable
        {
            get
            {
                return (ConfigProxyOrig.Configuration.GroupSchedule[_varG.NumGroup].disarmDisable & (1 << (Number - 1))) > 0 ? false : true;
            }
        }
           public string DisTime
        {
            get
            {
                try
                {
                    // Same rejected-text handling as ArmTime, using _exceptionDisTime and
                    // _disTime.
                    if (_exceptionDisTime)
                    {
                        _exceptionDisTime = false;
                        DateTime t1 = DateTime.ParseExact(_disTime, "HH:mm", CultureInfo.InvariantCulture);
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
                    DateTime t1 = DateTime.ParseExact(value, "HH:mm", CultureInfo.InvariantCulture);

                    // For example "22:05" is stored as 22 * 60 + 5 = 1325.
                    ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].timeDisarm[Number - 1] = (UInt16)(t1.Hour * 60 + t1.Minute);
                    OnPropertyChanged("IsChangedDisTime");
                }
                catch (Exception)
                {
                    _exceptionDisTime = true;
                }
            }
        }
        public string OriginalDisTime
        {
            get
            {
                return GetScheduleTime(Number - 1, ArmDis.Disarm, ConfProxy.CnfgProxyOrig);
            }
        }
        public bool IsChangedDisTime
        {
            get
            {
                return !DisTime.Equals(OriginalDisTime);
            }
        }
        
        public override void Update()
        {
            // Recomputes both flags from the live bits, so they reflect the currently selected
            // group before the bindings update.
            _isChangedArmScheduleByDayDisable = false;
            if ((ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].armDisable & (1 << (Number - 1))) == 0)
            {
                _isChangedArmScheduleByDayDisable  = true;
            }
            _isChangedDisarmScheduleByDayDisable = false;
            if ((ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].disarmDisable & (1 << (Number - 1))) == 0)
            {
                _isChangedDisarmScheduleByDayDisable = true;
            }
            UpdateBinding(this);
        }

        #region IDataErrorInfo Members

        public string this[string columnName]
        {
            get
            {
                string t1 = columnName;
                string sArmTime = null;

                // Only the ArmTime and DisTime columns get a format check, each on its own cached
                // text; other names, including the empty one used by Error, go straight to the
                // equality check.
                switch (t1)
                {
                    case "ArmTime":
                        sArmTime = t1 == "ArmTime" ? _armTime : _disTime;
                        break;
                    case "DisTime":
                        sArmTime = t1 == "ArmTime" ? _armTime : _disTime;
                        break;
                }

                if (sArmTime != null)
                {
                    try
                    {
                        DateTime t2 = DateTime.ParseExact(sArmTime, "HH:mm", CultureInfo.InvariantCulture);
                    }
                    catch (Exception)
                    {
                        return Languages.Language.ScheduleTimeFormat;
                    }


                }

                // Applies to every column: identical arm and disarm texts, for example both
                // "08:00", report TimeDifferent. Two null texts also compare equal here.
                if (_armTime == _disTime)
                {
                    _onceUpdate = true;
                    return Languages.Language.TimeDifferent;
                }

                // Once the times differ again, Update runs a single time, which recomputes the day
                // flags and calls UpdateBinding.
                if (_onceUpdate)
                {
                    _onceUpdate = false;
                    Update();
                }

                return null;
            }
        }
        
        public string Error
        {
            // The whole-object error reuses the indexer with an empty name, so only the
            // equal-times rule applies.
            get { return this[""]; }
        }

        #endregion

    }
}
