/*
 * Presents one wireless zone slot of the configuration for editing: the sensor ID as hex text, the
 * zone type, the silent flag, the group and the arm-ready bypass bit. Each property reads and
 * writes the live proxy's WirelessZones entry and masks directly. The Original* properties read
 * the same fields from the original proxy so the IsChanged* properties can flag edits. Type, group
 * and the group zone masks are kept in step: setting Type re-runs the Group setter, and reading
 * Group or Type rewrites the masks and the bypass bit as side effects. The types offered come from
 * a static map that the constructors edit.
 */
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.Model.Enums;
using NorbeRex.Lun11.Extensions;
using Languages;

namespace NorbeRex.Lun11.ViewModel
{
    public class WirelesZoneGroupViewModel : DecoratorViewModelBase
    {
        /// <summary>
        /// Shared by every instance and every subclass. The constructors add and remove entries, so
        /// all instances see whatever entries the last constructor to run left behind. Labels are
        /// looked up by key for display and by value when the user picks one.
        /// </summary>
        public static Dictionary<ZoneType, string> ZoneTypes = new Dictionary<ZoneType, string> {
           {ZoneType.Unused, Language.NotUsed},
           {ZoneType.Alarm24,Language.ZoneAlarm},
           {ZoneType.Normal, Language.Zone24Hour},
           {ZoneType.Delayed, Language.ZoneDelayed},
           {ZoneType.Passage, Language.ZonePassage},
           {ZoneType.Fire, Language.ZoneFire},
           {ZoneType.StayAtHome, Language.ZoneStayAtHome},
           {ZoneType.RadioKeyFob, Language.RadioKeyFob}
       };

        /// <summary>
        /// Null when the model is not a Lun11ConfigurationProxy; most members then fall back to
        /// empty or default values.
        /// </summary>
        private Lun11ConfigurationProxy ConfigProxy { get { return _model as Lun11ConfigurationProxy; } }
        private Lun11ConfigurationProxy ConfigProxyOrig { get { return _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy; } }

        /// <summary>
        /// Removes RC60, ArmingTroughPassage and DelayDayOrFireInDelayNight from the shared map,
        /// including entries the protected constructor adds, before building the slot.
        /// </summary>
        public WirelesZoneGroupViewModel(BaseLun11ConfigurationProxy model, int number) : base(model)
        {
            if (ZoneTypes.ContainsKey(ZoneType.RC60)) ZoneTypes.Remove(ZoneType.RC60);
            if (ZoneTypes.ContainsKey(ZoneType.ArmingTroughPassage)) ZoneTypes.Remove(ZoneType.ArmingTroughPassage);
            if (ZoneTypes.ContainsKey(ZoneType.DelayDayOrFireInDelayNight)) ZoneTypes.Remove(ZoneType.DelayDayOrFireInDelayNight);
            InitWirelesZoneGroupViewModel(number);
        }

        /// <summary>
        /// number is the 0-based slot index. Number becomes number plus _firstWirelessZoneNumber,
        /// and every array access subtracts it again, so slot 0 reads WirelessZones[0]. The group
        /// and bypass mask bits are picked from Number - 1, not from the slot index.
        /// </summary>
        private void InitWirelesZoneGroupViewModel(int number)
        {
            Number = number + Configuration._firstWirelessZoneNumber;
            Types = new List<string>(ZoneTypes.Values);

            // Allocates the slot array and the enable bit array on first use so the properties
            // below can index them; EnableWirelesZones holds one bit per zone, 16 per ushort.
            if (ConfigProxy != null && (ConfigProxy.Configuration.WirelessZones == null || ConfigProxy.Configuration.WirelessZones.Count() == 0))
            {
                ConfigProxy.Configuration.WirelessZones = new WirelesZones[Configuration._maxNumberOfWirelessZones];
            }

            if (ConfigProxy != null && (ConfigProxy.Configuration.EnableWirelesZones == null || ConfigProxy.Configuration.EnableWirelesZones.Count() == 0))
            {
                ConfigProxy.Configuration.EnableWirelesZones = new ushort[Configuration._maxNumberOfWirelessZones / 16];
            }

            // Normalises a missing ID. The getter returns empty for uint.MaxValue or when there is
            // no array, and writing empty back stores uint.MaxValue, which the getter shows as
            // empty.
            if (string.IsNullOrEmpty(WirelesZoneID)) WirelesZoneID = string.Empty;

            // Must run last, after Number and the arrays are set, because Update reads Type and
            // Group and rewrites this zone's bit in the group masks.
            Update();
        }

