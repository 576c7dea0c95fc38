/*
 * Edits the configuration of one numbered peripheral slot. Numbers up to 4 are address modules;
 * higher numbers hold a Lind device or a keypad assigned to group 1, group 2 or both. Its
 * properties read and write bit masks in the shared Configuration (EnableTAN, EnableMiniExtender,
 * EnableLind, TanDevice, LindGroups, and each group's LindsMask and ZonesMask), and compare them
 * with the original configuration for the IsChanged flags. Several getters also write: reading
 * Group rebuilds the slot's LindsMask bits, so assignments such as Group = Group re-apply the
 * stored state. Each Enabled change notifies the parent through the bus callback and
 * EventTanChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorbeRex.Lun23.Extensions;
using NorbeRex.Lun23.Model;
using NorbeRex.Lun23.Model.Enums;
using NorbeRex.SharedResources;

namespace NorbeRex.Lun23.ViewModel
{
    public class LindGroupViewModel : DecoratorViewModelBase
    {
        private List<string> _types;
        /// <summary>
        /// Stored LindGroups values: 0 and 1 select one group and 2 selects both. groupNum gives
        /// the label shown for each value, and FindKeyByValue maps a label back to its value.
        /// </summary>
        enum GroupN : byte
        {
            N1 = 0,
            N2 = 1,
            N12 = 2
        }
        private static Dictionary<GroupN, string> groupNum = new Dictionary<LindGroupViewModel.GroupN, string>()
        {
            { GroupN.N1, "1"}, { GroupN.N2, "2"}, { GroupN.N12, "1+2"},
        };

        /// <summary>
        /// Labels offered in the type list, keyed by device type. RefreshTypes builds the map, and
        /// the Type setter maps a chosen label back to its key, so these labels must match the ones
        /// the Type getter returns.
        /// </summary>
        public Dictionary<PeripheralsType, string> PeriferalTypes;

        private Lun23ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun23ConfigurationProxy; }
        }

        /// <summary>
        /// Proxy of the original configuration, read only by the Original* properties;
        /// OriginalEnabled treats a null proxy as disabled.
        /// </summary>
        private Lun23ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun23ConfigurationProxy; }
        }

        public List<string> Types
        {
            get { return _types; }
            set
            {
                _types = value;
            }
        }

        public List<string> Groups
        {
            get;
            set;
        }

        public int Number
        {
            get;
            set;
        }

        public LindGroupViewModel(BaseLun23ConfigurationProxy model, int number, Action refreshBusEnabled)
            : base(model)
        {
            this.Number = number;
            RefreshEnabledBus = refreshBusEnabled;
            // PeriferalTypes must exist before the Type setter below runs, because that setter
            // looks the label up in it.
            RefreshTypes(Number);
            // Runs the getter and feeds its label back through the setter, which re-writes the
            // EnableLind, TanDevice, LindGroups and LindsMask state for the stored device type.
            // Groups is still null at this point, so the getter leaves it alone; it receives all
            // three labels on the next line and is narrowed on later Type reads.
            Type = Type;
            Groups = new List<string>(groupNum.Values);
            CalculateZonesCount();

            OnPropertyChanged("Type");
            OnPropertyChanged("Types");
            // Example: number 4 gives "1 или #2", numbers 1 to 3 give "1", and 5 or 6 give "2".
            string str = number == 4 ? (number / 4).ToString() + " или #" + (number / 4 + 1).ToString() : (number / 4 + 1).ToString();
            Description = Languages.Language.AddresSensorDescription + str;
            Update();
        }

        protected Action RefreshEnabledBus
        {
            get;
            set;
        }

        private void RefreshTypes(int number)
        {
            // Numbers above 4 offer the Lind device label and the keypad label, both numbered
            // Number - 4 (slot 6 shows " #2" and "2"); lower numbers offer only the address-module
            // label. Types is then refilled with the same labels.
            if (number > 4)
            {
                this.PeriferalTypes
                    = new Dictionary<PeripheralsType, string>()
                    {
                        {
                            PeripheralsType.LindTM,
                            Languages.Language.LindTM + "/" + Languages.Language.LindEM +  " #" + (Number-4)
                        },
                        {
                            PeripheralsType.Lind9M,
                            Languages.Language.Keypad + (Number-4)
                        }
                    };
            }
            else
            {
                PeriferalTypes = new Dictionary<PeripheralsType, string>()
                    {
                        {
                            PeripheralsType.AddressSensor,
                            Languages.Language.AddressModule + " #" + Number
                        },
                    };
            }
            this.Types = new List<string>(PeriferalTypes.Values);
        }

        public string Description
        {
            get { return _description; }
            set { _description = ""; }
        }

        private readonly ObservableCollection<ZoneViewModel> _zones = new ObservableCollection<ZoneViewModel>();

        public ObservableCollection<ZoneViewModel> Zones
        {
            get
            {
                return _zones;
            }
        }

        private string _description;

        /// <summary>
        /// Raised at the end of every Enabled change with Number - 1, which is the slot's
        /// zero-based position in the parent's list.
        /// </summary>
        public event EventHandler<GenericEventArgs<int>> EventTanChanged;

        public bool Enabled
        {
            get
            {
                // Address modules use EnableTAN bit Number, so slot 1 is bit 1 (value 2); higher
                // slots use bit Number + 3, so slot 5 is bit 8 (256) and slot 6 is bit 9 (512).
                if (Number < 5)
                    return (ConfigProxy.Configuration.EnableTAN & (1 << Number)) > 0;
                else
                    return (ConfigProxy.Configuration.EnableTAN & (1 << (Number + 3))) > 0;
            }

            set
            {
                if (value)
                {
                    // Enabling an address module also sets the same bit in EnableMiniExtender;
                    // higher slots set only their EnableTAN bit.
                    if (Number < 5)
                    {//EnableTAN
                        ConfigProxy.Configuration.EnableTAN |= (uint)(1 << Number);
                        ConfigProxy.Configuration.EnableMiniExtender |= (uint)(1 << Number);
                    }
                    else
                    {
                        ConfigProxy.Configuration.EnableTAN
                            |= (uint)(1 << (Number + 3));
                    }

                    PeripheralsType currentType = Lun23Extensions.FindKeyByValue(PeriferalTypes, Type);
                    // For a Lind device or keypad, re-applying Group restores the group LindsMask
                    // bits that disabling removed.
                    if (currentType == PeripheralsType.LindTM || currentType == PeripheralsType.Lind9M)
                    {
                        Group = Group; // установка калверности
                    }
                }
                else
                {
                    if (Number < 5)
                    {//EnableTAN
                        ConfigProxy.Configuration.EnableTAN &= (uint)~(1 << Number);
                        ConfigProxy.Configuration.EnableMiniExtender &= (uint)~(1 << Number);
                    }
                    else
                    {
                        ConfigProxy.Configuration.EnableTAN
                            &= (uint)~(1 << (Number + 3));
                    }

                    // Removes the slot from every group's LindsMask but keeps its LindGroups
                    // entry, so a later enable can restore the same group.
                    ResetLindMaskInAllGroups();
                }
                // The order matters: zones are rebuilt with the new bit first, then the parent
                // refreshes BusEnabled and its image through the callback, and finally
                // EventTanChanged moves the parent's selection to this slot.
                CalculateZonesCount();
                OnPropertyChanged("IsChangedEnabled");
                RefreshEnabledBus();
                if (EventTanChanged != null)
                    EventTanChanged(this, new GenericEventArgs<int>(Number - 1));
            }
        }

        public bool IsChangedEnabled
        {
            get
            {
                // Every read of this property also rebuilds Zones, because CalculateZonesCount
                // runs on each read.
                CalculateZonesCount();
                return ! Enabled.Equals(OriginalEnabled);
            }
        }

        protected bool OriginalEnabled
        {
            get
            {
                // Uses the same bit layout as Enabled, but reads it from the original
                // configuration.
                if (Number < 5)
                {
                    return ConfigProxyOrig != null &&
                            (ConfigProxyOrig.Configuration.EnableTAN & (1 << Number)) > 0;
                }
                else
                {
                    return ConfigProxyOrig != null &&
                            (ConfigProxyOrig.Configuration.EnableTAN & (1 << (Number + 3))) > 0;
                }
            }
        }

        public string Type
        {
            get
            {
                // Numbers below 5 always show the address-module label. Higher slots read
                // TanDevice[Number - 5]: 0 means the Lind device and any other value means the
                // keypad. The getter also resizes Groups, to two labels for the Lind device or
                // three (adding "1+2") for the keypad, and raises Groups when it changes.
                if (Number < 5)
                    return Languages.Language.AddressModule + " #" + Number;
                else if (ConfigProxy.Configuration.TanDevice[Number - 5] == 0)
                {
                    if (Groups != null && Groups.Count > 2)
                    {
                        Groups = new List<string> { "1", "2" };
                        OnPropertyChanged("Groups");
                    }

                    return Languages.Language.LindTM + "/" + Languages.Language.LindEM +  " #" + (Number - 4);
                }
                else
                {

                    if (Groups != null && Groups.Count < 3)
                    {
                        Groups = new List<string> { "1", "2", "1+2" };
                        OnPropertyChanged("Groups");
                    }

                    return Languages.Language.Keypad + (Number - 4);
                }
            }

            set
            {
                PeripheralsType type = Lun23Extensions.FindKeyByValue(PeriferalTypes, value);

                // First clears the slot's EnableLind bit (slot 5 is bit 0, slot 6 is bit 1), so
                // that only the Lind branch below sets it again.
                ConfigProxy.Configuration.EnableLind &= ~(1u << Number - 5);
                if (type == PeripheralsType.LindTM || type == PeripheralsType.Lind9M)
                {
                    ConfigProxy.Configuration.EnableLind |= (byte)(1 << Number - 5);
                    // Stores the device as its enum value minus 2; the getter reads 0 as the Lind
                    // device and any other value as the keypad.
                    ConfigProxy.Configuration.TanDevice[Number - 5] = (byte)(type - 2);
                    // Rebuilds the LindsMask bits from the stored LindGroups entry (an unused 0xFF
                    // becomes group 1) and then stores that group again.
                    Group = Group; // установка калверности
                }
                else
                {
                    // Any other type detaches the slot from all groups; a slot above 4 also marks
                    // its LindGroups entry as unused with 0xFF.
                    ResetLindMaskInAllGroups();
                    if (Number > 4) ConfigProxy.Configuration.LindGroups[Number - 5] = 0xFF;
                }
                CalculateZonesCount();
                OnPropertyChanged("Type");
                OnPropertyChanged("Types");
                OnPropertyChanged("Group");
                OnPropertyChanged("IsChangedType");

                RaiseRefreshed();
            }
        }

        public string OriginalType
        {
            get
            {
                // Mirrors the Type labels using the original configuration, so IsChangedType
                // reduces to a plain label comparison.
                if (Number < 5)
                    return Languages.Language.AddressModule + " #" + Number;
                else if (ConfigProxyOrig.Configuration.TanDevice[Number - 5] == 0)
                    return Languages.Language.LindTM + "/" + Languages.Language.LindEM + " #" + (Number - 4);
                else return Languages.Language.Keypad + (Number - 4);
            }
        }

        public bool IsChangedType
        {
            get
            {
                return ! Type.Equals(OriginalType);
            }
        }

        public string OriginalGroup
        {
            get
            {
                if (Number < 5)
                    return string.Empty;

                // Maps a stored 0 to "1" and a stored 1 to "2"; any other byte, including 2 and
                // the unused 0xFF (g = 256), gives "1".
                int g = ConfigProxyOrig.Configuration.LindGroups[Number - 5] + 1;
                if ((g < 3) && (g >= 1))
                    return g.ToString();
                else
                    return 1.ToString();
            }
        }

        public bool IsChangedGroup
        {
            get 
            { 
                if (Group == null)
                    return false;

               return !Group.Equals(OriginalGroup); 
            }
        }

        // Установка файла типов КВ
        public string Group
        {
            get
            {
                if (Number < 5)
                    return string.Empty;

                // Default label; a stored byte below 3 replaces it with that byte's groupNum
                // label.
                string grString = "1";
                // Clears the slot's bit in every group first, so that after the read only the
                // groups named by the stored byte hold it.
                ResetLindMaskInAllGroups(); // если линд.не использ.		

                // Example for slot 6: a stored 2 sets bit 1 in the LindsMask of groups 0 and 1 and
                // returns "1+2". A stored 0xFF is rewritten to 0, sets the bit in group 0 and
                // returns "1".
                byte mask = ConfigProxy.Configuration.LindGroups[Number - 5];
                if (ConfigProxy != null && (mask < 3))
                {
                    // Тип файла 1(0), 2(1) или 1 и 2(2)
                    groupNum.TryGetValue((GroupN)mask, out grString);
                    SetLindMaskForGroup(mask);
                    SetLindGroupMaskForGroup(mask);
                    return grString;
                }
                else
                {
                    SetLindMaskForGroup(0);
                    SetLindGroupMaskForGroup(0);
                    return grString;
                }

            }
            // Установка типа (номер) файла типов КВ
            set
            {
                ResetLindMaskInAllGroups();
                // An empty label detaches the slot: its EnableLind bit is cleared and LindGroups
                // gets 0xFF, which the getter later turns into group 1.
                if (value == string.Empty)
                {
                    ConfigProxy.Configuration.EnableLind &= ~(1u << (Number - 5));
                    ConfigProxy.Configuration.LindGroups[Number - 5] = 0xFF; // здесь будем хранить неиспользуемый конфиг LIND
                }
                else
                {
                    // The label maps back through groupNum ("1" to 0, "2" to 1, "1+2" to 2); the
                    // result is stored in LindGroups, and then the EnableLind bit and LindsMask
                    // bits are set to match.
                    int intvalue = (byte)Lun23Extensions.FindKeyByValue(groupNum, value);
                    ConfigProxy.Configuration.LindGroups[Number - 5] = (byte)intvalue;
                    ConfigProxy.Configuration.EnableLind |= (byte)(1 << (Number - 5));
                    SetLindMaskForGroup(intvalue);
                }
                OnPropertyChanged("IsChangedGroup");
            }
        }

        /// <summary>
        /// Writes the group index into the slot's LindGroups entry; the Group getter uses this to
        /// turn any out-of-range entry into 0.
        /// </summary>
        private void SetLindGroupMaskForGroup(int group)
        {
            ConfigProxy.Configuration.LindGroups[Number - 5] = (byte)group;
        }

        /// <summary>
        /// Sets the slot's bit (Number - 5) in one group's LindsMask, or in groups 0 and 1 when
        /// value is 2; a value of 0 or 1 indexes Groups directly.
        /// </summary>
        private void SetLindMaskForGroup(int value)
        {
            if (value == 2)
            {
                byte mask = (byte)(1 << Number - 5);
                ConfigProxy.Configuration.Groups[0].LindsMask |= mask;
                ConfigProxy.Configuration.Groups[1].LindsMask |= mask;
            }
            else
                ConfigProxy.Configuration.Groups[value].LindsMask |= (byte)(1 << Number - 5);
        }

        /// <summary>
        /// Clears bit Number - 5 of LindsMask in every group; callers re-add bits afterwards where
        /// needed.
        /// </summary>
        public void ResetLindMaskInAllGroups()
        {
            for (int count = 0; count < ConfigProxy.Configuration.Groups.Length; count++)
            {
                ConfigProxy.Configuration.Groups[count].LindsMask &= (byte)~(1 << Number - 5);
            }
        }

        /// <summary>
        /// True only after CalculateZonesCount has added zones, that is, for an enabled slot that
        /// shows the address-module label.
        /// </summary>
        public bool HaveZones
        {
            get
            {
                return _zones.Count > 0;
            }
        }

        private void CalculateZonesCount()
        {
            _zones.Clear();

            // Each slot owns three consecutive zone numbers starting at Number * 3 + 3: slot 1
            // gets 6 to 8, slot 4 gets 15 to 17, and slot 6 gets 21 to 23.
            int firstZone = Number * 3 + 3;
            // Each pass clears the slot's zones, addressed as zero-based i - 1, from the ZonesMask
            // of every group, whatever state the slot is in.
            for (int i = firstZone; i < firstZone + 3; i++)
            {
                foreach (var group in ConfigProxy.Configuration.Groups)
                {
                    int currentOffset = Lun23Extensions.zoneOffset32(i - 1);
                    int currentIndex = Lun23Extensions.zoneIndex32(i - 1);
                    group.ZonesMask[currentOffset] &= (UInt32)~(1 << currentIndex);
                }
            }
            // Disabled slots, and slots not showing the address-module label (the label Type
            // returns for numbers below 5), keep an empty Zones list.
            if (!Enabled)
            {
                return;
            }
            if (Type != Languages.Language.AddressModule + " #" + Number)
                return;

            for (int j = firstZone; j < firstZone + 3; j++)
            {
                _zones.Add(CreateZone(j));
            }
        }

        /// <summary>
        /// Limits the zone to normally-closed and normally-open lines: adds the normally-closed
        /// entry if it is missing, narrows Lines to those two labels, and falls back to normally
        /// closed when the current line is neither.
        /// </summary>
        private ZoneViewModel CreateZone(int zoneNumber)
        {
            var zone = new ZoneViewModel(ConfigProxy, zoneNumber, true);
            if (zone._LineTypes.Values.Count(x => x == Languages.Language.LineNormalClose) == 0)
                zone._LineTypes.Add(LineType.NormalClose, Languages.Language.LineNormalClose);

            zone.Lines = new List<string>(zone._LineTypes.Values.Where(x => x == Languages.Language.LineNormalClose || x == Languages.Language.LineNormalOpen));

            if (zone.Line != Languages.Language.LineNormalOpen && zone.Line != Languages.Language.LineNormalClose)
                zone.Line = Languages.Language.LineNormalClose;

            return zone;
        }
    }
}
