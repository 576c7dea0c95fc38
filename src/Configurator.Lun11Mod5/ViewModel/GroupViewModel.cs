/*
 * Edits one protection group of the device configuration through a proxy model. It exposes entry
 * and exit delays, admin and fire passwords and the group type, each paired with an Original value
 * read from the unedited configuration and an IsChanged flag that compares the two. Number is
 * 1-based, so every accessor indexes the Groups and password arrays at Number - 1. Changing the
 * type keeps master and subordinate links consistent: leaving an AND/OR type clears this group's
 * MasterGroupMask and each subordinate's GroupDepended, and switching to NotUsed, LogicalAND or
 * LogicalOR detaches the group from its own master. MasterGroups is rebuilt with 16 rows whenever
 * those links are reset.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using NorbeRex.Lun11Mod5.Model;
using NorbeRex.Lun11Mod5.Model.Enums;
using NorbeRex.SharedResources.Extensions;

namespace NorbeRex.Lun11Mod5.ViewModel
{
    /// <summary>
    /// Группа охраны: задержки, пароли администратора и пожарного, логика группы, вышестоящие группы
    /// </summary>
    public class GroupViewModel : DecoratorViewModelBase
    {
        /// <summary>
        /// Marker stored in GroupDepended when the group has no master; the Type setter treats any
        /// GroupDepended of 16 or more as no link.
        /// </summary>
        private const byte GroupDependedNone = 0xFF;
        /// <summary>
        /// Raw password value meaning no password; writing an empty string stores it, and
        /// PasswordToString shows both it and 0 as empty.
        /// </summary>
        private const uint EmptyPassword = 0xFFFFFFFF;

        /// <summary>
        /// Backing list for MasterGroups; the same instance is cleared and refilled in place, so
        /// bindings to it stay attached.
        /// </summary>
        private readonly ObservableCollection<MasterGroupViewModel> _masterGroups = new ObservableCollection<MasterGroupViewModel>();

        /// <summary>
        /// Null when the model is not a Lun11m5ConfigurationProxy; every accessor then falls back
        /// to 0 or an empty string, and setters leave the model unchanged.
        /// </summary>
        private Lun11m5ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun11m5ConfigurationProxy; }
        }

        /// <summary>
        /// Proxy over the configuration as it was before editing, used only for the Original
        /// values.
        /// </summary>
        private Lun11m5ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun11m5ConfigurationProxy; }
        }

        /// <summary>
        /// Number must be set before anything else because every later step indexes by Number - 1.
        /// </summary>
        public GroupViewModel(BaseLun11m5ConfigurationProxy model, byte number)
            : base(model)
        {
            Number = number;
            // Clears the master mask of a group that is not AND/OR before the 16 master rows are
            // built, so the rows start from the cleaned state.
            ReinitalizeGroup();
            ReinitializeMasterGoup();
            OnPropertyChanged("Type");
        }

        public byte Number { get; private set; }

        public ObservableCollection<MasterGroupViewModel> MasterGroups
        {
            get { return _masterGroups; }
        }

        public List<string> Types { get; set; }

        public event EventHandler OnGroupTypeChanged;

        #region Methods of Group passwords

        /// <summary>
        /// Reads the uint's four bytes in machine byte order as ASCII and drops trailing zero
        /// bytes; on a little-endian machine 0x00003231 gives the bytes 31 32 00 00 and so "12".
        /// </summary>
        private static string GetStringFromHexValue(uint value)
        {
            return Encoding.ASCII.GetString(BitConverter.GetBytes(value)).TrimEnd('\0');
        }

        /// <summary>
        /// Inverse of GetStringFromHexValue: copies at most the first four ASCII bytes into a
        /// zero-filled buffer, so "12" becomes 0x00003231 on little-endian and longer text is cut
        /// to four characters. Characters outside ASCII become '?' under Encoding.ASCII.
        /// </summary>
        private static uint SetStringFromHexValue(string value)
        {
            var bytes = new byte[4];
            var ascBytes = Encoding.ASCII.GetBytes(value);
            Array.Copy(ascBytes, bytes, Math.Min(ascBytes.Length, bytes.Length));
            return BitConverter.ToUInt32(bytes, 0);
        }

        private static string PasswordToString(uint value)
        {
            return value == EmptyPassword || value == 0 ? string.Empty : GetStringFromHexValue(value);
        }

        private static uint StringToPassword(string value)
        {
            return string.IsNullOrEmpty(value) ? EmptyPassword : SetStringFromHexValue(value);
        }

        #endregion

        /// <summary>
        /// True only for GroupType.AND and GroupType.OR, the only types whose MasterGroupMask is
        /// kept by ReinitalizeGroup and ResetMasterGroupsIfGroupTypeANDOR.
        /// </summary>
        private static bool IsAndOr(byte groupType)
        {
            return groupType == (byte)GroupType.AND || groupType == (byte)GroupType.OR;
        }

        private void ReinitalizeGroup()
        {
            if (ConfigProxy == null)
                return;

            if (!IsAndOr(ConfigProxy.Configuration.Groups[Number - 1].GroupType))
                ConfigProxy.Configuration.Groups[Number - 1].MasterGroupMask = 0;
        }

        /// <summary>
        /// Builds 16 rows, each constructed with this group's Number and its own row number from 1
        /// to 16.
        /// </summary>
        public void ReinitializeMasterGoup()
        {
            _masterGroups.Clear();
            for (byte i = 0; i < 16; i++)
            {
                _masterGroups.Add(new MasterGroupViewModel(_model, Number) { Number = i + 1 });
            }
        }

        /// <summary>
        /// Группа перестала быть группой "И"/"ИЛИ": снимаем зависимость подчиненных групп
        /// </summary>
        protected void ResetMasterGroupsIfGroupTypeANDOR(int num)
        {
            // num is a 0-based index. The check reads the type already stored, so the Type setter
            // must write the new type first; if the group is still AND/OR, nothing is reset.
            if (ConfigProxy == null)
                return;

            var groups = ConfigProxy.Configuration.Groups;
            if (IsAndOr(groups[num].GroupType))
                return;

            // For each bit j set in the mask, subordinate group j loses its link; for example,
            // mask 0x0005 resets groups[0] and groups[2] to GroupDependedNone and leaves the mask
            // at 0.
            for (int j = 0; j < 16; j++)
            {
                if ((groups[num].MasterGroupMask & (1 << j)) > 0)
                    groups[j].GroupDepended = GroupDependedNone;

                groups[num].MasterGroupMask &= (ushort)~(1 << j);
            }

            // The rows are rebuilt so the view reflects the emptied mask.
            ReinitializeMasterGoup();
        }

        #region Delay

        public uint EntryDelay
        {
            get { return ConfigProxy != null ? ConfigProxy.Configuration.Groups[Number - 1].EntryTimeout : 0; }
            set
            {
                if (ConfigProxy != null)
                    ConfigProxy.Configuration.Groups[Number - 1].EntryTimeout = value;
                OnPropertyChanged("IsChangedEntryDelay");
            }
        }

        public uint OriginalEntryDelay
        {
            get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Groups[Number - 1].EntryTimeout : 0; }
        }

        public bool IsChangedEntryDelay
        {
            // With both proxies null, both sides read as 0, so the flag is false.
            get { return !EntryDelay.Equals(OriginalEntryDelay); }
        }

        public uint ExitDelay
        {
            get { return ConfigProxy != null ? ConfigProxy.Configuration.Groups[Number - 1].ExitTimeout : 0; }
            set
            {
                if (ConfigProxy != null)
                    ConfigProxy.Configuration.Groups[Number - 1].ExitTimeout = value;
                OnPropertyChanged("IsChangedExitDelay");
            }
        }

        public uint OriginalExitDelay
        {
            get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Groups[Number - 1].ExitTimeout : 0; }
        }

        public bool IsChangedExitDelay
        {
            get { return !ExitDelay.Equals(OriginalExitDelay); }
        }

        #endregion

        #region Passwords

        public string AdminPassword
        {
            get { return ConfigProxy != null ? PasswordToString(ConfigProxy.AdditionalConfiguration.GroupPass.AdminPassword[Number - 1]) : string.Empty; }
            set
            {
                if (ConfigProxy != null)
                    ConfigProxy.AdditionalConfiguration.GroupPass.AdminPassword[Number - 1] = StringToPassword(value);
                OnPropertyChanged("IsChangedAdminPassword");
            }
        }

        public string OriginalAdminPassword
        {
            get { return ConfigProxyOrig != null ? PasswordToString(ConfigProxyOrig.AdditionalConfiguration.GroupPass.AdminPassword[Number - 1]) : string.Empty; }
        }

        public bool IsChangedAdminPassword
        {
            // Stored 0 and 0xFFFFFFFF both display as empty, so a change between those two raw
            // values does not count as a change.
            get { return !AdminPassword.Equals(OriginalAdminPassword); }
        }

        public string FirePassword
        {
            get { return ConfigProxy != null ? PasswordToString(ConfigProxy.AdditionalConfiguration.GroupPass.FirePassword[Number - 1]) : string.Empty; }
            set
            {
                if (ConfigProxy != null)
                    ConfigProxy.AdditionalConfiguration.GroupPass.FirePassword[Number - 1] = StringToPassword(value);
                OnPropertyChanged("IsChangedFirePassword");
            }
        }

        public string OriginalFirePassword
        {
            get { return ConfigProxyOrig != null ? PasswordToString(ConfigProxyOrig.AdditionalConfiguration.GroupPass.FirePassword[Number - 1]) : string.Empty; }
        }

        public bool IsChangedFirePassword
        {
            get { return !FirePassword.Equals(OriginalFirePassword); }
        }

        #endregion

        #region GroupType

        /// <summary>
        /// Maps a raw type byte to its display name through GroupsViewModel.GroupTypes; an unknown
        /// byte falls back to the NotUsed name, and to an empty string if that is also missing.
        /// </summary>
        private static string TypeName(byte groupType)
        {
            string name;
            if (!GroupsViewModel.GroupTypes.TryGetValue((GroupType)groupType, out name))
                GroupsViewModel.GroupTypes.TryGetValue(GroupType.NotUsed, out name);
            return name ?? string.Empty;
        }

        public string OriginalType
        {
            get { return ConfigProxyOrig != null ? TypeName(ConfigProxyOrig.Configuration.Groups[Number - 1].GroupType) : string.Empty; }
        }

        public string Type
        {
            get { return ConfigProxy != null ? TypeName(ConfigProxy.Configuration.Groups[Number - 1].GroupType) : string.Empty; }
            set
            {
                if (ConfigProxy == null)
                    return;

                var groups = ConfigProxy.Configuration.Groups;
                // The old type is kept because the link reset below depends on whether the group
                // was AND/OR before the change.
                var oldValue = groups[Number - 1].GroupType;
                groups[Number - 1].GroupType = (byte)GroupsViewModel.GroupTypes.KeyByValue(value);

                // Runs only when leaving an AND/OR type; ResetMasterGroupsIfGroupTypeANDOR then
                // returns early if the new type is also AND/OR, so a switch from AND to OR keeps
                // the subordinates.
                if (IsAndOr(oldValue))
                    ResetMasterGroupsIfGroupTypeANDOR(Number - 1);

                var newType = (GroupType)groups[Number - 1].GroupType;
                // These types drop this group's own link to a master. For example, Number 3 with
                // GroupDepended 0 clears bit 0x0004 in groups[0].MasterGroupMask and sets
                // GroupDepended to 0xFF; a GroupDepended of 16 or more skips the mask update.
                if (newType == GroupType.NotUsed || newType == GroupType.LogicalAND || newType == GroupType.LogicalOR)
                {
                    byte depended = groups[Number - 1].GroupDepended;
                    groups[Number - 1].GroupDepended = GroupDependedNone;
                    if (depended < 16) // была связь с вышестоящей группой
                        groups[depended].MasterGroupMask &= (ushort)~(1 << (Number - 1));
                }

                OnPropertyChanged("Type");
                OnPropertyChanged("Types");
                OnPropertyChanged("IsChangedType");

                // Raised last, after the model and the property notifications are updated, so
                // handlers see the final state.
                if (OnGroupTypeChanged != null)
                    OnGroupTypeChanged(this, EventArgs.Empty);
            }
        }

        public bool IsChangedType
        {
            get { return !Type.Equals(OriginalType); }
        }

        /// <summary>
        /// number indexes the values of GroupTypes; when the lookup yields null or an empty name
        /// the type stays as it is, otherwise the full Type setter runs with its link resets.
        /// </summary>
        public void SetGroupTypeByKeypress(int number)
        {
            string name = GroupsViewModel.GroupTypes.GetValueByIndex(number);
            if (!string.IsNullOrEmpty(name))
                Type = name;
        }

        #endregion

        public override void Update()
        {
            // Passes a null property name, which under the INotifyPropertyChanged convention tells
            // bindings that every property changed.
            OnPropertyChanged(null);
        }
    }
}