        /// <summary>
        /// For subclasses: adds ArmingTroughPassage and RC60 to the shared map if they are absent,
        /// removes DelayDayOrFireInDelayNight and MasterDayAndNightArm, then initialises the slot
        /// like the public constructor.
        /// </summary>
        protected WirelesZoneGroupViewModel(BaseLun11ConfigurationProxy model, int number, bool isLun11M) : base(model)
        {
            if (!ZoneTypes.ContainsKey(ZoneType.ArmingTroughPassage))
            {
                ZoneTypes.Add(ZoneType.ArmingTroughPassage, Language.ThroughPassageOrAlarm);
            }
            if (!ZoneTypes.ContainsKey(ZoneType.RC60))
            {
                ZoneTypes.Add(ZoneType.RC60, Language.RC_60);
            }
            if (ZoneTypes.ContainsKey(ZoneType.DelayDayOrFireInDelayNight)) ZoneTypes.Remove(ZoneType.DelayDayOrFireInDelayNight);
            if (ZoneTypes.ContainsKey(ZoneType.MasterDayAndNightArm)) ZoneTypes.Remove(ZoneType.MasterDayAndNightArm);
            InitWirelesZoneGroupViewModel(number);
        }

        /// <summary>
        /// Shows the sensor ID as 8 uppercase hex digits, e.g. 0x1A2B reads as 00001A2B, while
        /// uint.MaxValue reads as empty.
        /// </summary>
        public virtual string WirelesZoneID
        {
            get
            {
                if (ConfigProxy != null && ConfigProxy.Configuration.WirelessZones != null && ConfigProxy.Configuration.WirelessZones.Count() != 0)
                {
                    uint id = ConfigProxy.Configuration.WirelessZones[Number - Configuration._firstWirelessZoneNumber].SensorId;
                    return id == uint.MaxValue ? string.Empty : id.ToString("X8");
                }
                else return string.Empty;
            }

            // Raises only IsChangedWirelesZoneID, so bindings to the ID text itself are not
            // refreshed here.
            set
            {
                SetWirelesZoneID(value, Number - Configuration._firstWirelessZoneNumber);
                OnPropertyChanged("IsChangedWirelesZoneID");
            }
        }
        /// <summary>
        /// Empty text stores uint.MaxValue. Other text is parsed as hex without a 0x prefix, and
        /// uint.Parse throws on non-hex input or on values above FFFFFFFF. The ref local writes
        /// into the array element in place, not into a copy.
        /// </summary>
        protected void SetWirelesZoneID(string value, int zoneNumber)
        {
            if (ConfigProxy != null)
            {
                ref WirelesZones wz = ref ConfigProxy.Configuration.WirelessZones[zoneNumber];
                wz.SensorId = string.IsNullOrEmpty(value) ? uint.MaxValue : uint.Parse(value, NumberStyles.AllowHexSpecifier);

            }
        }
        public int Number { get; set; }
        protected List<string> _types;
        /// <summary>
        /// Returns the stored list only when the receiver type equals the label compared here.
        /// Otherwise it builds a new list on each read with the RC_60 label filtered out.
        /// </summary>
        public virtual List<string> Types
        {
            get
            {
                return ConfigProxy.Configuration.WirelessZonesRecieverType == Language.Jablotron
                    ? _types
                    : _types.Where(x => x != Language.RC_60).ToList();
            }
            set
            {
                _types = value;
            }
        }

