/*
 * Presents one alarm zone as bindable properties, translating between display texts and the packed
 * zone, line, group and mask fields at index Number - 1. Setters write into the live configuration
 * proxy and raise IsChanged notifications, which compare against the same fields read from the
 * original proxy. Several getters also write back: Group clamps the group and re-syncs the group
 * mask bits, Type may clear the arm-ready bypass bit, and Line stores a default line type when the
 * stored one is unknown. Changing Type runs a fixed chain of steps that must read the old type
 * before it is overwritten.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.Model.Enums;
using NorbeRex.Lun11.ViewModel;
using NorbeRex.Lun11.Extensions;
using NorbeRex.Lun11M.Model;

namespace NorbeRex.Lun11M.ViewModel
{
    public class Lun11MZoneViewModel : DecoratorViewModelBase
    {
        /// <summary>
        /// Display texts for zone types. Type and OriginalType return these texts, and setters turn
        /// a text back into its key with FindKeyByValue. ThroughPassageOrAlarm and ArmingImpulse
        /// are stored as DelayedWithDelay and ArmingEdge plus flag 0x40, as described at
        /// SetZoneType.
        /// </summary>
        public static Dictionary<ZoneType, string> ZoneTypes = new Dictionary<ZoneType, string>
        {
            {ZoneType.NotUsed,             Languages.Language.NotUsed},
            {ZoneType.Alarm,               Languages.Language.ZoneAlarm},
            {ZoneType.NC24HourUnsilent,    Languages.Language.Zone24Hour},
            {ZoneType.DelayedWithDelay,    Languages.Language.ZoneDelayed},
            {ZoneType.PassageWithDelay,    Languages.Language.ZonePassage},
            {ZoneType.ArmingEdge,          Languages.Language.ZoneArmingEdge},
            {ZoneType.Fire,                Languages.Language.ZoneFire},
            {ZoneType.StayAtHome,          Languages.Language.ZoneStayAtHome},
            {ZoneType.GeneralAlarm,        Languages.Language.GeneralAlarm},
            {ZoneType.ThroughPassageOrAlarm, Languages.Language.ThroughPassageOrAlarm},
            {ZoneType.ArmingImpulse, Languages.Language.ArmingImpulse}

        };
        /// <summary>
        /// Display texts for line types, shared by every instance because the field is static. The
        /// extender constructor removes NormalClose from this dictionary, which changes the lookups
        /// for all zones from then on.
        /// </summary>
        public static Dictionary<LineType, string> LineTypes = new Dictionary<LineType, string>
        {
            {LineType.NormalOpen,       Languages.Language.LineNormalOpen},
            {LineType.EOL,              Languages.Language.LineEOL},
            {LineType.EOLNormalClose,   Languages.Language.LineEOLNormalClose},
            {LineType.EOLNormalOpen,    Languages.Language.LineEOLNormalOpenClose},
            {LineType.NormalOpen2EOL,   Languages.Language.LineNormalOpen2EOL},
            {LineType.NormalClose2EOL,  Languages.Language.LineNormalClose2EOL},

        };

        /// <summary>
        /// Fixed at construction. Extender zones get fire-specific line lists, the full zone type
        /// list, and an extender mask update when the group changes.
        /// </summary>
        private readonly bool _ifExtender;

        /// <summary>
        /// Instance access to the static LineTypes. Assigning it replaces the dictionary for every
        /// zone view model.
        /// </summary>
        public Dictionary<LineType, string> _LineTypes
        {
            set { LineTypes = value; }
            get { return LineTypes; }
        }

        private Lun11ConfigurationProxy ConfigProxy { get { return _model as Lun11ConfigurationProxy; } }

        /// <summary>
        /// One-based zone number. Every configuration access uses index Number - 1, and the mask
        /// helpers use the same zero-based index.
        /// </summary>
        public int Number { get; set; }

        /// <summary>
        /// Lines and Types are set before the first Type read, because the Type getter consults
        /// Types to replace any text that is not offered in this mode.
        /// </summary>
        public Lun11MZoneViewModel(BaseLun11ConfigurationProxy model, int number, bool IfExtender)
            : base(model)
        {
            _ifExtender = IfExtender;
            // Without an extender the Fire zone type is not offered, so the Type getter reports a
            // stored Fire zone as Alarm.
            if (IfExtender == false)
            {
                Lines = new List<string>(LineTypes.Values.Where(x => x != Languages.Language.LineNormalClose));
                Types = new List<string>(ZoneTypes.Values.Where(x => x != Languages.Language.ZoneFire));
            }
            else
            {
                // Removes the key from the static dictionary itself, not from a copy.
                LineTypes.Remove(LineType.NormalClose);
                Lines = new List<string>(LineTypes.Values);
                Types = new List<string>(ZoneTypes.Values);
            }
            Number = number;

            // Assigning each property to itself runs the setter with the value the getter
            // normalized. This writes back fallback types and syncs the silent bit, the line
            // levels and the group masks for the loaded record.
            Type = Type;
            Group = Group;

            Update();
        }

        /// <summary>
        /// Writes the three Level thresholds of the zone's line from its current line type.
        /// NormalOpen and NormalClose share one set, each 2EOL type has its own set, and every
        /// other type, such as EOL, uses the default set. It is called after any change to the line
        /// or zone type.
        /// </summary>
        protected void CalcZoneLevels()
        {
            // Zone numbers above 128 get no level update.
            if (Number > 128) return;
            if (ConfigProxy == null) return;
            var _lineType = (LineType)ConfigProxy.Configuration.Zones[Number - 1].Line.Type;
            switch (_lineType)
            {
                case LineType.NormalClose:
                case LineType.NormalOpen:
                    ConfigProxy.Configuration.Zones[Number - 1].Line.Level = new ushort[3] { 0, 1870, 65535 };
                    break;
                case LineType.NormalOpen2EOL:
                    ConfigProxy.Configuration.Zones[Number - 1].Line.Level = new ushort[3] { 1410, 2400, 2665 };
                    break;
                case LineType.NormalClose2EOL:
                    ConfigProxy.Configuration.Zones[Number - 1].Line.Level = new ushort[3] { 1870, 2475, 2725 };
                    break;
                default:
                    ConfigProxy.Configuration.Zones[Number - 1].Line.Level = new ushort[3] { 0, 2400, 2665 };
                    break;
            }
        }

        public List<string> Types { get; set; }

        public List<string> Lines { get; set; }

        /// <summary>
        /// One bit per zone in ArmReadyBypassZoneMask, addressed through zoneOffset32 and
        /// zoneIndex32 of the zero-based index. Without a proxy the getter returns false, and the
        /// setter changes nothing but still raises IsChangedArmReadyBypass.
        /// </summary>
        public bool ArmReadyBypass
        {
            get
            {
                if (ConfigProxy == null)
                    return false;
                return (this.ConfigProxy.Configuration.ArmReadyBypassZoneMask[Lun11Extensions.zoneOffset32(Number - 1)] & (1 << Lun11Extensions.zoneIndex32(Number - 1))) != 0;
            }
            set
            {
                if (value == true && ConfigProxy != null)
                {
                    ConfigProxy.Configuration.ArmReadyBypassZoneMask[Lun11Extensions.zoneOffset32(Number - 1)] |= (uint)(1 << Lun11Extensions.zoneIndex32(Number - 1));
                }
                else
                {
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.ArmReadyBypassZoneMask[Lun11Extensions.zoneOffset32(Number - 1)] &= (uint)~(1 << Lun11Extensions.zoneIndex32(Number - 1));
                }
                this.OnPropertyChanged("IsChangedArmReadyBypass");
            }
        }
        /// <summary>
        /// Shows the stored zero-based group as a number from 1 to 16, so stored 0 reads as 1 and
        /// stored 15 reads as 16.
        /// </summary>
        public byte Group
        {
            get
            {
                // A stored value above 15 is clamped to 15 in the configuration itself, so reading
                // Group can modify the record.
                if (ConfigProxy != null && ConfigProxy.Configuration.Zones[Number - 1].Group > 15)
                {
                    ConfigProxy.Configuration.Zones[Number - 1].Group = 15;
                } //check corrupted bufer

                // Each read re-syncs group membership: a used zone is put into its group's
                // ZonesMask and a NotUsed zone is removed from all groups. Raising Group therefore
                // also refreshes the masks when a bound control reads it.
                if (this.Type != Languages.Language.NotUsed)
                {
                    if (ConfigProxy != null)
                        this.UpdateZoneMask((byte)(ConfigProxy.Configuration.Zones[Number - 1].Group + 1));
                }
                else
                    this.UpdateZoneMask(-1);
                if (ConfigProxy != null)
                    return (byte)(ConfigProxy.Configuration.Zones[Number - 1].Group + 1);
                return 0;
            }
            set
            {
                // Input outside 1 to 16 leaves the stored group unchanged and raises Group, so the
                // bound control reads back the stored value.
                if (value <= 0 || value > 16)
                {
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.Zones[Number - 1].Group = ConfigProxy.Configuration.Zones[Number - 1].Group;
                    OnPropertyChanged("Group");
                }
                else
                {
                    // Example: choosing group 3 stores 2 and sets the zone's bit in
                    // Groups[2].ZonesMask.
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.Zones[Number - 1].Group = (byte)(value - 1);

                    this.OnPropertyChanged("IsChangedGroup");
                    if (this.Type != Languages.Language.NotUsed)
                        this.UpdateZoneMask(value);
                    else
                        this.UpdateZoneMask(-1);
                    // Only zones 9 to 128 get the extender mask update. The first eight zones and
                    // those above 128 skip it.
                    if (Number <= 8 || Number > 128)
                        return;

                    if (_ifExtender) UpdateExtendersMask();
                }
            }
        }
        /// <summary>
        /// True when the current type allows the arm-ready bypass option. GetIsArmReadyByPass sets
        /// it on every Type read or write.
        /// </summary>
        public bool IsArmReadyBypass { get; private set; }
        /// <summary>
        /// The bit is inverted: the option reads true when the zone's bit in QuickZoneDisable is
        /// clear. Example: setting true for zone 1 clears bit zoneIndex8(0) of byte zoneOffset8(0),
        /// and setting false sets that bit.
        /// </summary>
        public bool QuickZoneDisable
        {
            get
            {
                if (ConfigProxy == null)
                    return false;
                return (((Lun11MConfiguration)ConfigProxy.Configuration).QuickZoneDisable[Lun11Extensions.zoneOffset8(Number - 1)] & (byte)(1 << Lun11Extensions.zoneIndex8(Number - 1))) <= 0;
            }
            set
            {
                if (value == true)
                {
                    if (ConfigProxy != null)
                        ((Lun11MConfiguration)ConfigProxy.Configuration).QuickZoneDisable[Lun11Extensions.zoneOffset8(Number - 1)] &= (byte)~(1 << Lun11Extensions.zoneIndex8(Number - 1));
                }
                else
                {
                    if (ConfigProxy != null)
                        ((Lun11MConfiguration)ConfigProxy.Configuration).QuickZoneDisable[Lun11Extensions.zoneOffset8(Number - 1)] |= (byte)(1 << Lun11Extensions.zoneIndex8(Number - 1));
                }
                OnPropertyChanged("IsChangedQuickZoneDisable");
            }
        }
        public bool IsChangedQuickZoneDisable
        {
            get
            {
                return !QuickZoneDisable.Equals(OriginalQuickZoneDisable);
            }
        }

        /// <summary>
        /// Applies the same inverted reading to the original configuration, and returns false when
        /// no original Lun11 proxy is available.
        /// </summary>
        public bool OriginalQuickZoneDisable
        {
            get
            {
                var model = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                if (model == null)
                    return false;
                return (((Lun11MConfiguration)model.Configuration).QuickZoneDisable[Lun11Extensions.zoneOffset8(Number - 1)] & (byte)(1 << Lun11Extensions.zoneIndex8(Number - 1))) <= 0;
            }
        }
        public string Type
        {
            get
            {
                string zoneType = string.Empty;

                // The low four bits of the ZoneType byte select the type. An index past the zones
                // array, or an unknown value, falls back to NotUsed.
                if ((ConfigProxy.Configuration.Zones.Length < Number) || !ZoneTypes.TryGetValue((ZoneType)(ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0xF), out zoneType))
                {
                    ZoneTypes.TryGetValue(ZoneType.NotUsed, out zoneType);
                }
                // Flag 0x40 turns the base types DelayedWithDelay and ArmingEdge into the alias
                // texts ThroughPassageOrAlarm and ArmingImpulse.
                if ((ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0x40) != 0)
                {
                    if ((ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0xF) == (byte)ZoneType.DelayedWithDelay)
                        zoneType = Languages.Language.ThroughPassageOrAlarm;
                    if ((ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0xF) == (byte)ZoneType.ArmingEdge)
                        zoneType = Languages.Language.ArmingImpulse;
                }
                // A text not offered in Types, such as Fire on a non-extender zone, is reported as
                // Alarm. The stored byte is not changed here.
                if (Types != null && Types.All(x => x != zoneType))
                    ZoneTypes.TryGetValue(ZoneType.Alarm, out zoneType);

                // Reading the type can clear the zone's arm-ready bypass bit when the type does
                // not allow that option.
                GetIsArmReadyByPass(zoneType);
                OnPropertyChanged("IsArmReadyBypass");
                return zoneType;
            }
            set
            {
                // The order matters: FillLineTypeDependsOnZoneType and SetSilentIfAlarm24 read the
                // old type through the Type getter, so they must run before SetZoneType overwrites
                // it.
                var zoneType = ZoneTypes.FindKeyByValue(value);
                if (_ifExtender) FillLineTypeDependsOnZoneType(zoneType);
                SetSilentIfAlarm24(zoneType);
                SetZoneType(zoneType);

                // The self-assignment runs the Group getter and setter. Together they rebuild the
                // zone's group mask bits for the new type, and the extender mask where it applies.
                Group = Group;
                UpdateZonesMaskIfTypeUnused(zoneType);

                // Levels are recomputed because FillLineTypeDependsOnZoneType may have switched
                // the line type.
                CalcZoneLevels();

                // Uses the requested text, not the stored byte, to decide whether the arm-ready
                // bypass is allowed.
                GetIsArmReadyByPass(value);
                OnPropertyChanged("IsArmReadyBypass");
                OnPropertyChanged("IsChangedType");
            }
        }

        protected void UpdateZonesMaskIfTypeUnused(ZoneType zoneType)
        {
            if (zoneType == ZoneType.NotUsed)
                UpdateZoneMask(-1);
        }

        /// <summary>
        /// Acts only on a change into or out of NC24HourUnsilent. Entering it sets Silent and
        /// leaving it clears Silent. A change between two other types, or from the 24-hour type to
        /// itself, leaves Silent alone. Example: changing Alarm to NC24HourUnsilent sets bit 0x10.
        /// </summary>
        protected void SetSilentIfAlarm24(ZoneType zoneType)
        {
            var currentZoneType = ZoneTypes.FindKeyByValue(Type);
            if ((currentZoneType == ZoneType.NC24HourUnsilent &&
                  zoneType == ZoneType.NC24HourUnsilent) || currentZoneType != ZoneType.NC24HourUnsilent && zoneType != ZoneType.NC24HourUnsilent)
                return;

            if (zoneType == ZoneType.NC24HourUnsilent)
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
        /// Writes the type into the low four bits of the zone's ZoneType byte and keeps the silent
        /// bit 0x10. Alias types store their base type plus flag 0x40. Every other type clears 0x40
        /// first, so a former alias flag does not remain. Example: a byte 0x50 set to
        /// ThroughPassageOrAlarm keeps 0x10, gets DelayedWithDelay in the low nibble, and keeps
        /// 0x40.
        /// </summary>
        protected void SetZoneType(ZoneType value)
        {
            if (ConfigProxy == null) return;
            switch (value)
            {
                case ZoneType.ThroughPassageOrAlarm:
                    value = ZoneType.DelayedWithDelay; //restore aliases
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType &= 0xF0;
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= (byte)value;
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= 0x40;
                    break;
                case ZoneType.ArmingImpulse:
                    value = ZoneType.ArmingEdge;
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType &= 0xF0;
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= (byte)value;
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= 0x40;
                    break;
                default:
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType &= 0xBF;
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType &= 0xF0;
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= (byte)value;
                    break;
            }
        }
        /// <summary>
        /// The two 2EOL line types count as fire lines, and FillLineTypeDependsOnZoneType offers
        /// only these for Fire zones.
        /// </summary>
        private bool isLineFire(LineType line)
        {
            return line == LineType.NormalOpen2EOL || line == LineType.NormalClose2EOL;
        }
        /// <summary>
        /// Gives the index into the rebuilt Lines list that serves as the default line when a zone
        /// switches to or from Fire.
        /// </summary>
        private int DefaultLineValue(ZoneType zoneType)
        {
            return zoneType == ZoneType.Fire ? 0 : 3;
        }
        /// <summary>
        /// Rebuilds Lines from LineTypes: Fire zones get only the 2EOL types and all other zones
        /// get the rest. The current line is replaced only when the zone changes between fire and
        /// non-fire. Otherwise the stored line stays, even if it is not in the new list.
        /// </summary>
        protected void FillLineTypeDependsOnZoneType(ZoneType zoneType)
        {
            var LineTypesToAdd = zoneType == ZoneType.Fire ? LineTypes.Where(x => isLineFire(x.Key)) : LineTypes.Where(x => !isLineFire(x.Key));
            Lines = LineTypesToAdd.Select(x => x.Value).ToList();
            OnPropertyChanged("Lines");

            var currentZoneType = ZoneTypes.FindKeyByValue(Type);
            if (currentZoneType == ZoneType.Fire && zoneType == ZoneType.Fire) return;
            if (currentZoneType != ZoneType.Fire && zoneType != ZoneType.Fire) return;
            // Setting Line stores the new line type and recomputes the levels.
            Line = Lines[DefaultLineValue(zoneType)];
            OnPropertyChanged("Line");
            OnPropertyChanged("Group");
        }

        /// <summary>
        /// Bit 0x10 of the zone's ZoneType byte. SetZoneType keeps this bit when the type changes.
        /// </summary>
        public bool Silent
        {
            get { return ConfigProxy != null && (ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0x10) > 0; }
            set
            {
                if (value == true)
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
        /// <summary>
        /// Rebuilds one extender's bit, 1 &lt;&lt; (zoneExtender - 1), across every group's
        /// ExtendersMask. The bit is first cleared in all groups and then set in each group listed
        /// in groups. Example: extender 2 with groups {0, 3} leaves bit 0x0002 only in Groups[0]
        /// and Groups[3]. Group values of 16 or more are skipped.
        /// </summary>
        public static void _UpdateExtendersMask(int zoneExtender, Byte[] groups, ref Lun11Configuration conf)
        {
            for (int i = 0; i < conf.Groups.Count(); i++)
            {
                conf.Groups[i].ExtendersMask &= (ushort)~(1 << ((int)zoneExtender - 1));
            }

            foreach (var group in groups)
            {
                if (group >= 0 && group < 16) conf.Groups[group].ExtendersMask |= (ushort)(1 << (zoneExtender - 1));
            }
        }
        public string Line
        {
            get
            {
                string lineType = string.Empty;
                // An index past the zones array, or an unknown stored line type, is replaced in
                // the configuration by a default: EOLNormalOpen for non-fire zones and
                // NormalOpen2EOL for Fire zones. Without a proxy the getter returns an empty
                // string.
                if (ConfigProxy != null && ((ConfigProxy.Configuration.Zones.Length < Number) || !LineTypes.TryGetValue((LineType)ConfigProxy.Configuration.Zones[Number - 1].Line.Type, out lineType)))
                {
                    if (Type != Languages.Language.ZoneFire)
                    {
                        LineTypes.TryGetValue(LineType.EOLNormalOpen, out lineType);
                        ConfigProxy.Configuration.Zones[Number - 1].Line.Type = (byte)LineType.EOLNormalOpen;
                    }
                    else
                    {
                        LineTypes.TryGetValue(LineType.NormalOpen2EOL, out lineType);
                        ConfigProxy.Configuration.Zones[Number - 1].Line.Type = (byte)LineType.NormalOpen2EOL;
                    }
                }
                return lineType;
            }
            set
            {
                // A null value leaves the line type unchanged, but the notification and the level
                // recalculation still run.
                if (value != null)
                {
                    var lineType = LineTypes.FindKeyByValue(value);
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.Zones[Number - 1].Line.Type = (byte)lineType;
                }
                OnPropertyChanged("IsChangedLine");
                CalcZoneLevels();
            }
        }
        public int KeyboardNumber { get; set; }

        /// <summary>
        /// Maps a keypress index to a zone type text by its position in ZoneTypes and applies it
        /// through the Type setter. An empty result is ignored.
        /// </summary>
        public void SetZoneTypeByKeypress(int number)
        {
            var value = ZoneTypes.GetValueByIndex((int)number);
            if (value != string.Empty)
            {
                this.Type = value;
                this.OnPropertyChanged("Type");
            }
        }
        /// <summary>
        /// For extender zones this refills Lines for the current type. Because the old and new
        /// types are the same, the line itself is not changed. Raising Group makes bound controls
        /// read the getter, which re-syncs the group masks.
        /// </summary>
        public override void Update()
        {
            if (_ifExtender)
            {
                var zoneType = ZoneTypes.FindKeyByValue(Type);
                FillLineTypeDependsOnZoneType(zoneType);
            }
            CalcZoneLevels();
            OnPropertyChanged("Group");
            this.UpdateBinding(this);
        }

        /// <summary>
        /// Clears the zone's bit in the ZonesMask of all 16 groups. For values 1 to 16 it then sets
        /// the bit in group value - 1, while 0 or -1 only clears. Example: value 5 leaves the bit
        /// only in Groups[4].
        /// </summary>
        public void UpdateZoneMask(int value)
        {
            if (ConfigProxy != null)
            {
                for (int i = 0; i < 16; i++)
                    ConfigProxy.Configuration.Groups[i].ZonesMask[Lun11Extensions.zoneOffset32(Number - 1)] &= ~(uint)(1 << Lun11Extensions.zoneIndex32(Number - 1));
            }

            if (value <= 0) return;

            if (ConfigProxy != null && value <= 16)
                ConfigProxy.Configuration.Groups[value - 1].ZonesMask[Lun11Extensions.zoneOffset32(Number - 1)] |= (uint)(1 << Lun11Extensions.zoneIndex32(Number - 1));
        }

        /// <summary>
        /// Each extender covers ten consecutive zone indexes starting at index 8. Extender 1 spans
        /// indexes 8 to 17 (zones 9 to 18), and extender 2 spans indexes 18 to 27. The distinct
        /// stored groups of those ten zones decide which groups get this extender's bit.
        /// </summary>
        protected void UpdateExtendersMask()
        {
            int extenderNumber = Lun11ConfigurationProxy.GetExtenderNumberByZone(Number - 1) + 1;
            var Zones = Enumerable.Range((extenderNumber - 1) * 10 + 8, 10)
                .Select(i => ((Lun11ConfigurationProxy)_model).Configuration.Zones[i].Group).Distinct().ToArray();
            _UpdateExtendersMask(extenderNumber, Zones, ref ((Lun11ConfigurationProxy)_model).Configuration);
        }

        /// <summary>
        /// Only Delayed and Passage zones allow the arm-ready bypass. For any other type the bypass
        /// bit is cleared through the ArmReadyBypass setter, so switching a Delayed zone to Alarm
        /// drops the bypass.
        /// </summary>
        protected void GetIsArmReadyByPass(string zoneType)
        {
            IsArmReadyBypass = zoneType == Languages.Language.ZoneDelayed || zoneType == Languages.Language.ZonePassage;
            if (IsArmReadyBypass)
                return;
            ArmReadyBypass = IsArmReadyBypass;
            OnPropertyChanged("ArmReadyBypass");
        }
        #region Original Getters

        /// <summary>
        /// Reads the group from the original configuration in the same 1-to-16 form as Group, and
        /// clamps a stored value above 15 to 15 in that original record.
        /// </summary>
        public byte OriginalGroup
        {
            get
            {
                if (((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.Zones[Number - 1].Group > 15)
                    ((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.Zones[Number - 1].Group = 15;
                return (byte)(((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.Zones[Number - 1].Group + 1);
            }
            set { }
        }

        /// <summary>
        /// Decodes the original ZoneType byte the same way as Type, but without the Types filter or
        /// any side effect. Without an original proxy it returns an empty string.
        /// </summary>
        public string OriginalType
        {
            get
            {
                string zoneType = string.Empty;
                var proxy = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;

                if (proxy != null && (proxy.Configuration.Zones.Length < Number || !ZoneTypes.TryGetValue((ZoneType)(proxy.Configuration.Zones[Number - 1].ZoneType & 0xf), out zoneType)))
                {
                    ZoneTypes.TryGetValue(ZoneType.NotUsed, out zoneType);
                }
                if (proxy != null && (proxy.Configuration.Zones[Number - 1].ZoneType & 0x40) != 0)
                {
                    if ((proxy.Configuration.Zones[Number - 1].ZoneType & 0xF) == (byte)ZoneType.DelayedWithDelay)
                        zoneType = Languages.Language.ThroughPassageOrAlarm;
                    if ((proxy.Configuration.Zones[Number - 1].ZoneType & 0xF) == (byte)ZoneType.ArmingEdge)
                        zoneType = Languages.Language.ArmingImpulse;
                }
                return zoneType;
            }
        }

        /// <summary>
        /// Falls back to EOL instead of the defaults the Line getter writes, and writes nothing
        /// back.
        /// </summary>
        public string OriginalLine
        {
            get
            {
                string lineType = string.Empty;
                var proxy = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                if (proxy != null && (proxy.Configuration.Zones.Length < Number || !LineTypes.TryGetValue((LineType)proxy.Configuration.Zones[Number - 1].Line.Type, out lineType)))
                {
                    LineTypes.TryGetValue(LineType.EOL, out lineType);
                }
                return lineType;
            }
        }

        #endregion
        /// <summary>
        /// Reading Group here also re-syncs the zone's group masks.
        /// </summary>
        public bool IsChangedGroup
        {
            get
            {
                return !this.Group.Equals(OriginalGroup);
            }
        }

        /// <summary>
        /// Reads bit 0x10 of the original ZoneType byte, and returns false without an original
        /// Lun11 proxy.
        /// </summary>
        public bool OriginalSilent
        {
            get
            {
                var model = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                return model != null && (model.Configuration.Zones[Number - 1].ZoneType & 0x10) > 0;
            }
        }

        public bool IsChangedSilent
        {
            get
            {
                return !Silent.Equals(OriginalSilent);
            }
        }


        /// <summary>
        /// Compares the display texts of Type and OriginalType. Reading Type here may also clear
        /// the arm-ready bypass bit.
        /// </summary>
        public bool IsChangedType
        {
            get
            {
                return !this.Type.Equals(OriginalType);
            }
        }
        public bool IsChangedLine
        {
            get { return !Line.Equals(OriginalLine); }
        }
        public bool IsChangedArmReadyBypass
        {
            get { return !ArmReadyBypass.Equals(OriginalArmReadyBypass); }
        }
        /// <summary>
        /// Reads the same bit as ArmReadyBypass from the original configuration, and returns false
        /// without an original Lun11 proxy.
        /// </summary>
        public bool OriginalArmReadyBypass
        {
            get
            {
                var configuration = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                return configuration != null && ((configuration.Configuration.ArmReadyBypassZoneMask[Lun11Extensions.zoneOffset32(Number - 1)] & (1 << Lun11Extensions.zoneIndex32(Number - 1))) > 0);
            }
        }

    }
}
