/*
 * Presents one zone of a Lun11M3 configuration for editing. It maps the packed ZoneType byte (type
 * nibble, Silent bit 0x10, variant bit 0x40), line code, 0-based group and per-zone mask bits to
 * texts and 1-based numbers. The ifExtender flag chosen at construction decides the offered types
 * and lines, and whether line filtering and extender masks run. Setting Type runs silent
 * adjustment, type bits, group re-application, line levels and the bypass check in order. Zones
 * whose group has GroupType 4 get timer settings and a narrower type list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using NorbeRex.Lun11Mod3.Model;
using NorbeRex.Lun11Mod5.Model.Enums;
using NorbeRex.SharedResources.Extensions;
using Languages;

namespace NorbeRex.Lun11Mod3.ViewModel
{
	/// <summary>
	/// Class storing short information about any particular zone stored in Lun memory.
	/// </summary>
	public class ZoneViewModel : DecoratorViewModelBase
	{
		/// <summary>
		/// Fixed at construction; decides the offered lists and whether line filtering and extender
		/// masks run.
		/// </summary>
		private readonly bool _ifExtender;

		public ZoneViewModel(BaseLun11M3ConfigurationProxy model, int number, bool ifExtender) : base(model)
		{
			_ifExtender = ifExtender;

			// Without an extender, Fire is not offered and only line texts equal to
			// Language.LineNormalClose are listed.
			if (!ifExtender)
			{
				_types = new List<string>(ZoneTypes.Values.Where(x => x != Language.ZoneFire));

				Lines = new List<string>(LineTypes.Values.Where(x => x == Language.LineNormalClose));
			}
			else
			{
				// LineTypes is static, so removing EOL_1_NO affects every instance created
				// afterwards; Remove returns false when the key is absent.
				LineTypes.Remove(LineType.EOL_1_NO);

				Lines = new List<String>(LineTypes.Values);

				_types = new List<string>(ZoneTypes.Values);
			}

			// Must be set before the accessors below, which all index Zones[Number - 1].
			Number = number;
			
			// The Type setter ignores a value equal to the current text, so this only runs the
			// getter and its bypass check.
			Type = Type;

			// Reads the group (clamping it and syncing ZonesMask) and writes it back, which for
			// extender zones 9 to 128 also rebuilds extender masks.
			Group = Group;

			Update();
		}

		public Dictionary<LineType, string> _LineTypes
		{
			get { return LineTypes; }
			set { LineTypes = value; }
		}

		//is used for grif zone private options
		public bool GrifZone
		{
			get
			{
				byte grif_zone_group = 0;
				grif_zone_group = ConfigProxy.Configuration.Zones[Number - 1].Group;
				byte grif_zone_type = 0;
				// The stored 0-based group is used directly as the Groups index; the zone counts
				// as this kind when that group's GroupType is 4.
				grif_zone_type = ConfigProxy.Configuration.Groups[grif_zone_group].GroupType;
				return grif_zone_type == 4;
			}
		}

		public string TimeToPush
		{
			get
			{
				if (!GrifZone)
					return String.Empty;
				else
				{
					// A stored 65535 is replaced in the live configuration by 43200 on read.
					// Example: 43200 seconds shows as 12:0:0, because the parts are joined without
					// zero padding.
					if (ConfigProxy.Configuration.GrifZoneSettings[Number - 1].TimeToPush == 65535)
					{
						ConfigProxy.Configuration.GrifZoneSettings[Number - 1].TimeToPush = 43200;
					}
					var timeFromSec = TimeSpan.FromSeconds(ConfigProxy.Configuration.GrifZoneSettings[Number - 1].TimeToPush);
					return timeFromSec.Hours + ":" + timeFromSec.Minutes + ":" + timeFromSec.Seconds;
				}
			}
			set
			{
				try
				{
					// Parsed with the invariant culture; text that does not parse throws, is only
					// printed to debug output, and the stored value stays.
					var timeToPush = DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
					// Only the time of day counts. Example: 01:30:00 gives 5400 seconds.
					int seconds = timeToPush.Hour * 3600 + timeToPush.Minute * 60 + timeToPush.Second;
					// The result must stay below 65535, so from 18:12:15 on the value is refused
					// and TimeToPush is re-raised for bindings to read the stored value again.
					if (seconds >= ushort.MaxValue)
					{
						OnPropertyChanged("TimeToPush");
						return;
					}
					ConfigProxy.Configuration.GrifZoneSettings[Number - 1].TimeToPush = (ushort)seconds;

					OnPropertyChanged("IsChangedTimeToPush");
				}
				catch (Exception e)
				{
					Debug.Print(e.Message);
				}
			}
		}

		public bool IsChangedTimeToPush
		{
			get
			{
				return !TimeToPush.Equals(OriginalTimeToPush);
			}
		}	

		public string OriginalTimeToPush
		{
			get
			{
				if (!GrifZone)
					return String.Empty;
				else
				{
					// Same default replacement as TimeToPush, applied in place to the original
					// configuration.
					if (ConfigProxyOrig.Configuration.GrifZoneSettings[Number - 1].TimeToPush == 65535)
					{
						ConfigProxyOrig.Configuration.GrifZoneSettings[Number - 1].TimeToPush = 43200;
					}
					var timeFromSec = TimeSpan.FromSeconds(ConfigProxyOrig.Configuration.GrifZoneSettings[Number - 1].TimeToPush);
					return timeFromSec.Hours + ":" + timeFromSec.Minutes + ":" + timeFromSec.Seconds;
				}
			}
		}

		public ushort TimeToBeep
		{
			get
			{
				if (!GrifZone)
					return 0;
				else
				{
					// 65535 is replaced in place by 300 on read; zones outside a GroupType 4 group
					// read 0.
					if (ConfigProxy.Configuration.GrifZoneSettings[Number - 1].TimeToBeep == 65535)
						ConfigProxy.Configuration.GrifZoneSettings[Number - 1].TimeToBeep = 300;
					return ConfigProxy.Configuration.GrifZoneSettings[Number - 1].TimeToBeep;
				}
			}
			set
			{
				// Written without checking GrifZone.
				ConfigProxy.Configuration.GrifZoneSettings[Number - 1].TimeToBeep = value;
				OnPropertyChanged("IsChangedTimeToBeep");
			}
		}

		public bool IsChangedTimeToBeep
		{
			get
			{
				return !TimeToBeep.Equals(OriginalTimeToBeep);
			}
		}

		public ushort OriginalTimeToBeep
		{
			get
			{
				if (ConfigProxyOrig.Configuration.GrifZoneSettings[Number - 1].TimeToBeep == 65535)
					ConfigProxyOrig.Configuration.GrifZoneSettings[Number - 1].TimeToBeep = 300;
				return ConfigProxyOrig.Configuration.GrifZoneSettings[Number - 1].TimeToBeep;
			}
		}

		public int Number { get; set; }

		public List<string> Types
		{
			get
			{
				List<string> list = _types;
				// For zones in a GroupType 4 group, only the ZoneAlarm, ZoneArmingEdge and NotUsed
				// texts are offered, as a new list on each read.
				if (GrifZone)
					return new List<string>(list.ToList().Where(
						x => x.ToString() == Language.ZoneAlarm || x.ToString() == Language.ZoneArmingEdge || x.ToString() == Language.NotUsed));
				
				return list;

			}
			set { _types = value; }
		}

		static ZoneViewModel()
		{
			// Includes the three variant entries (DelayedOrAlarm, ArmingImpulse,
			// ArmingTroughPassage), which SetZoneType stores as a base type plus bit 0x40.
			ZoneTypes = new Dictionary<ZoneType, string>
			{
                {ZoneType.Unused,		Language.NotUsed},
                {ZoneType.Alarm,		Language.ZoneAlarm},
                {ZoneType.Alarm24,		Language.Zone24Hour},
                {ZoneType.Delayed,		Language.ZoneDelayed},
                {ZoneType.ThroughPassage,		Language.ZonePassage},
                {ZoneType.ArmingEdge,		Language.ZoneArmingEdge},
                {ZoneType.Fire,			Language.ZoneFire},
                {ZoneType.StayAtHome,	Language.ZoneStayAtHome},
				{ZoneType.ArmingAlarm,	Language.GeneralAlarm},
				{ZoneType.DelayedOrAlarm, Language.ThroughPassageOrAlarm},
				{ZoneType.ArmingImpulse,	Language.ArmingImpulse},
				{ZoneType.ArmingTroughPassage, Language.ArmingTroughPassage}
			};

			// Order matters: DefaultLineValue picks by position in the filtered list.
			LineTypes = new Dictionary<LineType, string>
			{
                {LineType.NormalOpen,			Language.LineNormalOpen},
				{LineType.EOL_1_NC,				Language.LineEOL},
				{LineType.EOL_2_NC,				Language.LineEOLNormalClose},
				{LineType.EOL_2_MIX,			Language.LineEOLNormalOpenClose},
				{LineType.EOL_2_NO,				Language.LineNormalOpen2EOL},
				{LineType.NormalClose,			Language.LineNormalClose2EOL}
			};
		}

		public List<string> Lines { get; set; }

		public bool ArmReadyBypass
		{
			get
			{
				if (ConfigProxy == null)
					return false;
				int offset = Number - 1;
				// One bypass bit per zone: zoneOffset32 of Number - 1 picks the word, zoneIndex32
				// the bit; with no proxy the getter reports false.
				return ((ConfigProxy.Configuration.ArmReadyBypassZoneMask[offset.zoneOffset32()] & (1 << offset.zoneIndex32())) != 0);
			}
			set
			{
				int offset = Number - 1;
				if (value)
				{
					if (ConfigProxy != null)
						ConfigProxy.Configuration.ArmReadyBypassZoneMask[offset.zoneOffset32()] |= (uint)(1 << offset.zoneIndex32());
				}
				else
				{
					if (ConfigProxy != null)
						ConfigProxy.Configuration.ArmReadyBypassZoneMask[offset.zoneOffset32()] &= ~(uint)(1 << offset.zoneIndex32());
				}
				OnPropertyChanged("IsChangedArmReadyBypass");
			}
		}

		public byte Group
		{
			get
			{
				if (ConfigProxy != null)
				{
					if (ConfigProxy.Configuration.Zones[Number - 1].Group > 15)
					{
						ConfigProxy.Configuration.Zones[Number - 1].Group = 15;
					}
				}

				if (Type != Language.NotUsed)
				{
					if (ConfigProxy != null)
						UpdateZoneMask((byte)(ConfigProxy.Configuration.Zones[Number - 1].Group + 1));
				}
				else
				{
					UpdateZoneMask(-1);
				}

				if (ConfigProxy != null)
					return (byte)(ConfigProxy.Configuration.Zones[Number - 1].Group + 1);
				else
					return 0;
			}
			set
			{
				// Values outside 1..16 keep the stored group and re-raise Group. Example: entering
				// 4 stores 3.
				if ((value <= 0) || (value > 16))
				{
					if (ConfigProxy != null)
						ConfigProxy.Configuration.Zones[Number - 1].Group = ConfigProxy.Configuration.Zones[Number - 1].Group;
					OnPropertyChanged("Group");
					return;
				}
				if (ConfigProxy != null)
					ConfigProxy.Configuration.Zones[Number - 1].Group = (byte)(value - 1);

				OnPropertyChanged("IsChangedGroup");

				if (Type != Language.NotUsed)
					UpdateZoneMask(value);
				else
					UpdateZoneMask(-1);
				
				// Zones 1 to 8 and above 128 stop here, before the extender mask and the GrifZone
				// and Types notifications.
				if (Number <= 8 || Number > 128)
					return;

				if (_ifExtender)
					UpdateExtendersMask();

				// A new group may have another GroupType, which changes GrifZone and therefore the
				// offered Types.
				OnPropertyChanged("GrifZone");
				OnPropertyChanged("Types");
			}
		}

		public bool IsArmReadyBypass { get; private set; }

		/// <summary>
		/// Type of the zone functioning
		/// </summary>
		public string Type
		{
			get
			{
				string type = String.Empty;
				// The low nibble is the base type; an unknown code is shown as the NotUsed text.
				if (ConfigProxy.Configuration.Zones.Length < Number || !ZoneTypes.TryGetValue((ZoneType) (ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0x0F), out type))
				{
					ZoneTypes.TryGetValue(ZoneType.Unused, out type);
					
				}
				// Bit 0x40 turns Delayed, ArmingEdge and ThroughPassage into their variant texts.
				if ((ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0x40) != 0)
				{
					if ((ZoneType) (ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0x0F) == ZoneType.Delayed)
						type = Language.ThroughPassageOrAlarm;
					if ((ZoneType)(ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0x0F) == ZoneType.ArmingEdge) 
						type = Language.ArmingImpulse;
					if ((ZoneType)(ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0x0F) == ZoneType.ThroughPassage) 
						type = Language.ArmingTroughPassage;
				}

				// A text missing from Types is shown as the ZoneType.Alarm text. Example: in a
				// GroupType 4 group, a stored Delayed zone reads as ZoneAlarm.
				if (Types != null && Types.All(x => x != type))
					ZoneTypes.TryGetValue(ZoneType.Alarm, out type);

				GetIsArmReadyByPass(type);
				OnPropertyChanged("IsArmReadyBypass");
				return type;
			}
			set
			{
				string typeOld = Type;
				// Null or the current text does nothing. SetSilentIfAlarm24 and
				// FillLineTypeDependsOnZoneType compare the still-stored type with the new one, so
				// both must run before SetZoneType.
				if (typeOld != value && value != null)
				{
					ZoneType valueType = ZoneTypes.KeyByValue(value);
					if (_ifExtender)
						FillLineTypeDependsOnZoneType(valueType);

					SetSilentIfAlarm24(valueType);

					SetZoneType(valueType);
					// Re-applies group membership under the new type.
					Group = Group;
					UpdateZonesMaskIfTypeUnused(valueType);
					CalcZoneLevels();
					GetIsArmReadyByPass(value);
					OnPropertyChanged("IsArmReadyBypass");
					OnPropertyChanged("IsChangedType");
				}
			}
		}

		public string OriginalType
		{
			get
			{
				string type = String.Empty;
				// Decodes the original type like Type does, without the Types fallback and without
				// side effects.
				if (ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.Zones.Length < Number ||
				    !ZoneTypes.TryGetValue(
				    (ZoneType) (ConfigProxyOrig.Configuration.Zones[Number - 1].ZoneType & 0x0F), out type)))
				{
					ZoneTypes.TryGetValue(ZoneType.Unused, out type);
				}
				if (ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.Zones[Number - 1].ZoneType & 0x40) != 0)
				{
					if ((ZoneType) (ConfigProxyOrig.Configuration.Zones[Number - 1].ZoneType & 0x0F) == ZoneType.Delayed)
						type = Language.ThroughPassageOrAlarm;
					if ((ZoneType) (ConfigProxyOrig.Configuration.Zones[Number - 1].ZoneType & 0x0F) == ZoneType.ArmingEdge)
						type = Language.ArmingImpulse;
					if ((ZoneType) (ConfigProxyOrig.Configuration.Zones[Number - 1].ZoneType & 0x0F) == ZoneType.ThroughPassage)
						type = Language.ArmingTroughPassage;
				}
				return type;
			}
		}

		public bool IsChangedType
		{
			get
			{
				return !Type.Equals(OriginalType);
			}
		}

		/// <summary>
		/// If true - source doesn't contain zone name
		/// </summary>
		public bool Silent
		{
			get
			{
				// Silent is bit 0x10 of the ZoneType byte; 0xEF in the setter clears only that
				// bit.
				return ConfigProxy != null && (ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0x10) > 0;
			}
			set
			{
				if (value)
				{
					if (ConfigProxy != null)
						ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= 0x10;
				}
				else
				{
					if (ConfigProxy != null)
						ConfigProxy.Configuration.Zones[Number - 1].ZoneType &= 0xEF;
				}
				OnPropertyChanged("IsChangedSilent");
			}
		}

		public string Line
		{
			get
			{
				string type = String.Empty;

				// An unknown stored line code is replaced by a default chosen by type and written
				// back: EOL_2_MIX for non-Fire zones, EOL_2_NO for Fire.
				if (ConfigProxy != null && (ConfigProxy.Configuration.Zones.Length < Number ||
				                            !LineTypes.TryGetValue((LineType) ConfigProxy.Configuration.Zones[Number - 1].Line.Type, out type)))
				{
					if (Type != Language.ZoneFire)
					{
						LineTypes.TryGetValue(LineType.EOL_2_MIX, out type);
						ConfigProxy.Configuration.Zones[Number - 1].Line.Type = (byte)LineType.EOL_2_MIX;
					}
					else
					{
						LineTypes.TryGetValue(LineType.EOL_2_NO, out type);
						ConfigProxy.Configuration.Zones[Number - 1].Line.Type = (byte)LineType.EOL_2_NO;
					}
				}
				return type;
			}
			set
			{
				// Null keeps the stored code but still raises the change flag and recomputes the
				// levels.
				if (value != null)
				{
					LineType lineType = LineTypes.KeyByValue(value);

					if (ConfigProxy != null)
						ConfigProxy.Configuration.Zones[Number - 1].Line.Type = (byte)lineType;
				}
				OnPropertyChanged("IsChangedLine");
				CalcZoneLevels();
			}
		}

		public string OriginalLine
		{
			get
			{
				string type = String.Empty;

				// An unknown original code is shown as the EOL_1_NC text and is not written.
				if (ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.Zones.Length < Number || !LineTypes.TryGetValue(
					     (LineType) ConfigProxyOrig.Configuration.Zones[Number - 1].Line.Type, out type)))
					LineTypes.TryGetValue(LineType.EOL_1_NC, out type);
				return type;
			}
		}

		public bool IsChangedLine
		{
			get
			{
				return !Line.Equals(OriginalLine);
			}
		}

		/// <summary>
		/// Function selects the level of line type and the power of current consumption
		/// </summary>
		protected void CalcZoneLevels()
		{
			if (Number > 128) return;
			if (ConfigProxy == null) return;
			LineType lineType = (LineType)ConfigProxy.Configuration.Zones[Number - 1].Line.Type;

			// Fixed three-value Level array per line kind: NormalOpen and NormalClose share one,
			// EOL_2_NO and EOL_2_NC each have their own, and all other codes get the default.
			switch (lineType)
			{
				case LineType.NormalOpen:
				case LineType.NormalClose:
					ConfigProxy.Configuration.Zones[Number - 1].Line.Level = new ushort[] {0, 1870,  65535};
					break;

				case LineType.EOL_2_NO:
					ConfigProxy.Configuration.Zones[Number - 1].Line.Level = new ushort[] {1410, 2400, 2665};
					break;

				case LineType.EOL_2_NC:
					ConfigProxy.Configuration.Zones[Number - 1].Line.Level = new ushort[] {1870, 2475, 2725};
					break;

				default:
					ConfigProxy.Configuration.Zones[Number - 1].Line.Level = new ushort[] {0, 2400, 2665};
					break;
			}
		}

		private void UpdateZonesMaskIfTypeUnused(ZoneType zoneType)
		{
			// -1 takes the zone out of every group's ZonesMask.
			if (zoneType == ZoneType.Unused)
				UpdateZoneMask(-1);
		}

		/// <summary>
		/// Set Silent to true if Zone type equals to <seealso cref="ZoneType.Alarm24"/>
		/// </summary>
		private void SetSilentIfAlarm24(ZoneType zoneType)
		{
			// Silent changes only on a move into or out of Alarm24. Example: Delayed to Alarm24
			// sets it, Alarm24 to Delayed clears it, and Delayed to Passage keeps the user's
			// choice.
			ZoneType oldType = ZoneTypes.KeyByValue(Type);
			if (oldType == ZoneType.Alarm24 && zoneType == ZoneType.Alarm24)
				return;
			if (oldType != ZoneType.Alarm24 && zoneType != ZoneType.Alarm24)
				return;

			if(zoneType == ZoneType.Alarm24)
			{
					Silent = true;
				OnPropertyChanged("Silent");
			}
			else
			{
				Silent = false;
				OnPropertyChanged("Silent");
			}
		}

		/// <summary>
		/// Set zone type depending on alarm type
		/// </summary>
		private void SetZoneType(ZoneType value)
		{
			if (ConfigProxy == null)
				return;
			switch (value)
			{
			// A variant stores the base type in the low nibble and sets bit 0x40; the 0xF0 mask
			// keeps Silent and the other high bits while the nibble is replaced.
			case ZoneType.DelayedOrAlarm:
				value = ZoneType.Delayed;
				ConfigProxy.Configuration.Zones[Number - 1].ZoneType &= 0xF0;
				ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= (byte) value;
				ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= 0x40;
				break;
			case ZoneType.ArmingTroughPassage:
				value = ZoneType.ThroughPassage;
				ConfigProxy.Configuration.Zones[Number - 1].ZoneType &= 0xF0;
				ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= (byte) value;
				ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= 0x40;
				break;
			case ZoneType.ArmingImpulse:
				value = ZoneType.ArmingEdge;
				ConfigProxy.Configuration.Zones[Number - 1].ZoneType &= 0xF0;
				ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= (byte)value;
				ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= 0x40;
				break;
			default:
				// 0xBF clears the variant bit before the nibble is replaced, so plain types never
				// keep it.
				ConfigProxy.Configuration.Zones[Number - 1].ZoneType &= 0xBF;
				ConfigProxy.Configuration.Zones[Number - 1].ZoneType &= 0xF0;
				ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= (byte) value;
				break;
			}
		}

		private bool isLineFire(LineType line)
		{
			return line == LineType.EOL_2_NC || line == LineType.EOL_2_NO;
		}
		
		/// <summary>
		/// Index into the filtered Lines list. With LineTypes in declaration order, index 0 of the
		/// Fire list is the EOL_2_NC text and index 3 of the other list is the NormalClose text.
		/// </summary>
		private int DefaultLineValue(ZoneType zoneType)
		{
			return zoneType == ZoneType.Fire ? 0 : 3;
		}

		private void FillLineTypeDependsOnZoneType(ZoneType zoneType)
		{
			// Fire zones are offered only EOL_2_NC and EOL_2_NO; other types get the rest.
			var isInCollection = zoneType == ZoneType.Fire
				                     ? LineTypes.Where(x => isLineFire(x.Key))
				                     : LineTypes.Where(x => !isLineFire(x.Key));

			Lines = isInCollection.Select(x => x.Value).ToList();
			
			OnPropertyChanged("Lines");
			
			// Type still reflects the stored type here; when called from Update with the current
			// type, this returns before touching Line.
			ZoneType oldZoneType = ZoneTypes.KeyByValue(Type);
			if (oldZoneType == ZoneType.Fire && zoneType == ZoneType.Fire || oldZoneType != ZoneType.Fire && zoneType != ZoneType.Fire)
				return;
			
			//change line type and group only if operation is rollback to or from fire line type
			Line = Lines[DefaultLineValue(zoneType)];
			OnPropertyChanged("Line");
			OnPropertyChanged("Group");
		}

		public static void _UpdateExtendersMask(int zoneExtender, byte[] groups, ref Lun11M3Configuration conf)
		{
			// Clears bit zoneExtender - 1 in every group, then sets it in each listed group below
			// 16, so for this extender only groups holding one of its zones keep the bit. Example:
			// extender 3 uses bit 0x0004.
			for (int i = 0; i < conf.Groups.Count(); i++)
			{
				conf.Groups[i].ExtendersMask &= (ushort)~(1 << (zoneExtender - 1));
			}

			foreach (byte t in groups)
			{
				if (t >= 0 && t < 16)
					conf.Groups[t].ExtendersMask |= (ushort)(1 << (zoneExtender - 1));
			}
		}

		public void SetZoneTypeByKeypress(int number)
		{
			// An empty text from GetValueByIndex leaves the type unchanged.
			var result = ZoneTypes.GetValueByIndex(number);

			if (result != String.Empty)
			{
				Type = result;
				OnPropertyChanged("Type");
			}
		}

		public override void Update()
		{
			// Line lists are filtered only for extender zones; other zones keep the list built in
			// the constructor.
			if (_ifExtender)
			{
				ZoneType zoneType = ZoneTypes.KeyByValue(Type);
				FillLineTypeDependsOnZoneType(zoneType);
			}

			CalcZoneLevels();
			OnPropertyChanged("Group");
			UpdateBinding(this);
		}


		public void UpdateZoneMask(int value)
		{
			if (ConfigProxy != null)
			{
				// The zone is first removed from all 16 groups, so it sits in at most one mask.
				// Then 0, negative values or values above 16 leave it in none; any other value
				// sets the bit in group value - 1.
				for (int i = 0; i < 16; i++)
					ConfigProxy.Configuration.Groups[i].ZonesMask[((Number - 1)).zoneOffset32()] &= (uint)(~(1 << ((Number - 1)).zoneIndex32()));
			}

			if (value <= 0)
				return;

			if (ConfigProxy != null && value <= 16)
				ConfigProxy.Configuration.Groups[value - 1].ZonesMask[((Number - 1)).zoneOffset32()] |= (uint)((1 << ((Number - 1)).zoneIndex32()));
		}

		protected void UpdateExtendersMask()
		{
			// Extender e covers zero-based zones (e - 1) * 10 + 8 to (e - 1) * 10 + 17, so e = 1
			// means zones 9 to 18; their distinct stored groups are collected.
			int zoneExtender = (Lun11M3ConfigurationProxy.GetExtenderNumberByZone(Number - 1) + 1);
			byte[] groups = Enumerable.Range((zoneExtender - 1) * 10 + 8, 10).Select(i => ConfigProxy.Configuration.Zones[i].Group).Distinct().ToArray();
			_UpdateExtendersMask(zoneExtender, groups, ref ConfigProxy.Configuration);
		}

		protected void GetIsArmReadyByPass(string zoneType)
		{
			// Only Delayed and Passage zones keep the bypass option; any other type clears the
			// bypass bit.
			IsArmReadyBypass = zoneType == Language.ZoneDelayed || zoneType == Language.ZonePassage;
			if (IsArmReadyBypass) return;
			ArmReadyBypass = IsArmReadyBypass;
			OnPropertyChanged("ArmReadyBypass");
		}

		
		public byte OriginalGroup
		{
			get
			{
				// The original configuration is clamped in place, the same way as Group.
				if (ConfigProxyOrig.Configuration.Zones[Number - 1].Group > 15)
					ConfigProxyOrig.Configuration.Zones[Number - 1].Group = 15;
				return (byte)(ConfigProxyOrig.Configuration.Zones[Number - 1].Group + 1);
			}
		}

		public bool IsChangedGroup
		{
			get
			{
				return !Group.Equals(OriginalGroup);
			}
		}

		public bool OriginalSilent
		{
			get
			{
				return ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.Zones[Number - 1].ZoneType & 0x10) > 0;
			}
		}

		public bool IsChangedSilent
		{
			get
			{
				return !Silent.Equals(OriginalSilent);
			}
		}
		
		public bool IsChangedArmReadyBypass
		{
			get
			{
				return !ArmReadyBypass.Equals(OriginalArmReadyBypass);
			}
		}

		public bool OriginalArmReadyBypass
		{
			get
			{
				int offset = Number - 1;
				return ConfigProxyOrig != null &&
						((ConfigProxyOrig.Configuration.ArmReadyBypassZoneMask[offset.zoneOffset32()] & (1 << offset.zoneIndex32())) != 0);
			}
		}

		public bool QuickZoneDisable
		{
			get
			{
				int offset = Number - 1;
				if (ConfigProxy == null)
					return false;
				// QuickZoneDisable keeps one bit per zone in a byte array (zoneOffset8,
				// zoneIndex8) and is inverted: the property is true while the bit is clear, and
				// setting it true clears the bit.
				return
					(ConfigProxy.Configuration.QuickZoneDisable[offset.zoneOffset8()] &
					 (1 << offset.zoneIndex8())) <= 0;
			}
			set
			{
				int offset = Number - 1;
				if (value)
				{
					if (ConfigProxy != null)
						ConfigProxy.Configuration.QuickZoneDisable[offset.zoneOffset8()] &=
							(byte) ~(1 << offset.zoneIndex8());
				}
				else
				{
					if (ConfigProxy != null)
						ConfigProxy.Configuration.QuickZoneDisable[offset.zoneOffset8()] |=
							(byte) (1 << offset.zoneIndex8());
				}
				OnPropertyChanged("IsChangedQuickZoneDisable");
			}
		}

		public bool OriginalQuickZoneDisable
		{
			get
			{
				int offset = Number - 1;
				return ConfigProxyOrig != null &&
					   ((ushort) (ConfigProxyOrig.Configuration.QuickZoneDisable[offset.zoneOffset8()] &
								  (byte) (1 << offset.zoneIndex8()))) <= 0;
			}
		}

		public bool IsChangedQuickZoneDisable
		{
			get { return !QuickZoneDisable.Equals(OriginalQuickZoneDisable); }
		}

		public string TextSms
		{
			get
			{
				string t = ConfigProxy.Configuration.ZoneSms[Number - 1].txt;
				// A null text reads as empty so IsChangedTextSms can call Equals on it; the setter
				// stores value as given.
				return t ?? String.Empty;

			}
			set
			{
				ConfigProxy.Configuration.ZoneSms[Number - 1].txt = value;
				OnPropertyChanged("IsChangedTextSms");
			}
		}

		public string OriginalTextSms
		{
			get
			{
				string t = ConfigProxyOrig.Configuration.ZoneSms[Number - 1].txt;
				return t ?? String.Empty;
			}
		}
		public bool IsChangedTextSms
		{
			get
			{
				return !TextSms.Equals(OriginalTextSms);
			}
		}
		
		public bool DoorBell
		{
			get
			{
				int index = Number - 1;
				int offset = index.zoneIndex32();
				int arrayIndex = index.zoneOffset32();
					
				// Stored inverted: a set bit in doorBellDisabled means the door bell is off.
				return (ConfigProxy.Configuration.doorBellDisabled[arrayIndex] & (1 << offset)) == 0;
			}
			set
			{
				int index = Number - 1;
				int offset = index.zoneIndex32();
				int arrayIndex = index.zoneOffset32();
					

				if (value)
				{
					ConfigProxy.Configuration.doorBellDisabled[arrayIndex] &= ~(uint)(1 << offset);
				}
				else
				{
					ConfigProxy.Configuration.doorBellDisabled[arrayIndex] |= (uint) (1 << offset);
				}
				OnPropertyChanged("IsChangedDoorBell");
			}
		}

		public bool OriginalDoorBell
		{
			get
			{
				int index = Number - 1;
				int offset = index.zoneIndex32();
				int arrayIndex = index.zoneOffset32();
				return !(((int) ConfigProxyOrig.Configuration.doorBellDisabled[arrayIndex] & (1 << offset)) != 0);
			}
		}
		public bool IsChangedDoorBell
		{
			get { return !DoorBell.Equals(OriginalDoorBell); }
		}



		private Lun11M3ConfigurationProxy ConfigProxy
		{
			// Null when the model is not a Lun11M3ConfigurationProxy; accessors that check for
			// null then skip their writes.
			get { return _model as Lun11M3ConfigurationProxy; }
		}

		private Lun11M3ConfigurationProxy ConfigProxyOrig
		{
			// The source of every Original* property.
			get { return _model.GetOriginalLunConfigurationProxy() as Lun11M3ConfigurationProxy; }
		}

		/// <summary>
		/// Static and filled by the static constructor, so all instances share one map and any
		/// change made to it.
		/// </summary>
		public static Dictionary<ZoneType, string> ZoneTypes;

		public static Dictionary<LineType, string> LineTypes;

		private List<string> _types;
	}
}
