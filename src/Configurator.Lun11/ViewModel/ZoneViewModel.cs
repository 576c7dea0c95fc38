/*
 * Edits one wired zone, Zones[Number - 1] of the configuration: its type, line type, group, silent
 * flag and arm-ready bypass bit, with Original* values and IsChanged* flags read from the original
 * proxy. The type byte keeps the base type in the low nibble, silent in 0x10 and the sub-type flag
 * in 0x40; groups are stored 0-based and shown 1-based. The Type setter picks a matching line,
 * resets silent, rewrites the byte and re-applies the group. The Group setter updates the group
 * zone masks and, for extender zones, the extender masks. The line type decides the levels written
 * by CalcZoneLevels.
 */
using System.Collections.Generic;
using System.Linq;
using Languages;
using NorbeRex.Lun11.Extensions;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.Model.Consts;
using NorbeRex.Lun11.Model.Enums;

namespace NorbeRex.Lun11.ViewModel
{
    /// <summary>
    /// Проводная зона LUN-11: 1..8 - зоны прибора, 9..128 - зоны расширителей, 129..144 - зоны клавиатур.
    /// </summary>
    public class ZoneViewModel : DecoratorViewModelBase
    {
        /// <summary> Типы зон LUN-11 </summary>
        private static readonly Dictionary<ZoneType, string> Lun11ZoneTypes = new Dictionary<ZoneType, string>
        {
            {ZoneType.NotUsed,          Language.NotUsed},
            {ZoneType.Alarm,            Language.ZoneAlarm},
            {ZoneType.NC24HourUnsilent, Language.Zone24Hour},
            {ZoneType.DelayedWithDelay, Language.ZoneDelayed},
            {ZoneType.PassageWithDelay, Language.ZonePassage},
            {ZoneType.ArmingEdge,       Language.ZoneArmingEdge},
            {ZoneType.Fire,             Language.ZoneFire},
            {ZoneType.StayAtHome,       Language.ZoneStayAtHome}
        };

        /// <summary> Типы зон, которые добавляет LUN-11M </summary>
        private static readonly Dictionary<ZoneType, string> Lun11MZoneTypes = new Dictionary<ZoneType, string>
        {
            {ZoneType.GeneralAlarm,          Language.GeneralAlarm},
            {ZoneType.ThroughPassageOrAlarm, Language.ThroughPassageOrAlarm},
            {ZoneType.ArmingImpulse,         Language.ArmingImpulse}
        };

        /// <summary> Подтип (бит 0x40): тип хранится как базовый тип с этим битом </summary>
        private static readonly Dictionary<ZoneType, ZoneType> SubTypes = new Dictionary<ZoneType, ZoneType>
        {
            {ZoneType.ThroughPassageOrAlarm, ZoneType.DelayedWithDelay},
            {ZoneType.ArmingImpulse,         ZoneType.ArmingEdge}
        };

        private const byte SubTypeFlag = 0x40;
        private const byte SilentFlag = 0x10;

        /// <summary>
        /// True for zones above ZonesPerLun up to MaxZones; only these get the fire type, line
        /// filtering and extender-mask updates.
        /// </summary>
        private readonly bool _ifExtender;
        private readonly bool _isLun11M;
        /// <summary>
        /// Per instance; Lines filters these entries by _fireLines.
        /// </summary>
        private Dictionary<LineType, string> _lineTypes;
        /// <summary>
        /// Set only by FillLineTypeDependsOnZoneType, so it stays false for zones that are not
        /// extender zones.
        /// </summary>
        private bool _fireLines;
        protected List<string> _types;

        public ZoneViewModel(BaseLun11ConfigurationProxy model, int number)
            : this(model, number, false)
        {
        }

