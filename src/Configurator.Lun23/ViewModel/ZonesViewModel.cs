/*
 * Exposes a panel configuration held in a proxy as bindable view models for zones and outputs.
 * ZonesViewModel builds one ZoneViewModel per central zone, and each zone reads and writes its
 * type, line, group, silent and bypass bits directly in the proxy's Configuration arrays and
 * bitmasks. Each Original* property reads the same fields from the proxy returned by
 * GetOriginalLunConfigurationProxy, and the matching IsChanged* property compares the two. Zone
 * and line labels come from two static dictionaries shared by every ZoneViewModel, and labels are
 * mapped back to enum keys with FindKeyByValue. OutsViewModel builds one OutViewModel per output
 * and reruns its base Update whenever an output reports a type change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using NorbeRex.Lun23.Extensions;
using NorbeRex.Lun23.Model;
using NorbeRex.Lun23.Model.Consts;
using NorbeRex.Lun23.Model.Enums;
using NorbeRex.SharedResources;
using Languages;
using SilentAlarmsOrFaults = NorbeRex.Lun23.Model.Enums.SilentAlarmsOrFaults;

namespace NorbeRex.Lun23.ViewModel
{
    /// <summary>
    /// Holds the ordered list of zone view models for one configuration; zone number N sits at
    /// index N - 1.
    /// </summary>
    public class ZonesViewModel : Lun23ViewModelBase
    {
        /// <summary>
        /// CreateZone numbers each new zone as Count + 1, so appending in order keeps index i
        /// paired with zone number i + 1.
        /// </summary>
        private readonly ObservableCollection<ZoneViewModel> _zones = new ObservableCollection<ZoneViewModel>();
        /// <summary>
        /// Static, so one value is shared by every ZonesViewModel; Update resets it to 0 through
        /// GetExtendersCountFromModel and then passes it to CalculateZonesCount.
        /// </summary>
        public static int _extendersCount;
        public ZonesViewModel(BaseLun23ConfigurationProxy model) : base(model)
        {
            // Enumerable.Range(0, 1) yields the single value 0, so the list holds just "0".
            ExtendersNumbers = new List<string>(Enumerable.Range(0, 1).Select(x => x.ToString()));
            // Captured before Update runs, so IsChangedExtendersCount compares against whatever
            // the shared static held when this instance was built.
            OriginalExtendersCount = _extendersCount;
            // CloneZone runs before Update, because Update creates zones whose Original*
            // properties read the proxy from GetOriginalLunConfigurationProxy.
            _model.CloneZone();
            Update();
        }

        /// <summary>
        /// The count is read first because CalculateZonesCount takes it as its argument; bindings
        /// are refreshed last, once the zone list is final.
        /// </summary>
        public override void Update()
        {
            GetExtendersCountFromModel();
            FillNotUsedZonesByDefault();
            CalculateZonesCount(_extendersCount);
            UpdateBinding(this);
        }

        private void GetExtendersCountFromModel()
        {
            _extendersCount = 0;
        }

        public ObservableCollection<ZoneViewModel> Zones { get { return _zones; } }
        public List<string> ExtendersNumbers { get; set; }

        public string ExtendersCount
        {
            get
            {
                // Reading this property also writes 0 into the shared static count.
                _extendersCount = 0;
                return _extendersCount.ToString();
            }
            set
            {
            }
        }

        protected void EnableExtenders()
        {
        }

        /// <summary>
        /// The cast yields null when the model is not a Lun23ConfigurationProxy, and most
        /// ZoneViewModel members check ConfigProxy for null for that reason.
        /// </summary>
        protected ZoneViewModel CreateZone()
        {
            Debug.Print("+++++++++++++++++++++ CreateZone[{0}]", _zones.Count + 1);

            return new ZoneViewModel(
                _model as Lun23ConfigurationProxy, _zones.Count + 1, false);
        }

        protected void FillNotUsedZonesByDefault()
        {
        }

        /// <summary>
        /// Only acts when value is 0 or less, then sizes the list to ZonesPerLun: it appends fresh
        /// zones when there are too few, or removes zones from the end after clearing their bits in
        /// each group's ZonesMask. Afterwards it pushes each zone's Group into the group masks
        /// again.
        /// </summary>
        protected void CalculateZonesCount(int value)
        {
            if (value > 0) return;

            int count = Lun23Consts.ZonesPerLun;

            if (count > _zones.Count)
            {
                for (int i = _zones.Count; i < count; i++)
                {
                    _zones.Add(CreateZone());
                    ZoneViewModel z = _zones[i];
                    // _LineTypes returns the static LineTypes dictionary, so this removal affects
                    // every ZoneViewModel, not only this one.
                    z._LineTypes.Remove(LineType.NormalClose); //we can't set a line type to normal for a central zone
                }
            }
            else
            {
                // Walks backward from the last zone so RemoveAt never shifts an index the loop
                // still has to visit.
                for (int i = _zones.Count - 1; i >= count; i--)
                {
                    foreach (GroupConfiguration group in ((Lun23ConfigurationProxy)_model).Configuration.Groups)
                        group.ZonesMask[Extensions.Lun23Extensions.zoneOffset32(i - 1)] &= ~(1u << Extensions.Lun23Extensions.zoneIndex32(i - 1));
                    _zones.RemoveAt(i);
                }
            }

            // zonesMask update
            if (_extendersCount != 0)
            {
                // extensions are present
                for (int i = Lun23Consts.ZonesPerLun; i < count; i++)
                    _zones[i].UpdateZoneMask(Zones[i].Group);
            }
            else
            {
                // Reading Zones[i].Group already calls UpdateZoneMask inside the getter; the
                // explicit call then sets the same single group bit again.
                for (int i = 0; i < Lun23Consts.ZonesPerLun; i++)
                    _zones[i].UpdateZoneMask(Zones[i].Group);
            }
        }

        public int OriginalExtendersCount { get; set; }

        /// <summary>
        /// True once the shared static count differs from the value captured in the constructor.
        /// </summary>
        public bool IsChangedExtendersCount
        {
            get { return !_extendersCount.Equals(OriginalExtendersCount); }
        }
    }

    /// <summary>
    /// One zone, identified by its 1-based Number, which indexes Configuration.Zones[Number - 1].
    /// Almost all state is kept in the proxy's configuration, and the only local state is Lines,
    /// Types, IsArmReadyBypass and IsEnabledSilent.
    /// </summary>
    public class ZoneViewModel : DecoratorViewModelBase
    {
        /// <summary>
        /// Static and shared by all zones; the values are the display labels and also serve as
        /// reverse-lookup keys through FindKeyByValue.
        /// </summary>
        public static Dictionary<ZoneType, string> ZoneTypes;
        public static Dictionary<LineType, string> LineTypes;
        /// <summary>
        /// When set, the constructor offers restricted lists, and Type and Update skip refilling
        /// the line list.
        /// </summary>
        private readonly bool _ifExtender;

        private Lun23ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun23ConfigurationProxy; }
        }

        /// <summary>
        /// Snapshot proxy used only by the Original* properties, so that edits can be compared
        /// against it.
        /// </summary>
        private Lun23ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun23ConfigurationProxy; }
        }

        /// <summary>
        /// The setter replaces the static dictionary, so the change applies to every ZoneViewModel.
        /// </summary>
        public Dictionary<LineType, string> _LineTypes { get { return LineTypes; } set { LineTypes = value; } }

        static ZoneViewModel()
        {
            // DelayedOrAlarm, ArmingImpulse and ThroughOrAlarm are not stored as themselves:
            // SetZoneType writes their base type plus the EnablesSilentAlarm flag, and the Type
            // getter maps that combination back to these labels.
            ZoneTypes = new Dictionary<ZoneType, string>()
                            {
                                {ZoneType.Unused, Language.NotUsed}
                            ,   {ZoneType.Alarm, Language.ZoneAlarm}
                            ,   {ZoneType.Alarm24, Language.Zone24Hour}
                            ,   {ZoneType.Delayed, Language.ZoneDelayed}
                            ,   {ZoneType.ThroughPassage, Language.ZonePassage}
                            ,   {ZoneType.ArmingEdge, Language.ZoneArmingEdge}
                            ,   {ZoneType.Fire, Language.ZoneFire}
                            ,   {ZoneType.StayAtHome, Language.ZoneStayAtHome}
                            ,   {ZoneType.GeneralAlarm, Language.GeneralAlarm}
                            ,   {ZoneType.DelayedOrAlarm, Language.ThroughPassageOrAlarm}
                            ,   {ZoneType.ArmingImpulse, Language.ArmingImpulse}
                            ,   {ZoneType.ThroughOrAlarm, Language.ZoneThroughOrAlarm_12}
                            };
            // The keys listed here are the only line types the Line getter accepts; any other
            // stored value is replaced there.
            LineTypes = new Dictionary<LineType, string>
                            {
                                {LineType.NormalOpen, Language.LineNormalOpen}
                            ,   {LineType.EOL, Language.LineEOL}
                            ,   {LineType.EOL_S_NC, Language.LineEOLNormalClose}
                            ,   {LineType.EOL_S_NO, Language.LineEOLNormalOpenClose}
                            ,   {LineType.EOL_2_NO, Language.LineNormalOpen2EOL}
                            ,   {LineType.EOL_2_NC, Language.LineNormalClose2EOL}
                            };
        }

        public int Number { get; set; }
        public List<string> Types { get; set; }
        public List<string> Lines { get; set; }


        /// <summary>
        /// Number must be assigned before Type and Group are touched, because both index
        /// Zones[Number - 1].
        /// </summary>
        public ZoneViewModel(BaseLun23ConfigurationProxy model, int number, bool IfExtender) :
            base(model)
        {
            _ifExtender = IfExtender;

            if (IfExtender)
            {
                Lines = new List<string>(LineTypes.Values.Where(x => x == Language.LineNormalClose));
                // Extender zones are not offered the fire type, so the Type getter falls back to
                // Alarm if one is stored.
                Types = new List<string>(ZoneTypes.Values.Where(x => x != Language.ZoneFire));
            }
            else
            {
                LineTypes.Remove(LineType.NormalClose); // for central only!
                Lines = new List<string>(LineTypes.Values);
                Types = new List<string>(ZoneTypes.Values);
            }

            Number = number;

            // Reading and then assigning normalizes the stored data. An unknown type nibble reads
            // as Unused, or as Alarm if the label is not offered, and the setter then writes that
            // key back, refills the line list and recomputes the levels.
            Type = Type;
            // Runs the Group setter with the clamped value so the zone's bit lands in exactly one
            // group mask.
            Group = Group;
            Update();
        }

        /// <summary>
        /// Chooses three level thresholds from the zone's line type. For example, EOL_2_NC gets the
        /// Eol2Nc constants, NormalOpen and NormalClose get the NoNc middle and high levels, and
        /// any other type gets the guard set. Zones above 17 are left untouched.
        /// </summary>
        protected void CalcZoneLevels()
        {
            if(Number > 17) return;

            if (ConfigProxy == null) return;
            LineType lineType = (LineType)ConfigProxy.Configuration.Zones[Number - 1].Line.Type;

            switch (lineType)
            {
                case LineType.NormalOpen:
                case LineType.NormalClose:
                    ConfigProxy.Configuration.Zones[Number - 1].Line.Level = new ushort[3] { Lun23Consts.MinGuardLevel, Lun23Consts.NoNcMiddleLevel, Lun23Consts.NoNcHighLevel };
                    break;
                case LineType.EOL_2_NO:
                    ConfigProxy.Configuration.Zones[Number - 1].Line.Level = new ushort[3] { Lun23Consts.MinFireLevel, Lun23Consts.MiddleLevel, Lun23Consts.HighLevel };
                    break;
                case LineType.EOL_2_NC:
                    ConfigProxy.Configuration.Zones[Number - 1].Line.Level = new ushort[3] { Lun23Consts.Eol2NcMinLevel, Lun23Consts.Eol2NcMiddleLevel, Lun23Consts.Eol2NcHighLevel };
                    break;
                default:
                    ConfigProxy.Configuration.Zones[Number - 1].Line.Level = new ushort[3] { Lun23Consts.MinGuardLevel, Lun23Consts.MiddleLevel, Lun23Consts.HighLevel };
                    break;
            }

            // Both extended fire level tables are rewritten with these fixed values on every call,
            // whatever this zone's line type is.
            ConfigProxy.Configuration.ExtendedFireLineLevels_EOL2NC = new ushort[4] { 1570, 2429, 2554, 2764 };
            ConfigProxy.Configuration.ExtendedFireLineLevels_EOL2NO = new ushort[4] { 840, 1870, 2264, 2638 };
        }

        public bool ArmReadyBypass
        {
            get
            {
                // A single 32-bit mask holds one bit per zone, chosen by zoneIndex32(Number - 1).
                return ConfigProxy != null && (ConfigProxy.Configuration.ArmReadyBypassZoneMask & 1 << Extensions.Lun23Extensions.zoneIndex32(Number - 1)) != 0;
            }
            set
            {
                if (value)
                {
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.ArmReadyBypassZoneMask |= (uint)(1 << Extensions.Lun23Extensions.zoneIndex32(Number - 1));
                }
                else
                {
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.ArmReadyBypassZoneMask &= ~(uint)(1 << Extensions.Lun23Extensions.zoneIndex32(Number - 1));
                }
                // Notifies the UI so it can compare the bit against OriginalArmReadyBypass again.
                OnPropertyChanged("IsChangedArmReadyBypass");
            }
        }

        /// <summary>
        /// The group is stored 0-based and shown 1-based. A stored value above 2 is clamped to 2 in
        /// the configuration on read, so the largest shown group is 3. For example, a stored 5 is
        /// rewritten as 2 and the getter returns 3. The getter also syncs the masks: a used zone is
        /// put into its group, and an Unused zone is removed from all groups.
        /// </summary>
        public byte Group
        {
            get
            {
                if (ConfigProxy != null && ConfigProxy.Configuration.Zones[Number - 1].Group > 2)
                    ConfigProxy.Configuration.Zones[Number - 1].Group = 2;
                if (Type != Language.NotUsed)
                {
                    if (ConfigProxy != null)
                        UpdateZoneMask((byte) (ConfigProxy.Configuration.Zones[Number - 1].Group + 1));
                }
                else UpdateZoneMask(-1);

                if (ConfigProxy != null)
                    return (byte) (ConfigProxy.Configuration.Zones[Number - 1].Group + 1);
                return 0;
            }
            set
            {
                // Converts the 1-based UI value back to the stored 0-based index before the masks
                // are updated.
                if (ConfigProxy != null)
                    ConfigProxy.Configuration.Zones[Number - 1].Group = (byte) (value - 1);
                OnPropertyChanged("IsChangedGroup");
                if (Type != Language.NotUsed) UpdateZoneMask(value);
                else UpdateZoneMask(-1);
            }
        }

        public bool IsArmReadyBypass { get; private set; }

        public bool IsEnabledSilent { get; set; }

        /// <summary>
        /// Decodes the low nibble of the zone's type byte into a label, falling back to Unused.
        /// When EnablesSilentAlarm is set, Delayed, ArmingEdge and ThroughPassage are shown as
        /// their combined labels instead; for example, Delayed plus the flag reads as
        /// ThroughPassageOrAlarm. The getter also refreshes the bypass and silent flags as side
        /// effects.
        /// </summary>
        public string Type
        {
            get
            {
                string zoneType = string.Empty;
                if (ConfigProxy.Configuration.Zones.Length < Number || !ZoneTypes.TryGetValue((ZoneType)(ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0x0F), out zoneType))
                    ZoneTypes.TryGetValue(ZoneType.Unused, out zoneType);
                if ((ConfigProxy.Configuration.Zones[Number - 1].ZoneType & (int)SilentAlarmsOrFaults.EnablesSilentAlarm) != 0)
                {
                    if ((byte)(ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0x0F) == (byte)ZoneType.Delayed)
                        zoneType = Language.ThroughPassageOrAlarm;
                    if ((byte)(ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0x0F) == (byte)ZoneType.ArmingEdge)
                        zoneType = Language.ArmingImpulse;
                    if ((byte)(ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0x0F) == (byte)ZoneType.ThroughPassage)
                        zoneType = Language.ZoneThroughOrAlarm_12;
                }

                // A label not offered in this zone's Types list, such as Fire on an extender, is
                // shown as Alarm.
                if (Types != null && Types.All(x => x != zoneType)) ZoneTypes.TryGetValue(ZoneType.Alarm, out zoneType); ;
                GetIsArmReadyByPass(zoneType);
                OnPropertyChanged("IsArmReadyBypass");
                // Fire zones cannot be silent: the silent bit is cleared and silent editing is
                // disabled.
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
            // The order matters. FillLineTypeDependsOnZoneType and SetSilentIfAlarm24 compare the
            // new type with the currently stored one, so both must run before SetZoneType
            // overwrites it. Group = Group then re-syncs the masks for the new type.
            set
            {
                ZoneType sType = ZoneTypes.FindKeyByValue(value);

                if (!_ifExtender)
                    FillLineTypeDependsOnZoneType(sType);
                SetSilentIfAlarm24(sType);
                SetZoneType(sType);
                Group = Group;
                UpdateZonesMaskIfTypeUnused(sType);
                CalcZoneLevels();

                GetIsArmReadyByPass(value);
                OnPropertyChanged("IsArmReadyBypass");
                OnPropertyChanged("IsChangedType");
            }
        }

        protected void UpdateZonesMaskIfTypeUnused(ZoneType zoneType)
        {
            if (zoneType == ZoneType.Unused)
                UpdateZoneMask(-1);
        }

        /// <summary>
        /// Only a change into or out of Alarm24 does anything: entering sets Silent and leaving
        /// clears it. For example, Alarm to Alarm24 sets it, Alarm24 to Fire clears it, and Alarm
        /// to Delayed leaves it as it is.
        /// </summary>
        protected void SetSilentIfAlarm24(ZoneType zoneType)
        {
            ZoneType _oldZoneType = ZoneTypes.FindKeyByValue(Type);
            if ((_oldZoneType == ZoneType.Alarm24 && zoneType == ZoneType.Alarm24) ||
                (_oldZoneType != ZoneType.Alarm24 && zoneType != ZoneType.Alarm24)) return;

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
        /// The low nibble holds the base type, matching the getter's &amp; 0x0F, and &amp; 0xF0
        /// clears it while keeping the upper four bits. The three combined types are stored as
        /// their base type with EnablesSilentAlarm set.
        /// </summary>
        protected void SetZoneType(ZoneType value)
        {
            if (ConfigProxy == null) return;
            switch (value)
            {
                case ZoneType.DelayedOrAlarm:
                    value = ZoneType.Delayed;
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType &= 0xF0;
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= (byte)value;
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= (int)SilentAlarmsOrFaults.EnablesSilentAlarm;
                    break;
                case ZoneType.ArmingImpulse:
                    value = ZoneType.ArmingEdge;
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType &= 0xF0;
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= (byte)value;
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= (int)SilentAlarmsOrFaults.EnablesSilentAlarm;
                    break;
                case ZoneType.ThroughOrAlarm:
                    value = ZoneType.ThroughPassage;
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType &= 0xF0;
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= (byte)value;
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= (int)SilentAlarmsOrFaults.EnablesSilentAlarm;
                    break;
                default:
                    // Any plain type clears EnablesSilentAlarm first, so it will not read back as
                    // a combined type.
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType = (byte)(ConfigProxy.Configuration.Zones[Number - 1].ZoneType & ~(int)SilentAlarmsOrFaults.EnablesSilentAlarm);
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType &= 0xF0;
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= (byte)value;
                    break;
            }
        }

        /// <summary>
        /// The two double-EOL line types are the only ones offered to fire zones.
        /// </summary>
        private bool isLineFire(LineType line)
        {
            return line == LineType.EOL_2_NC || line == LineType.EOL_2_NO;
        }

        /// <summary>
        /// Index into the filtered Lines list, in the dictionary's enumeration order. With the six
        /// initial entries in their listed order, index 3 of the non-fire list is EOL_S_NO and
        /// index 0 of the fire list is EOL_2_NO.
        /// </summary>
        private int DefaultLineValue(ZoneType zoneType)
        {
            return zoneType == ZoneType.Fire ? 0 : 3;
        }

        /// <summary>
        /// Always rebuilds Lines for the given type. Line is reset to its default only when the
        /// zone crosses between fire and non-fire, since only then is the old line missing from the
        /// new list.
        /// </summary>
        protected void FillLineTypeDependsOnZoneType(ZoneType zoneType)
        {
            LineTypes.Remove(LineType.NormalClose);

            var types = zoneType == ZoneType.Fire ? LineTypes.Where(x => isLineFire(x.Key)) : LineTypes.Where(x => !isLineFire(x.Key));
            Lines = types.Select(x => x.Value).ToList();
            OnPropertyChanged("Lines");
            ZoneType _currentZoneType = ZoneTypes.FindKeyByValue(Type);
            if ((_currentZoneType == ZoneType.Fire && zoneType == ZoneType.Fire) ||
                (_currentZoneType != ZoneType.Fire && zoneType != ZoneType.Fire)) return;
            Line = Lines[DefaultLineValue(zoneType)];
            OnPropertyChanged("Line");
            OnPropertyChanged("Group");
        }

        public bool Silent
        {
            get
            {
                // The silent setting is one bit, SilentFaultSignalling, in the zone's type byte.
                return ConfigProxy != null && (ConfigProxy.Configuration.Zones[Number - 1].ZoneType & (int)SilentAlarmsOrFaults.SilentFaultSignalling) > 0;
            }
            set
            {
                if (value)
                {
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= (int)SilentAlarmsOrFaults.SilentFaultSignalling;
                }
                else
                {
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.Zones[Number - 1].ZoneType &= unchecked((byte)~(byte)SilentAlarmsOrFaults.SilentFaultSignalling);
                }
                OnPropertyChanged("IsChangedSilent");
            }
        }

        /// <summary>
        /// A stored line type missing from LineTypes is treated as corrupted and written back as a
        /// default: EOL_S_NO for non-fire zones, or EOL_2_NO for fire zones. Without a proxy the
        /// getter returns an empty string.
        /// </summary>
        public string Line
        {
            get
            {
                string sLineValue = string.Empty;
                if (ConfigProxy != null &&
                    (ConfigProxy.Configuration.Zones.Length < Number || 
                    !LineTypes.TryGetValue((LineType) ConfigProxy.Configuration.Zones[Number - 1].Line.Type, out sLineValue)))
                {
                    //if line type was corrupted
                    if (Type != Language.ZoneFire)
                    {
                        LineTypes.TryGetValue(LineType.EOL_S_NO, out sLineValue);
                        ConfigProxy.Configuration.Zones[Number - 1].Line.Type = (byte) LineType.EOL_S_NO;
                    }
                    else
                    {
                        LineTypes.TryGetValue(LineType.EOL_2_NO, out sLineValue);
                        ConfigProxy.Configuration.Zones[Number - 1].Line.Type = (byte) LineType.EOL_2_NO;
                    }
                }
                return sLineValue;
            }
            set
            {
                if (value != null && (ConfigProxy != null)) 
                    ConfigProxy.Configuration.Zones[Number - 1].Line.Type = 
                        (byte)Extensions.Lun23Extensions.FindKeyByValue<LineType>(LineTypes, value);
                OnPropertyChanged("IsChangedLine");
                // Thresholds depend on the line type, so the levels are recomputed after every
                // change.
                CalcZoneLevels();
            }
        }

        public int KeyboardNumber { get; set; }

        /// <summary>
        /// number is a position in ZoneTypes, not a ZoneType value; an empty label leaves the type
        /// unchanged.
        /// </summary>
        public void SetZoneTypeByKeypress(int number)
        {
            string keyTypevalue = ZoneTypes.GetValueByIndex(number);
            if (keyTypevalue != string.Empty)
            {
                Type = keyTypevalue;
                OnPropertyChanged("Type");
            }
        }

        /// <summary>
        /// Central zones rebuild their line list for the stored type before the levels are
        /// recomputed.
        /// </summary>
        public override void Update()
        {
            if (!_ifExtender)
            {
                ZoneType sType = ZoneTypes.FindKeyByValue(Type);
                FillLineTypeDependsOnZoneType(sType);
            }

            CalcZoneLevels();

            OnPropertyChanged("Group");
            UpdateBinding(this);
        }

        /// <summary>
        /// Clears this zone's bit in every group first, so a zone is never in more than one group.
        /// It then sets the bit in group value, counted from 1, when value is between 1 and
        /// MaxGroups. For example, zone 5 with value 2 sets bit zoneIndex32(4) of word
        /// zoneOffset32(4) in Groups[1]. A value of 0 or less only removes the bit.
        /// </summary>
        public void UpdateZoneMask(int value)
        {
            //remove it from all groups
            if (ConfigProxy != null)
                for (int i = 0; i < Lun23Consts.MaxGroups; i++)
                    ConfigProxy.Configuration.Groups[i].ZonesMask[Extensions.Lun23Extensions.zoneOffset32(Number - 1)] &= ~(uint)(1 << Extensions.Lun23Extensions.zoneIndex32(Number - 1));

            if (!(value > 0)) return;
            if (ConfigProxy != null && value <= Lun23Consts.MaxGroups)
                ConfigProxy.Configuration.Groups[value - 1].ZonesMask[Extensions.Lun23Extensions.zoneOffset32(Number - 1)] |= (uint)(1 << Extensions.Lun23Extensions.zoneIndex32(Number - 1));
        }

        /// <summary>
        /// Only the Delayed and Passage labels allow bypass; for any other type, the stored bypass
        /// bit is cleared through the ArmReadyBypass setter.
        /// </summary>
        protected void GetIsArmReadyByPass(string zoneType)
        {
            IsArmReadyBypass = zoneType == Language.ZoneDelayed || zoneType == Language.ZonePassage;

            if (IsArmReadyBypass) return;
            ArmReadyBypass = IsArmReadyBypass;
            OnPropertyChanged("ArmReadyBypass");
        }

        /// <summary>
        /// Applies the same clamp-to-2 rule as Group, but to the snapshot configuration.
        /// </summary>
        public byte OriginalGroup
        {
            get
            {
                if (ConfigProxyOrig.Configuration.Zones[Number - 1].Group > 2)
                    ConfigProxyOrig.Configuration.Zones[Number - 1].Group = 2;
                return (byte) (ConfigProxyOrig.Configuration.Zones[Number - 1].Group + 1);
            }
            set
            {
            }
        }

        /// <summary>
        /// Decodes the snapshot's low nibble with an Unused fallback, and relabels Delayed and
        /// ArmingEdge when EnablesSilentAlarm is set.
        /// </summary>
        public string OriginalType
        {
            get
            {
                string sZone = string.Empty;
                if (ConfigProxyOrig != null &&
                (ConfigProxyOrig.Configuration.Zones.Length <= Number || 
                !ZoneTypes.TryGetValue((ZoneType)(ConfigProxyOrig.Configuration.Zones[Number - 1].ZoneType & 0x0F), out sZone)))
                    ZoneTypes.TryGetValue(ZoneType.Unused, out sZone);
                if (ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.Zones[Number - 1].ZoneType & (int)SilentAlarmsOrFaults.EnablesSilentAlarm) != 0)
                {
                    if ((byte)(ConfigProxyOrig.Configuration.Zones[Number - 1].ZoneType & 0x0F) == (byte)ZoneType.Delayed)
                        sZone = Language.ThroughPassageOrAlarm;
                    if ((byte)(ConfigProxyOrig.Configuration.Zones[Number - 1].ZoneType & 0x0F) == (byte)ZoneType.ArmingEdge)
                        sZone = Language.ArmingImpulse;
                }
                return sZone;
            }
            set
            {
            }
        }

        /// <summary>
        /// Falls back to the EOL label for an unknown stored line type, and does not write it back.
        /// </summary>
        public string OriginalLine
        {
            get
            {
                string _line = string.Empty;
                if (ConfigProxyOrig != null &&
                    (ConfigProxyOrig.Configuration.Zones.Length <= Number || 
                    !LineTypes.TryGetValue((LineType) ConfigProxyOrig.Configuration.Zones[Number - 1].Line.Type, out _line)))
                {
                    LineTypes.TryGetValue(LineType.EOL, out _line);
                }
                return _line;
            }
            set
            {
            }
        }

        public bool IsChangedGroup
        {
            // Reading Group here also runs its mask sync as a side effect.
            get { return !Group.Equals(OriginalGroup); }
        }

        public bool OriginalSilent
        {
            get
            {
                return ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.Zones[Number - 1].ZoneType & (int)SilentAlarmsOrFaults.SilentFaultSignalling) > 0;
            }
            set
            {
            }
        }

        public bool IsChangedSilent
        {
            get
            {
                return !Silent.Equals(OriginalSilent);
            }
        }

        public bool IsChangedType
        {
            // The comparison is between labels, so a combined type and its plain base type count
            // as different.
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
            get { return ConfigProxyOrig != null && ((ConfigProxyOrig.Configuration.ArmReadyBypassZoneMask & (1 << Extensions.Lun23Extensions.zoneIndex32(Number - 1)))) > 0; }
        }
        /// <summary>
        /// When the text's first byte under the system default encoding is 0xFF, the text is
        /// treated as empty and cleared in the configuration; a null text is returned as an empty
        /// string.
        /// </summary>
        public string TextSms
        {
            get
            {
                string txt = ConfigProxy.Configuration.zone_name[Number - 1].Text;
                if (!string.IsNullOrEmpty(txt))
                {
                    byte[] b = System.Text.Encoding.Default.GetBytes(txt);
                    if (b[0]==0xFF) 
                        {
                        ConfigProxy.Configuration.zone_name[Number - 1].Text= String.Empty;
                        return String.Empty;
                    }
                }
                return txt??string.Empty;
            }
            set
            {
                ConfigProxy.Configuration.zone_name[Number - 1].Text = value;
                OnPropertyChanged("IsChangedTextSms");
            }
        }
        /// <summary>
        /// Applies the same 0xFF rule to the snapshot, and also clears the snapshot's stored text.
        /// </summary>
        public string OriginalTextSms
        {
            get
            {
                string txt = ConfigProxyOrig.Configuration.zone_name[Number - 1].Text;
                if (!string.IsNullOrEmpty(txt))
                {
                    byte[] b = System.Text.Encoding.Default.GetBytes(txt);
                    if (b[0] == 0xFF)
                    {
                        ConfigProxyOrig.Configuration.zone_name[Number - 1].Text = String.Empty;
                        return String.Empty;
                    }
                }

                return txt??string.Empty;
            }
        }
        public bool IsChangedTextSms
        {
            get
            {
                return !TextSms.Equals(OriginalTextSms);
            }
        }
    }

    public class MasterGroupViewModel : DecoratorViewModelBase
    {
        private readonly byte _group;

        public int Number { get; set; }

        public MasterGroupViewModel(BaseLun23ConfigurationProxy model, byte group)
            : base(model)
        {
            _group = group;
        }

        public bool OriginalEnabled
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        public bool IsChangedEnabled
        {
            get { return !Enabled.Equals(OriginalEnabled); }
        }

        public bool Enabled
        {
            get
            {
                return false;
            }
            set
            {
                if (value)
                {

                }
                else
                {

                }
                OnPropertyChanged("IsChangedEnabled");
            }
        }

        public bool NotUsed
        {
            get { return false; }
        }

        public override void Update()
        {
            UpdateBinding(this);
        }
    }

    /// <summary>
    /// Holds one OutViewModel per output, and any output's type change reruns the base Update.
    /// </summary>
    public class OutsViewModel : SimBaseViewModel
    {
        private List<OutViewModel> _outs;

        public List<OutViewModel> Outs
        {
            get
            {
                return _outs;
            }
            protected set
            {
                _outs = value;
            }
        }

        public OutsViewModel(BaseLun23ConfigurationProxy model)
            : base(model)
        {
            // The output list is built before CloneOut and before the first base Update.
            CalculateOutsCount();
            _model.CloneOut();
            base.Update();
        }

        /// <summary>
        /// Chooses the green image when at least one output has a nonzero Type. It chooses the red
        /// image when none do, or when the model is not a Lun23ConfigurationProxy.
        /// </summary>
        protected void ChangeImagePath()
        {
            Lun23ConfigurationProxy proxy = _model as Lun23ConfigurationProxy;
            if (proxy == null)
            {
                ImagePath = "ko-red.png";
                return;
            }
            var anyOutUsed = false;

            foreach (OutConfiguration outit in proxy.Configuration.Outs)
            {
                if (outit.Type != 0)
                {
                    anyOutUsed = true;
                    break;
                }
            }

            ImagePath = anyOutUsed ? "ok-green.png" : "ko-red.png";
        }

        protected void CalculateOutsCount()
        {
            int defaultOutCount = Lun23Consts.MaxOuts;
            CreateDefaultListOutViewModel(defaultOutCount);
        }

        /// <summary>
        /// Replaces the whole list on each call, and every new output gets the OnTypeChanged
        /// handler.
        /// </summary>
        protected void CreateDefaultListOutViewModel(int count)
        {
            Outs = new List<OutViewModel>();
            for (int i = 0; i < count; ++i)
            {
                OutViewModel m = new OutViewModel(_model, i);
                m.EventTypeChanged += OnTypeChanged;
                Outs.Add(m);
            }
        }

        void OnTypeChanged(object sender, GenericEventArgs<int> e)
        {
            base.Update();
        }

        /// <summary>
        /// Rebuilds the outputs, then assigns each output's Zone to itself so its setter runs with
        /// the current value, and only then refreshes the bindings.
        /// </summary>
        public override void Update()
        {
            CalculateOutsCount();
            foreach (OutViewModel outViewModel in Outs)
            {
                outViewModel.Zone = outViewModel.Zone;
            }
            UpdateBinding(this);
            base.Update();
        }
    }
}