        /// <summary>
        /// One bit per zone in ArmReadyBypassZoneMask, found from Number - 1 through zoneOffset32
        /// and zoneIndex32.
        /// </summary>
        public bool ArmReadyBypass
        {
            get
            {
                return ((ConfigProxy != null) &&
                    ((ConfigProxy.Configuration.ArmReadyBypassZoneMask[(Number - 1).zoneOffset32()] & (1 << (Number - 1).zoneIndex32())) != 0));
            }

            set
            {
                if (value)
                {
                    if (ConfigProxy != null) ConfigProxy.Configuration.ArmReadyBypassZoneMask[(Number - 1).zoneOffset32()] |= (uint)(1 << (Number - 1).zoneIndex32());
                }
                else
                {
                    if (ConfigProxy != null) ConfigProxy.Configuration.ArmReadyBypassZoneMask[(Number - 1).zoneOffset32()] &= ~(uint)(1 << (Number - 1).zoneIndex32());
                }
                OnPropertyChanged("IsChangedArmReadyBypass");
            }
        }
        /// <summary>
        /// True only for the delayed and passage labels; GetIsArmReadyByPass sets it, and bindings
        /// use it to decide whether the bypass option applies.
        /// </summary>
        public bool IsArmReadyBypass { get; private set; }

        /// <summary>
        /// Reading Type has side effects: GetIsArmReadyByPass clears the bypass bit when the type
        /// is neither delayed nor passage.
        /// </summary>
        public virtual string Type
        {
            get
            {
                string zoneType = GetZoneType(Number - Configuration._firstWirelessZoneNumber);
                GetIsArmReadyByPass(zoneType);
                OnPropertyChanged("IsArmReadyBypass");
                return zoneType;
            }

            // Order matters. SetZoneType must write the new type before Group = Group, because the
            // Group setter reads Type to decide whether the zone stays in its group mask or is
            // removed. SetSilentIfAlarm24 then overrides whatever silent bit SetZoneType kept.
            set
            {
                ZoneType zoneType = ZoneTypes.FindKeyByValue(value);

                SetZoneType(zoneType);
                SetSilentIfAlarm24(zoneType);
                Group = Group;
                UpdateZonesMaskIfTypeUnused(zoneType);

                GetIsArmReadyByPass(value);
                OnPropertyChanged("IsArmReadyBypass");
                OnPropertyChanged("IsChangedType");

            }
        }
        /// <summary>
        /// With bit 0x40 clear and a value of at most 30, the low nibble is the type, so the silent
        /// bit 0x10 is ignored (0x13 gives 3); above 30 the top three bits are used. With 0x40 set,
        /// low nibble 2 gives DelayedOrAlarm, 0x20 with low nibble 0 gives RC60, and low nibble 3
        /// without 0x20 gives ArmingTroughPassage. A byte such as 0x41 matches none of these and
        /// stays Unused. A type missing from ZoneTypes makes TryGetValue return null.
        /// </summary>
        protected virtual string GetZoneType(int number)
        {
            string retValue;
            ZoneTypes.TryGetValue(ZoneType.Unused, out retValue);

            if (ConfigProxy != null && ConfigProxy.Configuration.WirelessZones.Length > number)
            {
                byte temp = (ConfigProxy.Configuration.WirelessZones[number].ZoneTypeAndSilentAndKeyFob);
                bool flag40 = (temp & 0x40) > 0;
                if (flag40)
                {
                    temp = (byte)(temp & 0xBF);
                }
                ZoneType zoneType = ZoneType.Unused;
                if (!flag40 && temp <= 30)
                    zoneType = (ZoneType)(temp & 0x0F);
                else
                {
                    if (flag40)
                    {
                        if ((byte)(temp & 0x0F) == 2)
                            zoneType = ZoneType.DelayedOrAlarm;
                        if ((byte)(temp & 0x2F) == 32)
                            zoneType = ZoneType.RC60;
                        if ((byte)(temp & 0x2F) == 3)
                            zoneType = ZoneType.ArmingTroughPassage;
                    }
                    else
                    {
                        zoneType = (ZoneType)(temp & 0xE0);
                    }
                }
                ZoneTypes.TryGetValue(zoneType, out retValue);
            }
            return retValue;
        }

