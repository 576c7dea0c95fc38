/*
 * Presents one numbered group of a Granat2 configuration for editing: its type, its entry and exit
 * delays, and whether it may be disarmed from the PCN. Each editable value is read from and
 * written to the working configuration proxy. A matching Original property reads the same slot
 * from the proxy returned by GetOriginalLunConfigurationProxy, and an IsChanged property compares
 * the two. Changing the type rebuilds the master-group list and raises OnGroupTypeChanged, so an
 * owner can refresh the other groups.
 */
namespace NorbeRex.Granat2.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    using Model;
    using Model.Enums;
    using SharedResources.Extensions;

    /// <summary>
    /// Представитель группы: тип (логика), задержки входа/выхода, снятие с ПЦН.
    /// Тип группы хранится в GroupConfiguration.enable (значение GroupType).
    /// </summary>
    public class GroupViewModel : DecoratorViewModelBase
    {
        private readonly ObservableCollection<MasterGroupViewModel> _masterGroups = new ObservableCollection<MasterGroupViewModel>();

        /// <summary>
        /// Null when the model is not a Granat2ConfigurationProxy; getters then fall back to a
        /// default and setters skip the write.
        /// </summary>
        private Granat2ConfigurationProxy ConfigProxy
        {
            get { return _model as Granat2ConfigurationProxy; }
        }

        /// <summary>
        /// Baseline for the Original and IsChanged properties; when it is null, originals read as
        /// empty, zero or false.
        /// </summary>
        private Granat2ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Granat2ConfigurationProxy; }
        }

        /// <summary>
        /// Номер группы (с 1).
        /// </summary>
        public Byte Number { get; private set; }

        /// <summary>
        /// Zero-based position: group 1 uses Groups[0] and bit 0 of the disarming mask.
        /// </summary>
        private Int32 Index
        {
            get { return Number - 1; }
        }

        /// <summary>
        /// Группы, от которых зависит группа с логикой "И"/"ИЛИ".
        /// </summary>
        public ObservableCollection<MasterGroupViewModel> MasterGroups
        {
            get { return _masterGroups; }
        }

        public GroupViewModel(Granat2ConfigurationProxy model, Byte number)
            : base(model)
        {
            Number = number;
            ReinitializeMasterGoup();
        }

        #region Group type

        /// <summary>
        /// Названия типов (в порядке GroupsViewModel.GroupTypes).
        /// </summary>
        public List<String> Types { get; set; }

        public event EventHandler OnGroupTypeChanged;

        public GroupType GroupType
        {
            get { return ConfigProxy != null ? ToGroupType(ConfigProxy.Configuration.Groups[Index].enable) : GroupType.NotUsed; }
        }

        public String Type
        {
            get { return TypeName(GroupType); }
            set
            {
                if (ConfigProxy == null) return;
                // Maps the displayed name back to its GroupType key and stores that as the raw
                // enable byte.
                var type = GroupsViewModel.GroupTypes.KeyByValue(value);
                ConfigProxy.Configuration.Groups[Index].enable = (Byte)type;
                // The master list depends on the new type, so it is rebuilt before listeners are
                // told about the change.
                ReinitializeMasterGoup();
                OnPropertyChanged("Type");
                OnPropertyChanged("IsChangedType");
                OnPropertyChanged("Enabled");
                // Raised last, once this group's own state is consistent, so handlers that rebuild
                // other groups see the new type.
                if (OnGroupTypeChanged != null)
                    OnGroupTypeChanged(this, EventArgs.Empty);
            }
        }

        public String OriginalType
        {
            get { return ConfigProxyOrig != null ? TypeName(ToGroupType(ConfigProxyOrig.Configuration.Groups[Index].enable)) : String.Empty; }
        }

        public Boolean IsChangedType
        {
            // Compares names, not raw bytes: two different undefined enable values both show as
            // NotUsed and so count as unchanged.
            get { return !Type.Equals(OriginalType); }
        }

        /// <summary>
        /// Группа используется.
        /// </summary>
        public Boolean Enabled
        {
            get { return GroupType != GroupType.NotUsed; }
        }

        /// <summary>
        /// Тип по номеру нажатой клавиши (0 - не используется, 1 - обычная, ...).
        /// </summary>
        public void SetGroupTypeByKeypress(Int32 number)
        {
            // An empty result leaves the type untouched, so an unmapped key press is ignored.
            var type = GroupsViewModel.GroupTypes.GetValueByIndex(number);
            if (type != String.Empty)
                Type = type;
        }

        private static GroupType ToGroupType(Byte value)
        {
            // Any byte that is not a defined GroupType is treated as NotUsed instead of being cast
            // through.
            return Enum.IsDefined(typeof(GroupType), value) ? (GroupType)value : GroupType.NotUsed;
        }

        private static String TypeName(GroupType type)
        {
            String name;
            return GroupsViewModel.GroupTypes.TryGetValue(type, out name) ? name : String.Empty;
        }

        #endregion Group type

        #region Delays

        public UInt32 EntryDelay
        {
            get { return ConfigProxy != null ? ConfigProxy.Configuration.Groups[Index].EntryTimeout : 0; }
            set
            {
                if (ConfigProxy != null) ConfigProxy.Configuration.Groups[Index].EntryTimeout = value;
                OnPropertyChanged("IsChangedEntryDelay");
            }
        }

        public UInt32 OriginalEntryDelay
        {
            get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Groups[Index].EntryTimeout : 0; }
        }

        public Boolean IsChangedEntryDelay
        {
            get { return !EntryDelay.Equals(OriginalEntryDelay); }
        }

        public UInt32 ExitDelay
        {
            get { return ConfigProxy != null ? ConfigProxy.Configuration.Groups[Index].ExitTimeout : 0; }
            set
            {
                if (ConfigProxy != null) ConfigProxy.Configuration.Groups[Index].ExitTimeout = value;
                OnPropertyChanged("IsChangedExitDelay");
            }
        }

        public UInt32 OriginalExitDelay
        {
            get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Groups[Index].ExitTimeout : 0; }
        }

        public Boolean IsChangedExitDelay
        {
            get { return !ExitDelay.Equals(OriginalExitDelay); }
        }

        #endregion Delays

        #region Disarming from PCN

        /// <summary>
        /// Разрешено снятие группы с ПЦН (бит группы в enableDisarmingFromPCN).
        /// </summary>
        public Boolean PermitDistanseOpen
        {
            // Tests this group's bit in the shared mask held in Common, not in the group's own
            // entry.
            get { return ConfigProxy != null && (ConfigProxy.Configuration.Common.enableDisarmingFromPCN & GroupBit) > 0; }
            set
            {
                if (ConfigProxy == null) return;
                // Setting ORs the bit in and clearing ANDs with its complement, so the bits of the
                // other groups are preserved.
                if (value)
                    ConfigProxy.Configuration.Common.enableDisarmingFromPCN |= GroupBit;
                else
                    ConfigProxy.Configuration.Common.enableDisarmingFromPCN &= ~GroupBit;
                OnPropertyChanged("IsChangedDisarmGroupMask");
            }
        }

        public Boolean OriginPermitDistanseOpen
        {
            get { return ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.Common.enableDisarmingFromPCN & GroupBit) > 0; }
        }

        public Boolean IsChangedDisarmGroupMask
        {
            get { return !PermitDistanseOpen.Equals(OriginPermitDistanseOpen); }
        }

        private UInt32 GroupBit
        {
            // Example: group 3 has Index 2, giving 1 << 2 = 4, binary 100.
            get { return (UInt32)1 << Index; }
        }

        #endregion Disarming from PCN

        /// <summary>
        /// Группа с логикой "И"/"ИЛИ" зависит от остальных используемых групп.
        /// </summary>
        public void ReinitializeMasterGoup()
        {
            // Cleared first so that stale masters disappear even when the method returns early.
            _masterGroups.Clear();
            if (ConfigProxy == null) return;
            // Only And and Or groups have masters; any other type leaves the list empty.
            if (GroupType != GroupType.And && GroupType != GroupType.Or) return;

            var groups = ConfigProxy.Configuration.Groups;
            for (int i = 0; i < groups.Length; i++)
            {
                // Skips this group and every unused group. Example: an And group 2, with groups 1
                // and 3 used and the rest NotUsed, gets masters 1 and 3.
                if (i == Index || ToGroupType(groups[i].enable) == GroupType.NotUsed) continue;
                // The constructor receives the owning group's Number, while the initializer sets
                // the master's own one-based number.
                _masterGroups.Add(new MasterGroupViewModel(_model, Number) { Number = i + 1 });
            }
        }

        public override void Update()
        {
            // Passes a null name, which under INotifyPropertyChanged means all properties changed,
            // so every binding rereads this group.
            OnPropertyChanged(null);
        }
    }
}
