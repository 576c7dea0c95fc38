/*
 * Presents one zone of a stored configuration for editing. It turns the zone's packed ZoneType
 * byte, line code, 0-based group and per-zone mask bits into display texts and 1-based numbers,
 * and writes them back. Every accessor indexes Zones[Number - 1], so Number must be set first.
 * Setting Type runs a fixed chain: refresh the allowed lines, write the type bits, re-apply group
 * membership, recompute line levels, then adjust Silent and the bypass. Original* properties read
 * the same fields from the original proxy, and IsChanged* compare the two. The lookup maps are
 * static, so edits made by one instance are seen by all.
 */
namespace NorbeRex.Lun11Mod3.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Languages;
    using Model;
    using NorbeRex.Lun11Mod5.Model.Enums;
    using SharedResources.Extensions;

    /// <summary>
    ///     модель представления Лун11м5 (дочернее)
    /// </summary>
    public class Zone11ViewModel : DecoratorViewModelBase
    {
        /// <summary>
        ///     Коллекция типов шлейфов
        /// </summary>
        public static Dictionary<ZoneType, string> ZoneTypes = new Dictionary<ZoneType, string>
        {
            { ZoneType.Unused, Language.NotUsed }, 
            { ZoneType.Alarm24, Language.ZoneAlarm }, 
            { ZoneType.Alarm24Alarm, Language.Zone24Hour }, 
            { ZoneType.Delayed, Language.ZoneDelayed }, 
            { ZoneType.ThroughPassage, Language.ZonePassage }, 
            { ZoneType.ArmingEdge, Language.ZoneArmingEdge }, 
            { ZoneType.Fire, Language.ZoneFire }, 
            { ZoneType.StayAtHome, Language.ZoneStayAtHome }, 
            { ZoneType.GeneralAlarm, Language.GeneralAlarm }
        };

        /// <summary>
        /// Display texts per line kind. FillLineTypeDependsOnZoneType splits it into the entries
        /// Fire zones accept (EOL_2_NO, EOL_2_NC) and the rest, and the Line accessors translate
        /// between these texts and the stored line code.
        /// </summary>
        public static Dictionary<LineType, string> LineTypes = new Dictionary<LineType, string>
        {
            { LineType.NormalOpen, Language.LineNormalOpen }, 
            { LineType.EOL_2_NO, Language.LineEOL }, 
            { LineType.EOL_2_NC, Language.LineEOLNormalClose }, 
            { LineType.EOL_1_NO_1_NC, Language.LineEOLNormalOpenClose }, 
            { LineType.NO_2EOL, Language.LineNormalOpen2EOL }, 
            { LineType.NC_2EOL, Language.LineNormalClose2EOL }, 
            { LineType.GasDetector_4_20, Language.GasDetector4_20 }
        };

        /// <summary>
        ///     Типы шлейфов
        /// </summary>
        protected List<string> _types;

        /// <summary>
        /// The live configuration, or null when the model is not a Lun11M3ConfigurationProxy;
        /// accessors that check for null then skip their writes and report false or 0.
        /// </summary>
        private Lun11M3ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun11M3ConfigurationProxy; }
        }

        /// <summary>
        /// Read by every Original* property, which the IsChanged* properties compare against the
        /// live values.
        /// </summary>
        private Lun11M3ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun11M3ConfigurationProxy; }
        }

        /// <summary>
        ///     The __ line types.
        /// </summary>
        public Dictionary<LineType, string> _LineTypes
        {
            get { return LineTypes; }
            // The setter assigns the static map, so it replaces the line texts for every instance,
            // not only this zone.
            set { LineTypes = value; }
        }

        /// <summary>
        ///     номер шлейфа
        /// </summary>
        public int Number { get; set; }

        /// <summary>
        ///     Типы шлейфов
        /// </summary>
        public virtual List<string> Types
        {
            get
            {
                return _types;
            }
            
            set
            {
                _types = value;
            }
        }

        /// <summary>
        ///     признак обхода шлейфа при постановке на охрану
        /// </summary>
        public bool ArmReadyBypass
        {
            get
            {
                // One bypass bit per zone: for the zero-based index Number - 1, zoneOffset32 picks
                // the word in ArmReadyBypassZoneMask and zoneIndex32 picks the bit inside it.
                return ConfigProxy != null && (ConfigProxy.Configuration.ArmReadyBypassZoneMask[(Number - 1).zoneOffset32()] & 1 << (Number - 1).zoneIndex32()) != 0; 
            }

            set
            {
                if (value)
                {
                    if (ConfigProxy != null) ConfigProxy.Configuration.ArmReadyBypassZoneMask[(Number - 1).zoneOffset32()] |= (uint)1 << (Number - 1).zoneIndex32();
                }
                else
                {
                    // Clearing ANDs with the complement of the single bit, so the other zones
                    // sharing this word keep their flags.
                    if (ConfigProxy != null) ConfigProxy.Configuration.ArmReadyBypassZoneMask[(Number - 1).zoneOffset32()] &= ~((uint)1 << (Number - 1).zoneIndex32());
                }

                // Raised whether or not a write happened, so the change indicator is re-read
                // either way.
                OnPropertyChanged("IsChangedArmReadyBypass");
            }
        }

        /// <summary>
        ///     признак доступности чекбокса
        /// </summary>
        public bool IsArmReadyBypass { get; private set; }

        /// <summary>
        ///     признак доступности чекбокса немого шлейфа
        /// </summary>
        public bool IsEnabledSilent { get; set; }

        /// <summary>
        ///     Типы шлейфов
        /// </summary>
        public string Type
        {
            get
            {
                string zoneType = string.Empty;
                // The low nibble of the ZoneType byte holds the base type; a code missing from
                // ZoneTypes is shown as the NotUsed text of ZoneType.Unused.
                if (ConfigProxy.Configuration.Zones.Length < Number || !ZoneTypes.TryGetValue((ZoneType)(ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0x0F), out zoneType)) ZoneTypes.TryGetValue(ZoneType.Unused, out zoneType);
                // Bit 0x40 marks the variant of three base types: Delayed then reads as
                // ThroughPassageOrAlarm, ArmingEdge as ArmingImpulse and ThroughPassage as
                // ArmingTroughPassage, matching the bits SetZoneType writes for those variants.
                if ((ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0x40) != 0)
                {
                    if ((ZoneType)(ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0x0F) == ZoneType.Delayed) zoneType = Language.ThroughPassageOrAlarm;
                    if ((ZoneType)(ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0x0F) == ZoneType.ArmingEdge) zoneType = Language.ArmingImpulse;
                    if ((ZoneType)(ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0x0F) == ZoneType.ThroughPassage) zoneType = Language.ArmingTroughPassage;
                }

                // A text missing from the offered list is shown as the Alarm24 text
                // (Language.ZoneAlarm). With the constructor's list, a stored ThroughPassage with
                // bit 0x40 resolves to ArmingTroughPassage, which the constructor removed, so it
                // reads as ZoneAlarm.
                if (_types != null && _types.All(x => x != zoneType)) ZoneTypes.TryGetValue(ZoneType.Alarm24, out zoneType);
                // Reading Type changes state: for any type other than Delayed or Passage this
                // clears the zone's bypass bit, and for Fire the branch below clears Silent and
                // disables the silent checkbox.
                GetIsArmReadyByPass(zoneType);
                OnPropertyChanged("IsArmReadyBypass");
                if (zoneType == Language.ZoneFire)
                {
                    Silent = false;
                    OnPropertyChanged("Silent");
                    IsEnabledSilent = false;
                }
                else
                {
                    IsEnabledSilent = true;
                }

                OnPropertyChanged("IsEnabledSilent");
                return zoneType;
            }

            set
            {
                ZoneType type = ZoneType.Unused;
                // Text is turned back into a ZoneType through KeyByValue; null is taken as Unused.
                if (value != null) type = ZoneTypes.KeyByValue(value);
                // Must run before SetZoneType: it compares the type still stored with the new one
                // to decide whether the line must be reset on a move into or out of Fire.
                FillLineTypeDependsOnZoneType(type);
                SetZoneType(type);
                // Running the group setter with its own value re-applies ZonesMask membership
                // under the new type and, for zones 9 to 128, rebuilds the extender masks.
                Group = Group;
                UpdateZonesMaskIfTypeUnused(type);
                // Levels depend on the line code, which the line refresh above may just have
                // changed.
                CalcZoneLevels();
                // Silent is forced on for Alarm24 and off for every other type on each set,
                // replacing an earlier manual choice.
                SetSilentIfAlarm24(type);
                GetIsArmReadyByPass(value);
                OnPropertyChanged("IsArmReadyBypass");
                OnPropertyChanged("IsChangedType");
            }
        }

        /// <summary>
        ///     Разрешается немое отображение шлейфа в полный охране для экстренных выключателей и тревожных кнопок
        ///     Запрещается для нетревожных шлейфов
        /// </summary>
        public bool Silent
        {
            get
            {
                // Silent is bit 0x10 of the ZoneType byte, beside the type nibble and the 0x40
                // variant bit.
                return ConfigProxy != null && (ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0x10) > 0;
            }

            set
            {
                if (value)
                {
                    if (ConfigProxy != null) ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= 0x10;
                }
                else
                {
                    // 0xEF clears only bit 0x10 and keeps the type nibble and the variant bit.
                    if (ConfigProxy != null) ConfigProxy.Configuration.Zones[Number - 1].ZoneType &= 0xEF;
                }

                OnPropertyChanged("IsChangedSilent");
            }
        }
        
        /// <summary>
        ///     группа шлейфа
        /// </summary>
        public virtual byte Group
        {
            get
            {
                // Stored groups are 0-based and limited to 15. A larger stored value is clamped in
                // place, so reading Group can change the configuration. Example: stored 20 becomes
                // 15 and Group returns 16.
                if (ConfigProxy != null && ConfigProxy.Configuration.Zones[Number - 1].Group > 15)
                {
                    ConfigProxy.Configuration.Zones[Number - 1].Group = 15;
                }

                // Reading also re-syncs ZonesMask: a NotUsed zone is taken out of every group, any
                // other zone is placed in its own group only.
                if (Type != Language.NotUsed)
                {
                    if (ConfigProxy != null) UpdateZoneMask(ConfigProxy.Configuration.Zones[Number - 1].Group + 1);
                }
                else
                {
                    UpdateZoneMask(-1);
                }

                return (byte)(ConfigProxy != null ? ConfigProxy.Configuration.Zones[Number - 1].Group + 1 : 0);
            }

            set
            {
                // Values outside 1..16 keep the stored group and re-raise Group, so bindings read
                // the stored value again.
                if (value <= 0 || value > 16)
                {
                    if (ConfigProxy != null) ConfigProxy.Configuration.Zones[Number - 1].Group = ConfigProxy.Configuration.Zones[Number - 1].Group;
                    OnPropertyChanged("Group");
                    return;
                }

                // Stored 0-based. Example: choosing group 4 stores 3.
                if (ConfigProxy != null) ConfigProxy.Configuration.Zones[Number - 1].Group = (byte)(value - 1);
                OnPropertyChanged("IsChangedGroup");
                if (Type != Language.NotUsed) UpdateZoneMask(value); else UpdateZoneMask(-1);
                // Extender masks are rebuilt only for zones 9 to 128.
                if (Number <= 8 || Number > 128) return;
                UpdateExtendersMask();
            }
        }

        /// <summary>
        ///     Коллекция типов линий шлейфа
        /// </summary>
        public List<string> Lines { get; set; }
        
        /// <summary>
        ///     тип линии шлейфа
        /// </summary>
        public string Line
        {
            get
            {
                string type = string.Empty;
                // When the stored line code has no text, a default is chosen by zone type and
                // written back, so this getter can change the configuration.
                if (ConfigProxy != null && (ConfigProxy.Configuration.Zones.Length < Number || !LineTypes.TryGetValue((LineType)ConfigProxy.Configuration.Zones[Number - 1].Line.Type, out type)))
                {
                    if (Type != Language.ZoneFire)
                    {
                        LineTypes.TryGetValue(LineType.EOL_1_NO_1_NC, out type);
                        // The raw code 6 is written for non-Fire zones and 3 for Fire, alongside
                        // returning the EOL_1_NO_1_NC or NO_2EOL text.
                        ConfigProxy.Configuration.Zones[Number - 1].Line.Type = 6;
                    }
                    else
                    {
                        LineTypes.TryGetValue(LineType.NO_2EOL, out type);
                        ConfigProxy.Configuration.Zones[Number - 1].Line.Type = 3;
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
                    LineType type = LineTypes.KeyByValue(value);
                    if (ConfigProxy != null) ConfigProxy.Configuration.Zones[Number - 1].Line.Type = (byte)type;
                }

                OnPropertyChanged("IsChangedLine");
                CalcZoneLevels();
            }
        }

        /// <summary>
        ///     номер клавиатуры
        /// </summary>
        public int KeyboardNumber { get; set; }

        /// <summary>
        ///     Конструктор
        /// </summary>
        /// <param name="model">модель конфигурации</param>
        /// <param name="number">номер шлейфа</param>
        /// <param name="isLun11M">признак Лун11м</param>
        public Zone11ViewModel(BaseLun11M3ConfigurationProxy model, int number, bool isLun11M) : base(model)
        {
            // ZoneTypes is static: the ContainsKey guards keep Dictionary.Add from throwing on a
            // duplicate key when another zone is constructed, and these edits persist for every
            // instance.
            if (!ZoneTypes.ContainsKey(ZoneType.DelayedOrAlarm)) ZoneTypes.Add(ZoneType.DelayedOrAlarm, Language.ThroughPassageOrAlarm);
            if (!ZoneTypes.ContainsKey(ZoneType.ArmingImpulse)) ZoneTypes.Add(ZoneType.ArmingImpulse, Language.ArmingImpulse);
            // ArmingTroughPassage can still be decoded by the Type getter but is no longer
            // offered; see its fallback to the Alarm24 text.
            if (ZoneTypes.ContainsKey(ZoneType.ArmingTroughPassage)) ZoneTypes.Remove(ZoneType.ArmingTroughPassage);
            // _types and Lines are copies taken now; later changes to the static maps reach Lines
            // only when FillLineTypeDependsOnZoneType rebuilds it.
            _types = new List<string>(ZoneTypes.Values);
            Lines = new List<string>(LineTypes.Values);
            // Must be set before Group and Update, which index Zones[Number - 1].
            Number = number;
            // Reads the group (clamping it and syncing ZonesMask) and writes it back, which raises
            // IsChangedGroup and, for zones 9 to 128, rebuilds extender masks.
            Group = Group;
            Update();
        }

        #region protected methods

        /// <summary>
        ///     рассчитываем значения уровней для линии шлейфа
        /// </summary>
        protected void CalcZoneLevels()
        {
            // Only zones 1 to 128 get levels.
            if (Number > 128) return;

            if (ConfigProxy == null) return;
            var line = (LineType)ConfigProxy.Configuration.Zones[Number - 1].Line.Type;
            // Each line kind gets a fixed three-value Level array, newly allocated on each call.
            // NormalOpen and NormalClose share one set, EOL_2_NO and EOL_2_NC each have their own,
            // and every other code, unknown ones included, gets the default set.
            switch (line)
            {
                case LineType.NormalOpen:
                case LineType.NormalClose:
                    ConfigProxy.Configuration.Zones[Number - 1].Line.Level = new ushort[] { 0x0000, 0x074E, 0xFFFF };
                    break;

                case LineType.EOL_2_NO:
                    ConfigProxy.Configuration.Zones[Number - 1].Line.Level = new ushort[] { 0x0582, 0x0960, 0x0A69 };
                    break;

                case LineType.EOL_2_NC:
                    ConfigProxy.Configuration.Zones[Number - 1].Line.Level = new ushort[] { 0x074E, 0x09AB, 0x0AA5 };
                    break;
                default:
                    ConfigProxy.Configuration.Zones[Number - 1].Line.Level = new ushort[] { 0x0000, 0x0960, 0x0A69 };
                    break;
            }
        }
        #endregion
        
        #region private methods

        /// <summary>
        /// Updates the zones mask - if type Unused
        /// </summary>
        /// <param name="zoneType">Type of the zone.</param>
        private void UpdateZonesMaskIfTypeUnused(ZoneType zoneType)
        {
            // -1 clears the zone's bit in all 16 ZonesMask entries without setting any, so an
            // unused zone belongs to no group.
            if (zoneType == ZoneType.Unused) UpdateZoneMask(-1);
        }

        /// <summary>
        /// Sets the silent - if alarm24
        /// </summary>
        /// <param name="zoneType">Type of the zone.</param>
        private void SetSilentIfAlarm24(ZoneType zoneType)
        {
            if (zoneType == ZoneType.Alarm24)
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
        ///     Выставляем тип зоны
        /// </summary>
        /// <param name="value"></param>
        protected void SetZoneType(ZoneType value)
        {
            if (ConfigProxy == null) return;
            switch (value)
            {
                // A variant is stored as its base type in the low nibble plus bit 0x40. The 0xF0
                // mask keeps the high bits, Silent (0x10) included, while the nibble is replaced.
                // Example: byte 0x10 with DelayedOrAlarm becomes 0x10 | 0x40 | Delayed.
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
                    // Plain types clear bit 0x40 first, so going from a variant back to its base
                    // type drops the variant flag.
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType = (byte)(ConfigProxy.Configuration.Zones[Number - 1].ZoneType & ~0x40);
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType &= 0xF0;
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= (byte)value;
                    break;
            }
        }

        /// <summary>
        ///     Проверка на тип линии Пожар
        /// </summary>
        /// <param name="line"> </param>
        /// <returns> The <see cref="bool" />. </returns>
        private bool isLineFire(LineType line)
        {
            // Fire zones may use only EOL_2_NC and EOL_2_NO; all other types get the remaining
            // line kinds.
            return line == LineType.EOL_2_NC || line == LineType.EOL_2_NO;
        }

        /// <summary>
        ///     Значение в случае несовпадений типо зоны и линии
        /// </summary>
        /// <param name="zoneType"> </param>
        /// <returns> The <see cref="int" />. </returns>
        private int DefaultLineValue(ZoneType zoneType)
        {
            // Index into the filtered Lines list, not a LineType code. With LineTypes in
            // declaration order, index 0 of the Fire list is the EOL_2_NO text and index 3 of the
            // other list is the NC_2EOL text.
            return zoneType == ZoneType.Fire ? 0 : 3;
        }
        #endregion
        
        /// <summary>
        ///     Заполнение в Линии Шлейфов под соответсвующий тип
        /// </summary>
        /// <param name="zoneType">Выбранный Тип Шлейфа</param>
        protected void FillLineTypeDependsOnZoneType(ZoneType zoneType)
        {
            // Lines is replaced by the texts allowed for the given type, and bound lists are
            // notified.
            var list = zoneType == ZoneType.Fire ? LineTypes.Where(x => isLineFire(x.Key)) : LineTypes.Where(x => !isLineFire(x.Key));

            Lines = list.Select(x => x.Value).ToList();
            OnPropertyChanged("Lines");
            // Type still reflects the stored type here, which is why the Type setter calls this
            // before SetZoneType.
            var typeNow = ZoneTypes.KeyByValue(Type);
            // The line is reset only on a move into or out of Fire, because only then is the
            // current line outside the new list; Update passes the current type and so returns
            // here.
            if (typeNow == ZoneType.Fire && zoneType == ZoneType.Fire || typeNow != ZoneType.Fire && zoneType != ZoneType.Fire) return;
            // Assigning Line writes the new code and recomputes the levels.
            Line = Lines[DefaultLineValue(zoneType)];
            OnPropertyChanged("Line");
            OnPropertyChanged("Group");
        }

        /// <summary>
        ///     Обновление маски удлинителей для отображения индикации на соответствующем расширителе
        /// </summary>
        public static void _UpdateExtendersMask(int zoneExtender, byte[] groups, ref Lun11M3Configuration conf)
        {
            // Clears bit zoneExtender - 1 in every group, then sets it in each listed group, so
            // for this extender only the groups holding one of its zones keep the bit. Example:
            // extender 3 uses bit 0x0004.
            for (int i = 0; i < conf.Groups.Count(); i++)
            {
                conf.Groups[i].ExtendersMask &= (ushort)~(1 << (zoneExtender - 1));
            }

            foreach (var group in groups)
            {
                // groups holds stored 0-based group numbers; values of 16 and above are skipped.
                if (group >= 0 && group < 16) conf.Groups[group].ExtendersMask |= (ushort)(1 << (zoneExtender - 1));
            }
        }

        /// <summary>
        /// Sets the zone type by keypress.
        /// </summary>
        /// <param name="number">The number.</param>
        public void SetZoneTypeByKeypress(int number)
        {
            // GetValueByIndex picks a text from ZoneTypes by position; an empty result leaves the
            // type unchanged.
            string type = ZoneTypes.GetValueByIndex(number);
            if (type != string.Empty)
            {
                Type = type;
                OnPropertyChanged("Type");
            }
        }

        /// <summary>
        /// Re-syncs derived state from the stored configuration: allowed lines for the current
        /// type, line levels, and the Group binding, whose getter re-applies ZonesMask.
        /// </summary>
        public override void Update()
        {
            ZoneType type = ZoneTypes.KeyByValue(Type);
            FillLineTypeDependsOnZoneType(type);
            CalcZoneLevels();
            OnPropertyChanged("Group");
            UpdateBinding(this);
        }

        /// <summary>
        ///     Обновление маски группы для данной зоны
        /// </summary>
        public void UpdateZoneMask(int value)
        {
            if (ConfigProxy != null)
            {
                // First removes the zone from all 16 groups, so afterwards it sits in at most one
                // group's ZonesMask.
                for (var i = 0; i < 16; i++) ConfigProxy.Configuration.Groups[i].ZonesMask[(Number - 1).zoneOffset32()] &= ~((uint)1 << (Number - 1).zoneIndex32());
            }

            if (value <= 0) return;
            // Then sets it only in group value - 1; 0, negative values or values above 16 leave it
            // in none. Example: value 3 sets this zone's bit in Groups[2].
            if (ConfigProxy != null && value <= 16) ConfigProxy.Configuration.Groups[value - 1].ZonesMask[(Number - 1).zoneOffset32()] |= (uint)1 << (Number - 1).zoneIndex32();
        }
        
        /// <summary>
        ///     Обновление маски удлинителей для отображения индикации на соответствующем расширителе
        /// </summary>
        protected void UpdateExtendersMask()
        {
            // Extender e covers the ten zero-based zones (e - 1) * 10 + 8 to (e - 1) * 10 + 17;
            // for e = 1 that is zones 9 to 18.
            int zoneExtender = Lun11M3ConfigurationProxy.GetExtenderNumberByZone(Number - 1) + 1;
            // The distinct stored groups of those ten zones decide which groups carry this
            // extender's bit.
            var groups = Enumerable.Range((zoneExtender - 1) * 10 + 8, 10).Select(i => ConfigProxy.Configuration.Zones[i].Group).Distinct().ToArray();
            _UpdateExtendersMask(zoneExtender, groups, ref ConfigProxy.Configuration);
        }

        /// <summary>
        /// Gets the state of the is arm ready by pass.
        /// </summary>
        /// <param name="zoneType">Type of the zone.</param>
        protected void GetIsArmReadyByPass(string zoneType)
        {
            // Only Delayed and Passage zones may use the arm-ready bypass; for any other type the
            // bypass bit is cleared at once.
            IsArmReadyBypass = zoneType == Language.ZoneDelayed || zoneType == Language.ZonePassage;
            if (IsArmReadyBypass != true)
            {
                ArmReadyBypass = IsArmReadyBypass;
                OnPropertyChanged("ArmReadyBypass");
            }
        }

        #region isChanged

        public byte OriginalGroup
        {
            get
            {
                // The original configuration is clamped the same way, so reading this can modify
                // it.
                if (ConfigProxyOrig.Configuration.Zones[Number - 1].Group > 15) ConfigProxyOrig.Configuration.Zones[Number - 1].Group = 15;
                return (byte)(ConfigProxyOrig.Configuration.Zones[Number - 1].Group + 1);
            }
        }

        public string OriginalType
        {
            get
            {
                string type = string.Empty;
                // Decodes the original type with the same nibble and 0x40 rules as Type, but with
                // no offered-list fallback and no side effects.
                if (ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.Zones.Length < Number || !ZoneTypes.TryGetValue((ZoneType)(ConfigProxyOrig.Configuration.Zones[Number - 1].ZoneType & 0x0F), out type))) ZoneTypes.TryGetValue(ZoneType.Unused, out type);

                if (ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.Zones[Number - 1].ZoneType & 0x40) != 0)
                {
                    if ((ZoneType)(ConfigProxyOrig.Configuration.Zones[Number - 1].ZoneType & 0x0F) == ZoneType.Delayed) type = Language.ThroughPassageOrAlarm;
                    if ((ZoneType)(ConfigProxyOrig.Configuration.Zones[Number - 1].ZoneType & 0x0F) == ZoneType.ArmingEdge) type = Language.ArmingImpulse;
                    if ((ZoneType)(ConfigProxyOrig.Configuration.Zones[Number - 1].ZoneType & 0x0F) == ZoneType.ThroughPassage) type = Language.ArmingTroughPassage;
                }

                return type;
            }
        }

        public string OriginalLine
        {
            get
            {
                string type = string.Empty;
                // Unlike Line, an unknown original code is shown as the EOL_2_NO text and nothing
                // is written.
                if (ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.Zones.Length < Number || !LineTypes.TryGetValue((LineType)ConfigProxyOrig.Configuration.Zones[Number - 1].Line.Type, out type))) LineTypes.TryGetValue(LineType.EOL_2_NO, out type);
                return type;
            }
        }

        public bool IsChangedGroup
        {
            get { return !Group.Equals(OriginalGroup); }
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
            get { return !Silent.Equals(OriginalSilent); }
        }

        public bool IsChangedType
        {
            // Comparing display texts means reading Type, with all of its getter's side effects.
            get { return !Type.Equals(OriginalType); }
        }

        public bool IsChangedLine
        {
            get { return !Line.Equals(OriginalLine); }
        }

        public bool IsChangedArmReadyBypass
        {
            get { return !ArmReadyBypass.Equals(OriginalArmReadyBypass); }
        }

        public bool OriginalArmReadyBypass
        {
            get
            {
                return ConfigProxyOrig != null && ((ConfigProxyOrig.Configuration.ArmReadyBypassZoneMask[(Number - 1).zoneOffset32()] & 1 << (Number - 1).zoneIndex32()) > 0);
            }
        }

        public bool DoorBell
        {
            get
            {
                int index = (Number - 1).zoneIndex32();
                int offset = (Number - 1).zoneOffset32();
                // Stored inverted: a set bit in doorBellDisabled means off, so DoorBell is true
                // while the bit is clear.
                return ((ConfigProxy.Configuration.doorBellDisabled[offset] & 1 << index) <= 0);
            }

            set
            {
                int index = (Number - 1).zoneIndex32();
                int offset = (Number - 1).zoneOffset32();
                if (value)
                {
                    // Enabling clears the zone's bit; disabling sets it.
                    ConfigProxy.Configuration.doorBellDisabled[offset] &= ~((uint)1 << index);
                }
                else
                {
                    ConfigProxy.Configuration.doorBellDisabled[offset] |= (uint)1 << index;
                }

                OnPropertyChanged("IsChangedDoorBell");
            }
        }

        public bool IsChangedDoorBell
        {
            get { return !DoorBell.Equals(OriginalDoorBell); }
        }

        public bool OriginalDoorBell
        {
            get
            {
                int index = (Number - 1).zoneIndex32();
                int offset = (Number - 1).zoneOffset32();
                return (!((ConfigProxyOrig.Configuration.doorBellDisabled[offset] & 1 << index) != 0));
            }
        }

        #endregion
    }
}