        /// <summary>
        /// Only ever clears the bypass bit: for delayed or passage zones it returns early and
        /// leaves the user's choice alone.
        /// </summary>
        private void GetIsArmReadyByPass(string zoneType)
        {
            IsArmReadyBypass = zoneType == Language.ZoneDelayed || zoneType == Language.ZonePassage;
            if (IsArmReadyBypass) return;
            ArmReadyBypass = IsArmReadyBypass;
            OnPropertyChanged("ArmReadyBypass");
        }
        /// <summary>
        /// Passing -1 makes UpdateZoneMask remove the zone from every group mask without adding it
        /// anywhere.
        /// </summary>
        private void UpdateZonesMaskIfTypeUnused(ZoneType zoneType)
        {
            if (zoneType == ZoneType.Unused) UpdateZoneMask(-1);
        }
        /// <summary>
        /// Every type change resets silent: on for Alarm24, off for every other type. A silent bit
        /// kept by SetZoneType therefore does not survive a change to any other type.
        /// </summary>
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
        /// Rebuilds the byte from zero. DelayedOrAlarm is stored as Delayed plus 0x40, RC60 as
        /// RadioKeyFob plus 0x40, and other types as their own value. The silent bit 0x10, read
        /// before zeroing, is then put back.
        /// </summary>
        protected virtual void SetZoneType(ZoneType value)
        {
            bool silent = Silent;
            if (ConfigProxy != null)
            {
                ConfigProxy.Configuration.WirelessZones[Number - Configuration._firstWirelessZoneNumber].ZoneTypeAndSilentAndKeyFob &= 0;
                if (value == ZoneType.DelayedOrAlarm)
                {
                    value = ZoneType.Delayed;
                    ConfigProxy.Configuration.WirelessZones[Number - Configuration._firstWirelessZoneNumber].ZoneTypeAndSilentAndKeyFob |= 0x40;
                }
                else
                if (value == ZoneType.RC60)
                {
                    value = ZoneType.RadioKeyFob;
                    ConfigProxy.Configuration.WirelessZones[Number - Configuration._firstWirelessZoneNumber].ZoneTypeAndSilentAndKeyFob |= 0x40;
                }
                else ConfigProxy.Configuration.WirelessZones[Number - Configuration._firstWirelessZoneNumber].ZoneTypeAndSilentAndKeyFob = (byte)(ConfigProxy.Configuration.WirelessZones[Number - Configuration._firstWirelessZoneNumber].ZoneTypeAndSilentAndKeyFob & 0xBF);

                ConfigProxy.Configuration.WirelessZones[Number - Configuration._firstWirelessZoneNumber].ZoneTypeAndSilentAndKeyFob |= (byte)value;
            }
            if (!silent) return;
            if (ConfigProxy != null) ConfigProxy.Configuration.WirelessZones[Number - Configuration._firstWirelessZoneNumber].ZoneTypeAndSilentAndKeyFob |= 0x10;  //Silent
        }

        /// <summary>
        /// Bit 0x10 of the type byte; clearing ANDs with 0xEF so the other bits stay.
        /// </summary>
        public bool Silent
        {
            get
            {
                return (ConfigProxy != null) &&
                    (ConfigProxy.Configuration.WirelessZones[Number - Configuration._firstWirelessZoneNumber].ZoneTypeAndSilentAndKeyFob & 0x10) > 0;

            }

            set
            {
                if (value)
                {
                    if (ConfigProxy != null) ConfigProxy.Configuration.WirelessZones[Number - Configuration._firstWirelessZoneNumber].ZoneTypeAndSilentAndKeyFob |= 0x10;
                }
                else
                {
                    if (ConfigProxy != null) ConfigProxy.Configuration.WirelessZones[Number - Configuration._firstWirelessZoneNumber].ZoneTypeAndSilentAndKeyFob &= 0xEF;
                }
                OnPropertyChanged("IsChangedSilent");
            }
        }

