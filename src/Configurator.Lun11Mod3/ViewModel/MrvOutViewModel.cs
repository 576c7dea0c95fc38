/*
 * Binds one MRV8 output, zero-based _number 0 to 7, to its Mrv8Configurations entry and to its bit
 * in KeychAckPM_MRV8 and MRV8SirenArmAck. It also binds slots 28 to 35 of the output arrays that
 * other outputs share. Original* members read the same fields from the original configuration for
 * change tracking. For the SirenPM type, reading and writing group values track one checked group
 * in _groupCheckedNumber and update IsGroupCheckEnabled. Setting the type recomputes zone and
 * group availability, resets groups when needed, and clears the siren-only flags for any other
 * type.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeRex.Lun11Mod3.Model;
using NorbeRex.Lun11Mod5.Model.Enums;
using NorbeRex.SharedResources.Extensions;
using Languages;

namespace NorbeRex.Lun11Mod3.ViewModel
{
	public class MrvOutViewModel : OutViewModel
	{
		/// <summary>
		/// Sentinel value of _groupCheckedNumber meaning no group is tracked.
		/// </summary>
		private const byte NoGroupChecked = 254;
		/// <summary>
		/// MRV8 outputs start at index 28 in PmOnDelayTout, PmOnTout and OutsText; for example,
		/// output 3 uses index 31.
		/// </summary>
		private const int MrvOffset = 28;

		public MrvOutViewModel(BaseLun11M3ConfigurationProxy model, int number) : base(model, number)
		{
			// The type with key 8 is left out of the choices offered for MRV8 outputs.
			Types = new List<string>(m_OutTypes.Where(x => x.Key != 8).Select(x => x.Value).ToList());
		}

		private Lun11M3ConfigurationProxy ConfigProxy
		{
			get { return _model as Lun11M3ConfigurationProxy; }
		}
		private Lun11M3ConfigurationProxy ConfigProxyOrig
		{
			get { return _model.GetOriginalLunConfigurationProxy() as Lun11M3ConfigurationProxy; }
		}

        private OutConfiguration[] MRVmrvOuts
		{
			get { return ConfigProxy != null ? ConfigProxy.Configuration.Mrv8Configurations : null; }
		}
        private OutConfiguration[] OriginalMRVmrvOuts
		{
			get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Mrv8Configurations : null; }
		}

		/// <summary>
		/// groupNumber is the bit position in GroupMask; for example, 2 sets or clears 0x0004.
		/// </summary>
		protected override void SetGroupValue(byte groupNumber, bool value)
		{
			if (value)
			{
                if (MRVmrvOuts != null) MRVmrvOuts[_number].GroupMask |= (ushort)(1 << groupNumber);
			}
			else
			{
                if (MRVmrvOuts != null) MRVmrvOuts[_number].GroupMask &= (ushort)~(1 << groupNumber);
			}

			if(Type == Language.SirenPM)
			{
				// Walk-through: with nothing tracked, checking group 3 makes 3 the tracked group,
				// and unchecking 3 sets it back to 254. A call for another group while 3 is
				// tracked sets IsGroupCheckEnabled to true. Unchecking a group while nothing is
				// tracked tracks it and then clears it again within the same call.
				if(_groupCheckedNumber == NoGroupChecked)
					_groupCheckedNumber = groupNumber;

				if(_groupCheckedNumber == groupNumber && value == false)
					_groupCheckedNumber = NoGroupChecked;

				if(_groupCheckedNumber != NoGroupChecked && _groupCheckedNumber != groupNumber)
					IsGroupCheckEnabled = _groupCheckedNumber != NoGroupChecked;
			}

			OnPropertyChanged("IsGroupCheckEnabled");
			OnPropertyChanged("GroupCheckedNumber");
		}

		public override string Type
		{
			get
			{
				// If the stored code has no label, TryGetValue leaves type null. Reading also
				// recomputes zone and group check availability from the type code and raises their
				// notifications.
				string type = string.Empty;
				if (MRVmrvOuts != null) m_OutTypes.TryGetValue(MRVmrvOuts[_number].Type, out type);

				byte itype = m_OutTypes.KeyByValue(type);

				GetZoneCkeckEnabled(itype);
				GetGroupCkeckEnabled(itype);
				OnPropertyChanged("IsZoneRepeater");
				OnPropertyChanged("IsOutsForbiddenZones");
				OnPropertyChanged("IsGroupCheckEnabled");

				return type;
			}
			set
			{
				string prev_type = string.Empty;
				if (MRVmrvOuts != null) m_OutTypes.TryGetValue(MRVmrvOuts[_number].Type, out prev_type);

				byte itype = m_OutTypes.KeyByValue(value);

                if (MRVmrvOuts != null) MRVmrvOuts[_number].Type = itype;

				GetZoneCkeckEnabled(itype);
				GetGroupCkeckEnabled(itype);

				// Groups are reset whenever group selection is unavailable for the new type or the
				// label actually changed. Re-selecting the same type therefore keeps the groups
				// only while group checking is enabled.
				if(!IsGroupCheckEnabled || prev_type != value)
				{
					ResetGroups();
				}

				OnPropertyChanged("IsZoneRepeater");
				OnPropertyChanged("IsGroupCheckEnabled");
				OnPropertyChanged("IsChangedType");

				// Key fob acknowledgement, siren confirmation and the tracked group apply only to
				// SirenPM, so any other type clears all three.
				if (value != Language.SirenPM)
				{
					OutsAsSirenKeyFobAck = false;
					SirenConfirmAck = false;
					_groupCheckedNumber = NoGroupChecked;
				}
				OnPropertyChanged("OutsAsSirenKeyFobAck");
				OnPropertyChanged("SirenConfirmAck");
				OnPropertyChanged("OutsAsSirenKeyFobAckVisible");
				OnPropertyChanged("GroupCheckedNumber");
			}
		}

		public override byte Zone
		{
            // The zone is stored zero-based and shown one-based: stored 0 displays as 1, and
            // setting 4 stores 3. Without a configuration the getter returns 0.
            get { return MRVmrvOuts != null ? (byte) (MRVmrvOuts[_number].Zone + 1) : (byte) 0; }
            set { MRVmrvOuts[_number].Zone = (byte) (value - 1); }
		}

		protected override string GetOriginalType()
		{
			string type = string.Empty;
			if (OriginalMRVmrvOuts != null) m_OutTypes.TryGetValue(OriginalMRVmrvOuts[_number].Type, out type);

			return type;
		}
		protected override string GetOriginalZoneNumber()
		{
            return OriginalMRVmrvOuts != null ? (OriginalMRVmrvOuts[_number].Zone + 1).ToString() : string.Empty;
		}
		protected override bool GetOriginalGroupValue(int groupNumber)
		{
			return OriginalMRVmrvOuts != null && 0 < (OriginalMRVmrvOuts[_number].GroupMask & (1 << groupNumber));
		}
		protected override bool GetGroupValue(int groupNumber)
		{
			bool value = MRVmrvOuts != null && 0 < (MRVmrvOuts[_number].GroupMask & (ushort)(1 << groupNumber));
			// Reading a group value runs the same SirenPM tracking as SetGroupValue, so reads also
			// update _groupCheckedNumber and IsGroupCheckEnabled.
			if(Type == Language.SirenPM)
			{
				if(_groupCheckedNumber == NoGroupChecked)
					_groupCheckedNumber = (byte) groupNumber;

				if(_groupCheckedNumber == groupNumber && value == false)
					_groupCheckedNumber = NoGroupChecked;

				if(_groupCheckedNumber != NoGroupChecked && _groupCheckedNumber != groupNumber)
					IsGroupCheckEnabled = _groupCheckedNumber != NoGroupChecked;
			}

			OnPropertyChanged("IsGroupCheckEnabled");
			OnPropertyChanged("GroupCheckedNumber");

			return value;
		}

		public override bool OutsAsSirenKeyFobAck
		{
			get
			{
				// Uses bit Number-1 of KeychAckPM_MRV8; for example, Number 2 uses 0x02.
				return (ConfigProxy.Configuration.KeychAckPM_MRV8 & (byte) (1 << (Number - 1))) > 0;
			}
			set
			{
				if (value)
				{
					ConfigProxy.Configuration.KeychAckPM_MRV8 |= (byte)(1 << (Number - 1));
				}
				else
				{
					ConfigProxy.Configuration.KeychAckPM_MRV8 &= (byte)~(1 << (Number - 1));
				}
				OnPropertyChanged("IsChangedOutsAsSirenKeyFobAck");
			}
		}

		protected override bool OriginOutsAsSirenKeyFobAck
		{
            get { return ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.KeychAckPM_MRV8 & (1 << (Number - 1))) > 0; }
		}

		public override bool SirenConfirmAck
		{
			get
			{
				// The bit is inverted: SirenConfirmAck is true while bit Number-1 of
				// MRV8SirenArmAck is clear, so setting it to true clears the bit.
				return (ConfigProxy.Configuration.MRV8SirenArmAck & (1 << (Number - 1))) == 0;
			}
			set
			{
				if (value)
				{
					ConfigProxy.Configuration.MRV8SirenArmAck &= (byte)~(1 << (Number - 1));
				}
				else
				{
					ConfigProxy.Configuration.MRV8SirenArmAck |= (byte)(1 << (Number - 1));
				}
				OnPropertyChanged("IsChangedSirenConfirmAck");
			}
		}

		public override bool OriginSirenConfirmAck
		{
            get { return ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.MRV8SirenArmAck & (1 << (Number - 1))) == 0; }
		}

		public override ushort ExitDelayOuts
		{
            get { return ConfigProxy.Configuration.PmOnDelayTout[_number + MrvOffset]; }
            set
            {
                ConfigProxy.Configuration.PmOnDelayTout[_number + MrvOffset] = value;
                OnPropertyChanged("IsChangedExitDelayOuts");
            }
		}
		protected override ushort OriginalExitDelayOuts
		{
            get { return ConfigProxyOrig.Configuration.PmOnDelayTout[_number + MrvOffset]; }
		}

		public override ushort ExitTimeOuts
		{
            get { return ConfigProxy.Configuration.PmOnTout[_number + MrvOffset]; }
            set
            {
                ConfigProxy.Configuration.PmOnTout[_number + MrvOffset] = value;
                OnPropertyChanged("IsChangedExitTimeOuts");
            }
		}
		protected override ushort OriginalExitTimeOuts
		{
            get { return ConfigProxyOrig.Configuration.PmOnTout[_number + MrvOffset]; }
		}

		public override string TextOut
		{
            get
            {
                string text = ConfigProxy.Configuration.OutsText[_number + MrvOffset].txt;
                return text ?? string.Empty;
            }
            set
            {
                ConfigProxy.Configuration.OutsText[_number + MrvOffset].txt = value;
                OnPropertyChanged("IsChangedTextOut");
            }
		}
		public override string OriginalTextOut
		{
            get
            {
                string text = ConfigProxyOrig.Configuration.OutsText[_number + MrvOffset].txt;
                return text ?? string.Empty;
            }
		}
	}
}
