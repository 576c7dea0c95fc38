/*
 * Edits one weekday's on and off times and per-day bits in the selected equipment's schedule, and
 * reports whether each value differs from the original configuration. The configuration stores
 * times as minutes since midnight, and the view model shows them as HH:MM text. Setters parse the
 * text back into minutes, while getters reread the configuration. The day Number, 1 to 7, picks
 * both the array slot (Number - 1) and the bit in the onByDay and offByDay bytes. The
 * IDataErrorInfo indexer checks the held text, and when the on and off times stop being equal it
 * calls Update once to refresh the bindings.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Languages;
using NorbeRex.Granat2.Model;

namespace NorbeRex.Granat2.ViewModel
{
    public class OutScheduleViewModel : DecoratorViewModelBase, IDataErrorInfo
    {
        /// <summary>
        /// Holds the last on-time text shown or typed; after a failed set it keeps the unparsable
        /// input, which the indexer then reports.
        /// </summary>
        private string _onTime;
        private string _offTime;
        /// <summary>
        /// Supplies SelecteDevTypeInd, the equipment slot that every schedule read and write in
        /// this class indexes.
        /// </summary>
        private VariablesGglobal _varG;

        /// <summary>
        /// Current editable configuration; it is null when the model is not a
        /// Granat2ConfigurationProxy, and the constructor checks for that before loading times.
        /// </summary>
        private Granat2ConfigurationProxy ConfigProxy
        {
            get { return _model as Granat2ConfigurationProxy; }
        }

        /// <summary>
        /// Configuration as originally loaded, read only for the Original* and IsChanged* values.
        /// </summary>
        private Granat2ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Granat2ConfigurationProxy; }
        }

        /// <summary>
        /// Picks the current or original configuration, reads the stored minutes for the day slot
        /// and formats them as zero-padded hours and minutes; for example, 605 gives 10 hours and 5
        /// minutes, so "10:05".
        /// </summary>
        private string GetScheduleTime(int dayWeek, OnOff on, ConfProxy config)
        {

            var cnfg = (config == ConfProxy.CnfgProxy) ? ConfigProxy : ConfigProxyOrig;
            ushort time = (on) == OnOff.On
                ? cnfg.Configuration.Equipment[_varG.SelecteDevTypeInd].pm_schedule.timeOn[dayWeek]
                : cnfg.Configuration.Equipment[_varG.SelecteDevTypeInd].pm_schedule.timeOff[dayWeek];

            int Hours = time / 60;
            int Minutes = time % 60;

            string timeOn = Hours.ToString("D2") + ":" + Minutes.ToString("D2");

            return timeOn;
        }

        private bool _isChangedOnScheduleByDayDisable;

        /// <summary>
        /// Set when a setter could not parse its text; the next getter call uses it to return the
        /// raw text once instead of rereading the configuration.
        /// </summary>
        private bool _exceptionOnTime;
        private bool _exceptionOffTime;

        /// <summary>
        /// numDays is the 1-based day, 1 for Monday through 7 for Sunday; any other value leaves
        /// DaysWeek unset but still becomes Number.
        /// </summary>
        public OutScheduleViewModel(VariablesGglobal varG, BaseGranat2ConfigurationProxy model, int numDays)
            : base(model)
        {
            _varG = varG;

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

            // Seeds the text fields from the current configuration so the indexer's checks have
            // values before any getter runs.
            if (ConfigProxy != null)
            {
                _onTime = GetScheduleTime(Number - 1, OnOff.On, ConfProxy.CnfgProxy);
                _offTime = GetScheduleTime(Number - 1, OnOff.Off, ConfProxy.CnfgProxy);
            }
        }


        public string DaysWeek { get; set; }
        public int Number { get; set; }

        public bool IsChangedOnScheduleByDayDisable
        {
            get { return _isChangedOnScheduleByDayDisable; }
            set { _isChangedOnScheduleByDayDisable = value; }

        }
        /// <summary>
        /// True when bit Number - 1 of onByDay is set; for Number 3 the mask is 1 &lt;&lt; 2 = 4.
        /// </summary>
        public bool OnScheduleDisable
        {
            get { return (((ConfigProxy.Configuration.Equipment[_varG.SelecteDevTypeInd].pm_schedule.onByDay >> (Number - 1)) & 1) > 0); }
            set
            {
                // Clearing uses the inverted mask cast to byte, 251 for Number 3, so the other
                // days' bits stay untouched; the flag field mirrors the bit just written.
                if (!value)
                {
                    ConfigProxy.Configuration.Equipment[_varG.SelecteDevTypeInd].pm_schedule.onByDay &=
                        (byte)~(1 << (Number - 1));
                    _isChangedOnScheduleByDayDisable = false;
                }
                else
                {
                    ConfigProxy.Configuration.Equipment[_varG.SelecteDevTypeInd].pm_schedule.onByDay |=
                        (byte)(1 << (Number - 1));
                    _isChangedOnScheduleByDayDisable = true;
                }
                // Notifies the dependent properties, whose values follow from the bit just
                // written.
                OnPropertyChanged("IsChangedOnScheduleDisable");
                OnPropertyChanged("IsChangedOnScheduleByDayDisable");
            }
        }

        public bool IsChangedOnScheduleDisable
        {
            get { return !OnScheduleDisable.Equals(OriginalOnScheduleDisable); }

        }

        public bool OriginalOnScheduleDisable
        {
            get { return (((ConfigProxyOrig.Configuration.Equipment[_varG.SelecteDevTypeInd].pm_schedule.onByDay >> (Number - 1)) & 1) > 0); }

        }

        public string OnTime
        {
            get
            {
                try
                {
                    // After a failed set, the flag is cleared first and the bad text is parsed
                    // again; the throw lands in the catch, which returns the bad text so the view
                    // keeps what was typed, and the next get rereads the configuration.
                    if(_exceptionOnTime)
                    {
                        _exceptionOnTime = false;
                        var k = DateTime.ParseExact(_onTime, "HH:mm", CultureInfo.InvariantCulture);

                    }

                    // On the normal path the stored minutes win over the text field, which is
                    // refreshed to match them.
                    _onTime = GetScheduleTime(Number - 1, OnOff.On, ConfProxy.CnfgProxy);
                    return _onTime;
                }
                catch (Exception) { }
                return _onTime;
            }
            set
            {
                try
                {
                    // The raw text is stored before parsing so that a bad value still reaches the
                    // indexer's format check.
                    _onTime = value;
                    DateTime k = DateTime.ParseExact(value, "HH:mm", CultureInfo.InvariantCulture);
                    // Stores minutes since midnight; for example, 07:30 becomes 7 * 60 + 30 = 450.
                    ConfigProxy.Configuration.Equipment[_varG.SelecteDevTypeInd].pm_schedule.timeOn[Number - 1] = (ushort)(k.Hour * 60 + k.Minute);
                    OnPropertyChanged("IsChangedOnTime");
                }
                catch (Exception)
                {
                    _exceptionOnTime = true;
                }
            }
        }

        public string OriginalOnTime
        {
            get
            {
                return GetScheduleTime(Number - 1, OnOff.On, ConfProxy.CnfgProxyOrig);
            }
        }

        public bool IsChangedOnTime
        {
            get
            {

                // Compares formatted text from both configurations; reading OnTime here also
                // refreshes _onTime as a side effect.
                return !OnTime.Equals(OriginalOnTime);
            }
        }



        public bool IsChangedOffScheduleByDayDisable
        {
            get { return _isChangedOffScheduleByDayDisable; }
            set { _isChangedOffScheduleByDayDisable = value; }

        }

        private bool _isChangedOffScheduleByDayDisable;

        /// <summary>
        /// Uses the same bit logic as OnScheduleDisable, applied to offByDay.
        /// </summary>
        public bool OffScheduleDisable
        {
            get { return (((ConfigProxy.Configuration.Equipment[_varG.SelecteDevTypeInd].pm_schedule.offByDay >> (Number - 1)) & 1) > 0); }
            set
            {
                if (!value)
                {
                    ConfigProxy.Configuration.Equipment[_varG.SelecteDevTypeInd].pm_schedule.offByDay &=
                        (byte)~(1 << (Number - 1));
                    _isChangedOffScheduleByDayDisable = false;
                }
                else
                {
                    ConfigProxy.Configuration.Equipment[_varG.SelecteDevTypeInd].pm_schedule.offByDay |=
                        (byte)(1 << (Number - 1));
                    _isChangedOffScheduleByDayDisable = true;
                }
                OnPropertyChanged("IsChangedOffScheduleDisable");
                OnPropertyChanged("IsChangedOffScheduleByDayDisable");
            }
        }

        public bool IsChangedOffScheduleDisable
        {
            get { return !OffScheduleDisable.Equals(OriginalOffScheduleDisable); }

        }

        public bool OriginalOffScheduleDisable
        {
            get { return (((ConfigProxyOrig.Configuration.Equipment[_varG.SelecteDevTypeInd].pm_schedule.offByDay >> (Number - 1)) & 1) > 0); }

        }

        /// <summary>
        /// Mirrors OnTime, using timeOff and _exceptionOffTime.
        /// </summary>
        public string OffTime
        {
            get
            {
                try
                {
                    if(_exceptionOffTime)
                    {
                        _exceptionOffTime = false;
                        var k = DateTime.ParseExact(_offTime, "HH:mm", CultureInfo.InvariantCulture);

                    }

                    _offTime = GetScheduleTime(Number - 1, OnOff.Off, ConfProxy.CnfgProxy);
                    return _offTime;
                }
                catch (Exception) { }
                return _offTime;
            }
            set
            {
                try
                {
                    _offTime = value;
                    DateTime k = DateTime.ParseExact(value, "HH:mm", CultureInfo.InvariantCulture);
                    ConfigProxy.Configuration.Equipment[_varG.SelecteDevTypeInd].pm_schedule.timeOff[Number - 1] = (ushort)(k.Hour * 60 + k.Minute);
                    OnPropertyChanged("IsChangedOffTime");
                }
                catch (Exception)
                {
                    _exceptionOffTime = true;
                } 
            }
        }

        public string OriginalOffTime
        {
            get
            {
                return GetScheduleTime(Number - 1, OnOff.Off, ConfProxy.CnfgProxyOrig);
            }
        }

        public bool IsChangedOffTime
        {
            get
            {

                return !OffTime.Equals(OriginalOffTime);
            }
        }

        /// <summary>
        /// Resynchronises both by-day flags with this day's bits in the current configuration, then
        /// refreshes the bindings through the base class.
        /// </summary>
        public override void Update()
        {
            _isChangedOnScheduleByDayDisable = false;
            if ((ConfigProxy.Configuration.Equipment[_varG.SelecteDevTypeInd].pm_schedule.onByDay & 
                (byte)(1 << (Number - 1))) > 0) _isChangedOnScheduleByDayDisable = true;

           _isChangedOffScheduleByDayDisable = false;
           if ((ConfigProxy.Configuration.Equipment[_varG.SelecteDevTypeInd].pm_schedule.offByDay &
             (byte)(1 << (Number - 1))) > 0) _isChangedOffScheduleByDayDisable = true;

           UpdateBinding(this);
        }


        /// <summary>
        /// Set while the on and off texts are equal, so the first validation after they differ
        /// triggers one Update.
        /// </summary>
        private Boolean _onceUpdate;
        public string this[string columnName]
        {
            get
            {
                // Only OnTime and OffTime get a format check; other names, including the empty one
                // that Error passes, go straight to the equality check.
                var str = columnName;
                string chk = null;
                if ((str == "OnTime") || (str == "OffTime"))
                   chk = (str == "OnTime") ? _onTime : _offTime;
                if (chk != null)
                {
                    try
                    {
                        var k = DateTime.ParseExact(chk, "HH:mm", CultureInfo.InvariantCulture);
                    }
                    catch (Exception)
                    {
                        return Language.ScheduleTimeFormat;
                    }
                }
                // The texts are compared for every column name, so an equal pair is reported on
                // both time fields and through Error.
                if (_onTime == _offTime)
                {
                   _onceUpdate = true;
                    return Language.TimeDifferent;
                }
                else
                {
                    // Update runs here once for each change from equal to different times,
                    // refreshing the bindings.
                    if (_onceUpdate)
                    {
                        _onceUpdate = false;
                        Update();
                    }
                   
                }
                
                return null;
            }
        }
        /// <summary>
        /// Passes an empty column name, so only the equal-times rule can produce an object-level
        /// error.
        /// </summary>
        public string Error{get { return this[""];}}

    }
}
