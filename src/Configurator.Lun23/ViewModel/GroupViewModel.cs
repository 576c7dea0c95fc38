/*
 * Exposes one alarm group of the Lun23 configuration to data binding. Its entry and exit delays,
 * admin and fire keypad passwords, enable flag and remote-disarm permission are read from and
 * written straight into the current configuration proxy, indexed by the 1-based group Number. Each
 * editable value has an Original counterpart read from the proxy returned by
 * GetOriginalLunConfigurationProxy, and an IsChanged flag compares the two. Setters raise the
 * matching IsChanged notification so the view can mark edited fields. The constructor fills
 * MasterGroups with one entry per group, and Update notifies every binding at once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using NorbeRex.Lun23.Model;
using NorbeRex.Lun23.Model.Consts;
using NorbeRex.Lun23.Model.Enums;
using NorbeRex.Lun23.Extensions;
using Languages;

using NorbeRex.SharedResources;

namespace NorbeRex.Lun23.ViewModel
{
    public class GroupViewModel : DecoratorViewModelBase
    {
        #region props for get access to data in model
        /// <summary>
        /// Null when the model passed to the base is not a Lun23ConfigurationProxy; the delay and
        /// password accessors then fall back to 0 or an empty string instead of reading the model.
        /// </summary>
        private Lun23ConfigurationProxy ConfigProxy
        {
            get
            {
                return _model as Lun23ConfigurationProxy;
            }
        }

        /// <summary>
        /// Snapshot that current values are compared against for the IsChanged flags; when it is
        /// null, the Original values read as 0, false or empty.
        /// </summary>
        private Lun23ConfigurationProxy ConfigProxyOrig
        {
            get
            {
                return _model.GetOriginalLunConfigurationProxy() as Lun23ConfigurationProxy;
            }
        }

        /// <summary>
        /// Filled by ReinitializeMasterGoup; the readonly instance is cleared and refilled rather
        /// than replaced, so bindings to MasterGroups keep pointing at the live collection.
        /// </summary>
        private readonly ObservableCollection<MasterGroupViewModel> _masterGroups = new ObservableCollection<MasterGroupViewModel>();
        public ObservableCollection<MasterGroupViewModel> MasterGroups { get { return _masterGroups; } }
        #endregion

        #region partial props for data binding
        #region for current configuration
        /// <summary>
        /// 1-based group number; every accessor indexes the model arrays with Number - 1, so group
        /// 1 maps to element 0 and a Number of 0 gives an out-of-range index.
        /// </summary>
        public byte Number { get; private set; }

        public uint EntryDelay
        {
            get
            {
                return ConfigProxy != null ? ConfigProxy.Configuration.Groups[this.Number - 1].EntryTimeout : 0;
            }
            set
            {
                if (ConfigProxy != null) ConfigProxy.Configuration.Groups[this.Number - 1].EntryTimeout = value;
                // The notification is raised even when ConfigProxy is null and nothing was stored,
                // so the changed marker is re-evaluated either way.
                this.OnPropertyChanged("IsChangedEntryDelay");
            }
        }

        public uint ExitDelay
        {
            get
            {
                return ConfigProxy != null ? ConfigProxy.Configuration.Groups[this.Number - 1].ExitTimeout : 0;
            }
            set
            {
                if (ConfigProxy != null) ConfigProxy.Configuration.Groups[this.Number - 1].ExitTimeout = value;
                this.OnPropertyChanged("IsChangedExitDelay");
            }
        }

        public string AdminPassword
        {
            get
            {
                // 0, ushort.MaxValue and -1 are all treated as an unset password and shown as
                // empty; any other stored value is turned back into characters by
                // GetStringFromHexValue.
                return (ConfigProxy != null) &&
                             ((ConfigProxy.AdditionalConfiguration.KeyboardPass[this.Number - 1].AdminPassword != ushort.MaxValue) &&
                             (ConfigProxy.AdditionalConfiguration.KeyboardPass[this.Number - 1].AdminPassword != 0) &&
                             (ConfigProxy.AdditionalConfiguration.KeyboardPass[this.Number - 1].AdminPassword != -1))
                                 ? GetStringFromHexValue(((Lun23ConfigurationProxy)_model).AdditionalConfiguration.KeyboardPass[this.Number - 1].AdminPassword)
                                 : string.Empty;
            }
            set
            {
                // Clearing the field stores ushort.MaxValue as the unset marker, which the getter
                // maps back to an empty string.
                if (ConfigProxy != null)
                    ConfigProxy.AdditionalConfiguration.KeyboardPass[this.Number - 1].AdminPassword =
                        value == string.Empty ? ushort.MaxValue : SetStringFromHexValue(value);
                this.OnPropertyChanged("IsChangedAdminPassword");
            }
        }

        public string FirePassword
        {
            get
            {
                // Same unset markers and decoding as AdminPassword, applied to the group's fire
                // password slot.
                return (ConfigProxy != null) && ((ConfigProxy.AdditionalConfiguration.KeyboardPass[this.Number - 1].FirePassword != ushort.MaxValue)
                                 && (ConfigProxy.AdditionalConfiguration.KeyboardPass[this.Number - 1].FirePassword != 0)
                                 && (ConfigProxy.AdditionalConfiguration.KeyboardPass[this.Number - 1].FirePassword != -1))
                                 ? GetStringFromHexValue(((Lun23ConfigurationProxy)_model).AdditionalConfiguration.KeyboardPass[this.Number - 1].FirePassword)
                                 : string.Empty;
            }
            set
            {
                if (ConfigProxy != null)
                    ConfigProxy.AdditionalConfiguration.KeyboardPass[this.Number - 1].FirePassword =
                        value == string.Empty ? ushort.MaxValue : SetStringFromHexValue(value);
                this.OnPropertyChanged("IsChangedFirePassword");
            }
        }
        #endregion

        #region for original configuration
        public uint OriginalEntryDelay
        { 
            get
            {
                if (ConfigProxyOrig != null) return ConfigProxyOrig.Configuration.Groups[this.Number - 1].EntryTimeout;
                return 0;
            }
            // The empty setter discards assignments, so the original snapshot is never altered
            // through this property.
            set { }
        }
        public bool IsChangedEntryDelay
        {
            get
            {
                // Equals on uint compares values, so an edit that restores the original delay
                // clears the changed marker again.
                return !this.EntryDelay.Equals(this.OriginalEntryDelay);
            }
        }

        public uint OriginalExitDelay
        { 
            get
            {
                if (ConfigProxyOrig != null) return ConfigProxyOrig.Configuration.Groups[this.Number - 1].ExitTimeout;
                return 0;
            }
            set { }
        }
        public bool IsChangedExitDelay
        {
            get
            {
                return !this.ExitDelay.Equals(this.OriginalExitDelay);
            }
        }
        public bool PermitDistanseOpen
        {
            get
            {
                // Each group owns one bit of the shared enableDisarmingFromPCN byte: group 1 is
                // bit 0, and group 3 tests mask 0x01 << 2 = 0x04.
                return (ConfigProxy.Configuration.enableDisarmingFromPCN & (byte)(0x01 <<  (Number - 1))) > 0;
            }
            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.enableDisarmingFromPCN |= (byte)(0x01 << (Number - 1));
                }
                else
                {
                    // Clears only this group's bit: for group 3, (byte)~0x04 = 0xFB keeps the
                    // other groups' permissions unchanged.
                    ConfigProxy.Configuration.enableDisarmingFromPCN &= (byte)~(0x01 << (Number - 1));
                }
                this.OnPropertyChanged("IsChangedDisarmGroupMask");
            }
        }
        public bool IsChangedDisarmGroupMask
        {
            get
            {
                return !this.PermitDistanseOpen.Equals(this.OriginPermitDistanseOpen);
            }
        }
        public bool OriginPermitDistanseOpen
        {
            get
            {
                // Same bit test against the original snapshot; a missing snapshot reads as not
                // permitted.
                return (this.ConfigProxyOrig != null) &&
                    ((this.ConfigProxyOrig.Configuration.enableDisarmingFromPCN & (0x01 << (Number - 1))) > 0);
            }
        }
        public bool Enabled
        {
            get
            {
               // Only bit 0 of the group's enable byte is the enabled flag; the setter sets it
               // with | 0x01 or clears it with & 0xFE, leaving bits 1 to 7 as they were.
               return (ConfigProxy.Configuration.Groups[this.Number - 1].enable & 0x01) > 0;
            }
            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.Groups[this.Number - 1].enable |= 0x01;
                }
                else
                {
                    ConfigProxy.Configuration.Groups[this.Number - 1].enable &= 0xFE;
                }

                this.OnPropertyChanged("IsChangedEnabled");
            }
        }

        public bool IsChangedEnabled
        {
            get
            {
                return !this.Enabled.Equals(this.OriginalEnabled);
            }
        }

        public bool OriginalEnabled
        {
            get
            {
                return (ConfigProxyOrig != null) &&
                        ((ConfigProxyOrig.Configuration.Groups[this.Number - 1].enable & 0x01) > 0);
            }
        }

        public string OriginalAdminPassword
        {
            get
            {
                // Checks the same three unset markers as the current password, so an untouched
                // field compares equal as two empty strings.
                return (ConfigProxyOrig != null) &&
                       ((ConfigProxyOrig.AdditionalConfiguration.KeyboardPass[this.Number - 1].AdminPassword != 0) &&
                       (ConfigProxyOrig.AdditionalConfiguration.KeyboardPass[this.Number - 1].AdminPassword != ushort.MaxValue) &&
                       (ConfigProxyOrig.AdditionalConfiguration.KeyboardPass[this.Number - 1].AdminPassword != -1))
                           ? GetStringFromHexValue(((Lun23ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).AdditionalConfiguration.KeyboardPass[this.Number - 1].AdminPassword)
                           : string.Empty;
            }
            set { }
        }
        public bool IsChangedAdminPassword
        {
            get
            {
                // Both sides are empty strings rather than null when unset, so an unset password
                // on both sides counts as unchanged.
                return !this.AdminPassword.Equals(this.OriginalAdminPassword);
            }
        }

        public string OriginalFirePassword
        {
            get
            {
                return (ConfigProxyOrig != null) &&
                       ((ConfigProxyOrig.AdditionalConfiguration.KeyboardPass[this.Number - 1].FirePassword != 0) &&
                       (ConfigProxyOrig.AdditionalConfiguration.KeyboardPass[this.Number - 1].FirePassword != ushort.MaxValue) &&
                       (ConfigProxyOrig.AdditionalConfiguration.KeyboardPass[this.Number - 1].FirePassword != -1))
                           ? GetStringFromHexValue(((Lun23ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).AdditionalConfiguration.KeyboardPass[this.Number - 1].FirePassword)
                           : string.Empty;
            }
            set { }
        }
        public bool IsChangedFirePassword
        {
            get
            {
                return !this.FirePassword.Equals(this.OriginalFirePassword);
            }
        }

        public string OriginalType
        {
            get
            {
                return string.Empty;
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Number must be assigned before ReinitializeMasterGoup, which hands it to each
        /// MasterGroupViewModel it creates.
        /// </summary>
        public GroupViewModel(BaseLun23ConfigurationProxy model, byte number)
            : base(model)
        {
            this.Number = number;
            this.ReinitalizeGroup();
            this.ReinitializeMasterGoup();
            this.OnPropertyChanged("Type");
        }

        private String GetStringFromHexValue(int value)
        {
            // Reads the int's four bytes in machine byte order as ASCII and drops trailing NUL
            // bytes; on a little-endian machine 0x00003231 gives bytes 31 32 00 00 and the string
            // "12".
            return System.Text.Encoding.ASCII.GetString(BitConverter.GetBytes(value)).TrimEnd('\0');
        }

        private int SetStringFromHexValue(string value)
        {
            // Converts the typed text to a number through CommonExtension.ToASCIIByteUIntNew and
            // casts the unsigned result to int for storage in the password slot.
            return (int)NorbeRex.SharedResources.Extensions.CommonExtension.ToASCIIByteUIntNew(value);
        }

        private void ReinitalizeGroup()
        {
        }


        public void ReinitializeMasterGoup()
        {
            // Refills the same collection with MaxGroups entries numbered 1..MaxGroups, each also
            // given this group's Number; GroupsViewModel calls this for every group when a group
            // type changes.
            _masterGroups.Clear();
            for (int i = 0; i < Lun23Consts.MaxGroups; i++)
            {
                _masterGroups.Add(new MasterGroupViewModel(_model, this.Number) { Number = i + 1 });
            }
        }

        private void ResetMasterGroupsIfGroupTypeANDOR(int GroupNumber)
        {
        }

        #region Group type
        public List<string> Types { get; set; }
        public string Type
        {
            get
            {
                return string.Empty;
            }
            set
            {
            }
        }

        public event EventHandler OnGroupTypeChanged;

        public bool IsChangedType
        {
            get
            {
                // Type and OriginalType both return an empty string, so this is false for every
                // group.
                return !Type.Equals(OriginalType);
            }
        }
        #endregion

        #region KeyBtn type
        public List<KeyViewModel> Keys { get; set; }
        #endregion

        #region MobilePhone type
        
        public List<UserMobilePhoneViewModel> UserMobilePhone { get; set; }
        #endregion
        

        public void SetGroupTypeByKeypress(int number)
        {
            // GetValueByIndex picks a name from the static GroupTypes table by position; an empty
            // result leaves Type untouched.
            string type = GroupsViewModel.GroupTypes.GetValueByIndex(number);
            if (type != string.Empty)
                this.Type = type;
        }

        
        /// <summary>
        /// Besides the editable values, this refreshes the Original and IsChanged properties, which
        /// raise no notification of their own when the model changes.
        /// </summary>
        public override void Update()
        {
            // Notify property for all bindings
            this.OnPropertyChanged(null);
        }
    }
}
