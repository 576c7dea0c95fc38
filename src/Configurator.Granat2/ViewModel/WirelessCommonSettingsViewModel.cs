/*
 * Exposes the settings of one wireless equipment entry for data binding. Each configuration
 * property reads or writes a field or bit of Configuration.Equipment at the index held in
 * _varG.SelecteDevTypeInd, looked up when the property is accessed, so the entry shown follows
 * whatever index that shared object holds at that moment. Beside each editable value, an Original*
 * property reads the same spot through the original configuration proxy, and an IsChanged*
 * property compares the two; editing setters raise PropertyChanged for the IsChanged* name so the
 * change marker refreshes. Output types and remote LED groups are translated between stored byte
 * codes and localized combo-box labels through two dictionaries. Update, also run at the end of
 * the constructor, syncs the group bitmask with the entry's single group byte, enables every group
 * checkbox except that group's, then refreshes bindings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorbeRex.Granat2.Model;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Extensions;
using Languages;

namespace NorbeRex.Granat2.ViewModel
{
	/// <summary>
	/// Derives from DecoratorViewModelBase, which receives the model in its constructor; _model,
	/// OnPropertyChanged and UpdateBinding used below are not declared here and come from the base
	/// class chain.
	/// </summary>
	public class WirelessCommonSettingsViewModel : DecoratorViewModelBase
	{
		/// <summary>
		/// Shared selection holder. Its SelecteDevTypeInd is read again at each property access
		/// rather than stored here, so one instance of this view model serves whichever equipment
		/// index is current.
		/// </summary>
		private VariablesGglobal _varG;

		#region combo box

		/// <summary>
		/// Combo-box items built from the labels of _outTypes; the label the user picks is turned
		/// back into a pm_type code by the Outputs setter.
		/// </summary>
		public List<string> OutputsList { get; set; }

		/// <summary>
		/// Maps stored pm_type byte codes 0 to 19 to display labels; Outputs, OriginalOutputs and
		/// IsOutsForbidden all depend on these exact keys.
		/// </summary>
		private Dictionary<byte, string> _outTypes;

		/// <summary>
		/// One-based labels "1" to "128" for ZoneNumber, whose setter subtracts one before storing.
		/// </summary>
		public List<string> ZoneNumberList { get; set; }

		#endregion

		/// <summary>
		/// Thirty-two setters in fixed order: position i drives IsGroupCheckEnable(i+1).
		/// SetterGroupCheckBox walks this list by position, so reordering it would change which
		/// checkbox gets disabled for a given group byte.
		/// </summary>
		private List<Action<bool>> _groupCheckEnable;

		/// <summary>
		/// The as cast yields null when _model is some other proxy type, which is why most getters
		/// and setters test for null before touching the configuration.
		/// </summary>
		private Granat2ConfigurationProxy ConfigProxy
		{
		    get { return _model as Granat2ConfigurationProxy; }
		}

	    /// <summary>
	    /// Baseline snapshot that every Original* property reads; it is fetched again on every
	    /// access rather than cached.
	    /// </summary>
	    private Granat2ConfigurationProxy ConfigProxyOrig
	    {
	        get { return _model.GetOriginalLunConfigurationProxy() as Granat2ConfigurationProxy; }
	    }

        /// <summary>
        /// Some localized labels carry a numeric prefix such as "4 - "; each Replace swaps it so
        /// the number shown equals the key the label is stored under below. Example: OutReady's "4
        /// - " becomes "1 - " and that label goes under key 1. Replace changes every occurrence of
        /// the pattern and leaves a label without it untouched.
        /// </summary>
        private void InitializeOutTypes()
        {
            var ready = Language.OutReady.Replace("4 - ", "1 - ");
            var armed = Language.OutArmed.Replace("1 - ", "2 - ");
            var armedStayHome = Language.ArmedStayHome.Replace("18 - ", "3 - ");
            var disarmed = Language.Disarmed.Replace("15 - ", "5 - ");
            var outTrouble = Language.OutTrouble.Replace("3 - ", "7 - ");
            var outRemoteLED = Language.OutRemoteLED.Replace("7 - ", "9 - ");
            var outRemoteLEDandArm = Language.RemoteLEDAndArm.Replace("12 - ", "10 - ");
            var outRemoteLEDandArmDelay = Language.OutRemoteLedDelay.Replace("16 - ", "11 - ");
            var outRemoteLEDandArmDelayAlarm = Language.OutRemoteLedDelayAlarm.Replace("17 - ", "12 - ");
            var outZone = Language.OutZone.Replace("5 - ", "13 - ");
            var outZoneRepeatBlink = Language.OutZoneRepeatBlink.Replace("9 - ", "14 - ");
            var outGroupAlarmBlink = Language.OutGroupAlarmBlink.Replace("10 - ", "16 - ");
            var outSiren = Language.OutSiren.Replace("1 - ", "17 - ");
            var underDures = Language.UnderDures.Replace("13 - ", "18 - ");

            // Keys are the pm_type codes written to the device entry; labels used here without
            // Replace keep their localized text as is.
            _outTypes = new Dictionary<byte, string>()
			{
				{0, Language.NotUsed},
				{1, ready},
				{2, armed},
				{3, armedStayHome},
				{4, Language.OutArmedAway},
				{5, disarmed},
                {6, Language.ZoneFire},
				{7, outTrouble},
				{8, Language.OutPcnControl},
				{9, outRemoteLED},
				{10, outRemoteLEDandArm},
				{11, outRemoteLEDandArmDelay},
				{12, outRemoteLEDandArmDelayAlarm},
				{13, outZone},
				{14, outZoneRepeatBlink},
				{15, Language.OutGroupAlarm},
				{16, outGroupAlarmBlink},
				{17, outSiren},
				{18, underDures},
				{19, Language.OutBySchedule}
			};
        }

		/// <summary>
		/// Everything Update depends on (_outTypes, oldGroup, the checkbox setters and the remote
		/// LED dictionary) is built before the Update call at the end, so new initialization must
		/// also go above that call.
		/// </summary>
		public WirelessCommonSettingsViewModel(VariablesGglobal varG, BaseGranat2ConfigurationProxy model, int number)
			: base(model)
		{
			_varG = varG;

            InitializeOutTypes();
            // Built once from the dictionary values, so a later change to _outTypes would not show
            // up in this list.
            OutputsList = new List<string>(_outTypes.Values);
			ZoneNumberList = new List<string>(Enumerable.Range(1, 128).Select(x => x.ToString()));
			// One slot per equipment index, all starting at zero; SetterGroupCheckBox uses slot
			// SelecteDevTypeInd to remember the last group byte applied there.
			oldGroup = new byte[128];

		    // Each lambda raises PropertyChanged itself because the IsGroupCheckEnable properties
		    // are plain auto-properties that do not notify on their own.
		    _groupCheckEnable = new List<Action<bool>>()
            {
                value =>
                {
                    IsGroupCheckEnable1 = value;
                    OnPropertyChanged("IsGroupCheckEnable1");
                },
                value =>
                {
                    IsGroupCheckEnable2 = value;
                    OnPropertyChanged("IsGroupCheckEnable2");
                },
                value =>
                {
                    IsGroupCheckEnable3 = value; 
                    OnPropertyChanged("IsGroupCheckEnable3");
                },
                value =>
                {
                    IsGroupCheckEnable4 = value;
                    OnPropertyChanged("IsGroupCheckEnable4");
                },
                value =>
                {
                    IsGroupCheckEnable5 = value;
                    OnPropertyChanged("IsGroupCheckEnable5");
                },
                value =>
                {
                    IsGroupCheckEnable6 = value;
                    OnPropertyChanged("IsGroupCheckEnable6");
                },
                value =>
                {
                    IsGroupCheckEnable7 = value;
                    OnPropertyChanged("IsGroupCheckEnable7");
                },
                value =>
                {
                    IsGroupCheckEnable8 = value; 
                    OnPropertyChanged("IsGroupCheckEnable8");
                },
                value =>
                {
                    IsGroupCheckEnable9 = value;
                    OnPropertyChanged("IsGroupCheckEnable9");
                },
                value =>
                {
                    IsGroupCheckEnable10 = value;
                    OnPropertyChanged("IsGroupCheckEnable10");
                },
                value =>
                {
                    IsGroupCheckEnable11 = value;
                    OnPropertyChanged("IsGroupCheckEnable11");
                },
                value =>
                {
                    IsGroupCheckEnable12 = value; 
                    OnPropertyChanged("IsGroupCheckEnable12");
                },
                value =>
                {
                    IsGroupCheckEnable13 = value;
                    OnPropertyChanged("IsGroupCheckEnable13");
                },
                value =>
                {
                    IsGroupCheckEnable14 = value;
                    OnPropertyChanged("IsGroupCheckEnable14");
                },
                value =>
                {
                    IsGroupCheckEnable15 = value;
                    OnPropertyChanged("IsGroupCheckEnable15");
                },
                value =>
                {
                    IsGroupCheckEnable16 = value; 
                    OnPropertyChanged("IsGroupCheckEnable16");
                },
                value =>
                {
                    IsGroupCheckEnable17 = value;
                    OnPropertyChanged("IsGroupCheckEnable17");
                },
                value =>
                {
                    IsGroupCheckEnable18 = value;
                    OnPropertyChanged("IsGroupCheckEnable18");
                },
                value =>
                {
                    IsGroupCheckEnable19 = value;
                    OnPropertyChanged("IsGroupCheckEnable19");
                },
                value => 
                { 
                    IsGroupCheckEnable20 = value; 
                    OnPropertyChanged("IsGroupCheckEnable20");
                },
                value => 
                { 
                    IsGroupCheckEnable21 = value; 
                    OnPropertyChanged("IsGroupCheckEnable21"); 
                },
                value =>
                {
                    IsGroupCheckEnable22 = value; 
                    OnPropertyChanged("IsGroupCheckEnable22");
                },
                value =>
                {
                    IsGroupCheckEnable23 = value;
                    OnPropertyChanged("IsGroupCheckEnable23");
                },
                value => 
                { 
                    IsGroupCheckEnable24 = value; 
                    OnPropertyChanged("IsGroupCheckEnable24");
                },
                value => 
                { 
                    IsGroupCheckEnable25 = value; 
                    OnPropertyChanged("IsGroupCheckEnable25"); 
                },
                value =>
                {
                    IsGroupCheckEnable26 = value;
                    OnPropertyChanged("IsGroupCheckEnable26");
                },
                value =>
                {
                    IsGroupCheckEnable27 = value;
                    OnPropertyChanged("IsGroupCheckEnable27");
                },
                value => 
                { 
                    IsGroupCheckEnable28 = value; 
                    OnPropertyChanged("IsGroupCheckEnable28");
                },
                value => 
                { 
                    IsGroupCheckEnable29 = value; 
                    OnPropertyChanged("IsGroupCheckEnable29"); 
                },
                value =>
                {
                    IsGroupCheckEnable30 = value;
                    OnPropertyChanged("IsGroupCheckEnable30");
                },
                value => 
                { 
                    IsGroupCheckEnable31 = value; 
                    OnPropertyChanged("IsGroupCheckEnable31");
                },
                value =>
                {
                    IsGroupCheckEnable32 = value;
                    OnPropertyChanged("IsGroupCheckEnable32");
                },
            };

			//remote LED group
			_remoteLedGgroup = new Dictionary<byte, string>();
			// Key 0 stands for no remote LED group and is shown with the Language.NotUse label.
			_remoteLedGgroup.Add(0, Language.NotUse);
			// Keys 1 to 32 are labeled with their own number, so the stored zone_trigger value
			// equals the displayed text. For example, key 7 shows as "7".
			Enumerable.Range(1, 32).ToList().ForEach(i => _remoteLedGgroup.Add((byte) i, i.ToString()));
			RemoteLedGgroupList = new List<string>(_remoteLedGgroup.Values);

			// First sync of group bits and checkbox state for the current index.
			// SetterGroupCheckBox dereferences ConfigProxy without a test, so this call needs a
			// Granat2ConfigurationProxy model.
			Update();
		}

		#region Silent

		/// <summary>
		/// Bit 0 (value 1) of boolProp.
		/// </summary>
		public bool Silent
		{
			get
			{
				if (ConfigProxy == null) return false;

				return
					(ConfigProxy.Configuration.Equipment[_varG.SelecteDevTypeInd].boolProp &
					 1) !=
					0;
			}
			set
			{
				// When ConfigProxy is null, nothing is written, but the change notification below
				// is still raised.
				if (value)
				{
					if (ConfigProxy != null) ConfigProxy.Configuration.Equipment[_varG.SelecteDevTypeInd].boolProp |= 1;
				}
				else
				{
					// 254 is binary 11111110, so the AND clears bit 0 and keeps bits 1 to 7 as
					// they were.
					if (ConfigProxy != null) ConfigProxy.Configuration.Equipment[_varG.SelecteDevTypeInd].boolProp &= 254;
				}

				OnPropertyChanged("IsChangedSilent");
			}
		}

		public bool OriginalSilent
		{
			get
			{
                if (ConfigProxyOrig == null) return false;
				
                return
					(ConfigProxyOrig.Configuration.Equipment[_varG.SelecteDevTypeInd].boolProp &
					 1) !=
					0;
			}
		}

		/// <summary>
		/// OriginalSilent reports false when there is no original proxy, so a set bit then counts
		/// as a change.
		/// </summary>
		public bool IsChangedSilent
		{
			get
			{
				return !Silent.Equals(OriginalSilent);
			}
		}

		#endregion

		#region Arm Ready can bypass

		/// <summary>
		/// Bit 2 (value 4) of the same boolProp byte that Silent, SirenConfirmAck and
		/// OutsAsSirenKeyFobAck share; each setter touches only its own bit.
		/// </summary>
		public bool ArmReadyBypass
		{
			get
			{
				if (ConfigProxy == null) return false;

				return (ConfigProxy.Configuration.Equipment[_varG.SelecteDevTypeInd].boolProp & 4) != 0; 
			}
			set
			{
			    if (value)
			    {
					if (ConfigProxy != null) ConfigProxy.Configuration.Equipment[_varG.SelecteDevTypeInd].boolProp |= 4;
			    }
			    else
			    {
					// 251 is binary 11111011: it clears bit 2 and leaves the other flags in
					// boolProp intact.
					if (ConfigProxy != null) ConfigProxy.Configuration.Equipment[_varG.SelecteDevTypeInd].boolProp &= 251;
			    }

			    OnPropertyChanged("IsChangedArmReadyBypass");
			}
		}

		public bool OriginalArmReadyBypass
		{
			get
			{
                if (ConfigProxyOrig == null) return false;

                return (ConfigProxyOrig.Configuration.Equipment[_varG.SelecteDevTypeInd].boolProp & 4) != 0;
			}
		}

		public bool IsChangedArmReadyBypass
		{
			get
			{
				return !ArmReadyBypass.Equals(OriginalArmReadyBypass);
			}
		}

		#endregion

		/// <summary>
		/// Carries the equipment index whose output type was just assigned; raised from the Outputs
		/// setter after the change notification.
		/// </summary>
		public event EventHandler<GenericEventArgs<int>> EventOutTypeChanged;

		public string Outputs
		{
			get
			{
				var retVal = string.Empty;
				// TryGetValue sets retVal to null when pm_type has no entry, for instance a code
				// of 20 or above, so this getter can return null.
				_outTypes.TryGetValue(ConfigProxy.Configuration.Equipment[_varG.SelecteDevTypeInd].pm_type, out retVal);

				return retVal;
			}
			set
			{
				var cfg = ConfigProxy.Configuration;

				if (ConfigProxy != null)
				{
					// The chosen label is mapped back to its pm_type key. For example, the label
					// stored under key 13 yields k = 13.
					var k = _outTypes.KeyByValue(value);

				    // Unless the new type is key 8 (the Language.OutPcnControl entry), every
				    // keyfob button in every EquipmentExtra entry whose out_num equals this
				    // equipment index is rewritten to byte.MaxValue. Example: at index 5, choosing
				    // type 13 turns any button with out_num 5 into 255. This happens even when the
				    // label picked matches the current type.
				    if (k != 8)
				    {
				        foreach (var eqe in cfg.EquipmentExtra)
				        {
				            for (var index = 0; index < eqe.KeyfobButons.Length; index++)
				            {
				                if (eqe.KeyfobButons[index].out_num == (byte)_varG.SelecteDevTypeInd)
				                {
				                    eqe.KeyfobButons[index].out_num = byte.MaxValue;
				                }
				            }
				        }
				    }

					// Written after the keyfob cleanup, so both changes land in the same
					// configuration before anyone is notified.
					cfg.Equipment[_varG.SelecteDevTypeInd].pm_type = k;
				}

				OnPropertyChanged("IsChangedOutputs");

			    // Raised even when ConfigProxy is null and nothing was written; subscribers
			    // receive the index, not the new type.
			    if (EventOutTypeChanged != null)
			        EventOutTypeChanged(this, new GenericEventArgs<int>(_varG.SelecteDevTypeInd));
			}
		}

		/// <summary>
		/// Returns an empty string when there is no original proxy, and null when the original code
		/// has no label.
		/// </summary>
		public string OriginalOutputs
		{
			get
			{
				var retVal = string.Empty;

			    if (ConfigProxyOrig != null)
				    _outTypes.TryGetValue(ConfigProxyOrig.Configuration.Equipment[_varG.SelecteDevTypeInd].pm_type, out retVal);

				return retVal;
			}
		}

		public bool IsChangedOutputs
		{
			get
			{
				return !Outputs.Equals(OriginalOutputs);
			}
		}

		#region Zone number

		/// <summary>
		/// zone_trigger is zero-based and shown one-based. For example, a stored 0 shows as "1" and
		/// 127 shows as "128". With no proxy, the getter returns an empty string.
		/// </summary>
		public string ZoneNumber
		{
			get
			{
			    return ConfigProxy != null
			        ? (ConfigProxy.Configuration.Equipment[_varG.SelecteDevTypeInd].zone_trigger + 1).ToString()
			        : string.Empty;
			}
			set
			{
				// Byte.Parse throws on text that is not a number from 0 to 255; picking "1" from
				// ZoneNumberList stores 0. This setter has no null test on ConfigProxy.
				ConfigProxy.Configuration.Equipment[_varG.SelecteDevTypeInd].zone_trigger = (byte)(Byte.Parse(value) - 1);

				OnPropertyChanged("IsChangedZoneNumber");
			}
		}

		public string OriginalZoneNumber
		{
			// Applies the same plus-one display rule to the original snapshot, or returns an empty
			// string when there is none.
			get { return ConfigProxyOrig != null ? (ConfigProxyOrig.Configuration.Equipment[_varG.SelecteDevTypeInd].zone_trigger + 1).ToString() : string.Empty; }
		}

		public bool IsChangedZoneNumber
		{
			get
			{
				return !ZoneNumber.Equals(OriginalZoneNumber);
			}
		}

		#endregion

		/// <summary>
		/// Last group byte applied for each equipment index, so the next sync can clear that bit
		/// before setting the new one.
		/// </summary>
		private byte[] oldGroup;

		/// <summary>
		/// Keeps the group_mask bit of the entry's single group byte set and disables that group's
		/// checkbox. Example: group = 3 sets bit 3 (Group4 checked), turns IsGroupCheckEnable4 off
		/// and turns the other 31 on. On the first call for an index, oldGroup holds 0, so bit 0 is
		/// cleared unless group is itself 0.
		/// </summary>
		private void SetterGroupCheckBox()
		{
			int num = _varG.SelecteDevTypeInd;
			byte newBit = ConfigProxy.Configuration.Equipment[num].group, stemp = 0;

			// Clear before set: when the old and new values are equal, the bit ends up set; in the
			// reverse order it would end up cleared.
			SetGroupValue(oldGroup[num], false);
			SetGroupValue(newBit, true);
			oldGroup[num] = newBit;
			stemp = 0;

			// stemp counts list positions 0 to 31; a group byte of 32 or more matches no position,
			// so every checkbox stays enabled.
			foreach (var f in _groupCheckEnable)
			{
			    if (stemp == newBit) f(false);
			    else f(true);

				stemp++;
			}
		}

		/// <summary>
		/// Recomputes checkbox state for the current index before refreshing bindings, so bound
		/// views see the synced group_mask.
		/// </summary>
		public override void Update()
		{
            SetterGroupCheckBox();

			UpdateBinding(this);
		}

        #region sGroup1-32

        /// <summary>
        /// Plain auto-properties with no notification of their own; they are changed only through
        /// _groupCheckEnable, which raises PropertyChanged for them.
        /// </summary>
        public bool IsGroupCheckEnable1 { get; set; }
        public bool IsGroupCheckEnable2 { get; set; }
        public bool IsGroupCheckEnable3 { get; set; }
        public bool IsGroupCheckEnable4 { get; set; }
        public bool IsGroupCheckEnable5 { get; set; }
        public bool IsGroupCheckEnable6 { get; set; }
        public bool IsGroupCheckEnable7 { get; set; }
        public bool IsGroupCheckEnable8 { get; set; }
        public bool IsGroupCheckEnable9 { get; set; }
        public bool IsGroupCheckEnable10 { get; set; }
        public bool IsGroupCheckEnable11 { get; set; }
        public bool IsGroupCheckEnable12 { get; set; }
        public bool IsGroupCheckEnable13 { get; set; }
        public bool IsGroupCheckEnable14 { get; set; }
        public bool IsGroupCheckEnable15 { get; set; }
        public bool IsGroupCheckEnable16 { get; set; }
        public bool IsGroupCheckEnable17 { get; set; }
        public bool IsGroupCheckEnable18 { get; set; }
        public bool IsGroupCheckEnable19 { get; set; }
        public bool IsGroupCheckEnable20 { get; set; }
        public bool IsGroupCheckEnable21 { get; set; }
        public bool IsGroupCheckEnable22 { get; set; }
        public bool IsGroupCheckEnable23 { get; set; }
        public bool IsGroupCheckEnable24 { get; set; }
        public bool IsGroupCheckEnable25 { get; set; }
        public bool IsGroupCheckEnable26 { get; set; }
        public bool IsGroupCheckEnable27 { get; set; }
        public bool IsGroupCheckEnable28 { get; set; }
        public bool IsGroupCheckEnable29 { get; set; }
        public bool IsGroupCheckEnable30 { get; set; }
        public bool IsGroupCheckEnable31 { get; set; }
        public bool IsGroupCheckEnable32 { get; set; }


		/// <summary>
		/// GroupN reads and writes bit N-1 of group_mask, so Group1 is bit 0 (mask 1). The setter
		/// notifies only IsChangedGroupN.
		/// </summary>
		public bool Group1
		{
			get { return (GetGroupValue(0)); }
			set { SetGroupValue(0, value); OnPropertyChanged("IsChangedGroup1"); }
		}

		public bool OriginalGroup1
		{
			// Reports false when there is no original proxy, so a set current bit then shows as
			// changed.
			get { return GetOriginalGroupValue(0); }
		}

		public bool IsChangedGroup1
		{
			get
			{
				return !Group1.Equals(OriginalGroup1);
			}
		}

		public bool Group2
		{
			get { return (GetGroupValue(1)); }
			set { SetGroupValue(1, value); OnPropertyChanged("IsChangedGroup2"); }
		}

		public bool OriginalGroup2
		{
			get { return GetOriginalGroupValue(1); }
		}

		public bool IsChangedGroup2
		{
			get
			{
				return !Group2.Equals(OriginalGroup2);
			}
		}

		public bool Group3
		{
			get { return (GetGroupValue(2)); }
			set { SetGroupValue(2, value); OnPropertyChanged("IsChangedGroup3"); }
		}

		public bool OriginalGroup3
		{
			get { return GetOriginalGroupValue(2); }
		}

		public bool IsChangedGroup3
		{
			get
			{
				return !Group3.Equals(OriginalGroup3);
			}
		}

		public bool Group4
		{
			get { return (GetGroupValue(3)); }
			set { SetGroupValue(3, value); OnPropertyChanged("IsChangedGroup4"); }
		}

		public bool OriginalGroup4
		{
			get { return GetOriginalGroupValue(3); }
		}

		public bool IsChangedGroup4
		{
			get
			{
				return !Group4.Equals(OriginalGroup4);
			}
		}

		public bool Group5
		{
			get { return (GetGroupValue(4)); }
			set { SetGroupValue(4, value); OnPropertyChanged("IsChangedGroup5"); }
		}

		public bool OriginalGroup5
		{
			get { return GetOriginalGroupValue(4); }
		}

		public bool IsChangedGroup5
		{
			get
			{
				return !Group5.Equals(OriginalGroup5);
			}
		}

		public bool Group6
		{
			get { return (GetGroupValue(5)); }
			set { SetGroupValue(5, value); OnPropertyChanged("IsChangedGroup6"); }
		}

		public bool OriginalGroup6
		{
			get { return GetOriginalGroupValue(5); }
		}

		public bool IsChangedGroup6
		{
			get
			{
				return !Group6.Equals(OriginalGroup6);
			}
		}

		public bool Group7
		{
			get { return (GetGroupValue(6)); }
			set { SetGroupValue(6, value); OnPropertyChanged("IsChangedGroup7"); }
		}

		public bool OriginalGroup7
		{
			get { return GetOriginalGroupValue(6); }
		}

		public bool IsChangedGroup7
		{
			get
			{
				return !Group7.Equals(OriginalGroup7);
			}
		}

		public bool Group8
		{
			get { return (GetGroupValue(7)); }
			set { SetGroupValue(7, value); OnPropertyChanged("IsChangedGroup8"); }
		}

		public bool OriginalGroup8
		{
			get { return GetOriginalGroupValue(7); }
		}

		public bool IsChangedGroup8
		{
			get
			{
				return !Group8.Equals(OriginalGroup8);
			}
		}

		public bool Group9
		{
			get { return (GetGroupValue(8)); }
			set { SetGroupValue(8, value); OnPropertyChanged("IsChangedGroup9"); }
		}

		public bool OriginalGroup9
		{
			get { return GetOriginalGroupValue(8); }
		}

		public bool IsChangedGroup9
		{
			get
			{
				return !Group9.Equals(OriginalGroup9);
			}
		}

		public bool Group10
		{
			get { return (GetGroupValue(9)); }
			set { SetGroupValue(9, value); OnPropertyChanged("IsChangedGroup10"); }
		}

		public bool OriginalGroup10
		{
			get { return GetOriginalGroupValue(9); }
		}

		public bool IsChangedGroup10
		{
			get
			{
				return !Group10.Equals(OriginalGroup10);
			}
		}

		public bool Group11
		{
			get { return (GetGroupValue(10)); }
			set { SetGroupValue(10, value); OnPropertyChanged("IsChangedGroup11"); }
		}

		public bool OriginalGroup11
		{
			get { return GetOriginalGroupValue(10); }
		}

		public bool IsChangedGroup11
		{
			get
			{
				return !Group11.Equals(OriginalGroup11);
			}
		}

		public bool Group12
		{
			get { return (GetGroupValue(11)); }
			set { SetGroupValue(11, value); OnPropertyChanged("IsChangedGroup12"); }
		}

		public bool OriginalGroup12
		{
			get { return GetOriginalGroupValue(11); }
		}

		public bool IsChangedGroup12
		{
			get
			{
				return !Group12.Equals(OriginalGroup12);
			}
		}

		public bool Group13
		{
			get { return (GetGroupValue(12)); }
			set { SetGroupValue(12, value); OnPropertyChanged("IsChangedGroup13"); }
		}

		public bool OriginalGroup13
		{
			get { return GetOriginalGroupValue(12); }
		}

		public bool IsChangedGroup13
		{
			get
			{
				return !Group13.Equals(OriginalGroup13);
			}
		}

		public bool Group14
		{
			get { return (GetGroupValue(13)); }
			set { SetGroupValue(13, value); OnPropertyChanged("IsChangedGroup14"); }
		}

		public bool OriginalGroup14
		{
			get { return GetOriginalGroupValue(13); }
		}

		public bool IsChangedGroup14
		{
			get
			{
				return !Group14.Equals(OriginalGroup14);
			}
		}

		public bool Group15
		{
			get { return (GetGroupValue(14)); }
			set { SetGroupValue(14, value); OnPropertyChanged("IsChangedGroup15"); }
		}

		public bool OriginalGroup15
		{
			get { return GetOriginalGroupValue(14); }
		}

		public bool IsChangedGroup15
		{
			get
			{
				return !Group15.Equals(OriginalGroup15);
			}
		}

		public bool Group16
		{
			get { return (GetGroupValue(15)); }
			set { SetGroupValue(15, value); OnPropertyChanged("IsChangedGroup16"); }
		}

		public bool OriginalGroup16
		{
			get { return GetOriginalGroupValue(15); }
		}

		public bool IsChangedGroup16
		{
			get
			{
				return !Group16.Equals(OriginalGroup16);
			}
		}

		public bool Group17
		{
			get { return (GetGroupValue(16)); }
			set { SetGroupValue(16, value); OnPropertyChanged("IsChangedGroup17"); }
		}

		public bool OriginalGroup17
		{
			get { return GetOriginalGroupValue(16); }
		}

		public bool IsChangedGroup17
		{
			get
			{
				return !Group17.Equals(OriginalGroup17);
			}
		}

		public bool Group18
		{
			get { return (GetGroupValue(17)); }
			set { SetGroupValue(17, value); OnPropertyChanged("IsChangedGroup18"); }
		}

		public bool OriginalGroup18
		{
			get { return GetOriginalGroupValue(17); }
		}

		public bool IsChangedGroup18
		{
			get
			{
				return !Group18.Equals(OriginalGroup18);
			}
		}

		public bool Group19
		{
			get { return (GetGroupValue(18)); }
			set { SetGroupValue(18, value); OnPropertyChanged("IsChangedGroup19"); }
		}

		public bool OriginalGroup19
		{
			get { return GetOriginalGroupValue(18); }
		}

		public bool IsChangedGroup19
		{
			get
			{
				return !Group19.Equals(OriginalGroup19);
			}
		}

		public bool Group20
		{
			get { return (GetGroupValue(19)); }
			set { SetGroupValue(19, value); OnPropertyChanged("IsChangedGroup20"); }
		}

		public bool OriginalGroup20
		{
			get { return GetOriginalGroupValue(19); }
		}

		public bool IsChangedGroup20
		{
			get
			{
				return !Group20.Equals(OriginalGroup20);
			}
		}

		public bool Group21
		{
			get { return (GetGroupValue(20)); }
			set { SetGroupValue(20, value); OnPropertyChanged("IsChangedGroup21"); }
		}

		public bool OriginalGroup21
		{
			get { return GetOriginalGroupValue(20); }
		}

		public bool IsChangedGroup21
		{
			get
			{
				return !Group21.Equals(OriginalGroup21);
			}
		}

		public bool Group22
		{
			get { return (GetGroupValue(21)); }
			set { SetGroupValue(21, value); OnPropertyChanged("IsChangedGroup22"); }
		}

		public bool OriginalGroup22
		{
			get { return GetOriginalGroupValue(21); }
		}

		public bool IsChangedGroup22
		{
			get
			{
				return !Group22.Equals(OriginalGroup22);
			}
		}

		public bool Group23
		{
			get { return (GetGroupValue(22)); }
			set { SetGroupValue(22, value); OnPropertyChanged("IsChangedGroup23"); }
		}

		public bool OriginalGroup23
		{
			get { return GetOriginalGroupValue(22); }
		}

		public bool IsChangedGroup23
		{
			get
			{
				return !Group23.Equals(OriginalGroup23);
			}
		}

		public bool Group24
		{
			get { return (GetGroupValue(23)); }
			set { SetGroupValue(23, value); OnPropertyChanged("IsChangedGroup24"); }
		}

		public bool OriginalGroup24
		{
			get { return GetOriginalGroupValue(23); }
		}

		public bool IsChangedGroup24
		{
			get
			{
				return !Group24.Equals(OriginalGroup24);
			}
		}

		public bool Group25
		{
			get { return (GetGroupValue(24)); }
			set { SetGroupValue(24, value); OnPropertyChanged("IsChangedGroup25"); }
		}

		public bool OriginalGroup25
		{
			get { return GetOriginalGroupValue(24); }
		}

		public bool IsChangedGroup25
		{
			get
			{
				return !Group25.Equals(OriginalGroup25);
			}
		}

		public bool Group26
		{
			get { return (GetGroupValue(25)); }
			set { SetGroupValue(25, value); OnPropertyChanged("IsChangedGroup26"); }
		}

		public bool OriginalGroup26
		{
			get { return GetOriginalGroupValue(25); }
		}

		public bool IsChangedGroup26
		{
			get
			{
				return !Group26.Equals(OriginalGroup26);
			}
		}

		public bool Group27
		{
			get { return (GetGroupValue(26)); }
			set { SetGroupValue(26, value); OnPropertyChanged("IsChangedGroup27"); }
		}

		public bool OriginalGroup27
		{
			get { return GetOriginalGroupValue(26); }
		}

		public bool IsChangedGroup27
		{
			get
			{
				return !Group27.Equals(OriginalGroup27);
			}
		}

		public bool Group28
		{
			get { return (GetGroupValue(27)); }
			set { SetGroupValue(27, value); OnPropertyChanged("IsChangedGroup28"); }
		}

		public bool OriginalGroup28
		{
			get { return GetOriginalGroupValue(27); }
		}

		public bool IsChangedGroup28
		{
			get
			{
				return !Group28.Equals(OriginalGroup28);
			}
		}

		public bool Group29
		{
			get { return (GetGroupValue(28)); }
			set { SetGroupValue(28, value); OnPropertyChanged("IsChangedGroup29"); }
		}

		public bool OriginalGroup29
		{
			get { return GetOriginalGroupValue(28); }
		}

		public bool IsChangedGroup29
		{
			get
			{
				return !Group29.Equals(OriginalGroup29);
			}
		}

		public bool Group30
		{
			get { return (GetGroupValue(29)); }
			set { SetGroupValue(29, value); OnPropertyChanged("IsChangedGroup30"); }
		}

		public bool OriginalGroup30
		{
			get { return GetOriginalGroupValue(29); }
		}

		public bool IsChangedGroup30
		{
			get
			{
				return !Group30.Equals(OriginalGroup30);
			}
		}

		public bool Group31
		{
			get { return (GetGroupValue(30)); }
			set { SetGroupValue(30, value); OnPropertyChanged("IsChangedGroup31"); }
		}

		public bool OriginalGroup31
		{
			get { return GetOriginalGroupValue(30); }
		}

		public bool IsChangedGroup31
		{
			get
			{
				return !Group31.Equals(OriginalGroup31);
			}
		}

		public bool Group32
		{
			// Group32 uses bit 31, the top bit of the 32-bit group_mask.
			get { return (GetGroupValue(31)); }
			set { SetGroupValue(31, value); OnPropertyChanged("IsChangedGroup32"); }
		}

		public bool OriginalGroup32
		{
			get { return GetOriginalGroupValue(31); }
		}

		public bool IsChangedGroup32
		{
			get
			{
				return !Group32.Equals(OriginalGroup32);
			}
		}

        #endregion

        /// <summary>
        /// Tests one bit of group_mask. For example, groupNumber 3 gives the mask 1 &lt;&lt; 3 = 8.
        /// C# uses only the low five bits of an int shift count, so 32 would test bit 0 again.
        /// </summary>
        private bool GetGroupValue(int groupNumber)
        {
			// For bit 31, 1 << 31 is a negative int; ANDing with the uint mask promotes both to
			// long, and the sign-extended mask still isolates bit 31, so a set bit gives
			// 2147483648 > 0.
			return (ConfigProxy.Configuration.Equipment[_varG.SelecteDevTypeInd].group_mask & (1 << groupNumber)) > 0;
        }

        /// <summary>
        /// Takes a byte so SetterGroupCheckBox can pass the entry's group byte directly; the GroupN
        /// setters pass constants 0 to 31, which convert to byte implicitly.
        /// </summary>
        private void SetGroupValue(byte groupNumber, bool value)
        {
            if (value)
            {
            	ConfigProxy.Configuration.Equipment[_varG.SelecteDevTypeInd].group_mask |= (uint) (1 << groupNumber);
            }
            else
            {
            	// ~(1 << n) has every bit set except n. For example, n = 2 gives 0xFFFFFFFB after
            	// the uint cast, which clears only bit 2.
            	ConfigProxy.Configuration.Equipment[_varG.SelecteDevTypeInd].group_mask &= (uint) ~(1 << groupNumber);
            }
        }

        private bool GetOriginalGroupValue(int groupNumber)
        {
            // The null test short-circuits, so a missing original proxy reports every group as
            // off.
            return
                (ConfigProxyOrig != null && ((ConfigProxyOrig.Configuration.Equipment[_varG.SelecteDevTypeInd].group_mask &
                                              (1 << groupNumber)) > 0));
        }

        /// <summary>
        /// Writes into the original snapshot instead of the working configuration, which moves the
        /// baseline that the IsChangedGroupN properties compare against.
        /// </summary>
        private void SetOriginalGroupValue(byte groupNumber, bool value)
        {
            if (value)
            {
                ConfigProxyOrig.Configuration.Equipment[_varG.SelecteDevTypeInd].group_mask |=
                    (uint) (1 << groupNumber);
            }
            else
            {
                ConfigProxyOrig.Configuration.Equipment[_varG.SelecteDevTypeInd].group_mask &=
                    (uint) ~(1 << groupNumber);
            }
        }

        /// <summary>
        /// True unless pm_type is 0 or 9 through 12, which are the keys of Language.NotUsed and the
        /// four remote LED labels in _outTypes. For example, type 13 gives true and type 10 gives
        /// false.
        /// </summary>
        public bool IsOutsForbidden
		{
			get
			{
                var tempOutType = ConfigProxy.Configuration.Equipment[_varG.SelecteDevTypeInd].pm_type;

			return !(tempOutType == 0 || tempOutType == 9 || tempOutType == 10 || tempOutType == 11 || tempOutType == 12);
			}
		}

		/// <summary>
		/// Passes the raw ushort to on_delay_tout and back, with no unit conversion or range check.
		/// </summary>
		public ushort ExitDelayOuts
		{
			get
			{
				return
					ConfigProxy.Configuration.Equipment[_varG.SelecteDevTypeInd].on_delay_tout;
			}
			set
			{
				ConfigProxy.Configuration.Equipment[_varG.SelecteDevTypeInd].on_delay_tout = value;

				OnPropertyChanged("IsChangedExitDelayOuts");
			}
		}

		public ushort OriginalExitDelayOuts
		{
			get { return ConfigProxyOrig.Configuration.Equipment[_varG.SelecteDevTypeInd].on_delay_tout; }
		}

		public bool IsChangedExitDelayOuts
		{
			get
			{
				return !ExitDelayOuts.Equals(OriginalExitDelayOuts);
			}
		}

		/// <summary>
		/// Same raw pass-through as ExitDelayOuts, but for on_tout.
		/// </summary>
		public ushort ExitTimeOuts
		{
			get
			{
				return
					ConfigProxy.Configuration.Equipment[_varG.SelecteDevTypeInd].on_tout;
			}
			set
			{
				ConfigProxy.Configuration.Equipment[_varG.SelecteDevTypeInd].on_tout = value;

				OnPropertyChanged("IsChangedExitTimeOuts");
			}
		}

		public ushort OriginalExitTimeOuts
		{
			get { return ConfigProxyOrig.Configuration.Equipment[_varG.SelecteDevTypeInd].on_tout; }
		}

		public bool IsChangedExitTimeOuts
		{
			get
			{
				return !ExitTimeOuts.Equals(OriginalExitTimeOuts);
			}
		}

		#region outs as siren keyfob acknowledgement

		/// <summary>
		/// Bit 4 (value 16) of boolProp.
		/// </summary>
		public bool OutsAsSirenKeyFobAck
		{
			get
			{
				if (ConfigProxy == null) return false;

				return
					(ConfigProxy.Configuration.Equipment[_varG.SelecteDevTypeInd].boolProp &
					 16) !=
					0;
			}
			set
			{
				if (value)
				{
					if (ConfigProxy != null) ConfigProxy.Configuration.Equipment[_varG.SelecteDevTypeInd].boolProp |= 16;
				}
				else
				{
					// 239 is binary 11101111, which clears bit 4 only.
					if (ConfigProxy != null) ConfigProxy.Configuration.Equipment[_varG.SelecteDevTypeInd].boolProp &= 239;
				}

				OnPropertyChanged("IsChangedOutsAsSirenKeyFobAck");
			}
		}

		public bool OriginOutsAsSirenKeyFobAck
		{
			get
			{
                if (ConfigProxyOrig == null) return false;

			    return
					(ConfigProxyOrig.Configuration.Equipment[_varG.SelecteDevTypeInd].boolProp &
					 16) !=
					0;
			}
		}

		public bool IsChangedOutsAsSirenKeyFobAck
		{
			get
			{
				return !OutsAsSirenKeyFobAck.Equals(OriginOutsAsSirenKeyFobAck);
			}
		}

		#endregion

		#region SirenConfirmAck

		/// <summary>
		/// Bit 1 (value 2) of boolProp.
		/// </summary>
		public bool SirenConfirmAck
		{
			get
			{
				if (ConfigProxy == null) return false;

				return (ConfigProxy.Configuration.Equipment[_varG.SelecteDevTypeInd].boolProp & 2) != 0;
			}

			set
			{
				if (value)
				{
					if (ConfigProxy != null) ConfigProxy.Configuration.Equipment[_varG.SelecteDevTypeInd].boolProp |= 2;
				}
				else
				{
					// 253 is binary 11111101, which clears bit 1 only.
					if (ConfigProxy != null) ConfigProxy.Configuration.Equipment[_varG.SelecteDevTypeInd].boolProp &= 253;
				}

				OnPropertyChanged("IsChangedSirenConfirmAck");
			}
		}

		protected bool OriginSirenConfirmAck
		{
			get
			{
				if (ConfigProxyOrig == null) return false;

				return (ConfigProxyOrig.Configuration.Equipment[_varG.SelecteDevTypeInd].boolProp & 2) != 0;
			}
		}

		public bool IsChangedSirenConfirmAck
		{
			get
			{
				return !SirenConfirmAck.Equals(OriginSirenConfirmAck);
			}
		}

		#endregion

		#region LightTurnOff

		/// <summary>
		/// Bit 4 (0x10) of sensor_settings, a different field from boolProp, so it does not clash
		/// with OutsAsSirenKeyFobAck's bit 4.
		/// </summary>
		public bool LightTurnOff
		{
			get
			{
				var index = _varG.SelecteDevTypeInd;

				if (ConfigProxy == null)
					return false;

				return (ConfigProxy.Configuration.Equipment[index].sensor_settings & 0x10) != 0;
			}
			set
			{
				var index = _varG.SelecteDevTypeInd;

				if (value)
				{
					if (ConfigProxy != null) ConfigProxy.Configuration.Equipment[index].sensor_settings |= 0x10;
				}
				else
				{
					// ~(uint)0x10 is 0xFFFFFFEF: every bit except bit 4.
					if (ConfigProxy != null) ConfigProxy.Configuration.Equipment[index].sensor_settings &= ~(uint) 0x10;
				}

				OnPropertyChanged("IsChangedLightTurnOff");
			}
		}

		public bool OriginalLightTurnOff
		{
			get
			{
				var index = _varG.SelecteDevTypeInd;

                return (ConfigProxyOrig.Configuration.Equipment[index].sensor_settings & 0x10) != 0;
			}
		}

		public bool IsChangedLightTurnOff
		{
			get
			{
				return !LightTurnOff.Equals(OriginalLightTurnOff);
			}
		}

		#endregion

		#region remote LED

		/// <summary>
		/// Labels of _remoteLedGgroup, filled in the constructor: the Language.NotUse label first,
		/// then "1" to "32".
		/// </summary>
		public List<string> RemoteLedGgroupList { get; set; }

		private Dictionary<byte, string> _remoteLedGgroup;

		/// <summary>
		/// Shares zone_trigger with ZoneNumber but uses the raw value as the key, with no plus one.
		/// Example: zone_trigger 3 shows as ZoneNumber "4" but RemoteLedGgroup "3"; choosing the
		/// NotUse label writes 0, which ZoneNumber then shows as "1".
		/// </summary>
		public string RemoteLedGgroup
		{
			get
			{
				var retVal = string.Empty;
				var index = _varG.SelecteDevTypeInd;

				if (ConfigProxy != null)
				{
					var k = ConfigProxy.Configuration.Equipment[index].zone_trigger;
					// Values above 32 have no entry, so TryGetValue leaves retVal null.
					_remoteLedGgroup.TryGetValue(k, out retVal);
				}

				return retVal;
			}
			set
			{
				// The lookup runs before the null test, so a label is resolved even when nothing
				// is written.
				var k = _remoteLedGgroup.KeyByValue(value);

			    if (ConfigProxy != null)
			    {
			        var index = _varG.SelecteDevTypeInd;
			        ConfigProxy.Configuration.Equipment[index].zone_trigger = k;
			    }

				OnPropertyChanged("IsChangedRemoteLedGgroup");
			}
		}

		public string OriginalRemoteLedGgroup
		{
			get
			{
				var retVal = string.Empty;
			    // Returns an empty string when there is no original proxy, and null for a code
			    // outside 0 to 32.
			    if (ConfigProxyOrig != null)
			    {
			        var index = _varG.SelecteDevTypeInd;
			        var k = ConfigProxyOrig.Configuration.Equipment[index].zone_trigger;
			        _remoteLedGgroup.TryGetValue(k, out retVal);
			    }

				return retVal;
			}
		}

		/// <summary>
		/// Reports no change whenever either side is null, so a zone_trigger outside 0 to 32 is
		/// never marked as changed here.
		/// </summary>
		public bool IsChangedRemoteLedGgroup
		{
			get
			{
				if (RemoteLedGgroup == null) return false;
				if (OriginalRemoteLedGgroup == null) return false;
			    return !RemoteLedGgroup.Equals(OriginalRemoteLedGgroup);
			}
		}

		#endregion

	}
}
