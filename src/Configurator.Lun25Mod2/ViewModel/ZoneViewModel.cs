/*
 * Presents one alarm zone of a device configuration for WPF data binding, reading and writing
 * packed bits and bytes of the configuration held by the wrapped proxy. Each setting has a current
 * property, an Original counterpart read from the unchanged configuration, and an IsChanged flag
 * that compares the two; setters announce that flag through OnPropertyChanged. Several getters
 * also write. Type may clear Silent and force ArmReadyBypass off, Line replaces unknown line codes
 * and sets the paired zone, and Group rewrites the group mask bits, so merely reading a property
 * can change the configuration. Changing Type cascades in a fixed order through the line list, the
 * silent flag, the stored type byte, the group masks and the line levels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;

using Languages;
using NorbeRex.Lun25Mod2.Model;
using NorbeRex.Lun25Mod2.Model.Enums;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Extensions;

namespace NorbeRex.Lun25Mod2.ViewModel
{
    /// <summary>
    /// Each instance stands for one zone identified by Number. Numbers above 52 address the
    /// keyboard zone array at Number - 53, and all others the main zone array at Number - 1. For
    /// example, zone 54 reads KeyboardZones[1] and zone 7 reads Zones[6].
    /// </summary>
    public class ZoneViewModel : DecoratorViewModelBase
    {
        /// <summary>
        /// Yields null when the wrapped model is not this proxy type. Several members return early
        /// on null, while others dereference it directly and so need a proxy of this type.
        /// </summary>
        private Lun25m2ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun25m2ConfigurationProxy; }
        }
        /// <summary>
        /// Configuration as first loaded; every Original property reads from it so that the
        /// matching IsChanged property can compare current against original.
        /// </summary>
        private Lun25m2ConfigurationProxy ConfigProxyOrig
        {
            get
            {
                return _model.GetOriginalLunConfigurationProxy() as Lun25m2ConfigurationProxy;
            }
        }
		/// <summary>
		/// Public accessor over the per-instance line-type dictionary; assigning replaces the
		/// dictionary that Line, OriginalLine and FillLineTypeDependsOnZoneType look names up in.
		/// </summary>
		public Dictionary<LineType, string> _LineTypes { get { return LineTypes; } set { LineTypes = value; } }

        #region IZone Members

        /// <summary>
        /// One-based zone number, set in the constructor and used by every accessor to choose the
        /// array and the index.
        /// </summary>
        public int Number { get; set; }
        /// <summary>
        /// Zone-type names offered for selection; the Type getter falls back to the Immediate name
        /// when the stored type is not in this list.
        /// </summary>
        public List<string> Types { get; set; }
        /// <summary>
        /// Line-type names offered for selection; for zones not on an extender it is replaced by
        /// FillLineTypeDependsOnZoneType.
        /// </summary>
        public List<string> Lines { get; set; }

        #endregion

        #region Константы

        /// <summary>
        /// Shared by all instances and filled once by the static constructor; maps each zone type
        /// to its localized name, and KeyByValue on it turns a chosen name back into the enum.
        /// </summary>
        public static Dictionary<ZoneType, string> ZoneTypes;
		
        /// <summary>
        /// Built per instance in the constructor; Line and OriginalLine use it to turn stored line
        /// codes into names, and the Line setter uses it to turn a name back into a code.
        /// </summary>
        private Dictionary<LineType, string> LineTypes;
		
        /// <summary>
        /// True when the zone sits on an extender. Such zones are offered only the normally-closed
        /// line, and the Type setter and Update skip rebuilding their line list.
        /// </summary>
        private readonly bool _ifExtender;

        /// <summary>
        /// Global state read by Update to decide whether the line list is rebuilt.
        /// </summary>
        private VariablesGglobal _varG;

        #endregion

        static ZoneViewModel()
        {
            // The last three entries are not stored as codes of their own in the zone byte:
            // SetZoneType writes them as a base type plus flag 0x40, and the Type getters map that
            // combination back to these names.
            ZoneTypes = new Dictionary<ZoneType, string>
            {
                {ZoneType.Unused, Language.NotUsed},
                {ZoneType.Immediate, Language.ZoneAlarm},
                {ZoneType.Alarm24, Language.Zone24Hour},
                {ZoneType.Delayed, Language.ZoneDelayed},
                {ZoneType.ThroughPassage, Language.ZonePassage},
                {ZoneType.ArmingEdge, Language.ZoneArmingEdge},
                {ZoneType.Fire, Language.ZoneFire},
                {ZoneType.StayAtHome, Language.ZoneStayAtHome},
                {ZoneType.Tampering, Language.GeneralAlarm},
                {ZoneType.DelayedOrAlarm, Language.ThroughPassageOrAlarm},
                {ZoneType.ArmingImpulse, Language.ArmingImpulse},
                {ZoneType.ArmingTroughPassage, Language.ArmingTroughPassage}
            };
        }

        /// <summary>
        /// Builds the per-instance line-type names and narrows the offered lists for extender
        /// zones. It then reassigns Type and Group to themselves so that their setters store the
        /// normalised type byte and recompute the group masks and line levels for this zone.
        /// </summary>
        public ZoneViewModel(VariablesGglobal varG,BaseLun25m2ConfigurationProxy model, int number, bool IfExtender)
            : base(model)
        {
            _varG = varG;
            LineTypes = new Dictionary<LineType, string>
            {
                {LineType.NormalOpen, Language.LineNormalOpen},
                {LineType.EOL_2_NO, Language.LineEOL},
                {LineType.EOL_2_NC, Language.LineEOLNormalClose},
                {LineType.ElectronicEOL, Language.LineEOLNormalOpenClose},
                {LineType.NormalOpen_2_EOL, Language.LineNormalOpen2EOL},
                {LineType.NormalClose_2_EOL, Language.LineNormalClose2EOL},
                {LineType.EOL_3, Language.Line3EOL},
                {LineType.Doubled_NO, Language.LineNormalOpenDouble},
                {LineType.Doubled_NC, Language.LineNormalCloseDouble},
                {LineType.NormalClose, Language.LineNormalClose}
            };

            _ifExtender = IfExtender;
            if (IfExtender)
            {
                // An extender zone can only use a normally-closed line and never the fire zone
                // type.
                Lines = new List<string>(LineTypes.Values.Where(x => x == Language.LineNormalClose));
                Types = new List<string>(ZoneTypes.Values.Where(x => x != Language.ZoneFire));
            }
            else
            {
                LineTypes.Remove(LineType.EOL);
                Lines = new List<string>(LineTypes.Values);
                Types = new List<string>(ZoneTypes.Values);
            }

            // Number must be set before the self-assignments below, because both the getters and
            // the setters index the configuration by it.
            Number = number;

            // Reading Type may substitute Immediate when the stored type is not offered, and
            // writing it back stores that substitute. Group = Group then rebuilds the group mask
            // bits from the stored group.
            Type = Type;
            Group = Group;
        }

        /// <summary>
        /// Writes a fixed three-value level table into the zone's line according to its line type.
        /// Normally open and normally closed share one table, each EOL_2 type has its own, and
        /// every other type gets the default. Only keyboard zones 53 and 54 and main zones 1 to 17
        /// are written; any other number returns without a change.
        /// </summary>
        private void CalcZoneLevels()
        {
            if (ConfigProxy == null) return;

            // Keyboard zones 53 and 54 map to keyboard entries 0 and 1.
            if (Number == 53 || Number == 54)//Клавиатурные шлейфы
            {
                switch ((LineType)ConfigProxy.Configuration.KeyboardZones[Number - 53].Line.Type)
                {
                    case LineType.NormalOpen:
                    case LineType.NormalClose: ConfigProxy.Configuration.KeyboardZones[Number - 53].Line.Level = new ushort[] { 0, 2433, 65535 }; break;
                    case LineType.EOL_2_NO: ConfigProxy.Configuration.KeyboardZones[Number - 53].Line.Level = new ushort[] { 1834, 3122, 3467 }; break;
                    case LineType.EOL_2_NC: ConfigProxy.Configuration.KeyboardZones[Number - 53].Line.Level = new ushort[] { 2433, 3219, 3545 }; break;
                    default: ConfigProxy.Configuration.KeyboardZones[Number - 53].Line.Level = new ushort[] { 0, 3122, 3467 }; break;
                }
            }
            // Zones above 17, including the keyboard zones just handled, stop here, so the main
            // array and the extended fire tables are touched only for zones 1 to 17.
            if (Number > 17) return;

            switch ((LineType)ConfigProxy.Configuration.Zones[Number-1].Line.Type)
            {
                case LineType.NormalOpen:
                case LineType.NormalClose: ConfigProxy.Configuration.Zones[Number - 1].Line.Level = new ushort[] { 0, 2433, 65535 }; break;
                case LineType.EOL_2_NO: ConfigProxy.Configuration.Zones[Number-1].Line.Level = new ushort[] { 1834, 3122, 3467 }; break;
                case LineType.EOL_2_NC: ConfigProxy.Configuration.Zones[Number - 1].Line.Level = new ushort[] { 2433, 3219, 3545 }; break;
                default: ConfigProxy.Configuration.Zones[Number - 1].Line.Level = new ushort[] { 0, 3122, 3467 }; break;
            }

            // The extended fire tables belong to the whole configuration and are rewritten with
            // the same constants on every call for a zone from 1 to 17.
            ConfigProxy.Configuration.ExtendedFireLineLevels_EOL2NC = new ushort[] { 2069, 3201, 3366, 3643 };
            ConfigProxy.Configuration.ExtendedFireLineLevels_EOL2NO = new ushort[] { 1107, 2464, 2984, 3477 };
        }


        /// <summary>
        /// Запрет снятия с охраны, если зона НР
        /// </summary>
        public bool ArmReadyBypass
        {
            // Keyboard zones use the extended mask with the opposite sense: a clear bit there
            // means the prohibition is on, while in the main mask a set bit means it is on. Both
            // test the single bit chosen by zoneIndex32 of the zero-based number.
            get
            {
                if(Number > 52)
                    return (ConfigProxy.Configuration.ArmReadyBypassZoneMaskEx & (1 << (Number - 1).zoneIndex32())) == 0;
                return (ConfigProxy.Configuration.ArmReadyBypassZoneMask & (1 << (Number - 1).zoneIndex32())) != 0;
            }
            set
            {
                // Each branch writes the bit in the sense its mask uses, so turning the option on
                // clears the bit in the extended mask and sets it in the main mask.
                if (value)
                {
                    if (Number > 52) ConfigProxy.Configuration.ArmReadyBypassZoneMaskEx &= ~(uint) (1 << (Number - 1).zoneIndex32());
                    else ConfigProxy.Configuration.ArmReadyBypassZoneMask |= (uint) (1 << (Number - 1).zoneIndex32());
                }
                else
                {
                    if (Number > 52) ConfigProxy.Configuration.ArmReadyBypassZoneMaskEx |= (uint) (1 << (Number - 1).zoneIndex32());
                    else ConfigProxy.Configuration.ArmReadyBypassZoneMask &= ~(uint)(1 << (Number - 1).zoneIndex32());
                }
                // Only the change flag is announced here; ArmReadyBypass itself is announced by
                // GetIsArmReadyByPass when that method forces the value.
                OnPropertyChanged("IsChangedArmReadyBypass");
            }
        }

        /// <summary>
        /// Исходная установки Запрета снятия с охраны, если зона НР
        /// </summary>
        public bool OriginalArmReadyBypass
        {
            // Decodes the original masks with the same per-array sense as ArmReadyBypass, so the
            // two compare like for like.
            get
            {
                if (Number > 52)
                    return (ConfigProxyOrig.Configuration.ArmReadyBypassZoneMaskEx & (1 << (Number - 1).zoneIndex32())) == 0;
                return (ConfigProxyOrig.Configuration.ArmReadyBypassZoneMask & (1 << (Number - 1).zoneIndex32())) > 0;
            }
        }

        /// <summary>
        /// Изменилась ли установки Запрета снятия с охраны, если зона НР
        /// </summary>
        public bool IsChangedArmReadyBypass
        {
            get { return !ArmReadyBypass.Equals(OriginalArmReadyBypass); }
        }

        /// <summary>
        /// Группа. 1-основная, 2-вспомогательная
        /// </summary>
        public byte Group
        {
            // Reading the group also rewrites this zone's bit in both group masks: a used zone
            // gets the bit for its stored group, and an unused zone has the bit cleared. The
            // result is the stored zero-based group plus one, or 0 when the proxy is missing.
            // Because this getter reads Type first, a read also runs the Type getter's side
            // effects.
            get
            {
                if (Type != Language.NotUsed)
                {
                    if (ConfigProxy != null)
                    {
                        if (Number > 52) UpdateZoneMask((byte)(ConfigProxy.Configuration.KeyboardZones[Number - 53].Group + 1));
                        else UpdateZoneMask((byte)(ConfigProxy.Configuration.Zones[Number - 1].Group + 1));
                    }                        
                }
                else
                {
                    UpdateZoneMask(-1);
                }

                if (ConfigProxy != null)
                {
                    if (Number > 52) return (byte) (ConfigProxy.Configuration.KeyboardZones[Number - 53].Group + 1);
                    return (byte) (ConfigProxy.Configuration.Zones[Number - 1].Group + 1);
                }
                
                return 0;
            }
            // Stores the group as value - 1 in a byte, so 1 becomes 0 and 2 becomes 1, while a
            // value of 0 wraps to 255. The mask update then uses the new value for a used zone and
            // clears the bit for an unused one.
            set
            {
                if (ConfigProxy != null)
                {
                    if (Number > 52) ConfigProxy.Configuration.KeyboardZones[Number - 53].Group = (byte) (value - 1);
                    else ConfigProxy.Configuration.Zones[Number - 1].Group = (byte) (value - 1);
                }
                OnPropertyChanged("IsChangedGroup");
                if (Type != Language.NotUsed)
                    UpdateZoneMask(value);
                else UpdateZoneMask(-1);
            }
        }

        /// <summary>
        /// Исходная группа
        /// </summary>
        public byte OriginalGroup
        {
            // A stored original group above 1 is overwritten with 0 in the original configuration,
            // so such a zone reads as group 1 from then on; this also changes what IsChangedGroup
            // compares against.
            get
            {
                if (Number > 52)
                {
                    if (ConfigProxyOrig.Configuration.KeyboardZones[Number - 53].Group > 1)
                        ConfigProxyOrig.Configuration.KeyboardZones[Number - 53].Group = 0;
                    return (byte) (ConfigProxyOrig.Configuration.KeyboardZones[Number - 53].Group + 1);
                }
                if (ConfigProxyOrig.Configuration.Zones[Number - 1].Group > 1)
                    ConfigProxyOrig.Configuration.Zones[Number - 1].Group = 0;

                return (byte)(ConfigProxyOrig.Configuration.Zones[Number - 1].Group + 1);
            }
        }

        /// <summary>
        /// Изменилась ли группа или нет
        /// </summary>
        public bool IsChangedGroup
        {
            get { return !Group.Equals(OriginalGroup); }
        }

        /// <summary>
        /// Доступна ли настройка "Тихий"
        /// </summary>
        public bool IsEnabledSilent { get; set; }

        /// <summary>
        /// Тип зоны
        /// </summary>
        public string Type
        {
            get
            {
                string zoneType = string.Empty;
                if (Number > 52) //Клавитурные зоны
                {
                    // The low four bits hold the base zone type; a code with no name reads as not
                    // used.
                    if (!ZoneTypes.TryGetValue((ZoneType)(ConfigProxy.Configuration.KeyboardZones[Number - 53].ZoneType & 0xF), out zoneType))
                        ZoneTypes.TryGetValue(ZoneType.Unused, out zoneType);

                    // Flag 0x40 turns three base types into their variant names: Delayed into the
                    // passage-or-alarm name, ArmingEdge into the impulse name, and ThroughPassage
                    // into the arming-passage name. It leaves every other base type unchanged.
                    if ((ConfigProxy.Configuration.KeyboardZones[Number - 53].ZoneType & 0x40) != 0)
                    {
                        if ((byte)(ConfigProxy.Configuration.KeyboardZones[Number - 53].ZoneType & 0xF) == (byte)ZoneType.Delayed) zoneType = Language.ThroughPassageOrAlarm;
                        if ((byte)(ConfigProxy.Configuration.KeyboardZones[Number - 53].ZoneType & 0xF) == (byte)ZoneType.ArmingEdge) zoneType = Language.ArmingImpulse;
                        if ((byte)(ConfigProxy.Configuration.KeyboardZones[Number - 53].ZoneType & 0xF) == (byte)ZoneType.ThroughPassage) zoneType = Language.ArmingTroughPassage;
                    }
                }
                else //Обычные зоны
                {
                    if (!ZoneTypes.TryGetValue((ZoneType)(ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0xF), out zoneType))
                        ZoneTypes.TryGetValue(ZoneType.Unused, out zoneType);

                    if ((ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0x40) != 0)
                    {
                        if ((byte)(ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0xF) == (byte)ZoneType.Delayed) zoneType = Language.ThroughPassageOrAlarm;
                        if ((byte)(ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0xF) == (byte)ZoneType.ArmingEdge) zoneType = Language.ArmingImpulse;
                        if ((byte)(ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0xF) == (byte)ZoneType.ThroughPassage) zoneType = Language.ArmingTroughPassage;
                    }
                }

                // When the decoded name is not offered, the zone shows as Immediate. For example,
                // a fire zone on an extender has Fire removed from Types.
                if (Types != null && Types.All(x => x != zoneType)) ZoneTypes.TryGetValue(ZoneType.Immediate, out zoneType);

                // Reading Type has side effects: for any name other than delayed or passage, it
                // forces ArmReadyBypass off in the configuration.
                GetIsArmReadyByPass(zoneType);

                OnPropertyChanged("IsArmReadyBypass");
 

                // A fire zone can never be silent, so its flag is cleared and the option disabled.
                // Any other type re-enables the option but leaves Silent as stored.
                if (zoneType == Language.ZoneFire)
                {
                    Silent = false;
                    OnPropertyChanged("Silent");
                    IsEnabledSilent = false;
                }
                else IsEnabledSilent = true;
                OnPropertyChanged("IsEnabledSilent");

                return zoneType;
            }
            set
            {
                // Order matters here. FillLineTypeDependsOnZoneType and SetSilentIfAlarm24 read
                // the old Type to detect a transition, so they run before SetZoneType stores the
                // new code. Group = Group then reapplies the mask for the new type, and
                // CalcZoneLevels runs after them because the line type may just have been reset.
                var zoneType = ZoneTypes.KeyByValue(value);
                if (!_ifExtender) FillLineTypeDependsOnZoneType(zoneType);
                SetSilentIfAlarm24(zoneType);
                SetZoneType(zoneType);
                Group = Group; //А вдруг зона стала неиспользуемой
                // Clears the group mask bit again when the new type is unused.
                UpdateZonesMaskIfTypeUnused(zoneType);
                CalcZoneLevels();
                // Uses the chosen name, not a re-decoded one, to decide the arm-ready prohibition.
                GetIsArmReadyByPass(value);
                OnPropertyChanged("IsArmReadyBypass");
                OnPropertyChanged("IsChangedType");
            }
        }

        /// <summary>
        /// Исходный тип зоны
        /// </summary>
        public string OriginalType
        {
            // Decodes the original byte the same way as Type, but without its side effects and
            // without the fallback to Immediate for names missing from Types. A fire zone on an
            // extender therefore reads as changed.
            get
            {
                string zoneType = string.Empty;
                if (Number > 52)//Клавитурная зона
                {
                    if(!ZoneTypes.TryGetValue((ZoneType)(ConfigProxyOrig.Configuration.KeyboardZones[Number - 53].ZoneType & 0xF), out zoneType))
                        ZoneTypes.TryGetValue(ZoneType.Unused, out zoneType);
                    if (ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.KeyboardZones[Number - 53].ZoneType & 0x40) != 0)
                    {
                        if ((byte) (ConfigProxyOrig.Configuration.KeyboardZones[Number - 53].ZoneType & 0xF) ==
                            (byte) ZoneType.Delayed) zoneType = Language.ThroughPassageOrAlarm;
                        if ((byte) (ConfigProxyOrig.Configuration.KeyboardZones[Number - 53].ZoneType & 0xF) ==
                            (byte) ZoneType.ArmingEdge) zoneType = Language.ArmingImpulse;
                        if ((byte)(ConfigProxyOrig.Configuration.KeyboardZones[Number - 53].ZoneType & 0xF) ==
                            (byte) ZoneType.ThroughPassage) zoneType = Language.ArmingTroughPassage;
                    }
                }
                else //Обычная зона
                {
                    if(!ZoneTypes.TryGetValue((ZoneType)(ConfigProxyOrig.Configuration.Zones[Number - 1].ZoneType & 0xF), out zoneType))
                        ZoneTypes.TryGetValue(ZoneType.Unused, out zoneType);
                    if (ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.Zones[Number - 1].ZoneType & 0x40) != 0)
                    {
                        if ((byte) (ConfigProxyOrig.Configuration.Zones[Number - 1].ZoneType & 0xF) ==
                            (byte) ZoneType.Delayed) zoneType = Language.ThroughPassageOrAlarm;
                        if ((byte) (ConfigProxyOrig.Configuration.Zones[Number - 1].ZoneType & 0xF) ==
                            (byte) ZoneType.ArmingEdge) zoneType = Language.ArmingImpulse;
                        if ((byte)(ConfigProxyOrig.Configuration.Zones[Number - 1].ZoneType & 0xF) ==
                            (byte)ZoneType.ThroughPassage) zoneType = Language.ArmingTroughPassage;
                    }
                }

                return zoneType;
            }
        }

        /// <summary>
        /// Изменилась ли тип зоны или нет
        /// </summary>
        public bool IsChangedType
        {
            get { return !Type.Equals(OriginalType); }
        }

        /// <summary>
        /// Тихий. Да / Нет
        /// </summary>
        public bool Silent
        {
            // Silent is bit 0x10 of the zone-type byte. This lies outside the low nibble that
            // SetZoneType rewrites, so changing the type keeps it.
            get
            {
                if (Number > 52) return (ConfigProxy.Configuration.KeyboardZones[Number - 53].ZoneType & 0x10) > 0;
                return (ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0x10) > 0;
            }
            set
            {
                if (value)
                {
                    if (Number > 52) ConfigProxy.Configuration.KeyboardZones[Number - 53].ZoneType |= 0x10;
                    else ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= 0x10;
                }
                else
                {
                    // 0xEF clears only bit 0x10.
                    if (Number > 52) ConfigProxy.Configuration.KeyboardZones[Number - 53].ZoneType &= 0xEF;
                    else ConfigProxy.Configuration.Zones[Number - 1].ZoneType &= 0xEF;
                }
                OnPropertyChanged("IsChangedSilent");
            }
        }

        /// <summary>
        /// Исходное значение Тихий - Да / Нет
        /// </summary>
        public bool OriginalSilent
        {
            get
            {
                if (Number > 52) return (ConfigProxyOrig.Configuration.KeyboardZones[Number - 53].ZoneType & 0x10) > 0;
                return (ConfigProxyOrig.Configuration.Zones[Number - 1].ZoneType & 0x10) > 0;
            }
        }

        /// <summary>
        /// Изменилось ли значение Тихий или нет
        /// </summary>
        public bool IsChangedSilent
        {
            get { return !Silent.Equals(OriginalSilent); }
        }

        /// <summary>
        /// Raised by the Line setter after the new line code and levels are stored. It carries the
        /// zero-based zone index, with a string as the sender.
        /// </summary>
        public event EventHandler<GenericEventArgs<int>> EventNumZoneLineChanged;

        /// <summary>
        /// Шлейф сигнализации
        /// </summary>
        public string Line
        {
            // Reading the line also repairs the configuration. A stored line code with no name is
            // replaced by ElectronicEOL, or by NormalClose_2_EOL for a fire zone, and that code is
            // written back. For zones 1 to 5 it then sets the paired zone five numbers higher.
            get
            {
                string lineType = string.Empty;
				// Taken before the null check below, so this getter needs a proxy of the expected
				// type.
				Lun25m2Configuration cfg = ConfigProxy.Configuration;
                if (Number > 52) //Клавиатурная зона
                {
                    if (!LineTypes.TryGetValue((LineType) cfg.KeyboardZones[Number - 53].Line.Type, out lineType))
                    {
                        if (Type != Language.ZoneFire)
                        {
                            LineTypes.TryGetValue(LineType.ElectronicEOL, out lineType);
                            cfg.KeyboardZones[Number - 53].Line.Type = (byte) LineType.ElectronicEOL;
                        }
                        else
                        {
                            LineTypes.TryGetValue(LineType.NormalClose_2_EOL, out lineType);
                            cfg.KeyboardZones[Number - 53].Line.Type = (byte) LineType.NormalClose_2_EOL;
                        }
                    }
                }
                else
                {
                    if (ConfigProxy != null && (cfg.Zones.Length < Number || !LineTypes.TryGetValue((LineType) cfg.Zones[Number - 1].Line.Type, out lineType)))
                    {
                        if (Type != Language.ZoneFire)
                        {
                            LineTypes.TryGetValue(LineType.ElectronicEOL, out lineType);
                            cfg.Zones[Number - 1].Line.Type = (byte) LineType.ElectronicEOL;
                        }
                        else
                        {
                            LineTypes.TryGetValue(LineType.NormalClose_2_EOL, out lineType);
                            cfg.Zones[Number - 1].Line.Type = (byte) LineType.NormalClose_2_EOL;
                        }
                    }
                }
                // Zones 1 to 5 drive zones 6 to 10: index Number + 4 is zone Number + 5, so zone 3
                // sets zone 8. A doubled type gives the partner the code 8 below its own; any
                // other type resets the partner to normally open.
                if (ConfigProxy != null && Number < 6)
                {
                    LineType typeChanged = (LineType) ConfigProxy.Configuration.Zones[Number - 1].Line.Type;
                    if (typeChanged == LineType.Doubled_NO || typeChanged == LineType.Doubled_NC)
                    {
                        ConfigProxy.Configuration.Zones[Number + 4].Line.Type = (byte) ((byte)typeChanged - 8);
                    }
                    else
                    {
                        ConfigProxy.Configuration.Zones[Number + 4].Line.Type = (byte)LineType.NormalOpen;
                    }
                }
                
                return lineType;
            }
            set
            {
                // A null name is ignored entirely, with no notification and no event.
                if (value != null)
                {
                    var lineType = LineTypes.KeyByValue(value);
                    if (ConfigProxy != null)
                    {
                        // Zones 6 to 10 are not written here, because the Line getter derives
                        // their code from zones 1 to 5. Only keyboard zones, zones 1 to 5 and
                        // zones above 10 take the chosen code.
                        if (Number > 52) ConfigProxy.Configuration.KeyboardZones[Number - 53].Line.Type = (byte) lineType;
                        else
                            if ((Number < 6) || (Number > 10))
                            {
                                ConfigProxy.Configuration.Zones[Number - 1].Line.Type = (byte)lineType;
                            }
                    }
                    OnPropertyChanged("IsChangedLine");
                    // The levels depend on the new line code, so they are recalculated after it is
                    // stored.
                    CalcZoneLevels();
                    if(EventNumZoneLineChanged != null)
                        EventNumZoneLineChanged("OnNumZoneLine", new GenericEventArgs<int>(Number - 1));
                }
            }
        }

        /// <summary>
        /// Исходная шлейф сигнализации
        /// </summary>
        public string OriginalLine
        {
            // Falls back differently from Line. For keyboard zones it chooses by the current Type,
            // not OriginalType; for main zones it falls back to the normally-closed name. It never
            // writes to the configuration.
            get
            {
                var lineType = string.Empty;
				Lun25m2Configuration cfg = ConfigProxyOrig.Configuration;
                if (Number > 52) //Клавиатурная зона
                {
                    if (!LineTypes.TryGetValue((LineType)cfg.KeyboardZones[Number - 53].Line.Type, out lineType))
                    {
                        if (Type != Language.ZoneFire)
                        {
                            LineTypes.TryGetValue(LineType.ElectronicEOL, out lineType);
                        }
                        else
                        {
                            LineTypes.TryGetValue(LineType.NormalClose_2_EOL, out lineType);
                        }
                    }
                }
                else
                {
                    if (ConfigProxyOrig != null && (cfg.Zones.Length < Number || !LineTypes.TryGetValue((LineType)cfg.Zones[Number - 1].Line.Type, out lineType)))
                    {
                        LineTypes.TryGetValue(LineType.NormalClose, out lineType);
                    }
                }

                return lineType;
            }
        }

        /// <summary>
        /// Изменилась ли шлейф сигнализации или нет
        /// </summary>
        public bool IsChangedLine
        {
            get { return !Line.Equals(OriginalLine); }
        }

        /// <summary>
        ///Описание
        /// </summary>
        public string TextSms
        {
            get
            {
                // The description is stored as UTF-16 big-endian with room for 20 characters, and
                // every zone, keyboard zones included, uses index Number - 1. The text ends at the
                // first null character or after 20. For example, bytes 00 41 00 42 00 00 give a
                // count of 2 and the string AB from the first 4 bytes.
                byte[] buffer = ConfigProxy.Configuration.DescriptionZone[Number - 1].txt;
                if (buffer == null) return string.Empty;
                var dest = Encoding.BigEndianUnicode.GetChars(buffer);
                int count = 0;
                for (; count < 20; ++count)
                    if (dest[count] == '\0') break;
                if (count > 0)
                {
                    return Encoding.BigEndianUnicode.GetString(buffer, 0, count * 2);
                }

                return string.Empty;
            }
            set
            {
                // The encoded text is copied into a new zeroed 40-byte buffer, so the unused tail
                // reads as the terminator the getter stops at. The length check decodes the bytes
                // with the default encoding; on a single-byte code page that length equals the
                // byte count, which admits at most 40 bytes, or 20 characters. When the check
                // fails nothing is stored, but the change flag is still announced.
                byte[] temp = Encoding.BigEndianUnicode.GetBytes(value);
                if (Encoding.Default.GetString(temp).Length < 41)
                {
                    ConfigProxy.Configuration.DescriptionZone[Number - 1].txt = new byte[40];
                    Array.Copy(temp, 0, ConfigProxy.Configuration.DescriptionZone[Number - 1].txt, 0, temp.Length);
                }
                OnPropertyChanged("IsChangedTextSms");
            }
        }

        /// <summary>
        /// Исходное описание
        /// </summary>
        public string OriginalTextSms
        {
            get
            {
                byte[] buffer = ConfigProxyOrig.Configuration.DescriptionZone[Number - 1].txt;
                if (buffer == null) return string.Empty;
                char[] dest = Encoding.BigEndianUnicode.GetChars(buffer);
                int count = 0;
                for (; count < 20; ++count)
                    if (dest[count] == '\0') break;
                if (count > 0)
                {
                    return Encoding.BigEndianUnicode.GetString(buffer, 0, count * 2);
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Изменилась ли Описание или нет
        /// </summary>
        public bool IsChangedTextSms
        {
            get { return !TextSms.Equals(OriginalTextSms); }
        }

        /// <summary>
        /// Включить/выключить звонок для данной зоны
        /// </summary>
        public bool DoorBell
        {
            get
            {
                // The configuration keeps a disabled flag, so the bell is on when the bit is
                // clear. zoneOffset32 picks the word of doorBellDisabled and zoneIndex32 picks the
                // bit inside it, both from the zero-based number.
                int numZone = (Number - 1).zoneIndex32();
                int numOffset = (Number - 1).zoneOffset32();
                return (ConfigProxy.Configuration.doorBellDisabled[numOffset] & (1 << numZone)) <= 0;
            }
            set
            {
                int numZone = (Number - 1).zoneIndex32();
                int numOffset = (Number - 1).zoneOffset32();
                if (value)
                {
                    ConfigProxy.Configuration.doorBellDisabled[numOffset] &= ~(uint) (1 << numZone);
                }
                else
                {
                    ConfigProxy.Configuration.doorBellDisabled[numOffset] |= (uint) (1 << numZone);
                }
                OnPropertyChanged("IsChangedDoorBell");
            }
        }
        public bool OriginalDoorBell
        {
            get
            {
                int numZone = (Number - 1).zoneIndex32();
                int numOffset = (Number - 1).zoneOffset32();
                return (ConfigProxyOrig.Configuration.doorBellDisabled[numOffset] & (1 << numZone)) == 0;
            }
        }

        /// <summary>
        /// Изменилось ли включение/выключение звонка для данной зоны
        /// </summary>
        public bool IsChangedDoorBell
        {
            get { return !DoorBell.Equals(OriginalDoorBell); }
        }

        /// <summary>
        /// Clears the zone from both group masks when the type is unused.
        /// </summary>
        protected void UpdateZonesMaskIfTypeUnused(ZoneType zoneType)
        {
            if (zoneType == ZoneType.Unused) UpdateZoneMask(-1);
        }

        /// <summary>
        /// Если тип зоны Круглосуточная то, тихом делаем в "Да"
        /// </summary>
        /// <param name="zoneType"></param>
        private void SetSilentIfAlarm24(ZoneType zoneType)
        {
            // Reads the type still stored, so this must run before SetZoneType. Only a change into
            // or out of the 24-hour type touches Silent; a zone staying 24-hour keeps whatever the
            // user set.
            ZoneType previousZoneType = ZoneTypes.KeyByValue(Type);
            if (previousZoneType == ZoneType.Alarm24 && zoneType == ZoneType.Alarm24) return;

            if (zoneType == ZoneType.Alarm24 && previousZoneType != ZoneType.Alarm24)
            {
                Silent = true;
                OnPropertyChanged("Silent");
            }
            else if ((zoneType != ZoneType.Alarm24 && previousZoneType == ZoneType.Alarm24))
            {
                //Если уже не Круглосуточная и до этого была круглосуточной, то тихом делаем в "Нет"
                Silent = false;
                OnPropertyChanged("Silent");
            }
        }

        /// <summary>
        /// The zone-type byte keeps the base type in its low four bits, the silent flag at 0x10 and
        /// the variant flag at 0x40. Masking with 0xF0 replaces only the low nibble, so Silent and
        /// the other high bits survive. The three variant types are stored as their base type with
        /// 0x40 set; for example, passage-or-alarm becomes Delayed plus 0x40. Every other type
        /// clears 0x40 first.
        /// </summary>
        protected void SetZoneType(ZoneType value)
        {
            if (ConfigProxy == null) return;

            if (Number > 52) //Клавиатурные зоны
            {
                switch (value)
                {
                    case ZoneType.DelayedOrAlarm:
                        {//Специальная обработка для задержанный/тревога
                            value = ZoneType.Delayed;
                            ConfigProxy.Configuration.KeyboardZones[Number - 53].ZoneType &= 0xF0;
                            ConfigProxy.Configuration.KeyboardZones[Number - 53].ZoneType |= (byte)value;

                            ConfigProxy.Configuration.KeyboardZones[Number - 53].ZoneType |= 0x40;//выставляем видимость задержанный/тревога или выключаем
                            break;
                        }
                    case ZoneType.ArmingImpulse:
                        {//Специальная обработка для тревоги с импульсными тревогами
                            value = ZoneType.ArmingEdge;
                            ConfigProxy.Configuration.KeyboardZones[Number - 53].ZoneType &= 0xF0;
                            ConfigProxy.Configuration.KeyboardZones[Number - 53].ZoneType |= (byte)value;

                            ConfigProxy.Configuration.KeyboardZones[Number - 53].ZoneType |= 0x40;//выставляем видимость задержанный/тревога или выключаем
                            break;
                        }
                    case ZoneType.ArmingTroughPassage:
                        {//Специальная обработка для вход/выход с тревогой на проход
                            value = ZoneType.ThroughPassage;
                            ConfigProxy.Configuration.KeyboardZones[Number - 53].ZoneType &= 0xF0;
                            ConfigProxy.Configuration.KeyboardZones[Number - 53].ZoneType |= (byte)value;

                            ConfigProxy.Configuration.KeyboardZones[Number - 53].ZoneType |= 0x40;//выставляем видимость ВхВыхВсТ или выключаем
                            break;
                        }
                    default:
                        {
                            // 0xBF clears only bit 0x40.
                            ConfigProxy.Configuration.KeyboardZones[Number - 53].ZoneType = (byte)(ConfigProxy.Configuration.KeyboardZones[Number - 53].ZoneType & 0xbf);//выключаем 6-й бит
                            ConfigProxy.Configuration.KeyboardZones[Number - 53].ZoneType &= 0xF0;
                            ConfigProxy.Configuration.KeyboardZones[Number - 53].ZoneType |= (byte)value;
                            break;
                        }
                }
            }
            else //Обычные зоны
            {
                switch (value)
                {
                    case ZoneType.DelayedOrAlarm:
                        {//Специальная обработка для задержанный/тревога
                            value = ZoneType.Delayed;
                            ConfigProxy.Configuration.Zones[Number - 1].ZoneType &= 0xF0;
                            ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= (byte)value;

                            ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= 0x40;//выставляем видимость задержанный/тревога или выключаем
                            break;
                        }
                    case ZoneType.ArmingImpulse:
                        {//Специальная обработка для тревоги с импульсными тревогами
                            value = ZoneType.ArmingEdge;
                            ConfigProxy.Configuration.Zones[Number - 1].ZoneType &= 0xF0;
                            ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= (byte)value;

                            ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= 0x40;//выставляем видимость задержанный/тревога или выключаем
                            break;
                        }
                    case ZoneType.ArmingTroughPassage:
                        {//Специальная обработка для вход/выход с тревогой на проход
                            value = ZoneType.ThroughPassage;
                            ConfigProxy.Configuration.Zones[Number - 1].ZoneType &= 0xF0;
                            ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= (byte)value;

                            ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= 0x40;//выставляем видимость ВхВыхВсТ или выключаем
                            break;
                        }
                    default:
                        {
                            ConfigProxy.Configuration.Zones[Number - 1].ZoneType = (byte)(ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0xbf);//выключаем 6-й бит
                            ConfigProxy.Configuration.Zones[Number - 1].ZoneType &= 0xF0;
                            ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= (byte)value;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Only the two EOL_2 line types are offered for fire zones.
        /// </summary>
        private bool isLineFire(LineType line)
        {
            return (line == LineType.EOL_2_NC || line == LineType.EOL_2_NO);
        }

        private int DefaultLineValue(ZoneType zoneType)
        {
            // Index into the filtered Lines list used when a zone switches between fire and
            // non-fire: the first fire line or the fourth non-fire line.
            return zoneType == ZoneType.Fire ? 0 : 3;
        }

        /// <summary>
        /// Rebuilds Lines for the incoming type every time it is called: fire zones get only the
        /// two EOL_2 lines, and other zones get every other line type. Only when the zone crosses
        /// between fire and non-fire does it also assign a default line through the Line setter.
        /// That setter writes the code, recalculates the levels and raises EventNumZoneLineChanged.
        /// </summary>
        private void FillLineTypeDependsOnZoneType(ZoneType zoneType)
        {
            LineTypes.Remove(LineType.EOL);

            var linesTypes = zoneType == ZoneType.Fire
               ? LineTypes.Where(x => isLineFire(x.Key))
               : LineTypes.Where(x => !isLineFire(x.Key));

            Lines = linesTypes.Select(x => x.Value).ToList();
            OnPropertyChanged("Lines");


            // Type still returns the old type here, because the caller has not yet stored the new
            // one.
            var currentZoneType = ZoneTypes.KeyByValue(Type);
            if ((currentZoneType == ZoneType.Fire && zoneType == ZoneType.Fire) ||
                (currentZoneType != ZoneType.Fire && zoneType != ZoneType.Fire))
                return;

            Line = Lines[DefaultLineValue(zoneType)];
            OnPropertyChanged("Line");
            OnPropertyChanged("Group");
        }


        public int KeyboardNumber { get; set; }

        /// <summary>
        /// Selects a zone type by its position in ZoneTypes; a lookup that yields a name goes
        /// through the full Type setter.
        /// </summary>
        public void SetZoneTypeByKeypress(int number)
        {
            var zoneType = ZoneTypes.GetValueByIndex(number);
            if (zoneType != string.Empty)
            {
                Type = zoneType;
                OnPropertyChanged("Type");
            }
        }

        #region Overrides of DecoratorViewModelBase

        /// <summary>
        /// Refreshes the zone after the configuration changes. The line list is rebuilt only for
        /// non-extender zones and only when FromWhomUpdate equals 333. The levels are then
        /// recalculated and the bindings refreshed, and Group = Group rewrites the mask bits from
        /// the stored group.
        /// </summary>
        public override void Update()
        {
            if (!_ifExtender)
            {
                ZoneType zoneType = ZoneTypes.KeyByValue(Type);
                if(_varG.FromWhomUpdate == 333)
                    FillLineTypeDependsOnZoneType(zoneType);
            }

            CalcZoneLevels();
            base.UpdateBinding(this);
            Group = Group;
        }

        #endregion

        /// <summary>
        /// Zones 6 to 10 count as enabled only while their partner among zones 1 to 5 uses a
        /// doubled line type; the partner is at index Number - 6, so zone 8 checks zone 3. Every
        /// other zone is enabled.
        /// </summary>
        private bool IsEnableZoneLine()
        {
            if (Number > 5 && Number < 11)
            {
                var tType = (LineType)ConfigProxy.Configuration.Zones[Number - 6].Line.Type;
                return (tType == LineType.Doubled_NO || tType == LineType.Doubled_NC);
            }

            return true;
        }

        /// <summary>
        /// First clears this zone's bit in both groups, so a zone belongs to at most one group.
        /// Values 1 and 2 then set the bit in group value - 1, while 0, negative values and values
        /// above 2 leave it cleared. The bit is set only for an enabled zone: for zones up to 22
        /// whose bit index lies in 10 to 21, the matching EnableTAN bit must be set, each bit
        /// covering three indices; otherwise IsEnableZoneLine decides.
        /// </summary>
        public void UpdateZoneMask(int value)
        {
            if(ConfigProxy == null) return;
		    Lun25m2Configuration cfg = ConfigProxy.Configuration;
            int zoneoffet = (Number - 1).zoneOffset32();
            int zoneindex = (Number - 1).zoneIndex32();

            for (int i = 0; i < 2; i++)
                cfg.Groups[i].ZonesMask[zoneoffet] &= ~(uint)(1 << zoneindex);

            if(value <= 0) return;
            if (value <= 2)
            {
                uint cur_mask = (uint)(1 << zoneindex);
                int group_num = value - 1;
                // Example: bit index 14 falls in 13 to 15, so it is set only when EnableTAN has
                // 0x4.
                if (zoneindex >= 10 && zoneindex < 22 &&
                    (Number - 1) < 22)
                {
                    if (zoneindex >= 10 && zoneindex < 13 && (cfg.EnableTAN & 0x2) == 0x2) cfg.Groups[group_num].ZonesMask[zoneoffet] |= cur_mask;
                    if (zoneindex >= 13 && zoneindex < 16 && (cfg.EnableTAN & 0x4) == 0x4) cfg.Groups[group_num].ZonesMask[zoneoffet] |= cur_mask;
                    if (zoneindex >= 16 && zoneindex < 19 && (cfg.EnableTAN & 0x8) == 0x8) cfg.Groups[group_num].ZonesMask[zoneoffet] |= cur_mask;
                    if (zoneindex >= 19 && zoneindex < 22 && (cfg.EnableTAN & 0x10) == 0x10) cfg.Groups[group_num].ZonesMask[zoneoffet] |= cur_mask;
                }
                else if (IsEnableZoneLine())
                {
                    cfg.Groups[group_num].ZonesMask[zoneoffet] |= cur_mask;
                }
            }
        }

        /// <summary>
        /// Запретить взятие на охрану
        /// </summary>
        public bool IsArmReadyBypass { get; private set; }

        /// <summary>
        /// Only the delayed and passage names allow the prohibition. For any other name, including
        /// the three variant names, ArmReadyBypass is forced off in the configuration and
        /// announced.
        /// </summary>
        private void GetIsArmReadyByPass(string zoneType)
        {
            IsArmReadyBypass = (zoneType == Language.ZoneDelayed || zoneType == Language.ZonePassage);
            if (IsArmReadyBypass) return;

            ArmReadyBypass = IsArmReadyBypass;
            OnPropertyChanged("ArmReadyBypass");
        }
    }
}
