/*
 * Presents one numbered peripheral slot of a Lun11M configuration as a bindable item. Slots below
 * 8 are always address modules; from 8 up, a slot can instead be a LindTM device assigned to one
 * of 16 groups. Its state lives in bit masks of the working configuration: EnableTAN bit Number,
 * EnableAddressSensors bit Number - 1, EnableLind bit Number - 8, LindGroups[Number - 8] holding
 * the zero-based group or 255, and the matching bit of each group's LindsMask. The Type, Group and
 * Enabled setters rewrite these together and rebuild Zones. Some getters, such as Types, Group and
 * IsEnabled, also write to the configuration.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Configurator.CommonViewModel;
using Languages;
using NorbeRex.Lun11.Extensions;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.Model.Enums;
using NorbeRex.Lun11.ViewModel;
using NorbeRex.Lun11M.Model;
using NorbeRex.Lun11M.Model.Enums;
using NorbeRex.SharedResources;

namespace NorbeRex.Lun11M.ViewModel
{
    public class Lun11MLindGroupViewModel : DecoratorViewModelBase
    {
        #region Properties

        private Lun11ConfigurationProxy ConfigProxy => _model as Lun11ConfigurationProxy;

        public List<string> Types
        {
            get
            {
                // Slots below 8 offer only their address module entry. In each shift here,
                // subtraction binds tighter, so 1 << Number - 8 sets bit Number - 8.
                if (Number < 8)
                    return _types.Where(x => x.ToString() == Language.AddressModule + " #" + Number.ToString()).ToList();
                // If any extender mapped to this slot is enabled (extender k uses EnableExtender
                // bit k - 1), the slot is forced to LindTM. Both type bits are cleared, the Lind
                // bit is set again, and only the Lind entry is offered.
                if (ExtendersVsAdresSensorMapping.Where(entry => entry.Value.Contains(Number)).Select(entry => entry.Key).Where(i => (ConfigProxy.Configuration.EnableExtender & (1 << i - 1)) > 0).Count() > 0)
                {
                    ConfigProxy.Configuration.EnableLind &= (uint)~(1 << Number - 8);
                    ((Lun11MConfiguration)ConfigProxy.Configuration).EnableAddressSensors &= (uint)~(1 << Number - 1);
                    ConfigProxy.Configuration.EnableLind |= (uint)(1 << Number - 8);
                    // Number - 7 is the device number. Below 15 the label names both LindTM and
                    // LindEM. For example, Number 10 gives LindTM/LindEM #3, and Number 22 gives
                    // LindTM #15.
                    return Number - 7 < 15 ? _types.Where(x => x.ToString() == Language.LindTM + "/" + Language.LindEM + " #" + (Number - 7).ToString()).ToList() : _types.Where(x => x.ToString() == Language.LindTM + " #" + (Number - 7).ToString()).ToList();
                }
                return _types;
            }
            set
            {
                _types = value;
            }
        }
        /// <summary>
        /// Holds a label for each peripheral kind; Type and Enabled map labels back to kinds
        /// through it.
        /// </summary>
        public Dictionary<PeripheralsType, string> PeriferalTypes;
        private List<string> _types;

        public List<string> Groups { get; set; }

        public int Number { get; set; }

        protected Action RefreshEnabledBus { get; set; }

        private readonly ObservableCollection<Lun11MZoneViewModel> _zones = new ObservableCollection<Lun11MZoneViewModel>();
        #endregion

        public Lun11MLindGroupViewModel(BaseLun11ConfigurationProxy model, int number, Action refreshBusEnabled) : base(model)
        {
                Number = number;
                RefreshEnabledBus = refreshBusEnabled;
            // The label table must exist before Type = Type below, because the Type setter looks
            // up the kind there.
            RefreshTypes(Number);
                Groups = new List<string>(Enumerable.Range(1, 16).Select(x => x.ToString()));
            // Writes the current type back through its setter, which normalizes the type bits, the
            // group masks and the zone list.
            Type = Type;
                CalculateZonesCount();
                OnPropertyChanged("Type");
                OnPropertyChanged("Types");
                // Shows number / 4 + 1, except that slot 4 shows 1 and 2 joined by the localized
                // "or" text. For example, number 3 gives 1 and number 9 gives 3.
                Description = Language.AddresSensorDescription + (number == 4 ? (number / 4).ToString()+Language.OrComment+(number / 4 + 1).ToString() : (number / 4 + 1).ToString());
                Update();
        }

        private void RefreshTypes(int number)
        {
            PeriferalTypes= new Dictionary<PeripheralsType, string>
            {
                { PeripheralsType.AddressSensor, Language.AddressModule+" #"+Number.ToString()}
            };
            if(number > 7)
            {
                if (number - 7 < 15)
                    PeriferalTypes.Add(PeripheralsType.LindTM, Language.LindTM + "/" + Language.LindEM + " #" + (Number - 7).ToString());
                else
                {
                    PeriferalTypes.Add(PeripheralsType.LindTM, Language.LindTM + " #" + (Number - 7).ToString());
                }
            }
            Types = new List<string>(PeriferalTypes.Values);
        }

        #region Binding properties

        public string Description
        { 
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        private string _description;

        public ObservableCollection<Lun11MZoneViewModel> Zones => _zones;

        public bool Enabled
        {
            get
            {
                return (ConfigProxy.Configuration.EnableTAN & (1 << Number)) > 0;
            }
            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.EnableTAN |= (uint)(1 << Number);
                    // Re-assigning Group puts this slot back into its group's LindsMask, or into
                    // group 1 if the stored group is out of range.
                    PeripheralsType type = PeriferalTypes.FindKeyByValue(Type);
                    if (type == PeripheralsType.LindTM)
                    {
                        Group = Group;
                    }
                }
                else
                {
                    ConfigProxy.Configuration.EnableTAN &= (uint)~(1 << Number);
                    // A disabled slot leaves every group's LindsMask, but its Lind bit and its
                    // LindGroups entry are kept.
                    ResetLindMaskInAllGroups();
                }
                CalculateZonesCount();
                OnPropertyChanged("IsChangedEnabled");
                RefreshEnabledBus.Invoke();
                // The event carries the zero-based index Number - 1.
                OnTanChanged?.Invoke(this, new GenericEventArgs<int>(Number-1));
            }
        }

        public bool IsChangedEnabled
        {
            get
            {
                // Rebuilds Zones as a side effect of the check.
                CalculateZonesCount();
                return !Enabled.Equals(OriginalEnabled);
            }
        }

        protected bool OriginalEnabled
        {
            get
            {
                var tempProxy = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                return (tempProxy.Configuration.EnableTAN & (1 << Number)) > 0;
            }
        }

        public bool IsEnabled
        {
            get
            {
                bool result = true;
                // For slots below 8, an enabled mapped extender disables the slot through the
                // Enabled setter, with all its callbacks, and the result is false. Slots 8 and up
                // always return true.
                var range =
                ExtendersVsAdresSensorMapping.Where(entry => entry.Value.Contains(Number)).Select(entry => entry.Key);
                if (Number < 8)
                {
                    foreach (var tan in range)
                    {
                        if ((ConfigProxy.Configuration.EnableExtender & (1 << tan - 1)) > 0)
                        {
                            Enabled = false;
                            result = false;
                        }
                    }
                }
                return result;
            }
        }

        public string Type
        {
            get
            {
               // The EnableLind bit selects the LindTM label, using the same label rules as
               // RefreshTypes.
               return Number < 8 ? Language.AddressModule+" #" + Number.ToString() : ((ConfigProxy.Configuration.EnableLind & (1 << Number - 8)) > 0) ? Number - 7 < 15 ? Language.LindTM + "/" + Language.LindEM + " #" + (Number - 7).ToString() : Language.LindTM + " #" + (Number - 7).ToString() : Language.AddressModule+" #" + Number.ToString();
            }
            set
            {
                PeripheralsType type = PeriferalTypes.FindKeyByValue(value);
                ConfigProxy.Configuration.EnableLind &= (uint)~(1 << Number - 8);
                ((Lun11MConfiguration)ConfigProxy.Configuration).EnableAddressSensors &= (uint)~(1 << Number - 1);

                if (type == PeripheralsType.LindTM)
                {
                    ConfigProxy.Configuration.EnableLind |= (uint)(1 << Number - 8);
                    // Self-assignment reads the stored group, which normalizes it to 1 through 16,
                    // and writes it back. This restores the Lind bit and the slot's LindsMask bit.
                    Group = Group;
                }
                else
                {
                    ((Lun11MConfiguration)ConfigProxy.Configuration).EnableAddressSensors |= (uint)(1 << Number - 1);
                    ResetLindMaskInAllGroups();
                    if (Number > 7)
                        ConfigProxy.Configuration.LindGroups[Number - 8] = 255;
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
                var tempProxy = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                return Number < 8 ? Language.AddressModule+" #" + Number.ToString() : ((tempProxy.Configuration.EnableLind & (1 << Number - 8)) > 0) ? Number - 7 < 15 ? Language.LindTM + "/" + Language.LindEM + " #" + (Number - 7).ToString() : Language.LindTM + " #" + (Number - 7).ToString() : Language.AddressModule+" #" + Number.ToString();
            }
        }

        public bool IsChangedType
        {
            get
            {
                return !Type.Equals(OriginalType);
            }
        }

        public string OriginalGroup
        {
            get
            {
                if (Number < 8)
                    return string.Empty;
                // Stored groups are zero-based. Anything outside 0 through 15, such as 255 (which
                // gives 256), reports as group 1.
                int value = ((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.LindGroups[Number - 8] + 1;
                return (value >= 1 && value <= 16) ? value.ToString() : 1.ToString();
            }
        }

        public bool IsChangedGroup
        {
            get
            {
                return !Group.Equals(OriginalGroup);
            }
        }

        public string Group
        {
            get
            {
                // Slots below 8 and address modules have no group and show empty text.
                if (Number < 8 || Type.Contains(Language.AddressModule+" #")) return string.Empty;
                int value = ConfigProxy.Configuration.LindGroups[Number - 8] + 1;
                if (value >= 1 && value <= 16)
                {
                    // Each read moves the slot's LindsMask bit to the stored group and writes the
                    // value back. An out-of-range entry such as 255 is rewritten as 0, which puts
                    // the slot in group 1.
                    ResetLindMaskInAllGroups();
                    SetLindMaskForGroup(value);
                    SetLindGroupMaskForGroup(value);
                    return value.ToString();
                }
                ResetLindMaskInAllGroups();
                SetLindMaskForGroup(1);
                SetLindGroupMaskForGroup(1);
                return 1.ToString();
            }
            set
            {
                ResetLindMaskInAllGroups();
                if (value == string.Empty)
                {
                    // Empty text takes the slot out of Lind use: the Lind bit is cleared and
                    // LindGroups gets 255.
                    ConfigProxy.Configuration.EnableLind &= (uint)~(1 << Number - 8);
                    ConfigProxy.Configuration.LindGroups[Number - 8] = 255;
                }
                else
                {
                    // Throws for non-numeric text. The 1-based choice is stored minus one, so "16"
                    // is stored as 15.
                    int temp = Int32.Parse(value);
                    ConfigProxy.Configuration.LindGroups[Number - 8] = (byte)(temp - 1);
                    ConfigProxy.Configuration.EnableLind |= (uint)(1 << Number - 8);
                    SetLindMaskForGroup(temp);
                }
                OnPropertyChanged("IsChangedGroup");
            }
        }

        private void SetLindGroupMaskForGroup(int _group)
        {
            ConfigProxy.Configuration.LindGroups[Number - 8] = (byte)(_group - 1);
        }

        private void SetLindMaskForGroup(int value)
        {
            // value is 1-based, so group 1 is Groups[0].
            ConfigProxy.Configuration.Groups[value - 1].LindsMask |= (uint)(1 << Number - 8);
        }

        public void ResetLindMaskInAllGroups()
        {
            for (int i = 0; i < ConfigProxy.Configuration.Groups.Length; i++)
            {
                // Clearing the slot's bit in every group keeps it in at most one group once
                // SetLindMaskForGroup runs.
                ConfigProxy.Configuration.Groups[i].LindsMask &= (uint)~(1 << Number - 8);
            }
        }

        public bool HaveZones => _zones.Count > 0;
        #endregion

        public event EventHandler<GenericEventArgs<int>> OnTanChanged;

        private void CalculateZonesCount()
        {
            _zones.Clear();
            // Each slot owns three consecutive zones starting at Number * 3 + 6; for example,
            // Number 2 covers zones 12, 13 and 14.
            int firstZone = Number * 3 + 6;

            for (int i = firstZone; i < firstZone + 3; i++)
            {
                // GetExtenderNumberByZone is zero-based, so adding 1 gives the number whose
                // EnableExtender bit is extender - 1.
                int extender = Lun11ConfigurationProxy.GetExtenderNumberByZone(i) + 1;
                if ((ConfigProxy.Configuration.EnableExtender & (1 << extender - 1)) == 0)
                {
                    foreach (GroupConfiguration group in ConfigProxy.Configuration.Groups)
                    {
                        // While that extender is off, the zone's bit is removed from every group's
                        // ZonesMask. This happens even for a disabled slot.
                        group.ZonesMask[Lun11Extensions.zoneOffset32(i - 1)] &= ~(1u << Lun11Extensions.zoneIndex32(i - 1));
                    }
                }
            }

            // Only an enabled address module lists zones; otherwise Zones stays empty and
            // HaveZones is false.
            if (!Enabled || (Type != Language.AddressModule+" #" + Number.ToString()))
                return;

            for (int i = firstZone; i < firstZone + 3; i++)
            {
                _zones.Add(CreateZone(i));
            }
        }

        private Lun11MZoneViewModel CreateZone(int zoneNumber)
        {
            Lun11MZoneViewModel retValue = new Lun11MZoneViewModel(ConfigProxy, zoneNumber, false);
            // The normally closed line type is added if it is missing. The offered lines are then
            // limited to normally closed and normally open.
            if(retValue._LineTypes.Values.Where(x => x == Language.LineNormalClose).Count() == 0)
                retValue._LineTypes.Add(LineType.LineNormalClose, Language.LineNormalClose);
            retValue.Lines = new List<string>(retValue._LineTypes.Values.Where(x => x == Language.LineNormalClose || x == Language.LineNormalOpen));
            // A zone whose current line is neither of these is switched to normally closed.
            if (retValue.Line != Language.LineNormalOpen && retValue.Line != Language.LineNormalClose)
                retValue.Line = Language.LineNormalClose;
            return retValue;
        }

    }
}