        /// <summary>
        /// Stored 0-based, shown 1-based: a stored 2 reads as group 3. The getter writes
        /// _maxGroupNumber back when the stored value exceeds it, and it re-syncs the group masks
        /// on every read.
        /// </summary>
        public virtual byte Group
        {
            get
            {
                if (ConfigProxy != null && ConfigProxy.Configuration.WirelessZones[Number - Configuration._firstWirelessZoneNumber].Group > Configuration._maxGroupNumber)
                    ConfigProxy.Configuration.WirelessZones[Number - Configuration._firstWirelessZoneNumber].Group = Configuration._maxGroupNumber;
                if (ConfigProxy != null)
                {
                    if (ZoneTypes.FindKeyByValue(Type) != ZoneType.Unused)
                        UpdateZoneMask(
                            ConfigProxy.Configuration.WirelessZones[Number - Configuration._firstWirelessZoneNumber].Group + 1);
                    else
                        UpdateZoneMask(-1);

                    return (byte)
                    (ConfigProxy.Configuration.WirelessZones[Number - Configuration._firstWirelessZoneNumber].Group + 1);
                }
                else return 0;
            }
            // A value of 0 or above _maxGroupsCount is dropped silently, with no change
            // notification.
            set
            {
                if (value <= 0 || value > Configuration._maxGroupsCount) return;
                if (ConfigProxy != null)
                    ConfigProxy.Configuration.WirelessZones[Number - Configuration._firstWirelessZoneNumber].Group = (byte)(value - 1);
                OnPropertyChanged("IsChangedGroup");
                if (ZoneTypes.FindKeyByValue(Type) != ZoneType.Unused)
                    UpdateZoneMask(value);
                else
                    UpdateZoneMask(-1);
            }
        }
        /// <summary>
        /// Clears this zone's bit in every group's ZonesMask, then sets it in Groups[value - 1], so
        /// the zone ends up in at most one group mask. A negative value leaves it in none.
        /// </summary>
        private void UpdateZoneMask(int value)
        {
            if (ConfigProxy != null)
            {
                foreach (GroupConfiguration group in ConfigProxy.Configuration.Groups)
                {
                    group.ZonesMask[
                        (Number - 1).zoneOffset32()] &= ~
                    (uint)(1 << (Number - 1).zoneIndex32());
                }
            }
            if (value < 0 || value > Configuration._maxGroupsCount) return;

            if (ConfigProxy != null)
                ConfigProxy.Configuration.Groups[value - 1].ZonesMask[(Number - 1).zoneOffset32()] |=
                (uint)(1 << (Number - 1).zoneIndex32());
        }
        /// <summary>
        /// number indexes the current ZoneTypes entries through GetValueByIndex; a string.Empty
        /// result leaves the type unchanged.
        /// </summary>
        public void SetZoneTypeByKeypress(int number)
        {
            string type = ZoneTypes.GetValueByIndex(number);
            if (type != string.Empty)
            {
                Type = type;
                OnPropertyChanged("Type");
            }
        }
        /// <summary>
        /// Reading Type and Group here also runs their side effects: the bypass bit may be cleared
        /// and the masks are rewritten before UpdateBinding refreshes the view.
        /// </summary>
        public override void Update()
        {
            ZoneType zoneType = ZoneTypes.FindKeyByValue(Type);
            UpdateZoneMask(zoneType != ZoneType.Unused ? Group : -1);

            UpdateBinding(this);
        }

        /// <summary>
        /// Clamps like Group, but writes the clamped value into the original configuration. The
        /// empty setter discards assignments.
        /// </summary>
        public byte OriginalGroup
        {
            get
            {
                if (ConfigProxyOrig != null && ConfigProxyOrig.Configuration.WirelessZones[Number - Configuration._firstWirelessZoneNumber].Group > Configuration._maxGroupNumber)
                    ConfigProxyOrig.Configuration.WirelessZones[Number - Configuration._firstWirelessZoneNumber].Group = Configuration._maxGroupNumber;

                if (ConfigProxyOrig != null)
                    return
                    (byte)
                    (ConfigProxyOrig.Configuration.WirelessZones[Number - Configuration._firstWirelessZoneNumber].Group + 1);
                else return 0;
            }
            set
            {

            }
        }

