/*
 * Lets a user view and edit one alarm zone of a Lun25 configuration by reading and writing that
 * zone's record in the live configuration, and compares each value with the model's original
 * configuration to drive the IsChanged flags. Zone numbers up to 47 index Zones[Number - 1] and
 * higher numbers index KeyboardZones[Number - 48]. The zone type byte packs the base type in its
 * low nibble, a silent flag in 0x10 and a variant flag in 0x40. Setting Type runs a fixed sequence
 * that reads the old type before overwriting it, then rebuilds group masks and line levels.
 * Several getters (Type, Group, Line, OriginalGroup) also write to a configuration, so reading
 * them is not free of effects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorbeRex.Lun25.Extensions;
using NorbeRex.Lun25.Model;
using NorbeRex.Lun25.Model.Enums;

namespace NorbeRex.Lun25.ViewModel
{
    public class ZoneViewModel : DecoratorViewModelBase
    {
        /// <summary>
        /// Values are the strings shown to the user; Type maps them back with FindKeyByValue. The
        /// last three entries have no stored code of their own: SetZoneType writes them as Delayed,
        /// ArmingEdge and ThroughPassage with flag 0x40 set, and the Type getter turns that flag
        /// back into these strings.
        /// </summary>
        public static Dictionary<ZoneType, string> ZoneTypes =
         new Dictionary<ZoneType, string>
            {
                { ZoneType.Unused, Languages.Language.NotUsed },
                { ZoneType.Alarm, Languages.Language.ZoneAlarm },
                { ZoneType.Alarm24, Languages.Language.Zone24Hour },
                { ZoneType.Delayed, Languages.Language.ZoneDelayed },
                { ZoneType.ThroughPassage, Languages.Language.ZonePassage },
                { ZoneType.ArmingEdge, Languages.Language.ZoneArmingEdge },
                { ZoneType.Fire, Languages.Language.ZoneFire },
                { ZoneType.StayAtHome, Languages.Language.ZoneStayAtHome },
                { ZoneType.GeneralAlarm, Languages.Language.GeneralAlarm },
                { ZoneType.DelayedOrAlarm , Languages.Language.ThroughPassageOrAlarm},
                { ZoneType.ArmingImpulse , Languages.Language.ArmingImpulse},
                { ZoneType.ArmingTroughPassage  , Languages.Language.ArmingTroughPassage}
            };

        /// <summary>
        /// Static, so it is shared by every ZoneViewModel. LineType.Fire is not among the initial
        /// keys, so the Remove(LineType.Fire) calls change nothing unless such an entry has been
        /// added later.
        /// </summary>
        public static Dictionary<LineType, string> LineTypes =
          new Dictionary<LineType, string>
            {
                { LineType.NormalOpen, Languages.Language.LineNormalOpen },
                { LineType.EOL_2_NO , Languages.Language.LineEOL},
                { LineType.EOL_2_NC , Languages.Language.LineEOLNormalClose},
                { LineType.EOL_2_NCplusNO , Languages.Language.LineEOLNormalOpenClose},
                { LineType.NormalOpen_plus_2EOL, Languages.Language.LineNormalOpen2EOL },
                { LineType.NormalClose_plus_2EOL, Languages.Language.LineNormalClose2EOL},
                { LineType.NormalClose, Languages.Language.LineNormalClose }
            };

        /// <summary>
        /// One-based zone number. Values up to 47 select Zones[Number - 1]; larger values select
        /// KeyboardZones[Number - 48], so 48 maps to index 0 and 49 to index 1.
        /// </summary>
        public int Number { get; set; }
        /// <summary>
        /// Zone type strings offered for this zone; the Type getter replaces any stored type not in
        /// this list with the Alarm string.
        /// </summary>
        public List<string> Types { get; set; }
        /// <summary>
        /// Line type strings offered for this zone; FillLineTypeDependsOnZoneType replaces it when
        /// the zone switches into or out of Fire.
        /// </summary>
        public List<string> Lines { get; set; }

        /// <summary>
        /// When set, the line list is fixed to normal close and is not refilled on type changes.
        /// </summary>
        private readonly bool _ifExtender;

        /// <summary>
        /// The as-cast yields null when the model is another proxy type; some members check for
        /// that and return early, while the others dereference it directly and need a
        /// Lun25ConfigurationProxy.
        /// </summary>
        private Lun25ConfigurationProxy ConfigProxy { get { return (_model as Lun25ConfigurationProxy); } }
        /// <summary>
        /// Source for all Original* values, so the IsChanged flags compare the live configuration
        /// against this one.
        /// </summary>
        private Lun25ConfigurationProxy ConfigProxyOrig { get { return (_model.GetOriginalLunConfigurationProxy() as Lun25ConfigurationProxy); } }
        /// <summary>
        /// Instance access to the static LineTypes; assigning through it replaces the table for
        /// every instance.
        /// </summary>
        public Dictionary<LineType, string> _LineTypes { get { return LineTypes; } set { LineTypes = value; } }

        public ZoneViewModel(BaseLun25ConfigurationProxy model, int number, bool IfExtender)
            : base(model)
        {
            _ifExtender = IfExtender;
            // An extender zone gets a single line choice and cannot be made a Fire zone.
            if (IfExtender)
            {
                Lines = new List<string>(LineTypes.Values.Where(x => x == Languages.Language.LineNormalClose));
                Types = new List<string>(ZoneTypes.Values.Where(x => x != Languages.Language.ZoneFire));
            }
            else
            {
                LineTypes.Remove(LineType.Fire);
                Lines = new List<string>(LineTypes.Values);
                Types = new List<string>(ZoneTypes.Values);
            }
            Number = number;
            // Self-assignment runs the getter and then the setter, so the stored type is
            // normalised and its side effects applied. For example, an extender zone stored as
            // Fire reads back as the Alarm string (Fire is not in Types) and the setter then
            // stores Alarm.
            Type = Type;
            // Re-runs the Group setter so the group masks match this zone's stored group and type.
            Group = Group;
        }

        /// <summary>
        /// Writes the three level values for the zone's current line type into its configuration
        /// record; the arrays are replaced, not modified in place.
        /// </summary>
        private void CalcZoneLevels()
        {
            if (ConfigProxy == null) return;

            // Keyboard zones 48 and 49 get levels here; the return that follows stops every Number
            // above 17, so keyboard zones go no further and zones 18 to 47 receive no level values
            // at all.
            if( Number == 48 || Number == 49)
            {
                switch ((LineType)ConfigProxy.Configuration.KeyboardZones[Number - 48].Line.Type)
                {
                    case LineType.NormalOpen:
                    case LineType.NormalClose:
                        ConfigProxy.Configuration.KeyboardZones[Number - 48].Line.Level = new ushort[] { 0x000, 0x736, 0xFCB6 };
                        break;
                    case LineType.EOL_2_NO:
                        ConfigProxy.Configuration.KeyboardZones[Number - 48].Line.Level = new ushort[] { 0x570, 0x941, 0xA47 };
                        break;
                    case LineType.EOL_2_NC:
                        ConfigProxy.Configuration.KeyboardZones[Number - 48].Line.Level = new ushort[] { 0x736, 0x98B, 0xA82 };
                        break;
                    default:
                        ConfigProxy.Configuration.KeyboardZones[Number - 48].Line.Level = new ushort[] { 0x000, 0x941, 0xA47 };
                        break;
                }
            }

            if(Number > 17) return;

            // Reached only for zones 1 to 17. Both normal line types share one level set, each EOL
            // type has its own, and every other line type falls to the default set.
            switch ((LineType)ConfigProxy.Configuration.Zones[Number - 1].Line.Type)
            {
                case LineType.NormalOpen:
                case LineType.NormalClose:
                    ConfigProxy.Configuration.Zones[Number - 1].Line.Level = new ushort[] { 0x000, 0x736, 0xFCB6 };
                    break;
                case LineType.EOL_2_NO:
                    ConfigProxy.Configuration.Zones[Number - 1].Line.Level = new ushort[] { 0x570, 0x941, 0xA47 };
                    break;
                case LineType.EOL_2_NC:
                    ConfigProxy.Configuration.Zones[Number - 1].Line.Level = new ushort[] { 0x736, 0x98B, 0xA82 };
                    break;
                default:
                    ConfigProxy.Configuration.Zones[Number - 1].Line.Level = new ushort[] { 0x000, 0x941, 0xA47 };
                    break;
            }

            // These two tables are global to the configuration rather than per zone and are
            // rewritten on each call for zones 1 to 17, whatever the zone's type.
            ConfigProxy.Configuration.ExtendedFireLineLevels_EOL2NC = new ushort[] { 0x622, 0x97D, 0x9FA, 0xACC };
            ConfigProxy.Configuration.ExtendedFireLineLevels_EOL2NO = new ushort[] { 0x0348, 0x74E, 0x8D8, 0xA4E };
        }

        public Boolean ArmReadyBypass
        {
            get
            {
                // The two masks use opposite polarity: for zones above 47 a set bit in the Ex mask
                // means the option is off, for the others a set bit means it is on.
                if (Number > 47)
                    return ((ConfigProxy.Configuration.ArmReadyBypassZoneMaskEx & (1) << Lun25Extensions.zoneIndex32(Number - 1)) == 0);
                return ((ConfigProxy.Configuration.ArmReadyBypassZoneMask & (1) << Lun25Extensions.zoneIndex32(Number - 1)) != 0);
            }
            set
            {
                // Mirrors the getter's polarity: enabling clears the Ex bit for zones above 47 and
                // sets the plain mask bit for the others.
                if (value)
                {
                    if (Number > 47)
                        ConfigProxy.Configuration.ArmReadyBypassZoneMaskEx &= ~(uint)(1 << Lun25Extensions.zoneIndex32(Number - 1));
                    else
                        ConfigProxy.Configuration.ArmReadyBypassZoneMask |= (uint)(1 << Lun25Extensions.zoneIndex32(Number - 1));
                }
                else
                {
                    if (Number > 47)
                        ConfigProxy.Configuration.ArmReadyBypassZoneMaskEx |= (uint)(1 << Lun25Extensions.zoneIndex32(Number - 1));
                    else
                        ConfigProxy.Configuration.ArmReadyBypassZoneMask &= ~(uint)(1 << Lun25Extensions.zoneIndex32(Number - 1));
                }
                // Only the change flag is raised here; GetIsArmReadyByPass raises ArmReadyBypass
                // itself after writing it.
                OnPropertyChanged("IsChangedArmReadyBypass");
            }
        }
        public Boolean OriginalArmReadyBypass
        {
            get
            {
                if (Number > 47)
                    return ((ConfigProxyOrig.Configuration.ArmReadyBypassZoneMaskEx & (1) << Lun25Extensions.zoneIndex32(Number - 1)) == 0);
                // The mask is unsigned, so the test against zero matches the != 0 test of the live
                // getter.
                return ((ConfigProxyOrig.Configuration.ArmReadyBypassZoneMask & (1) << Lun25Extensions.zoneIndex32(Number - 1)) > 0);
                }
        }
        public Boolean IsChangedArmReadyBypass { get { return !ArmReadyBypass.Equals(OriginalArmReadyBypass); } }

        /// <summary>
        /// Groups are stored zero-based and shown one-based, so a stored 0 reads as 1 and a stored
        /// 1 reads as 2.
        /// </summary>
        public byte Group
        {
            get
            {
                // Reading the group also rebuilds this zone's bit in the group masks: a used zone
                // is placed by its stored group, an unused zone is removed from both groups.
                if (Type != Languages.Language.NotUsed)
                {
                    if (ConfigProxy != null)
                    {
                        if (Number > 47)
                            UpdateZoneMask((byte)(ConfigProxy.Configuration.KeyboardZones[Number - 48].Group + 1));
                        else
                            UpdateZoneMask((byte)(ConfigProxy.Configuration.Zones[Number - 1].Group + 1));
                    }
                }
                else
                {
                    UpdateZoneMask(-1);
                }
                if (ConfigProxy != null)
                {
                    if (Number > 47)
                        return (byte)(ConfigProxy.Configuration.KeyboardZones[Number - 48].Group + 1);
                    return (byte)(ConfigProxy.Configuration.Zones[Number - 1].Group + 1);
                }
                // Without a Lun25ConfigurationProxy the group reads as 0, which the mask logic
                // treats as no group.
                return 0;
            }
            set
            {
                // value - 1 is computed as int and cast to byte, so setting 1 stores 0, while
                // setting 0 wraps to 255 in an unchecked context.
                if (ConfigProxy != null)
                {
                    if (Number > 47)
                        ConfigProxy.Configuration.KeyboardZones[Number - 48].Group = (byte)(value - 1);
                    else
                        ConfigProxy.Configuration.Zones[Number - 1].Group = (byte)(value - 1);
                }
                OnPropertyChanged("IsChangedGroup");
                // Reads the current Type, so when the Type setter reassigns Group the new type
                // must already be stored for an Unused zone to be removed from the masks.
                if (Type != Languages.Language.NotUsed)
                    UpdateZoneMask(value);
                else
                    UpdateZoneMask(-1);
            }

        }
        public byte OriginalGroup
        {
            get
            {
                if (Number > 47)
                {
                    // This writes into the original configuration: a stored group of 3 becomes 0
                    // and then reads as 1.
                    if (ConfigProxyOrig.Configuration.KeyboardZones[Number - 48].Group > 1) ConfigProxyOrig.Configuration.KeyboardZones[Number - 48].Group = 0; //fix to mismatch zone
                    return (byte)(ConfigProxyOrig.Configuration.KeyboardZones[Number - 48].Group + 1);
                }
                else
                {
                    if (ConfigProxyOrig.Configuration.Zones[Number - 1].Group > 1) ConfigProxyOrig.Configuration.Zones[Number - 1].Group = 0; // fix to mismatch zone
                    return (byte)(ConfigProxyOrig.Configuration.Zones[Number - 1].Group + 1);
                }
            }

        }
        /// <summary>
        /// Reading Group here also rebuilds the zone's group mask bit.
        /// </summary>
        public Boolean IsChangedGroup { get { return !Group.Equals(OriginalGroup); } }

        /// <summary>
        /// Cleared by the Type getter for Fire zones, whose silent flag is forced off.
        /// </summary>
        public Boolean IsEnabledSilent { get; set; }

        public string Type
        {
            get
            {
                // Starts from the base type in the low nibble; codes with no dictionary entry fall
                // back to the Unused string.
                string zoneType = string.Empty;
                if (Number > 47)
                {
                    if (!ZoneTypes.TryGetValue((ZoneType)(ConfigProxy.Configuration.KeyboardZones[Number - 48].ZoneType & 0x0F), out zoneType))
                        ZoneTypes.TryGetValue(ZoneType.Unused, out zoneType);

                    // Flag 0x40 turns Delayed, ArmingEdge and ThroughPassage into their variant
                    // strings; for any other base type the flag has no effect on the result.
                    if ((ConfigProxy.Configuration.KeyboardZones[Number - 48].ZoneType & 0x40) != 0)
                    {
                        if ((ConfigProxy.Configuration.KeyboardZones[Number - 48].ZoneType & 0x0F) == (int)ZoneType.Delayed) zoneType = Languages.Language.ThroughPassageOrAlarm;
                        if ((ConfigProxy.Configuration.KeyboardZones[Number - 48].ZoneType & 0x0F) == (int)ZoneType.ArmingEdge) zoneType = Languages.Language.ArmingImpulse;
                        if ((ConfigProxy.Configuration.KeyboardZones[Number - 48].ZoneType & 0x0F) == (int)ZoneType.ThroughPassage) zoneType = Languages.Language.ArmingTroughPassage;
                    }
                }
                else
                {
                    if (!ZoneTypes.TryGetValue((ZoneType)(ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0x0F), out zoneType))
                        ZoneTypes.TryGetValue(ZoneType.Unused, out zoneType);

                    if ((ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0x40) != 0)
                    {
                        if ((ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0x0F) == (int)ZoneType.Delayed) zoneType = Languages.Language.ThroughPassageOrAlarm;
                        if ((ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0x0F) == (int)ZoneType.ArmingEdge) zoneType = Languages.Language.ArmingImpulse;
                        if ((ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0x0F) == (int)ZoneType.ThroughPassage) zoneType = Languages.Language.ArmingTroughPassage;
                    }
                }

                // A type not offered to this zone is shown as Alarm, which the constructor's Type
                // = Type then stores.
                if (Types != null && Types.All(x => x != zoneType))
                    ZoneTypes.TryGetValue(ZoneType.Alarm, out zoneType);

                // Side effects of reading: a type other than delayed or passage clears
                // ArmReadyBypass in the configuration, and a Fire type clears the silent flag
                // below.
                GetIsArmReadyByPass(zoneType);
                OnPropertyChanged("IsArmReadyBypass");

                if (zoneType == Languages.Language.ZoneFire)
                {
                    Silent = false;
                    OnPropertyChanged("Silent");
                    IsEnabledSilent = false;
                }
                else
                    IsEnabledSilent = true;

                OnPropertyChanged("IsEnabledSilent");

                return zoneType;
            }
            // Order matters: FillLineTypeDependsOnZoneType and SetSilentIfAlarm24 both compare
            // against the old type read from the configuration, so they must run before
            // SetZoneType overwrites it; the group mask and line levels are rebuilt afterwards
            // from the new values.
            set
            {
                ZoneType value_ = ZoneTypes.FindKeyByValue(value);
                if (!_ifExtender)
                    FillLineTypeDependsOnZoneType(value_);

                SetSilentIfAlarm24(value_);
                SetZoneType(value_);

                // Reapplies the group through its setter, which now sees the new type and removes
                // an Unused zone from the masks.
                Group = Group;
                UpdateZonesMaskIfTypeUnused(value_);
                CalcZoneLevels();

                // Receives the display string, so a variant such as ThroughPassageOrAlarm does not
                // count as delayed and clears ArmReadyBypass.
                GetIsArmReadyByPass(value);
                OnPropertyChanged("IsArmReadyBypass");
                OnPropertyChanged("IsChangedType");
            }
        }
        public string OriginalType
        {
            get
            {
                // Decodes the original configuration like the Type getter but without the Alarm
                // substitution or side effects, so IsChangedType is true when the getter has
                // substituted Alarm for a type not in Types.
                string zoneType = string.Empty;
                if (Number > 47)
                {
                    if (!ZoneTypes.TryGetValue((ZoneType)(ConfigProxyOrig.Configuration.KeyboardZones[Number - 48].ZoneType & 0x0F), out zoneType))
                        ZoneTypes.TryGetValue(ZoneType.Unused, out zoneType);

                    if (ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.KeyboardZones[Number - 48].ZoneType & 0x40) != 0)
                    {
                        if ((ConfigProxyOrig.Configuration.KeyboardZones[Number - 48].ZoneType & 0x0F) == (int)ZoneType.Delayed) zoneType = Languages.Language.ThroughPassageOrAlarm;
                        if ((ConfigProxyOrig.Configuration.KeyboardZones[Number - 48].ZoneType & 0x0F) == (int)ZoneType.ArmingEdge) zoneType = Languages.Language.ArmingImpulse;
                        if ((ConfigProxyOrig.Configuration.KeyboardZones[Number - 48].ZoneType & 0x0F) == (int)ZoneType.ThroughPassage) zoneType = Languages.Language.ArmingTroughPassage;
                    }
                }
                else
                {
                    if (!ZoneTypes.TryGetValue((ZoneType)(ConfigProxyOrig.Configuration.Zones[Number - 1].ZoneType & 0x0F), out zoneType))
                        ZoneTypes.TryGetValue(ZoneType.Unused, out zoneType);

                    if (ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.Zones[Number - 1].ZoneType & 0x40) != 0)
                    {
                        if ((ConfigProxyOrig.Configuration.Zones[Number - 1].ZoneType & 0x0F) == (int)ZoneType.Delayed) zoneType = Languages.Language.ThroughPassageOrAlarm;
                        if ((ConfigProxyOrig.Configuration.Zones[Number - 1].ZoneType & 0x0F) == (int)ZoneType.ArmingEdge) zoneType = Languages.Language.ArmingImpulse;
                        if ((ConfigProxyOrig.Configuration.Zones[Number - 1].ZoneType & 0x0F) == (int)ZoneType.ThroughPassage) zoneType = Languages.Language.ArmingTroughPassage;
                    }
                }

                return zoneType;
            }
        }
        public Boolean IsChangedType { get { return !Type.Equals(OriginalType); } }

        /// <summary>
        /// Stored as bit 0x10 of the zone type byte, beside the type code in the low nibble.
        /// </summary>
        public Boolean Silent
        {
            get
            {
                if (Number > 47)
                    return (ConfigProxy.Configuration.KeyboardZones[Number - 48].ZoneType & 0x10) > 0;
                return (ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0x10) > 0;
            }
            set
            {
                if (value)
                {
                    if (Number > 47)
                        ConfigProxy.Configuration.KeyboardZones[Number - 48].ZoneType |= 0x10;
                    else
                        ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= 0x10;
                }
                else
                {
                    // Masking with 0xEF clears only bit 0x10 and keeps the type code and flag
                    // 0x40.
                    if (Number > 47)
                        ConfigProxy.Configuration.KeyboardZones[Number - 48].ZoneType &= 0xEF;
                    else
                        ConfigProxy.Configuration.Zones[Number - 1].ZoneType &= 0xEF;
                }
                OnPropertyChanged("IsChangedSilent");
            }
        }
        public Boolean OriginalSilent
        {
            get
            {
                if (Number > 47)
                    return (ConfigProxyOrig.Configuration.KeyboardZones[Number - 48].ZoneType & 0x10) > 0;
                return (ConfigProxyOrig.Configuration.Zones[Number - 1].ZoneType & 0x10) > 0;
            }
        }
        public Boolean IsChangedSilent { get { return !Silent.Equals(OriginalSilent); } }

        /// <summary>
        /// When the stored line code has no entry, the getter picks a fallback from the current
        /// Type (reading Type has its own side effects) and writes that code back into the
        /// configuration.
        /// </summary>
        public string Line
        {
            get
            {
                string LineType_ = string.Empty;

                if (Number > 47)
                {
                    if (!LineTypes.TryGetValue((LineType)ConfigProxy.Configuration.KeyboardZones[Number - 48].Line.Type, out LineType_))
                    {
                        if (Type != Languages.Language.ZoneFire)
                        {
                            LineTypes.TryGetValue(LineType.EOL_2_NCplusNO, out LineType_);
                            ConfigProxy.Configuration.KeyboardZones[Number - 48].Line.Type = (byte)LineType.EOL_2_NCplusNO;
                        }
                        else
                        {
                            LineTypes.TryGetValue(LineType.NormalOpen_plus_2EOL, out LineType_);
                            ConfigProxy.Configuration.KeyboardZones[Number - 48].Line.Type = (byte)LineType.NormalOpen_plus_2EOL;
                        }
                    }
                }
                else
                {
                    // With no Lun25ConfigurationProxy this branch returns an empty string.
                    if (ConfigProxy != null && (ConfigProxy.Configuration.Zones.Length < Number || !LineTypes.TryGetValue((LineType)ConfigProxy.Configuration.Zones[Number - 1].Line.Type, out LineType_)))
                    {
                        if (Type != Languages.Language.ZoneFire)
                        {
                            LineTypes.TryGetValue(LineType.EOL_2_NCplusNO, out LineType_);
                            ConfigProxy.Configuration.Zones[Number - 1].Line.Type = (byte)LineType.EOL_2_NCplusNO;
                        }
                        else
                        {
                            LineTypes.TryGetValue(LineType.NormalOpen_plus_2EOL, out LineType_);
                            ConfigProxy.Configuration.Zones[Number - 1].Line.Type = (byte)LineType.NormalOpen_plus_2EOL;
                        }
                    }
                }
                return LineType_;
            }
            set
            {
                // A null value leaves the stored line unchanged but still raises the change flag
                // and recalculates levels.
                if (value != null)
                {
                    LineType value_ = LineTypes.FindKeyByValue(value);
                    if (ConfigProxy != null)
                    {
                        if (Number > 47)
                            ConfigProxy.Configuration.KeyboardZones[Number - 48].Line.Type = (byte)value_;
                        else
                            ConfigProxy.Configuration.Zones[Number - 1].Line.Type = (byte)value_;
                    }
                }
                OnPropertyChanged("IsChangedLine");
                // Levels depend on the line type, so they must be recomputed after every change.
                CalcZoneLevels();
            }
        }
        public string OriginalLine
        {
            get
            {
                string LineType_ = string.Empty;

                if (Number > 47)
                {
                    // The fallback here depends on the current Type, not OriginalType, and nothing
                    // is written back.
                    if (!LineTypes.TryGetValue((LineType)ConfigProxyOrig.Configuration.KeyboardZones[Number - 48].Line.Type, out LineType_))
                    {
                        if (Type != Languages.Language.ZoneFire)
                        {
                            LineTypes.TryGetValue(LineType.EOL_2_NCplusNO, out LineType_);
                        }
                        else
                        {
                            LineTypes.TryGetValue(LineType.NormalOpen_plus_2EOL, out LineType_);
                        }
                    }
                }
                else
                {
                    // Zones up to 47 fall back to EOL_2_NO here, while the live Line getter falls
                    // back to EOL_2_NCplusNO or NormalOpen_plus_2EOL, so IsChangedLine can be true
                    // after such a fallback.
                    if (ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.Zones.Length < Number || !LineTypes.TryGetValue((LineType)ConfigProxyOrig.Configuration.Zones[Number - 1].Line.Type, out LineType_)))
                        LineTypes.TryGetValue(LineType.EOL_2_NO, out LineType_);
                }
                return LineType_;
            }
        }
        public Boolean IsChangedLine { get { return !Line.Equals(OriginalLine); } }

        public string TextSms
        {
            get
            {
                // Keyboard zones use KeyboardZoneSms[Number - 48], the others ZoneSms[Number - 1].
                string textSms = Number > 47 ? ConfigProxy.Configuration.KeyboardZoneSms[Number - 48].Text : ConfigProxy.Configuration.ZoneSms[Number - 1].Text;
                if (!string.IsNullOrEmpty(textSms))
                {
                    // Any text whose first character encodes to byte 255 under the default
                    // encoding reads as empty, as does null.
                    Byte[] NameBytes = System.Text.Encoding.Default.GetBytes(textSms);
                    if (NameBytes[0] == 255)
                        return string.Empty;
                }
                return textSms ?? string.Empty;
            }
            set
            {
                // The value is stored as given, including null; the getter turns null into an
                // empty string.
                if (Number > 47)
                    ConfigProxy.Configuration.KeyboardZoneSms[Number - 48].Text = value;
                else
                    ConfigProxy.Configuration.ZoneSms[Number - 1].Text = value;
                OnPropertyChanged("IsChangedTextSms");
            }
        }
        public string OriginalTextSms
        {
            get
            {
                string textSms = Number > 47 ? ConfigProxyOrig.Configuration.KeyboardZoneSms[Number - 48].Text : ConfigProxyOrig.Configuration.ZoneSms[Number - 1].Text;
                if (!string.IsNullOrEmpty(textSms))
                {
                    Byte[] NameBytes = System.Text.Encoding.Default.GetBytes(textSms);
                    if (NameBytes[0] == 255)
                        return string.Empty;
                }
                return textSms ?? string.Empty;
            }
        }
        public Boolean IsChangedTextSms { get { return !TextSms.Equals(OriginalTextSms); } }

        public Boolean DoorBell
        {
            get
            {
                // The configuration stores a disabled bit, so DoorBell is true when the bit is
                // clear. Unlike the other members it indexes one array by Number - 1 for keyboard
                // zones too, with the word chosen by zoneOffset32 and the bit by zoneIndex32.
                int bit = Lun25Extensions.zoneIndex32(Number - 1);
                int offset = Lun25Extensions.zoneOffset32(Number - 1);
                return ((ConfigProxy.Configuration.doorBellDisabled[offset] & (1 << bit)) <= 0);
            }
            set
            {
                int bit = Lun25Extensions.zoneIndex32(Number - 1);
                int offset = Lun25Extensions.zoneOffset32(Number - 1);
                if (value)
                {
                    // Enabling clears the disabled bit; disabling sets it.
                    ConfigProxy.Configuration.doorBellDisabled[offset] &= ~ (uint)(1 << bit);
                }
                else
                {
                    ConfigProxy.Configuration.doorBellDisabled[offset] |= (uint)(1 << bit);
                }
                OnPropertyChanged("IsChangedDoorBell");
            }
        }
        public Boolean OriginalDoorBell
        {
            get
            {
                int bit = Lun25Extensions.zoneIndex32(Number - 1);
                int offset = Lun25Extensions.zoneOffset32(Number - 1);
                return !((ConfigProxyOrig.Configuration.doorBellDisabled[offset] & (1 << bit)) != 0);
            }
        }
        public Boolean IsChangedDoorBell { get { return !DoorBell.Equals(OriginalDoorBell); } }

        /// <summary>
        /// Called after SetZoneType so an Unused zone is removed from both group masks.
        /// </summary>
        protected void UpdateZonesMaskIfTypeUnused(ZoneType zoneType)
        {
            if (zoneType == ZoneType.Unused)
                UpdateZoneMask(-1);
        }

        /// <summary>
        /// Reads the old type through Type, so it must run before SetZoneType. It acts only on a
        /// move into or out of Alarm24: Alarm to Alarm24 sets Silent, Alarm24 to Fire clears it,
        /// and Alarm to Fire leaves it alone.
        /// </summary>
        protected void SetSilentIfAlarm24(ZoneType zoneType)
        {
            ZoneType value = ZoneTypes.FindKeyByValue(Type);
            if ((value == ZoneType.Alarm24 && zoneType == ZoneType.Alarm24) || (value != ZoneType.Alarm24 && zoneType != ZoneType.Alarm24))
                return;
            if (zoneType == ZoneType.Alarm24)
            {
                // The Silent setter raises only IsChangedSilent, so the property itself is raised
                // here.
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
        /// Replaces the low nibble with the new code and keeps the high bits, including silent
        /// 0x10. The three variant types are stored as their base code plus 0x40; for example
        /// DelayedOrAlarm becomes Delayed with 0x40 set, which the Type getter reads back as
        /// ThroughPassageOrAlarm. Any other type clears 0x40.
        /// </summary>
        protected void SetZoneType(ZoneType value)
        {
            if (ConfigProxy == null) return;

            if (Number > 47)
                switch (value)
                {
                    case ZoneType.DelayedOrAlarm:
                        value = ZoneType.Delayed;
                        ConfigProxy.Configuration.KeyboardZones[Number - 48].ZoneType &= 0xF0;
                        ConfigProxy.Configuration.KeyboardZones[Number - 48].ZoneType |= (byte)value;
                        ConfigProxy.Configuration.KeyboardZones[Number - 48].ZoneType |= 0x40;
                        break;
                    case ZoneType.ArmingImpulse:
                        value = ZoneType.ArmingEdge;
                        ConfigProxy.Configuration.KeyboardZones[Number - 48].ZoneType &= 0xF0;
                        ConfigProxy.Configuration.KeyboardZones[Number - 48].ZoneType |= (byte)value;
                        ConfigProxy.Configuration.KeyboardZones[Number - 48].ZoneType |= 0x40;
                        break;
                    case ZoneType.ArmingTroughPassage:
                        value = ZoneType.ThroughPassage;
                        ConfigProxy.Configuration.KeyboardZones[Number - 48].ZoneType &= 0xF0;
                        ConfigProxy.Configuration.KeyboardZones[Number - 48].ZoneType |= (byte)value;
                        ConfigProxy.Configuration.KeyboardZones[Number - 48].ZoneType |= 0x40;
                        break;
                    default:
                        ConfigProxy.Configuration.KeyboardZones[Number - 48].ZoneType = (byte)(ConfigProxy.Configuration.KeyboardZones[Number - 48].ZoneType& ~0x40);
                        ConfigProxy.Configuration.KeyboardZones[Number - 48].ZoneType &= 0xF0;
                        ConfigProxy.Configuration.KeyboardZones[Number - 48].ZoneType |= (byte)value;
                        break;
                }
            else
                switch (value)
                {
                    case ZoneType.DelayedOrAlarm:
                        value = ZoneType.Delayed;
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
                    case ZoneType.ArmingTroughPassage:
                        value = ZoneType.ThroughPassage;
                        ConfigProxy.Configuration.Zones[Number - 1].ZoneType &= 0xF0;
                        ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= (byte)value;
                        ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= 0x40;
                        break;
                    default:
                        ConfigProxy.Configuration.Zones[Number - 1].ZoneType = (byte)(ConfigProxy.Configuration.Zones[Number - 1].ZoneType & ~0x40);
                        ConfigProxy.Configuration.Zones[Number - 1].ZoneType &= 0xF0;
                        ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= (byte)value;
                        break;
                }
        }

        /// <summary>
        /// EOL_2_NC and EOL_2_NO are the line types offered to Fire zones; all other entries go to
        /// non-Fire zones.
        /// </summary>
        private bool isLineFire(LineType line)
        {
            return line == LineType.EOL_2_NC || line == LineType.EOL_2_NO;
        }

        /// <summary>
        /// Index into the filtered Lines list. From the initializer the Fire list has two entries
        /// and the non-Fire list five, so index 0 picks the first Fire line and index 3 the fourth
        /// non-Fire line in enumeration order.
        /// </summary>
        private int DefaultLineValue(ZoneType zoneType)
        {
            if (zoneType == ZoneType.Fire)
                return 0;
            else
                return 3;
        }

        /// <summary>
        /// Lines is rebuilt on every call, but Line is reset only when the zone crosses between
        /// Fire and non-Fire. For example, Alarm to Fire leaves two choices and selects Lines[0],
        /// and the Line setter then recalculates levels.
        /// </summary>
        protected void FillLineTypeDependsOnZoneType(ZoneType zoneType)
        {
            LineTypes.Remove(LineType.Fire);
            IEnumerable<KeyValuePair<LineType, string>> cbo =
                zoneType == ZoneType.Fire ? LineTypes.Where(x => isLineFire(x.Key)) : LineTypes.Where(x => !isLineFire(x.Key));
            Lines = cbo.Select(x => x.Value).ToList();
            OnPropertyChanged("Lines");

            // Reads the old type, so this must run before SetZoneType stores the new one.
            ZoneType prevValue = ZoneTypes.FindKeyByValue(Type);
            if ((prevValue == ZoneType.Fire && zoneType == ZoneType.Fire) ||
                (prevValue != ZoneType.Fire && zoneType != ZoneType.Fire))
                return;

            Line = Lines[DefaultLineValue(zoneType)];
            OnPropertyChanged("Line");
            OnPropertyChanged("Group");
        }

        public int KeyboardNumber
        {
            get;
            set;
        }
        /// <summary>
        /// The index is resolved through GetValueByIndex; an empty result leaves the type
        /// unchanged.
        /// </summary>
        public void SetZoneTypeByKeypress(int number)
        {
            string newZoneType = ZoneTypes.GetValueByIndex(number);
            if (newZoneType != string.Empty)
            {
                Type = newZoneType;
                // The Type setter does not raise Type itself, so the binding is refreshed here.
                OnPropertyChanged("Type");
            }
        }

        /// <summary>
        /// Rebuilds the line list for non-extender zones, recomputes levels, refreshes bindings,
        /// then reapplies the group through its setter so the masks match the stored group and
        /// type.
        /// </summary>
        public override void Update()
        {
            if (!_ifExtender)
            {
                ZoneType zoneType = ZoneTypes.FindKeyByValue(Type);
                FillLineTypeDependsOnZoneType(zoneType);
            }
            
            CalcZoneLevels();
            UpdateBinding(this);
            Group = Group;
        }

        /// <summary>
        /// Clears this zone's bit in both groups first, so at most one group holds it afterwards. A
        /// value of 1 selects Groups[0] and 2 selects Groups[1]; 0, negative values and values
        /// above 2 leave the zone in neither.
        /// </summary>
        public void UpdateZoneMask(int value)
        {
            if (ConfigProxy == null) return;

            var configuration = ConfigProxy.Configuration;
            int offset = Lun25Extensions.zoneOffset32(Number - 1);
            int index = Lun25Extensions.zoneIndex32(Number - 1);

            for (int i = 0; i < 2; i++)
                configuration.Groups[i].ZonesMask[offset] &= ~((uint)(1 << index));// all for all groups

            if (value <= 0)  // delete value in mask
                return;

            if (value > 2) // this is for all groups
                return;

            var mask = (uint)(1 << index);
            int idx = value - 1;
            // For zones 1 to 17 with bit index 5 to 16, membership also needs an EnableTAN bit for
            // that index's block of three: 5–7 need 0x02, 8–10 need 0x04, 11–13 need 0x08, 14–16
            // need 0x10. For example, group 2 with index 9 sets the bit in Groups[1] only when
            // EnableTAN has 0x04; otherwise the zone ends in no group.
            if (index > 4 && index < 17 && Number - 1 < 17)
            {
                if (index > 4 && index < 8 && (configuration.EnableTAN & 0x02) == 0x02)
                    configuration.Groups[idx].ZonesMask[offset] |= mask;
                if (index > 7 && index < 11 && (configuration.EnableTAN & 0x04) == 0x04)
                    configuration.Groups[idx].ZonesMask[offset] |= mask;
                if (index > 10 && index < 14 && (configuration.EnableTAN & 0x08) == 0x08)
                    configuration.Groups[idx].ZonesMask[offset] |= mask;
                if (index > 13 && index < 17 && (configuration.EnableTAN & 0x10) == 0x10)
                    configuration.Groups[idx].ZonesMask[offset] |= mask;
            }
            else
                configuration.Groups[idx].ZonesMask[offset] |= (uint)(1 << index);
        }

        /// <summary>
        /// True only for the Delayed and Passage type strings.
        /// </summary>
        public Boolean IsArmReadyBypass { get; private set; }

        /// <summary>
        /// Any other type forces ArmReadyBypass off through its setter, which for zones above 47
        /// sets the Ex mask bit.
        /// </summary>
        private void GetIsArmReadyByPass(string zoneType)
        {
            IsArmReadyBypass = zoneType == Languages.Language.ZoneDelayed || zoneType == Languages.Language.ZonePassage;
            if (IsArmReadyBypass)
                return;

            ArmReadyBypass = IsArmReadyBypass;
            OnPropertyChanged("ArmReadyBypass");
        }
    }
}
