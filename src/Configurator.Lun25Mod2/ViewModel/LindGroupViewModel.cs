/*
 * Edits one peripheral slot, chosen by Number, in the Lun25m2 configuration and lists the zones it
 * contributes. Slots below 5 are address modules. Slots 5 and 6 are TM/EM readers or keypads
 * chosen by TanDevice, and slot 7 is an embedded unit or reader chosen by bit 31 of EnableTAN.
 * Properties read and write bit masks on ConfigProxy and keep each group's LindsMask consistent
 * with EnableTAN. Each value has an Original twin from the original configuration and an IsChanged
 * flag comparing them. Several getters also write configuration, so reading has side effects.
 */
namespace NorbeRex.Lun25Mod2.ViewModel
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using NorbeRex.SharedResources.Extensions;
    using NorbeRex.Lun25Mod2.Model;
    using NorbeRex.Lun25Mod2.Model.Enums;
    using NorbeRex.SharedResources;
    using System;
    using System.Diagnostics;
    using Languages;

    public class LindGroupViewModel : DecoratorViewModelBase
    {
        private List<string> _types;
        /// <summary>
        /// Shared by all instances: group index to label, where index 2 stands for both groups.
        /// </summary>
        private static Dictionary<GroupN, string> groupNum = new Dictionary<GroupN, string>()
        {
            { GroupN.N1, "1" },
            { GroupN.N2, "2" },
            { GroupN.N12, "1+2" }
        };
        /// <summary>
        /// Label per type for this slot, rebuilt by RefreshTypes. The Type setter finds the type by
        /// label, so these labels must equal the strings Type returns.
        /// </summary>
        public Dictionary<PeripheralsType, string> PeriferalTypes;
        private VariablesGglobal _varG;

        private Lun25m2ConfigurationProxy ConfigProxy
        {
            get => _model as Lun25m2ConfigurationProxy;
        }
        private Lun25m2ConfigurationProxy ConfigProxyOrig
        {
            get => _model.GetOriginalLunConfigurationProxy() as Lun25m2ConfigurationProxy;
        }

        public List<string> Types
        {
            get => _types;
            set => _types = value;
        }

        public List<string> Groups { get; set; }

        enum GroupN : byte
        {
            N1 = 0,
            N2,
            N12
        };

        public int Number { get; set; }

        /// <summary>
        /// Type = Type and the final Update reapply the stored type and masks through the
        /// getter/setter pair. refreshBusEnabled is invoked by the Enabled and Type setters without
        /// a null check, so it must be supplied. The description suffix is Number / 4 + 1, e.g. 2
        /// for slot 5, except slot 4, which gives "1 или #2".
        /// </summary>
        public LindGroupViewModel(VariablesGglobal varG, BaseLun25m2ConfigurationProxy model,
            int number, Action refreshBusEnabled) : base(model)
        {
            _varG = varG;
            Number = number;
            RefreshEnabledBus = refreshBusEnabled;
            RefreshTypes(Number);

            Type = Type;
            Groups = new List<string>(groupNum.Values);

            CalculateZonesCount();

            OnPropertyChanged("Type");
            OnPropertyChanged("Types");
			string str;
			if (number == 4)
				str = (number / 4).ToString() + " или #" + (number / 4 + 1).ToString();
			else
				str = (number / 4 + 1).ToString();
            Description = Languages.Language.AddresSensorDescription + str;
            Update();
        }

        protected Action RefreshEnabledBus { get; set; }
        /// <summary>
        /// Slot 7 offers the embedded unit and the reader, and slots 5 and 6 offer the TM/EM reader
        /// and keypad numbered Number - 4. Any other slot offers only the address module.
        /// </summary>
        private void RefreshTypes(int number)
        {
            if (number > 6)
            {
                PeriferalTypes = new Dictionary<PeripheralsType, string>()
                {
                    {PeripheralsType.EmbeddedLind25, Languages.Language.EmbeddedLind25+ "/27 #" + (Number - 6).ToString() },
                    {PeripheralsType.Reader, Languages.Language.ReaderTM_Lind_RFID25 }
                };
            }
            else
			if (number > 4)
            {
                PeriferalTypes = new Dictionary<PeripheralsType, string>()
                {
                    {PeripheralsType.LindTM, Languages.Language.LindTM + "/"+Languages.Language.LindEM+" #" + (Number - 4).ToString() },
                    {PeripheralsType.Lind9M3, Languages.Language.Keypad + (Number - 4).ToString() }
                };
            }
            else
            {
                PeriferalTypes = new Dictionary<PeripheralsType, string>()
                {
                    {PeripheralsType.AddressSensor, Languages.Language.AddressModule+" #"+Number.ToString() }
                };
            }

            Types = new List<string>(PeriferalTypes.Values);
        }

        private string _description;

        public string Description
        {
            get => _description;
            set => _description = value;
        }

        /// <summary>
        /// Clamps the shared SelectedIndexLind to zero or more before recalculating zones.
        /// </summary>
        public override void Update()
        {
             if (_varG.SelectedIndexLind < 0)
                _varG.SelectedIndexLind = 0;
             CalculateZonesCount();
            UpdateBinding(this);
        }

        private readonly ObservableCollection<ZoneViewModel> _zones = new ObservableCollection<ZoneViewModel>();

        /// <summary>
        /// Each read rebuilds the type labels and the zone list, so bindings receive freshly
        /// created ZoneViewModel items.
        /// </summary>
        public ObservableCollection<ZoneViewModel> Zones
        {
            get
            {
                RefreshTypes(Number);
                CalculateZonesCount();
                return _zones;
            }
        }

        public bool IsEnabledReader
        {
            get =>
                Number != 7;
        }


        public event EventHandler<GenericEventArgs<int>> EventTanChanged;

        /// <summary>
        /// Each slot's enable bit lives in EnableTAN. Slots below 5 use bit Number, and slots 5 and
        /// 6 use bit Number + 3 (bits 8 and 9). Slot 7 is always reported enabled. The getter also
        /// sets ProtectedKeyInGroupDisabledBits to 0x3 whenever EnableTAN is non-zero.
        /// </summary>
        public bool Enabled
        {
            get
            {
                Lun25m2Configuration config = ConfigProxy.Configuration;
                if (config.EnableTAN != 0)
                   config.ProtectedKeyInGroupDisabledBits = 0x3;
                if (Number < 5)
                    return (config.EnableTAN & (1 << (Number))) > 0;
                else
                   if (Number == 7)
                   return true;
                else
                    return (config.EnableTAN & (1 << (Number+3))) > 0;
            }

            // Enabling sets the slot's EnableTAN bit, plus the EnableMiniExtender bit for address
            // modules. For slot 7 that is bit 31, which also makes Type report the embedded unit.
            // For readers and keypads it then re-syncs group masks via Group = Group. Disabling
            // clears those bits and removes the slot from every group. Both paths rebuild zones,
            // refresh the bus and raise EventTanChanged with Number - 1.
            set
            {
                if (value)
                {
                    if (Number < 5)
                    {
                        ConfigProxy.Configuration.EnableTAN =
                            ConfigProxy.Configuration.EnableTAN | (uint)1 << (Number);
                        ConfigProxy.Configuration.EnableMiniExtender =
                            ConfigProxy.Configuration.EnableMiniExtender | (uint)1 << (Number);
                    }
                    else
                       if (Number == 7)
                    {
                        ConfigProxy.Configuration.EnableTAN = ConfigProxy.Configuration.EnableTAN | 0x80000000;
                    }
                    else
                    {
                        ConfigProxy.Configuration.EnableTAN =
                            ConfigProxy.Configuration.EnableTAN | (uint)1 << (Number+3);
                    }
                    PeripheralsType type = PeriferalTypes.KeyByValue(Type);
                    if (type == PeripheralsType.LindTM || type == PeripheralsType.Lind9M3)
                    {
                        Group = Group;
                    }
                }
                else
                {
                    if (Number < 5)
                    {
                        ConfigProxy.Configuration.EnableTAN &= ~((uint)1 << (Number));
                        ConfigProxy.Configuration.EnableMiniExtender &= ~((uint)1 << (Number));
                    }
                    else
                       if (Number == 7)
                    {
                        ConfigProxy.Configuration.EnableTAN = ConfigProxy.Configuration.EnableTAN & 0x7fffffff;
                    }
                    else
                    {
                        ConfigProxy.Configuration.EnableTAN &= ~((uint)1 << (Number+3));
                    }
                    ResetLindMaskInAllGroups();
                }
                // Bits 8 and 9 of EnableTAN, shifted to bits 0 and 1, keep group membership only
                // for enabled slots 5 and 6. For example, EnableTAN 0x200 keeps only bit 1 (slot
                // 6).
                ConfigProxy.Configuration.Groups[0].LindsMask &=
                    (byte)((ConfigProxy.Configuration.EnableTAN >> 8) & 3);
                ConfigProxy.Configuration.Groups[1].LindsMask &=
                    (byte)((ConfigProxy.Configuration.EnableTAN >> 8) & 3);
                CalculateZonesCount();
                OnPropertyChanged("IsChangedEnabled");
                RefreshEnabledBus.Invoke();
				if (EventTanChanged != null)
					EventTanChanged(this, new GenericEventArgs<int>(Number - 1));
            }
        }

        /// <summary>
        /// Same bit layout as Enabled but read from the original configuration; here slot 7 follows
        /// bit 31 instead of always being true.
        /// </summary>
        protected bool OriginalEnabled
        {
            get
            {
                if (Number < 5)
                    return (ConfigProxyOrig.Configuration.EnableTAN & (1 << (Number))) > 0;
                else
                   if (Number == 7)
                        return (ConfigProxyOrig.Configuration.EnableTAN & 0x80000000) != 0;
                else
                    return (ConfigProxyOrig.Configuration.EnableTAN & (1 << (Number+3))) > 0;
            }
        }

        public bool IsChangedEnabled
        {
            get => !Enabled.Equals(OriginalEnabled);
        }

        /// <summary>
        /// Address modules get a fixed label and slot 7 follows bit 31 of EnableTAN. Slots 5 and 6
        /// follow TanDevice[Number - 5], where 0 means TM/EM reader. For those two slots the getter
        /// also narrows Groups to two choices for the reader or widens it to three, adding "1+2",
        /// for the keypad.
        /// </summary>
        public string Type
        {
            get
            {
                if (Number < 5)
                    return Languages.Language.AddressModule +" #" + Number.ToString();
                if (Number > 6)
                {
                    return (ConfigProxy.Configuration.EnableTAN & 0x80000000) > 0 ?
                        Languages.Language.EmbeddedLind25 + "/27 #"+(Number - 6).ToString() :
                        Languages.Language.ReaderTM_Lind_RFID25;
                }
                else
                {
					OnPropertyChanged("cbKeyboard");
                    if (ConfigProxy.Configuration.TanDevice[Number - 5] == 0)
                    {
                        if (Groups != null && Groups.Count > 2)
                        {
                            Groups = new List<string>() { "1", "2" };
                            OnPropertyChanged("Groups");
                        }
                        return Languages.Language.LindTM + "/" + Languages.Language.LindEM + " #" + (Number - 4).ToString();
                    }
                    else
                    {
                        if (Groups != null && Groups.Count < 3)
                        {
                            Groups = new List<string>() { "1", "2", "1+2" };
                            OnPropertyChanged("Groups");
                        }
                        return Languages.Language.Keypad + (Number - 4).ToString();
                    }
                }
            }

            // Looks the type up by label and clears the slot's EnableLind bit first. A reader or
            // keypad sets the bit again, stores a TanDevice code derived from the type's enum
            // value, and re-syncs the group. The embedded unit or reader flips bit 31 of EnableTAN
            // and returns early after notifying, refreshing the bus and raising EventTanChanged.
            // Any other type removes the slot from all groups.
            set
            {
                PeripheralsType type = PeriferalTypes.KeyByValue(value);
                ConfigProxy.Configuration.EnableLind = ConfigProxy.Configuration.EnableLind & ~((uint)1 << (Number - 5));
                if (type == PeripheralsType.LindTM || type == PeripheralsType.Lind9M3)
                {
                    ConfigProxy.Configuration.EnableLind |= (uint)1 << (Number - 5);
                    ConfigProxy.Configuration.TanDevice[Number - 5] = (byte)((int)type - 2);
                    Group = Group;
                }
                else if (type == PeripheralsType.EmbeddedLind25 || type == PeripheralsType.Reader)
                {
                    // индикатор
                    if (type == PeripheralsType.EmbeddedLind25)
                        ConfigProxy.Configuration.EnableTAN |= 0x80000000;
                    else
                        ConfigProxy.Configuration.EnableTAN &= 0x7fffffff;
                    CalculateZonesCount();
					OnPropertyChanged("IsChangedEnabled");
                    OnPropertyChanged("Type");
                    OnPropertyChanged("Types");
                    OnPropertyChanged("Group");
                    OnPropertyChanged("IsChangedType");
                    RefreshEnabledBus.Invoke();
                    if (EventTanChanged != null)
                        EventTanChanged(this, new GenericEventArgs<int>(Number - 1));
                    return;
                }
                else
                {
                    ResetLindMaskInAllGroups();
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
                if (Number < 5)
                    return Languages.Language.AddressModule + " #" + Number.ToString();
                if (Number > 6)
                {
                    return (ConfigProxyOrig.Configuration.EnableTAN & 0x80000000) > 0 ?
                        Languages.Language.EmbeddedLind25 + "/27 #"+(Number - 6).ToString() :
                        Languages.Language.ReaderTM_Lind_RFID25;
                }
                return (ConfigProxyOrig.Configuration.TanDevice[Number - 5] == 0 ?
                    Languages.Language.LindTM + "/"+Languages.Language.LindEM +" #" + (Number - 4).ToString() :
                    Languages.Language.Keypad + (Number - 4).ToString());
            }
        }

        public bool IsChangedType
        {
            get => !Type.Equals(OriginalType);
        }


        /// <summary>
        /// Address modules return empty and slot 7 reads GroupEmbeddedLind. For slots 5 and 6 the
        /// getter rebuilds this slot's LindsMask bits from LindGroups[Number - 5]. A stored value
        /// of 3 or more, such as 0xff, is rewritten as 0, the slot joins group 0, and "1" is
        /// returned. An out-of-range GroupEmbeddedLind makes TryGetValue set value to null.
        /// </summary>
        public string Group
        {
            get
            {
                if (Number < 5)
                    return string.Empty;
                string value = "1";
                if (Number > 6)
                {
                    groupNum.TryGetValue((GroupN)ConfigProxy.Configuration.GroupEmbeddedLind, out value);
                }
                else
                {
                    ResetLindMaskInAllGroups();
                    byte lindGroup = ConfigProxy.Configuration.LindGroups[Number - 5];
                    if (ConfigProxy != null && lindGroup < 3)
                    {
                        groupNum.TryGetValue((GroupN)lindGroup, out value);
                        SetLindMaskForGroup(lindGroup);
                        SetLindGroupMaskForGroup(lindGroup);
                    }
                    else
                    {
                        SetLindMaskForGroup(0);
                        SetLindGroupMaskForGroup(0);
                    }
                }
                return value;
            }

            // An empty value detaches the slot by clearing its EnableLind bit and writing 0xff to
            // LindGroups. Otherwise the label's group index goes to GroupEmbeddedLind for slot 7.
            // For slots 5 and 6 it goes to LindGroups, together with the EnableLind bit and group
            // masks.
            set
            {
                ResetLindMaskInAllGroups();
                if (value == string.Empty)
                {
                    ConfigProxy.Configuration.EnableLind = ConfigProxy.Configuration.EnableLind & ~((uint)1 << (Number - 5));
                    ConfigProxy.Configuration.LindGroups[Number - 5] = 0xff;
                }
                else
                {
                    int gr = (byte)groupNum.KeyByValue(value);
                    if (Number == 7)
                    {
                        ConfigProxy.Configuration.GroupEmbeddedLind = (byte)gr;
                    }
                    else
                    {
                        ConfigProxy.Configuration.LindGroups[Number - 5] = (byte)gr;
                        ConfigProxy.Configuration.EnableLind = ConfigProxy.Configuration.EnableLind | (byte)(1 << (Number - 5));
                        SetLindMaskForGroup(gr);
                    }
                }
                OnPropertyChanged("IsChangedGroup");
            }
        }

        public string OriginalGroup
        {
            get
            {
                if (Number < 5)
                    return string.Empty;
                string value = "1";
                var config = ConfigProxyOrig.Configuration;
                if (Number > 6)
                {
                    groupNum.TryGetValue((GroupN)config.GroupEmbeddedLind, out value);
                }
                else
                {
                    groupNum.TryGetValue((GroupN)config.LindGroups[Number - 5], out value);
                }
                return value;
            }
        }

        /// <summary>
        /// Group can be null for slot 7, which is reported as unchanged.
        /// </summary>
        public bool IsChangedGroup
        {
            get => Group is null ? false : !Group.Equals(OriginalGroup);
        }


        /// <summary>
        /// Bit Number + 3 of EnableTamper, e.g. bit 8 for slot 5.
        /// </summary>
        public bool TamperEnable
        {
            get => (ConfigProxy.Configuration.EnableTamper & (1 << (Number+3))) > 0;

            set
            {
                if (value)
                    ConfigProxy.Configuration.EnableTamper |= (uint)1 << (Number+3);
                else
                {
                    ConfigProxy.Configuration.EnableTamper &= ~((uint)1 << (Number+3));
                }
                OnPropertyChanged("IsChangedTamperEnable");
            }
        }

        public bool OriginalTamperEnable
        {
            get =>
                (ConfigProxyOrig.Configuration.EnableTamper & (1 << (Number+3))) > 0;
        }

        public bool IsChangedTamperEnable
        {
            get => !TamperEnable.Equals(OriginalTamperEnable);
        }

        /// <summary>
        /// Bit Number - 5 of a byte mask, so slots 5 and 6 map to bits 0 and 1; the keyboard
        /// properties below share this layout.
        /// </summary>
        public bool KeyboardAlarmButtonEnable
        {
            get =>
                (ConfigProxy.Configuration.KeyboardAlarmButtonEnableMask & (1 << (Number - 5))) != 0;

            set
            {
                if (value)
                    ConfigProxy.Configuration.KeyboardAlarmButtonEnableMask |= (byte)(1 << (Number - 5));
                else
                {
                    ConfigProxy.Configuration.KeyboardAlarmButtonEnableMask &= (byte)~(1 << (Number - 5));
                }
                OnPropertyChanged("IsChangedKeyboardAlarmButtonEnable");
            }
        }

        public bool OriginalKeyboardAlarmButtonEnable
        {
            get =>
                ConfigProxyOrig != null &&
                (ConfigProxyOrig.Configuration.KeyboardAlarmButtonEnableMask & (1 << (Number - 5))) != 0;
        }

        public bool IsChangedKeyboardAlarmButtonEnable
        {
            get =>
                !KeyboardAlarmButtonEnable.Equals(OriginalKeyboardAlarmButtonEnable);
        }

        public bool KeyboardLoudAlarmBtnEnable
        {
            // Stored inverted: a set bit in KeyboardLoudAlarmDisabledMask means the button is off.
            get => (ConfigProxy.Configuration.KeyboardLoudAlarmDisabledMask & (1 << (Number - 5))) == 0;

            set
            {
                if(!value)
                    ConfigProxy.Configuration.KeyboardLoudAlarmDisabledMask |= (byte)(1 << (Number - 5));
                else
                {
                    ConfigProxy.Configuration.KeyboardLoudAlarmDisabledMask &= (byte)~(1 << (Number - 5));
                }
                OnPropertyChanged("IsChangedKeyboardLoudAlarmBtnEnable");
            }
        }

        public bool OriginalKeyboardLoudAlarmBtnEnable
        {
            get =>
                ConfigProxyOrig != null &&
                (ConfigProxyOrig.Configuration.KeyboardLoudAlarmDisabledMask & (1 << (Number - 5))) == 0;
        }

        public bool IsChangedKeyboardLoudAlarmBtnEnable
        {
            get =>
                !KeyboardLoudAlarmBtnEnable.Equals(OriginalKeyboardLoudAlarmBtnEnable);
        }

        public bool KeyboardFireButtonEnable
        {
            get => (ConfigProxy.Configuration.KeyboardFireButtonEnableMask & (1 << (Number - 5))) != 0;

            set
            {
                if (value)
                    ConfigProxy.Configuration.KeyboardFireButtonEnableMask |= (byte)(1 << (Number - 5));
                else
                {
                    ConfigProxy.Configuration.KeyboardFireButtonEnableMask &= (byte)~(1 << (Number - 5));
                }
                OnPropertyChanged("IsChangedKeyboardFireButtonEnable");
            }
        }

        public bool OriginalKeyboardFireButtonEnable
        {
            get =>
                ConfigProxyOrig != null &&
                (ConfigProxyOrig.Configuration.KeyboardFireButtonEnableMask & (1 << (Number - 5))) != 0;
        }

        public bool IsChangedKeyboardFireButtonEnable
        {
            get =>
                !KeyboardFireButtonEnable.Equals(OriginalKeyboardFireButtonEnable);
        }

        public bool KeyboardMedBtnEnable
        {
            get => (ConfigProxy.Configuration.KeyboardMedicalButtonEnable & (1 << (Number - 5))) != 0;

            set
            {
                if (value)
                    ConfigProxy.Configuration.KeyboardMedicalButtonEnable |= (byte)(1 << (Number - 5));
                else
                {
                    ConfigProxy.Configuration.KeyboardMedicalButtonEnable &= (byte)~(1 << (Number - 5));
                }
                OnPropertyChanged("IsChangedKeyboardMedBtnEnable");
            }
        }

        public bool OriginalKeyboardMedBtnEnable
        {
            get =>
                ConfigProxyOrig != null &&
                (ConfigProxyOrig.Configuration.KeyboardMedicalButtonEnable & (1 << (Number - 5))) != 0;
        }

        public bool IsChangedKeyboardMedBtnEnable
        {
            get =>
                !KeyboardMedBtnEnable.Equals(OriginalKeyboardMedBtnEnable);
        }

        // quick arm
        public bool QuickArmDisable
        {
            // Returns true when the slot's bit in quick_arm_disable is clear; assigning false sets
            // the bit.
            get => (ConfigProxy.Configuration.quick_arm_disable & (1 << (Number - 5))) == 0;

            set
            {
                if(!value)
                    ConfigProxy.Configuration.quick_arm_disable |= (byte)(1 << (Number - 5));
                else
                {
                    ConfigProxy.Configuration.quick_arm_disable &= (byte)~(1 << (Number - 5));
                }
                OnPropertyChanged("IsChangedQuickArmDisable");
            }
        }

        public bool OriginalQuickArmDisable
        {
            get =>
                ConfigProxyOrig != null &&
                (ConfigProxyOrig.Configuration.quick_arm_disable & (1 << (Number - 5))) == 0;
        }

        public bool IsChangedQuickArmDisable
        {
            get =>
                !QuickArmDisable.Equals(OriginalQuickArmDisable);
        }
        /// <summary>
        /// True only for slots 5 and 6 when TanDevice holds a non-zero (keypad) value.
        /// </summary>
        public bool cbKeyboard
        {
            get {
                if (Number == 5| Number==6)
                {
                    if (ConfigProxy.Configuration.TanDevice[Number-5] == 0)
                        return false;
                    else
                        return true;
                }
                else
                    return false;
            }
        }

        // Private
        private void SetLindGroupMaskForGroup(int group)
        {
            ConfigProxy.Configuration.LindGroups[Number - 5] = (byte)(group);
        }

        /// <summary>
        /// Group index 0 or 1 adds this slot's bit to that group, and 2 ("1+2") adds it to both.
        /// The result is then masked by the enabled slots. For example, slot 6 in group 2 with
        /// EnableTAN bit 9 clear ends with bit 1 in neither group. Slot 7 has no LindsMask bit and
        /// is skipped.
        /// </summary>
        private void SetLindMaskForGroup(int value)
        {
            if (Number == 7)
                return;
            if (value != 2)
            {
                ConfigProxy.Configuration.Groups[value].LindsMask |= (byte)(1 << (Number - 5));
            }
            else
            {
                byte mask = (byte)(1 << (Number - 5));
                ConfigProxy.Configuration.Groups[0].LindsMask |= mask;
                ConfigProxy.Configuration.Groups[1].LindsMask |= mask;
            }
            ConfigProxy.Configuration.Groups[0].LindsMask &= (byte)((ConfigProxy.Configuration.EnableTAN >> 8) & 3);
            ConfigProxy.Configuration.Groups[1].LindsMask &= (byte)((ConfigProxy.Configuration.EnableTAN >> 8) & 3);
        }

        /// <summary>
        /// Clears this slot's bit in every group's LindsMask and re-masks groups 0 and 1 by the
        /// enabled slots; slot 7 is skipped.
        /// </summary>
        public void ResetLindMaskInAllGroups()
        {
            if (Number == 7)
                return;

            for (int i = 0; i < ConfigProxy.Configuration.Groups.Length; i++)
            {
                ConfigProxy.Configuration.Groups[i].LindsMask &= (byte)~(1 << (Number - 5));
            }
            ConfigProxy.Configuration.Groups[0].LindsMask &= (byte)((ConfigProxy.Configuration.EnableTAN >> 8) & 3);
            ConfigProxy.Configuration.Groups[1].LindsMask &= (byte)((ConfigProxy.Configuration.EnableTAN >> 8) & 3);
        }

        /// <summary>
        /// Есть зоны для отображения
        /// </summary>
        public bool HaveZones
        {
            get => _zones.Count > 0;
        }

        /// <summary>
        /// Расчет отображаемых зон
        /// </summary>
        private void CalculateZonesCount()
        {
            // A slot's zones start at Number * 3 + 8, so slot 1 owns zones 11-13 and slot 4 owns
            // 20-22. A disabled address module also clears bits zone - 1 (10-12 for slot 1) in
            // ZonesMask[0] of both groups. An enabled address module lists its three zones and a
            // keypad lists zone 48 + Number (53 or 54). Other types list none.
            _zones.Clear();
            int zn = Number * 3 + 8;
            for (int i = zn; i < zn + 3; i++)
            {
                if (ConfigProxy is not null)
                    if (Number < 5 && !Enabled)
                    {
                        for (int gn = 0; gn < 2; gn++)
                            ConfigProxy.Configuration.Groups[gn].ZonesMask[0] &= ~(1u<<((i-1)));
                    }
            }
            if (!Enabled)
                return;
            Debug.Print("??????????????????? Type[{0}]", Type);
            if (Type == Languages.Language.AddressModule+" #" + Number.ToString())
            {
                for (int i = zn; i < zn + 3; i++)
                {
                    _zones.Add(CreateZone(i));
                }
            }
            else
            {
                if(Type == Languages.Language.Keypad + (Number-4).ToString())
                    _zones.Add(CreateZone(48+Number));
            }
        }

        /// <summary>
        /// Keypad zones 53 and 54 offer every line type except normal close and the two 2EOL
        /// variants. All other zones are limited to normal close and normal open. Normal close is
        /// added if missing and forced when the current line is neither.
        /// </summary>
        private ZoneViewModel CreateZone(
            int zoneNumber
        )
        {
            if ((zoneNumber > 52) && (zoneNumber < 55))
            {
                ZoneViewModel zoneV=new(_varG, ConfigProxy, zoneNumber, true);
                if (zoneV._LineTypes.ContainsValue(Languages.Language.LineNormalClose))
                    zoneV._LineTypes.Remove(LineType.NormalClose);
                zoneV.Lines = new List<string>(zoneV._LineTypes.Values.
                    Where(x => x != Languages.Language.LineNormalClose2EOL && x != Languages.Language.LineNormalOpen2EOL));
                return zoneV;
            }
            ZoneViewModel zoneVM = new(_varG, ConfigProxy, zoneNumber, true);
            if (zoneVM._LineTypes.Values.Count(x => x == Languages.Language.LineNormalClose) == 0)
                zoneVM._LineTypes.Add(LineType.NormalClose, Languages.Language.LineNormalClose);
            zoneVM.Lines = new List<string>(zoneVM._LineTypes.Values.Where(x => x == Languages.Language.LineNormalClose || x == Languages.Language.LineNormalOpen));
            if (zoneVM.Line != Languages.Language.LineNormalOpen && zoneVM.Line != Languages.Language.LineNormalClose)
                zoneVM.Line= Languages.Language.LineNormalClose;
            return zoneVM;
        }

    }
}
