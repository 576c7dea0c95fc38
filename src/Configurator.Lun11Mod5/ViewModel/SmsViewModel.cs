/*
 * Holds the view models for the phone-notification and group-schedule pages. SmsViewModel maps one
 * owner phone to bit Number - 1 of the SMS enable, call and alarm-call bytes. It also keeps a
 * child list of event-type filters that is filled only while the phone is enabled.
 * StageGroupsViewModel owns sixteen group tabs and seven weekday rows, all sharing one
 * VariablesGglobal whose NumGroup names the selected group, so selecting a tab points every
 * weekday row at that group's schedule. StageViewModel edits one weekday's arm and disarm times
 * and disable bits, and validates the times through IDataErrorInfo.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using NorbeRex.Lun11Mod5.Model;
using NorbeRex.SharedResources;
using Enums = NorbeRex.Lun11Mod5.Model.Enums;

namespace NorbeRex.Lun11Mod5.ViewModel
{
	public class SmsViewModel : Lun11m5ViewModelBase
	{
		private int _number;
		/// <summary>
		/// Event types in display order; key k becomes SmsTypeViewModel number k + 1 and so filter
		/// bit k.
		/// </summary>
		private static Dictionary<int, string> _listSms;

		static SmsViewModel()
		{
			_listSms = new Dictionary<int, string>
			{
				{0, Languages.Language.ArmedDisarmed},
				{1, Languages.Language.AlarmSensor},
				{2, Languages.Language.NormSensor},
				{3, Languages.Language.State220andCMS},
				{4, Languages.Language.ReducingSIM_card_balance},
				{5, Languages.Language.OtherTypesEvents}
			};
		}

		public SmsViewModel(BaseLun11m5ConfigurationProxy model, int number)
			: base(model)
		{
			// Stored one-based, and every bit operation uses _number - 1, so constructor argument
			// 0 targets bit 0.
			_number = number + 1;
			// Builds the event-type rows before the first binding refresh.
			CalculateSmsEvent();
			Update();
		}

		#region Private property

		private Lun11m5ConfigurationProxy ConfigProxy { get { return _model as Lun11m5ConfigurationProxy; } }
		private Lun11m5ConfigurationProxy ConfigProxyOrig { get { return _model.GetOriginalLunConfigurationProxy() as Lun11m5ConfigurationProxy; } }

		#endregion

		public ObservableCollection<SmsTypeViewModel> Smss
		{
			get { return _smss; }
		}

		readonly ObservableCollection<SmsTypeViewModel> _smss = new ObservableCollection<SmsTypeViewModel>();

		private void CalculateSmsEvent()
		{
			// Rebuilds in place on the same ObservableCollection so bound views see the change; a
			// disabled phone leaves it empty.
			_smss.Clear();
			if (!Enabled) return;

			for (byte i = 1; i <= _listSms.Count; i++)
			{
				// Event numbers run from 1 to 6 and look up _listSms by i - 1; each row gets the
				// zero-based phone index.
				_smss.Add(new SmsTypeViewModel(ConfigProxy, (_number - 1), i, _listSms[i - 1]));
			}
		}

		public int Number
		{
			get { return _number; }
		}

		public event EventHandler<GenericEventArgs<int>> EventSmsChanged;
		public event EventHandler<GenericEventArgs<int>> EventCallChanged;

		public bool Enabled
		{
			get
			{
				// PhoneEnableBits is a per-phone bit field: phone 3 is enabled when bit 2 (0x04)
				// is set.
				if ((ConfigProxy.Configuration.SmsConfig.PhoneEnableBits & (1 << (_number - 1))) > 0)
				{
					return true;
				}

				return false;
			}
			set
			{
				if (value)
				{
					ConfigProxy.Configuration.SmsConfig.PhoneEnableBits |= (byte)(1 << (_number - 1));
				}
				else
				{
					ConfigProxy.Configuration.SmsConfig.PhoneEnableBits &= (byte)~(1 << (_number - 1));
				}

				// Rebuilding here adds or removes the six event rows to match the new state.
				CalculateSmsEvent();

				OnPropertyChanged("IsChangedEnabled");

				// Listeners receive the zero-based phone index.
				if (EventSmsChanged != null) EventSmsChanged.Invoke(this, new GenericEventArgs<int>(Number - 1));
			}

		}

		public bool OriginEnabled
		{
			get
			{
				if ((ConfigProxyOrig.Configuration.SmsConfig.PhoneEnableBits & (1 << (_number - 1))) > 0)
				{
					return true;
				}

				return false;
			}
		}

		public bool IsChangedEnabled
		{
			get
			{
				// Reading this property also rebuilds Smss from the current enable bit, so any
				// refresh of the change flag brings the event rows back in line.
				CalculateSmsEvent();
				return (!Enabled.Equals(OriginEnabled));
			}
		}

		public string PhoneNumber
		{
			get
			{
				// A missing number reads as an empty string, so IsChangedPhoneNumber never sees
				// null on either side.
				return ConfigProxy.Configuration.SmsConfig.Phone_numbers[_number - 1].NumberForDial ?? string.Empty;
			}
			set
			{
				ConfigProxy.Configuration.SmsConfig.Phone_numbers[_number - 1].NumberForDial = value;
				OnPropertyChanged("IsChangedPhoneNumber");
			}
		}
		public string OriginPhoneNumber
		{
			get
			{
				return ConfigProxyOrig.Configuration.SmsConfig.Phone_numbers[_number - 1].NumberForDial ?? string.Empty;
			}
		}

		public bool IsChangedPhoneNumber
		{
			get
			{
				return (!PhoneNumber.Equals(OriginPhoneNumber));
			}
		}

		public bool Call
		{
			get
			{
				if ((ConfigProxy.Configuration.SmsConfig.CallToOwnerBits & (1 << (_number - 1))) > 0)
				{
					return true;
				}

				return false;
			}
			set
			{
				if (value)
				{
					// CallToOwnerBits uses the same per-phone bit position as PhoneEnableBits.
					ConfigProxy.Configuration.SmsConfig.CallToOwnerBits |= (byte)(1 << (_number - 1));
				}
				else
				{
					ConfigProxy.Configuration.SmsConfig.CallToOwnerBits &= (byte)~(1 << (_number - 1));
				}
				OnPropertyChanged("IsChangedCall");

				// Unlike AlarmCall, a change here is broadcast with the zero-based phone index.
				if (EventCallChanged != null) EventCallChanged.Invoke(this, new GenericEventArgs<int>(Number - 1));
			}
		}

		public bool OriginCall
		{
			get
			{
				if ((ConfigProxyOrig.Configuration.SmsConfig.CallToOwnerBits & (1 << (_number - 1))) > 0)
				{
					return true;
				}

				return false;
			}
		}

		public bool IsChangedCall
		{
			get
			{
				return (!Call.Equals(OriginCall));
			}
		}

		public bool AlarmCall
		{
			get
			{
				if ((ConfigProxy.Configuration.SmsConfig.CallOnlyOnAlarmBits & (1 << (_number - 1))) > 0)
				{
					return true;
				}

				return false;
			}
			set
			{
				if (value)
				{
					ConfigProxy.Configuration.SmsConfig.CallOnlyOnAlarmBits |= (byte)(1 << (_number - 1));
				}
				else
				{
					ConfigProxy.Configuration.SmsConfig.CallOnlyOnAlarmBits &= (byte)~(1 << (_number - 1));
				}
				OnPropertyChanged("IsChangedAlarmCall");
			}
		}

		public bool OriginAlarmCall
		{
			get
			{
				if ((ConfigProxyOrig.Configuration.SmsConfig.CallOnlyOnAlarmBits & (1 << (_number - 1))) > 0)
				{
					return true;
				}

				return false;
			}
		}

		public bool IsChangedAlarmCall
		{
			get
			{
				return (!AlarmCall.Equals(OriginAlarmCall));
			}
		}
	}

	public class StageGroupsViewModel : Lun11m5ViewModelBase
	{
		/// <summary>
		/// One tab per group, indexes 0 to 15, shown as numbers 1 to 16.
		/// </summary>
		readonly ObservableCollection<StageGroupViewModel> _groupStageTab = new ObservableCollection<StageGroupViewModel>();
		/// <summary>
		/// Seven weekday rows, Monday to Sunday, reused for whichever group is selected.
		/// </summary>
		readonly ObservableCollection<StageViewModel> _groupStage = new ObservableCollection<StageViewModel>();
		VariablesGglobal _varG;
		int _selectInd;

		public StageGroupsViewModel(VariablesGglobal varG, BaseLun11m5ConfigurationProxy model)
			: base(model)
		{
			_varG = varG;

			for (int i = 1; i < 8; i++)
			{
				var stage = new StageViewModel(varG, _model, i);
				// Any per-day arm or disarm toggle triggers Update so that warnings and
				// schedule-mode state are read again.
				stage.OnCheckedChanged += OnCheckedChangedEvent;
				_groupStage.Add(stage);
			}

			for (byte i = 0; i < 16; i++)
			{
				var group = new StageGroupViewModel(_varG, model, i);
				_groupStageTab.Add(group);
			}

			// Called after the rows and tabs are created, followed by one binding refresh.
			_model.CloneGroupStage();
			Update();
		}

		private Lun11m5ConfigurationProxy ConfigProxy { get { return _model as Lun11m5ConfigurationProxy; } }
		private Lun11m5ConfigurationProxy ConfigProxyOrig { get { return _model.GetOriginalLunConfigurationProxy() as Lun11m5ConfigurationProxy; } }

		public ObservableCollection<StageGroupViewModel> GroupsStageTab
		{
			get { return _groupStageTab; }
		}

		private void OnCheckedChangeGroupdEvent(object sender, GenericEventArgs<int> e)
		{
			OnPropertyChanged("EnableScheduleModeGroup");
		}

		public int SelectIndTab
		{
			get { return _selectInd; }
			set
			{
				_selectInd = value;
				// NumGroup is the shared selection that the weekday rows and tabs read, so it is
				// set before Update reads the bindings again.
				_varG.NumGroup = (byte)value;
				OnPropertyChanged("SelectIndTab");
				Update();
			}
		}

		public ObservableCollection<StageViewModel> GroupStage
		{
			get { return _groupStage; }
		}

		public string TextScheduleMode
		{
			// Shows the one-based group number.
			get { return string.Format(Languages.Language.ControlOfGroupOperatingMode, _varG.NumGroup + 1); }
		}

		void OnCheckedChangedEvent(object sender, GenericEventArgs<int> e)
		{
			Update();
		}

		public string IsSetTextStage
		{
			get
			{
				var configuration = ConfigProxy.Configuration;
				// Time-source test for web mode 2: SntpDisable and TimeSyncEnable must both be
				// zero.
				bool enable = (configuration.SntpDisable == 0) && (configuration.TimeSyncEnable == 0);

				if (configuration.WebPcnModeEnable == 2)
				{
					for (int i = 0; i < 3; i++)
					{
						// The first three ChannelPrior entries give the channel order; a SIM
						// channel's enum value also indexes Sims.
						var type = (Enums.ChannelTypesEnum)configuration.ChannelPrior[i];

						if (type == Enums.ChannelTypesEnum.Sim1 || type == Enums.ChannelTypesEnum.Sim2)
						{
							// Bit 0 of WorkSettings marks GPRS as on, and an empty string means no
							// warning. The single & evaluates both operands.
							if ((configuration.Sims[(byte)type].GPRS.WorkSettings & 0x1) > 0 & enable)
							{
								return "";
							}
						}
					}
					return Languages.Language.TurnOnGPRS;
				}
				else
				{
					// Only when both web mode and ritm are off does the test change to requiring
					// SntpDisable bit 0 set and TimeSyncEnable equal to 1.
					if ((configuration.WebPcnModeEnable == 0) &&
						(configuration.ritm_enable == 0))
					{
						enable = (configuration.SntpDisable & 0x01) == 0x01 &&
							configuration.TimeSyncEnable == 0x01;
					}

					for (int i = 0; i < 3; i++)
					{
						var type = (Enums.ChannelTypesEnum)configuration.ChannelPrior[i];

						if (type == Enums.ChannelTypesEnum.Sim1 || type == Enums.ChannelTypesEnum.Sim2)
						{
							if ((configuration.Sims[(byte)type].GPRS.WorkSettings & 0x1) > 0 & enable)
							{
								return "";
							}
						}
						else if ((type == Enums.ChannelTypesEnum.LanCom) && enable)
						{
							// A LAN channel qualifies when either the wired or the Wi-Fi interface
							// is enabled.
							if (configuration.Lancom.Enable == 0x1 || configuration.WifiConfig.Enable == 0x1)
								return "";
						}
					}
					// No qualifying channel among the three, so the warning text is returned.
					return Languages.Language.TurnOnGPRS;
				}
			}
		}

		public string IsSetTextScheduleMayNotWork
		{
			// Uses _selectInd, which the SelectIndTab setter keeps equal to NumGroup. The warning
			// is hidden when the group's bit in autoArmGroupMask is set.
			get { return ((ConfigProxy.Configuration.autoArmGroupMask & (ushort)(1 << _selectInd)) > 0) ? "" : Languages.Language.ScheduleMayNotWork; }
		}

		public bool EnableScheduleModeGroup
		{
			get
			{
				var configuration = ConfigProxy.Configuration;
				byte workArm = configuration.GroupSchedule[_varG.NumGroup].armDisable;
				byte workDisarm = configuration.GroupSchedule[_varG.NumGroup].disarmDisable;
				// If any of the seven day bits is set in either the arm or the disarm mask, the
				// result is "Collapsed" and schedule mode is turned off for the group.
				string disable = !(((workArm & 0x7f) != 0) || ((workDisarm & 0x7f) != 0)) ? "Visible" : "Collapsed";

				if (disable == "Collapsed")
				{
					// The getter itself sets the scheduleMode bit in both the current and the
					// baseline proxy, so ScheduleModeGroup reads false and
					// IsChangedScheduleModeGroup stays false. Example: armDisable 0x01 with group
					// index 2 selected sets mask 0x0004 in both.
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
				// Inverted: true when the selected group's scheduleMode bit is clear.
				return ((ConfigProxy.Configuration.scheduleMode & (1 << _varG.NumGroup)) == 0);
			}
			set
			{
				if (value)
				{
					ConfigProxy.Configuration.scheduleMode &= (ushort)~(1 << _varG.NumGroup);
				}
				else
				{
					ConfigProxy.Configuration.scheduleMode |= (ushort)(1 << _varG.NumGroup);
				}

				OnPropertyChanged("IsChangedScheduleModeGroup");
			}
		}
		public bool OriginalScheduleModeGroup
		{
			get
			{
				return ((ConfigProxyOrig.Configuration.scheduleMode & (1 << _varG.NumGroup)) == 0);
			}
		}

		public bool IsChangedScheduleModeGroup
		{
			get
			{
				return (!ScheduleModeGroup.Equals(OriginalScheduleModeGroup));
			}
		}

		public override void Update()
		{
			UpdateBinding(this);
		}
	}

	public class StageGroupViewModel : DecoratorViewModelBase
	{
		readonly ObservableCollection<StageViewModel> _group = new ObservableCollection<StageViewModel>();
		VariablesGglobal _varG;

		public StageGroupViewModel(VariablesGglobal varG, BaseLun11m5ConfigurationProxy model, byte number)
			: base(model)
		{
			_varG = varG;
			// number is the zero-based group index; Number is one-based, and TabColor converts it
			// back with Number - 1.
			Number = number + 1;
			Update();
		}

		#region  Private property

		private Lun11m5ConfigurationProxy ConfigProxy { get { return _model as Lun11m5ConfigurationProxy; } }

		#endregion

		public int Number { get; private set; }

		public ObservableCollection<StageViewModel> GroupStage
		{
			get { return _group; }
		}

		public System.Windows.Media.Brush TabColor
		{
			get
			{
				var configuration = ConfigProxy.Configuration;
				System.Windows.Media.SolidColorBrush color = System.Windows.Media.Brushes.White;
				int i = Number - 1;

				// A mask other than 0xff has at least one day bit clear, so the group counts as
				// scheduled.
				if (configuration.GroupSchedule[i].armDisable != 0xff) color = System.Windows.Media.Brushes.LightGreen;
				else if (configuration.GroupSchedule[i].disarmDisable != 0xff) color = System.Windows.Media.Brushes.LightGreen;

				// The selected tab shows dark green when scheduled and sky blue otherwise.
				if (_varG.NumGroup == i)
				{
					if (color == System.Windows.Media.Brushes.LightGreen) return System.Windows.Media.Brushes.Green;
					color = System.Windows.Media.Brushes.LightSkyBlue;
				}

				return color;
			}
		}

		public override void Update()
		{
			UpdateBinding(this);
		}
	}

	public class StageViewModel : DecoratorViewModelBase, System.ComponentModel.IDataErrorInfo
	{
		string _armTime;
		string _disTime;
		VariablesGglobal _varG;
		private bool _isChangedArmScheduleByDayDisable = false;
		bool _exceptionArmTime;
		bool _exceptionDisTime;
		bool _isChangedDisarmScheduleByDayDisable = false;

		#region  Private property

		private Lun11m5ConfigurationProxy ConfigProxy { get { return _model as Lun11m5ConfigurationProxy; } }
		private Lun11m5ConfigurationProxy ConfigProxyOrig { get { return _model.GetOriginalLunConfigurationProxy() as Lun11m5ConfigurationProxy; } }

		#endregion

		private string GetScheduleTime(int dayWeek, ArmDis arm, ConfProxy config)
		{
			// Converts stored minutes since midnight to HH:mm for the selected group and this
			// weekday, taken from the current or the baseline proxy. For example, 450 gives
			// "07:30".
			Lun11m5ConfigurationProxy configProxy = (config == ConfProxy.CnfgProxy) ? ConfigProxy : ConfigProxyOrig;
			ushort data = ((arm == ArmDis.Arm) ? configProxy.Configuration.GroupSchedule[_varG.NumGroup].timeArm[dayWeek] : configProxy.Configuration.GroupSchedule[_varG.NumGroup].timeDisarm[dayWeek]);
			int hour = data / 60;
			int minute = data % 60;
			string currData = hour.ToString("D2") + ":" + minute.ToString("D2");
			return currData;
		}

		public StageViewModel(VariablesGglobal varG, BaseLun11m5ConfigurationProxy model, int numDays)
			: base(model)
		{
			_varG = varG;
			// Values outside 1 to 7 leave DaysWeek null.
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

			// Times are cached only when the model is a Lun11m5ConfigurationProxy.
			if (ConfigProxy != null)
			{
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
			// Inverted: true when this day's bit in armDisable is clear. Number - 1 is the whole
			// shift count, so Monday uses bit 0 and Sunday bit 6.
			get { return ((ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].armDisable & (byte)(1 << Number - 1)) > 0) == false; }
			set
			{
				if (value == true)
				{
					ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].armDisable &= (byte)~(1 << Number - 1);
					// The by-day flag mirrors the property so the view can react per day; Update
					// recomputes it from the mask.
					_isChangedArmScheduleByDayDisable = true;
				}
				else
				{
					ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].armDisable |= (byte)(1 << Number - 1);
					_isChangedArmScheduleByDayDisable = false;
				}

				OnPropertyChanged("IsChangedArmScheduleDisable");
				OnPropertyChanged("IsChangedArmScheduleByDayDisable");

				// StageGroupsViewModel handles this event by refreshing its bindings.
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
					// After a failed set, the next read parses the bad text again. That parse
					// throws and skips the reload, so the invalid text is returned once for the
					// validator to flag. The flag is already cleared, so the read after that
					// reloads from the configuration.
					if (_exceptionArmTime)
					{
						_exceptionArmTime = false;
						DateTime test = DateTime.ParseExact(_armTime, "HH:mm", System.Globalization.CultureInfo.InvariantCulture);
					}
					// Normally every read replaces the cache with the stored time, discarding any
					// unparsed text.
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
					// The raw text is cached before parsing so validation can see it even when
					// parsing fails.
					_armTime = value;
					DateTime time = DateTime.ParseExact(value, "HH:mm", System.Globalization.CultureInfo.InvariantCulture);
					// Stores minutes since midnight: "07:30" becomes 450.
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
				// Both sides are HH:mm strings built the same way, so equal stored minutes compare
				// equal.
				return (!ArmTime.Equals(OriginalArmTime));
			}
		}

		public bool AtHomeArmScheduleDisable
		{
			// Same inverted bit pattern as ArmScheduleDisable, applied to athomeDisable.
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

				// Disarm toggles raise the same event as arm toggles.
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
					// Same minute encoding as ArmTime, written to timeDisarm.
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

		public override void Update()
		{
			_isChangedArmScheduleByDayDisable = false;
			// Recomputes the by-day flags from the masks: true when the day's bit is clear,
			// matching the ArmScheduleDisable and DisarmScheduleDisable getters.
			if ((ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].armDisable & (byte)(1 << Number - 1)) == 0) _isChangedArmScheduleByDayDisable = true;

			_isChangedDisarmScheduleByDayDisable = false;
			if ((ConfigProxy.Configuration.GroupSchedule[_varG.NumGroup].disarmDisable & (byte)(1 << Number - 1)) == 0) _isChangedDisarmScheduleByDayDisable = true;

			UpdateBinding(this);
		}

		/// <summary>
		/// Set while the arm and disarm times are equal, so that the next valid state triggers
		/// exactly one Update.
		/// </summary>
		bool _onceUpdate;
		public string this[string columnName]
		{
			get
			{
				string result = columnName;
				string time = null;
				// Only the two time columns get a format check, and it checks the cached text
				// rather than the stored minutes.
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

				// Every column, including the empty name used by Error, reports an error when the
				// arm and disarm texts are identical, for example both "08:00".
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
						// Once the times differ again, one Update refreshes the bindings so the
						// other time field drops its old error.
						Update();
					}
					result = null;
				}

				return result;
			}
		}

		public string Error
		{
			// The whole-object error is only the equal-times check, because the empty column name
			// skips the format test.
			get { return this[""]; }
		}
	}
}