        public bool IsChangedGroup
        {
            get
            {

                return !Group.Equals(OriginalGroup);
            }
        }

        /// <summary>
        /// Both uint.MaxValue and 0 read as empty here, while WirelesZoneID treats only
        /// uint.MaxValue as empty.
        /// </summary>
        public virtual string OriginalWirelesZoneID
        {
            get
            {
                if (ConfigProxyOrig != null && ConfigProxyOrig.Configuration.WirelessZones != null && ConfigProxyOrig.Configuration.WirelessZones.Count() != 0)
                {
                    uint id = ConfigProxyOrig.Configuration.WirelessZones[Number - Configuration._firstWirelessZoneNumber].SensorId;

                    return (id == uint.MaxValue || id == 0) ? string.Empty : id.ToString("X8");
                }
                else return string.Empty;
            }

            set
            {

            }
        }

        public bool IsChangedWirelesZoneID
        {
            get { return !WirelesZoneID.Equals(OriginalWirelesZoneID); }
        }



        /// <summary>
        /// Decodes the same way as GetZoneType, except that bit 0x80 is also cleared first, so 0x83
        /// decodes like 0x03.
        /// </summary>
        public virtual string OriginalType
        {
            get
            {
                string retValue;
                ZoneTypes.TryGetValue(ZoneType.Unused, out retValue);

                if (ConfigProxyOrig != null && ConfigProxyOrig.Configuration.WirelessZones.Length > Number - Configuration._firstWirelessZoneNumber)
                {
                    ZoneType zoneType = ZoneType.Unused;
                    byte temp = ConfigProxyOrig.Configuration.WirelessZones[Number - Configuration._firstWirelessZoneNumber].ZoneTypeAndSilentAndKeyFob;
                    bool flag40 = (temp & 0x40) > 0;
                    if (flag40)
                    {
                        temp = (byte)(temp & 0xBF);
                    }
                    if ((temp & 0x80) > 0)
                    {
                        temp = (byte)(temp & 0x7F);
                    }
                    if (!flag40 && temp <= 30)
                        zoneType = (ZoneType)(temp & 0x0F);
                    else
                    {
                        if (flag40)
                        {
                            if ((byte)(temp & 0x0F) == 2)
                                zoneType = ZoneType.DelayedOrAlarm;
                            if ((byte)(temp & 0x2F) == 32)
                                zoneType = ZoneType.RC60;
                            if ((byte)(temp & 0x2F) == 3)
                                zoneType = ZoneType.ArmingTroughPassage;
                        }
                        else
                        {
                            zoneType = (ZoneType)(temp & 0xE0);
                        }
                    }
                    ZoneTypes.TryGetValue(zoneType, out retValue);
                }
                return retValue;
            }
            set
            {

            }
        }

        public bool IsChangedType
        {
            get { return !Type.Equals(OriginalType); }
        }

        public bool OriginalSilent
        {
            get
            {
                return (ConfigProxyOrig != null) &&
                    (ConfigProxyOrig.Configuration.WirelessZones[Number - Configuration._firstWirelessZoneNumber].ZoneTypeAndSilentAndKeyFob & 0x10) > 0;
            }
            set
            {

            }
        }

        public bool IsChangedSilent
        {
            get { return !Silent.Equals(OriginalSilent); }
        }

        /// <summary>
        /// Compares the whole mask word that holds this zone's bit with the original word, not just
        /// the single bit.
        /// </summary>
        public bool IsChangedArmReadyBypass
        {
            get
            {
                return ConfigProxy != null && !ConfigProxy.Configuration.ArmReadyBypassZoneMask[(Number - 1).zoneOffset32()]
                    .Equals(ConfigProxyOrig.Configuration.ArmReadyBypassZoneMask[(Number - 1).zoneOffset32()]);
            }
        }
    }
}