        /// <summary>
        /// ZoneTypes is a per-instance copy, extended when isLun11M is set. _types must be filled
        /// before Type = Type, since the Type getter checks it. That round trip normalises the
        /// stored byte: a non-extender zone stored as Fire reads as the alarm label and is
        /// rewritten as Alarm. Group = Group clamps the stored group and re-applies the masks.
        /// </summary>
        public ZoneViewModel(BaseLun11ConfigurationProxy model, int number, bool isLun11M)
            : base(model)
        {
            _isLun11M = isLun11M;
            Number = number;
            _ifExtender = number > Lun11Consts.ZonesPerLun && number <= Lun11Consts.MaxZones;

            ZoneTypes = new Dictionary<ZoneType, string>(Lun11ZoneTypes);
            if (isLun11M)
                foreach (var item in Lun11MZoneTypes)
                    ZoneTypes.Add(item.Key, item.Value);

            _lineTypes = new Dictionary<LineType, string>
            {
                {LineType.NormalOpen,               Language.LineNormalOpen},
                {LineType.EOL,                      Language.LineEOL},
                {LineType.EOLNormalClose,           Language.LineEOLNormalClose},
                {LineType.EOLNormalOpen,            Language.LineEOLNormalOpenClose},
                {LineType.NormalOpen2EOL,           Language.LineNormalOpen2EOL},
                {LineType.NormalClose2EOL,          Language.LineNormalClose2EOL},
                {LineType.WireWithBatteryDebugging, Language.KeyboardZone}
            };

            _types = _ifExtender
                ? new List<string>(ZoneTypes.Values)
                : new List<string>(ZoneTypes.Values.Where(x => x != Language.ZoneFire));

            Type = Type;
            Group = Group;

            Update();
        }

        #region Properties

        /// <summary> Номер зоны (с 1) </summary>
        public int Number { get; set; }

        /// <summary> Номер клавиатуры (для зон клавиатур) </summary>
        public int KeyboardNumber { get; set; }

        /// <summary> Типы зон этой зоны (ключ - значение в EEPROM) </summary>
        public Dictionary<ZoneType, string> ZoneTypes { get; private set; }

        /// <summary> Типы шлейфов этой зоны </summary>
        public Dictionary<LineType, string> _LineTypes
        {
            get { return _lineTypes; }
            set { _lineTypes = value; }
        }

        public virtual List<string> Types
        {
            get { return _types; }
            set { _types = value; }
        }

        /// <summary> Шлейфы, допустимые для типа зоны (пожарные или охранные) </summary>
        public List<string> Lines
        {
            // Fire zones get the two 2EOL lines, and every other zone gets the remaining lines.
            get { return _lineTypes.Where(x => IsLineFire(x.Key) == _fireLines).Select(x => x.Value).ToList(); }
        }

        public bool IsArmReadyBypass { get; private set; }

