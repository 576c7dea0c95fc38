/*
 * Edits one weekday of one group's arm/disarm schedule inside the configuration. It shows the arm
 * and disarm times as HH:mm text and three per-day enable flags. Each value has an Original
 * counterpart read from the unmodified configuration and an IsChanged comparison between the two.
 * Times are stored as minutes after midnight, and the day is bit Number-1 of each flag byte in the
 * group chosen by _varG.NumGroup. Text that fails to parse is kept in _armTime/_disTime instead of
 * being written, and the IDataErrorInfo indexer reports it, and equal arm and disarm times, to the
 * bound view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using NorbeRex.Lun11Mod3.Model;
using NorbeRex.SharedResources;
using Enums = NorbeRex.Lun11Mod5.Model.Enums;

namespace NorbeRex.Lun11Mod3.ViewModel
{
	public class StageViewModel : DecoratorViewModelBase, System.ComponentModel.IDataErrorInfo
	{
		/// <summary>
		/// Last arm time text shown to the view; after a failed set it holds the unparsed input,
		/// which the indexer then flags.
		/// </summary>
		string _armTime;
		string _disTime;
		VariablesGglobal _varG;
		private bool _isChangedArmScheduleByDayDisable = false;
		/// <summary>
		/// Set when the ArmTime setter could not parse its input, so the next get returns that
		/// input instead of reloading from the configuration.
		/// </summary>
		bool _exceptionArmTime;
		bool _exceptionDisTime;
		bool _isChangedDisarmScheduleByDayDisable = false;

		#region  Private property

		private Lun11M3ConfigurationProxy ConfigProxy { get { return _model as Lun11M3ConfigurationProxy; } }
		private Lun11M3ConfigurationProxy ConfigProxyOrig { get { return _model.GetOriginalLunConfigurationProxy() as Lun11M3ConfigurationProxy; } }

		#endregion

		/// <summary>
		/// Reads a stored minutes-after-midnight value for 0-based day index dayWeek from either
		/// the edited or the original configuration and formats it as HH:mm; for example 450 gives
		/// 7 hours 30 minutes, "07:30".
		/// </summary>
		private string GetScheduleTime(int dayWeek, ArmDis arm, ConfProxy config)
		{
			Lun11M3ConfigurationProxy configProxy = (config == ConfProxy.CnfgProxy) ? ConfigProxy : ConfigProxyOrig;
			ushort data = ((arm == ArmDis.Arm) ? configProxy.Configuration.GroupSchedule[_varG.NumGroup].timeArm[dayWeek] : configProxy.Configuration.GroupSchedule[_varG.NumGroup].timeDisarm[dayWeek]);
			int hour = data / 60;
			int minute = data % 60;
			string currData = hour.ToString("D2") + ":" + minute.ToString("D2");
			return currData;
		}

		/// <summary>
		/// numDays is the 1-based weekday: 1..7 pick the Monday..Sunday label and any other value
		/// leaves DaysWeek null. Times are preloaded only when the model is a
		/// Lun11M3ConfigurationProxy.
		/// </summary>
		public StageViewModel(VariablesGglobal varG, BaseLun11M3ConfigurationProxy model, int numDays)
			: base(model)
		{
			_varG = varG;
			switch (numDays)
			{
				case 1: DaysWeek = Languages.Language.Monday; break;
				case 2: DaysWeek = Languages.Language.Tuesday; break;
				case 3: DaysWeek = Languages.Language.Wednesday; break;
				case 4: DaysWeek = Languages.Language.Thursday; break;
				case 5: DaysWeek = Languages.Language.Friday; break;
				case 6: DaysWeek = Languages.Language.Saturday; break;
				case 7: DaysWeek = Languages.Language.Sunday; break;
			}
			Number = numDays;

			if (ConfigProxy != null)
			{
				// Number - 1 turns the 1-based day into the 0-based array index.
				_armTime = GetScheduleTime(Number - 1, ArmDis.Arm, ConfProxy.CnfgProxy);
				_disTime = GetScheduleTime(Number - 1, ArmDis.Disarm, ConfProxy.CnfgProxy);
			}
		}

		public string DaysWeek { get; set; }
		public int Number { get; set; }

		public bool IsChangedArmScheduleByDayDisable
		{
			get { return _isChangedArmScheduleByDayDisable; }
			set { _isChangedArmScheduleByDayDisable = value; }
		}

		public event EventHandler<GenericEventArgs<int>> OnCheckedChanged;

		public bool ArmScheduleDisable
		{
			// Shift binds looser than subtraction, so this is 1 << (Number - 1): Wednesday (3)
			// tests mask 4. A set bit means the day is disabled, so the property is true when the
			// bit is clear.
			get { return ((ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].armDisable & (byte)(1 << Number - 1)) > 0) == false; }
			set
			{
				if (value == true)
				{
					// True clears the day's bit, enabling arming on that day; false sets it. The
					// by-day field tracks the same state for Update.
					ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].armDisable &= (byte)~(1 << Number - 1);
					_isChangedArmScheduleByDayDisable = true;
				}
				else
				{
					ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].armDisable |= (byte)(1 << Number - 1);
					_isChangedArmScheduleByDayDisable = false;
				}

				OnPropertyChanged("IsChangedArmScheduleDisable");
				OnPropertyChanged("IsChangedArmScheduleByDayDisable");

				// Listeners receive the 0-based day index, the same index used into the schedule
				// arrays.
				if (OnCheckedChanged != null) OnCheckedChanged.Invoke(this, new GenericEventArgs<int>(Number - 1));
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
				return ((ConfigProxyOrig.Configuration.GroupSchedule[_varG.NumGroup].armDisable & (byte)(1 << Number - 1)) > 0) == false;
			}
		}

		public string ArmTime
		{
			get
			{
				try
				{
					// After a failed set, the held text is parsed once so it throws again; the
					// catch then returns the bad input unchanged to the view. The flag is cleared
					// first, so the following get reloads the stored time.
					if (_exceptionArmTime)
					{
						_exceptionArmTime = false;
						DateTime test = DateTime.ParseExact(_armTime, "HH:mm", System.Globalization.CultureInfo.InvariantCulture);
					}
					_armTime = GetScheduleTime(Number - 1, ArmDis.Arm, ConfProxy.CnfgProxy);
				}
				catch (Exception)
				{
				}
				return _armTime;
			}
			set
			{
				try
				{
					// The raw text is kept before parsing so the indexer validates exactly what
					// was typed, even when parsing fails and the configuration is left untouched.
					_armTime = value;
					DateTime time = DateTime.ParseExact(value, "HH:mm", System.Globalization.CultureInfo.InvariantCulture);
					// Stored as minutes after midnight: "07:30" becomes 7 * 60 + 30 = 450, which
					// fits a ushort since the largest value, 23:59, is 1439.
					ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].timeArm[Number - 1] = (ushort)((time.Hour * 60) + time.Minute);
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
		}

		public bool IsChangedArmTime
		{
			get
			{
				// Both sides are formatted by GetScheduleTime in the normal case, so equal minutes
				// give equal strings.
				return (!ArmTime.Equals(OriginalArmTime));
			}
		}

		public bool AtHomeArmScheduleDisable
		{
			// Same bit rule as ArmScheduleDisable but on athomeDisable; this flag sets no by-day
			// change field and raises no OnCheckedChanged.
			get { return ((ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].athomeDisable & (byte)(1 << Number - 1)) > 0) == false; }
			set
			{
				if (value == true)
				{
					ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].athomeDisable &= (byte)~(1 << Number - 1);
				}
				else
				{
					ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].athomeDisable |= (byte)(1 << Number - 1);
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
				return ((ConfigProxyOrig.Configuration.GroupSchedule[_varG.NumGroup].athomeDisable & (byte)(1 << Number - 1)) > 0) == false;
			}
		}

		public bool IsChangedDisarmScheduleByDayDisable
		{
			get { return _isChangedDisarmScheduleByDayDisable; }
			set { _isChangedDisarmScheduleByDayDisable = value; }
		}

		public bool DisarmScheduleDisable
		{
			get { return ((ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].disarmDisable & (byte)(1 << Number - 1)) > 0) == false; }
			set
			{
				if (value == true)
				{
					ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].disarmDisable &= (byte)~(1 << Number - 1);
					_isChangedDisarmScheduleByDayDisable = true;
				}
				else
				{
					ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].disarmDisable |= (byte)(1 << Number - 1);
					_isChangedDisarmScheduleByDayDisable = false;
				}

				OnPropertyChanged("IsChangedDisarmScheduleDisable");
				OnPropertyChanged("IsChangedDisarmScheduleByDayDisable");

				if (OnCheckedChanged != null) OnCheckedChanged.Invoke(this, new GenericEventArgs<int>(Number - 1));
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
				return ((ConfigProxyOrig.Configuration.GroupSchedule[_varG.NumGroup].disarmDisable & (byte)(1 << Number - 1)) > 0) == false;
			}
		}

		public string DisTime
		{
			get
			{
				try
				{
					// Same failed-input handling as ArmTime, applied to the disarm time.
					if (_exceptionDisTime)
					{
						_exceptionDisTime = false;
						DateTime test = DateTime.ParseExact(_disTime, "HH:mm", System.Globalization.CultureInfo.InvariantCulture);
					}
					_disTime = GetScheduleTime(Number - 1, ArmDis.Disarm, ConfProxy.CnfgProxy);
				}
				catch (Exception)
				{
				}
				return _disTime;
			}
			set
			{
				try
				{
					_disTime = value;
					DateTime time = DateTime.ParseExact(value, "HH:mm", System.Globalization.CultureInfo.InvariantCulture);
					ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].timeDisarm[Number - 1] = (ushort)((time.Hour * 60) + time.Minute);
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
				return (!DisTime.Equals(OriginalDisTime));
			}
		}

		/// <summary>
		/// Recomputes both by-day fields from the current bits, true when the day's bit is clear,
		/// and then refreshes all bindings.
		/// </summary>
		public override void Update()
		{
			_isChangedArmScheduleByDayDisable = false;
			if ((ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].armDisable & (byte)(1 << Number - 1)) == 0) _isChangedArmScheduleByDayDisable = true;

			_isChangedDisarmScheduleByDayDisable = false;
			if ((ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].disarmDisable & (byte)(1 << Number - 1)) == 0) _isChangedDisarmScheduleByDayDisable = true;

			UpdateBinding(this);
		}

		/// <summary>
		/// Set while arm and disarm text are equal, so the first lookup after they differ again
		/// calls Update once.
		/// </summary>
		bool _onceUpdate;
		public string this[string columnName]
		{
			get
			{
				// Format is checked only for ArmTime and DisTime; other column names, including
				// the empty one passed by Error, go straight to the equality check.
				string result = columnName;
				string time = null;
				if ((result == "ArmTime") || (result == "DisTime")) time = ((result == "ArmTime") ? _armTime : _disTime);
				if (time != null)
				{
					DateTime test;
					try
					{
						test = DateTime.ParseExact(time, "HH:mm", System.Globalization.CultureInfo.InvariantCulture);
					}
					catch (Exception)
					{
						return Languages.Language.ScheduleTimeFormat;
					}
				}

				// Equal arm and disarm times are rejected for every column; the check compares the
				// held text, so "08:00" against "08:00" is an error.
				if (_armTime == _disTime)
				{
					_onceUpdate = true;
					result = Languages.Language.TimeDifferent;
				}
				else
				{
					if (_onceUpdate)
					{
						_onceUpdate = false;
						// Refreshes all bindings once so the other field, which may still show the
						// equal-time error, is validated again.
						Update();
					}
					result = null;
				}

				return result;
			}
		}

		public string Error
		{
			// Passes an empty column name, so only the equal-time check applies.
			get { return this[""]; }
		}
	}
}