        private Lun11ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun11ConfigurationProxy; }
        }

        private Lun11ConfigurationProxy ConfigProxyOrig
        {
            // Null when there is no model or when the original is not a Lun11ConfigurationProxy.
            get { return _model == null ? null : _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy; }
        }

        /// <summary>
        /// True only when the proxy has a zone array long enough to hold Number.
        /// </summary>
        private bool HasZone(Lun11ConfigurationProxy proxy)
        {
            return proxy != null && proxy.Configuration != null && proxy.Configuration.Zones != null &&
                   proxy.Configuration.Zones.Length >= Number;
        }

        /// <summary>
        /// The getter writes MaxGroups - 1 back when the stored group is out of range, returns the
        /// stored value plus 1, and re-applies the zone mask on every read.
        /// </summary>
        public virtual byte Group
        {
            get
            {
                if (!HasZone(ConfigProxy)) return 0;
                if (ConfigProxy.Configuration.Zones[Number - 1].Group >= Lun11Consts.MaxGroups)
                    ConfigProxy.Configuration.Zones[Number - 1].Group = Lun11Consts.MaxGroups - 1; //испорченный буфер

                var group = (byte)(ConfigProxy.Configuration.Zones[Number - 1].Group + 1);
                UpdateZoneMask(GetStoredZoneType(ConfigProxy) != ZoneType.NotUsed ? group : -1);
                return group;
            }
            set
            {
                if (!HasZone(ConfigProxy)) return;
                // Rejects out-of-range values; raising Group lets bindings read back the stored
                // value.
                if (value <= 0 || value > Lun11Consts.MaxGroups)
                {
                    OnPropertyChanged("Group");
                    return;
                }
                ConfigProxy.Configuration.Zones[Number - 1].Group = (byte)(value - 1);
                OnPropertyChanged("IsChangedGroup");

                UpdateZoneMask(GetStoredZoneType(ConfigProxy) != ZoneType.NotUsed ? value : -1);

                // A group change on an extender zone can change which groups its extender belongs
                // to.
                if (_ifExtender) UpdateExtendersMask();
            }
        }

        public virtual string Type
        {
            get
            {
                string zoneType;
                if (!ZoneTypes.TryGetValue(GetStoredZoneType(ConfigProxy), out zoneType))
                    ZoneTypes.TryGetValue(ZoneType.NotUsed, out zoneType);
                if (Types != null && Types.All(x => x != zoneType))
                    ZoneTypes.TryGetValue(ZoneType.Alarm, out zoneType);

                GetIsArmReadyByPass(zoneType);
                OnPropertyChanged("IsArmReadyBypass");
                return zoneType;
            }
            // Unknown labels are ignored. FillLineTypeDependsOnZoneType and SetSilentIfAlarm24
            // must run before SetZoneType, because both compare against the type still stored.
            // Group = Group then re-applies the mask for the new type, and levels are recalculated
            // because the line may have changed.
            set
            {
                if (value == null || !ZoneTypes.ContainsValue(value)) return;
                var zoneType = ZoneTypes.FindKeyByValue(value);
                if (_ifExtender) FillLineTypeDependsOnZoneType(zoneType);
                SetSilentIfAlarm24(zoneType);
                SetZoneType(zoneType);

                Group = Group;
                if (zoneType == ZoneType.NotUsed) UpdateZoneMask(-1);

                CalcZoneLevels();

                GetIsArmReadyByPass(value);
                OnPropertyChanged("IsArmReadyBypass");
                OnPropertyChanged("IsChangedType");
            }
        }

        public string Line
        {
            // An unknown stored line is replaced by a default and written back: NormalOpen2EOL for
            // fire zones, EOLNormalOpen for all others.
            get
            {
                if (!HasZone(ConfigProxy)) return string.Empty;
                string lineType;
                if (!_lineTypes.TryGetValue((LineType)ConfigProxy.Configuration.Zones[Number - 1].Line.Type, out lineType))
                {
                    var line = GetStoredZoneType(ConfigProxy) == ZoneType.Fire ? LineType.NormalOpen2EOL : LineType.EOLNormalOpen;
                    _lineTypes.TryGetValue(line, out lineType);
                    ConfigProxy.Configuration.Zones[Number - 1].Line.Type = (byte)line;
                }
                return lineType;
            }
            set
            {
                // An unknown label changes nothing, but the notification and the level
                // recalculation still run.
                if (value != null && _lineTypes.ContainsValue(value) && HasZone(ConfigProxy))
                    ConfigProxy.Configuration.Zones[Number - 1].Line.Type = (byte)_lineTypes.FindKeyByValue(value);
                OnPropertyChanged("IsChangedLine");
                CalcZoneLevels();
            }
        }

        /// <summary> Тихая тревога </summary>
        public bool Silent
        {
            get { return HasZone(ConfigProxy) && (ConfigProxy.Configuration.Zones[Number - 1].ZoneType & SilentFlag) > 0; }
            // ~SilentFlag is an int, hence the unchecked cast to the byte mask 0xEF.
            set
            {
                if (HasZone(ConfigProxy))
                {
                    if (value)
                        ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= SilentFlag;
                    else
                        ConfigProxy.Configuration.Zones[Number - 1].ZoneType &= unchecked((byte)~SilentFlag);
                }
                OnPropertyChanged("IsChangedSilent");
            }
        }

        /// <summary> Не проверять зону при постановке </summary>
        public bool ArmReadyBypass
        {
            get { return GetArmReadyBypass(ConfigProxy); }
            set
            {
                if (ConfigProxy != null)
                {
                    if (value)
                        ConfigProxy.Configuration.ArmReadyBypassZoneMask[(Number - 1).zoneOffset32()] |= (uint)(1 << (Number - 1).zoneIndex32());
                    else
                        ConfigProxy.Configuration.ArmReadyBypassZoneMask[(Number - 1).zoneOffset32()] &= ~(uint)(1 << (Number - 1).zoneIndex32());
                }
                OnPropertyChanged("IsChangedArmReadyBypass");
            }
        }

        #endregion

        #region Original / changed

        /// <summary>
        /// Clamps out-of-range values like Group does but, unlike it, writes nothing back.
        /// </summary>
        public byte OriginalGroup
        {
            get
            {
                if (!HasZone(ConfigProxyOrig)) return 0;
                var group = ConfigProxyOrig.Configuration.Zones[Number - 1].Group;
                return (byte)((group >= Lun11Consts.MaxGroups ? Lun11Consts.MaxGroups - 1 : group) + 1);
            }
        }

        public string OriginalType
        {
            get
            {
                string zoneType;
                if (!ZoneTypes.TryGetValue(GetStoredZoneType(ConfigProxyOrig), out zoneType))
                    ZoneTypes.TryGetValue(ZoneType.NotUsed, out zoneType);
                return zoneType;
            }
        }

        /// <summary>
        /// Falls back to the EOL label without writing back, which is a different default from the
        /// one Line uses; empty when there is no original zone.
        /// </summary>
        public string OriginalLine
        {
            get
            {
                string lineType = string.Empty;
                if (HasZone(ConfigProxyOrig) &&
                    !_lineTypes.TryGetValue((LineType)ConfigProxyOrig.Configuration.Zones[Number - 1].Line.Type, out lineType))
                    _lineTypes.TryGetValue(LineType.EOL, out lineType);
                return lineType ?? string.Empty;
            }
        }

        public bool OriginalSilent
        {
            get { return HasZone(ConfigProxyOrig) && (ConfigProxyOrig.Configuration.Zones[Number - 1].ZoneType & SilentFlag) > 0; }
        }

        public bool OriginalArmReadyBypass
        {
            get { return GetArmReadyBypass(ConfigProxyOrig); }
        }

        /// <summary>
        /// This and the other change flags are false when there is no original proxy.
        /// </summary>
        public bool IsChangedGroup
        {
            get { return ConfigProxyOrig != null && !Group.Equals(OriginalGroup); }
        }

        public bool IsChangedType
        {
            get { return ConfigProxyOrig != null && !Equals(Type, OriginalType); }
        }

        public bool IsChangedLine
        {
            get { return ConfigProxyOrig != null && !Equals(Line, OriginalLine); }
        }

        public bool IsChangedSilent
        {
            get { return ConfigProxyOrig != null && !Silent.Equals(OriginalSilent); }
        }

        public bool IsChangedArmReadyBypass
        {
            get { return ConfigProxyOrig != null && !ArmReadyBypass.Equals(OriginalArmReadyBypass); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Тип зоны, записанный в конфигурации (с учётом подтипа 0x40)
        /// </summary>
        private ZoneType GetStoredZoneType(Lun11ConfigurationProxy proxy)
        {
            if (!HasZone(proxy)) return ZoneType.NotUsed;
            // Only the low nibble and bit 0x40 are read, so silent and other high bits are
            // ignored. A stored DelayedWithDelay with 0x40 reads as ThroughPassageOrAlarm when
            // that type is offered, and as DelayedWithDelay otherwise.
            var raw = proxy.Configuration.Zones[Number - 1].ZoneType;
            var zoneType = (ZoneType)(raw & 0x0F);
            if ((raw & SubTypeFlag) != 0)
            {
                foreach (var subType in SubTypes)
                    if (subType.Value == zoneType && ZoneTypes.ContainsKey(subType.Key))
                        return subType.Key;
            }
            return zoneType;
        }

        /// <summary>
        /// A missing mask reads as false; the bit is found from Number - 1.
        /// </summary>
        private bool GetArmReadyBypass(Lun11ConfigurationProxy proxy)
        {
            return proxy != null && proxy.Configuration.ArmReadyBypassZoneMask != null &&
                   (proxy.Configuration.ArmReadyBypassZoneMask[(Number - 1).zoneOffset32()] & (1u << (Number - 1).zoneIndex32())) != 0;
        }

        /// <summary>
        /// Записать тип зоны (подтипы - базовый тип с битом 0x40), бит "тихая" сохраняется
        /// </summary>
        protected void SetZoneType(ZoneType value)
        {
            if (!HasZone(ConfigProxy)) return;
            ZoneType baseType;
            // Keeping the high nibble preserves silent. For example, a silent sub-type zone set to
            // Alarm keeps 0x10, loses 0x40 and gets Alarm's low nibble.
            byte raw = (byte)(ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0xF0);
            if (SubTypes.TryGetValue(value, out baseType))
                raw = (byte)(raw | SubTypeFlag | (byte)baseType);
            else
                raw = (byte)((raw & unchecked((byte)~SubTypeFlag)) | ((byte)value & 0x0F));
            ConfigProxy.Configuration.Zones[Number - 1].ZoneType = raw;
        }

        /// <summary>
        /// 24-часовая зона по умолчанию тихая
        /// </summary>
        protected void SetSilentIfAlarm24(ZoneType zoneType)
        {
            // Acts only on a change into or out of NC24HourUnsilent: entering turns silent on,
            // leaving turns it off, and any other change keeps the user's silent setting.
            var current = GetStoredZoneType(ConfigProxy);
            if ((current == ZoneType.NC24HourUnsilent) == (zoneType == ZoneType.NC24HourUnsilent))
                return;

            Silent = zoneType == ZoneType.NC24HourUnsilent;
            OnPropertyChanged("Silent");
        }

        private static bool IsLineFire(LineType line)
        {
            return line == LineType.NormalOpen2EOL || line == LineType.NormalClose2EOL;
        }

        private static int DefaultLineValue(ZoneType zoneType)
        {
            // Returns an index into the filtered Lines list, not a LineType: 0 for fire and 3
            // otherwise; the caller clamps it to the list's last entry.
            return zoneType == ZoneType.Fire ? 0 : 3;
        }

        /// <summary>
        /// Пожарной зоне - пожарные шлейфы, остальным - охранные; при переходе пожар/не пожар шлейф ставится по умолчанию
        /// </summary>
        protected void FillLineTypeDependsOnZoneType(ZoneType zoneType)
        {
            var isFire = zoneType == ZoneType.Fire;
            _fireLines = isFire;
            OnPropertyChanged("Lines");

            // Crossing between fire and non-fire is the only case that resets the line. Update
            // calls this with the stored type, so there it only refreshes _fireLines.
            var wasFire = GetStoredZoneType(ConfigProxy) == ZoneType.Fire;
            var lines = Lines;
            if (wasFire == isFire || lines.Count == 0) return;

            Line = lines[System.Math.Min(DefaultLineValue(zoneType), lines.Count - 1)];
            OnPropertyChanged("Line");
            OnPropertyChanged("Group");
        }

        /// <summary>
        /// Уровни шлейфа по его типу (только проводные зоны прибора и расширителей)
        /// </summary>
        protected void CalcZoneLevels()
        {
            if (Number > Lun11Consts.MaxZones || !HasZone(ConfigProxy)) return;
            // Each case writes three thresholds. NormalClose and NormalOpen use the NoNc middle
            // and high levels, NormalOpen2EOL starts at the fire minimum, NormalClose2EOL has its
            // own set, and every other line gets the guard set.
            switch ((LineType)ConfigProxy.Configuration.Zones[Number - 1].Line.Type)
            {
                case LineType.NormalClose:
                case LineType.NormalOpen:
                    ConfigProxy.Configuration.Zones[Number - 1].Line.Level = new ushort[] { Lun11Consts.MinGuardLevel, Lun11Consts.NoNcMiddleLevel, Lun11Consts.NoNcHighLevel };
                    break;
                case LineType.NormalOpen2EOL:
                    ConfigProxy.Configuration.Zones[Number - 1].Line.Level = new ushort[] { Lun11Consts.MinFireLevel, Lun11Consts.MiddleLevel, Lun11Consts.HighLevel };
                    break;
                case LineType.NormalClose2EOL:
                    ConfigProxy.Configuration.Zones[Number - 1].Line.Level = new ushort[] { Lun11Consts.Eol2NcMinLevel, Lun11Consts.Eol2NcMiddleLevel, Lun11Consts.Eol2NcHighLevel };
                    break;
                default:
                    ConfigProxy.Configuration.Zones[Number - 1].Line.Level = new ushort[] { Lun11Consts.MinGuardLevel, Lun11Consts.MiddleLevel, Lun11Consts.HighLevel };
                    break;
            }
        }

        /// <summary>
        /// Маска расширителя в группах: расширитель входит в группы своих зон
        /// </summary>
        public static void _UpdateExtendersMask(int extender, byte[] groups, ref Lun11Configuration conf)
        {
            // Extender n uses bit n - 1 of each group's ExtendersMask. The bit is cleared
            // everywhere, then set in each listed group; the list holds 0-based stored indices,
            // and those of MaxGroups or more are skipped. conf is passed by ref so the writes
            // reach the caller's configuration.
            for (int i = 0; i < conf.Groups.Length; i++)
                conf.Groups[i].ExtendersMask &= (ushort)~(1 << (extender - 1));

            foreach (var group in groups)
            {
                if (group < Lun11Consts.MaxGroups)
                    conf.Groups[group].ExtendersMask |= (ushort)(1 << (extender - 1));
            }
        }

        protected void UpdateExtendersMask()
        {
            if (ConfigProxy == null) return;
            // extender is 1-based. The range covers that extender's zone indices, which start
            // after the device's ZonesPerLun zones, and the groups of all those zones are
            // collected, unused zones included.
            int extender = Lun11ConfigurationProxy.GetExtenderNumberByZone(Number - 1) + 1;
            var groups = Enumerable.Range((extender - 1) * Lun11Consts.ZonesPerExtender + Lun11Consts.ZonesPerLun, Lun11Consts.ZonesPerExtender)
                .Select(i => ConfigProxy.Configuration.Zones[i].Group).Distinct().ToArray();
            _UpdateExtendersMask(extender, groups, ref ConfigProxy.Configuration);
        }

        /// <summary>
        /// Зона входит только в маску своей группы (group с 1; меньше 1 - ни в одну)
        /// </summary>
        public void UpdateZoneMask(int group)
        {
            // Every group's bit is cleared first, so the zone ends up in at most one mask; a value
            // above MaxGroups also leaves it in none.
            if (ConfigProxy == null) return;
            int bit = Number - 1;
            foreach (var g in ConfigProxy.Configuration.Groups)
                g.ZonesMask[bit.zoneOffset32()] &= ~(1u << bit.zoneIndex32());

            if (group <= 0 || group > Lun11Consts.MaxGroups) return;
            ConfigProxy.Configuration.Groups[group - 1].ZonesMask[bit.zoneOffset32()] |= 1u << bit.zoneIndex32();
        }

        public void SetZoneTypeByKeypress(int number)
        {
            // The index counts only the types this zone offers, so Fire is skipped for zones that
            // are not extender zones.
            var value = ZoneTypes.Where(x => Types.Contains(x.Value)).ToDictionary(x => x.Key, x => x.Value).GetValueByIndex(number);
            if (value == string.Empty) return;
            Type = value;
            OnPropertyChanged("Type");
        }

        protected void GetIsArmReadyByPass(string zoneType)
        {
            IsArmReadyBypass = zoneType == Language.ZoneDelayed || zoneType == Language.ZonePassage;
            // Delayed and passage zones keep a set bypass bit; for other types a set bit is
            // cleared.
            if (IsArmReadyBypass) return;
            if (ArmReadyBypass) ArmReadyBypass = false;
            OnPropertyChanged("ArmReadyBypass");
        }

        public override void Update()
        {
            // Extender zones refresh their line filter from the stored type. Raising Group makes
            // bindings re-read it, and its getter re-applies the zone mask.
            if (_ifExtender)
                FillLineTypeDependsOnZoneType(GetStoredZoneType(ConfigProxy));
            CalcZoneLevels();
            OnPropertyChanged("Group");
            UpdateBinding(this);
        }

        #endregion
    }
}
