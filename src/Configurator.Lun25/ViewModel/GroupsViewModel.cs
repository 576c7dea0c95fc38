/*
 * Exposes the two groups of a device configuration for editing, each with 16 key entries and 7
 * mobile phone entries, and keeps the group, key and phone selected in the view in step.
 * GroupsViewModel builds GroupViewModel, KeyViewModel and UserMobilePhoneViewModel objects over
 * the same configuration proxy and subscribes to their change events. The shared VariablesGglobal
 * object carries several values between them: the previously and newly clicked key numbers, which
 * code was last set, and a rebuild request. When the selection moves to another key or group, the
 * validation result of the key being left decides which of its codes are cleared. GroupViewModel
 * maps each group setting onto arrays indexed by Number - 1, or onto bit Number - 1 of shared
 * masks. It pairs each value with its value in the loaded configuration so the view can flag
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using NorbeRex.Lun25.Extensions;
using NorbeRex.Lun25.Model;
using NorbeRex.Lun25.Model.Enums;
using NorbeRex.SharedResources;

namespace NorbeRex.Lun25.ViewModel
{
    /// <summary>
    /// Owns the group list and the current group, key and phone selection. The constructor must run
    /// CreateGroupViewModelList before Update, because Update and the selection setters index into
    /// the lists it fills.
    /// </summary>
    public class GroupsViewModel : Lun25ViewModelBase
    {
        /// <summary>
        /// Shared with every KeyViewModel. TmpCodeOld and TmpCodeNew are the 1-based numbers of the
        /// previously and newly clicked key. CodeFlag is 1 after a regular code was set and 2 after
        /// a force code. update asks Update to rebuild the lists.
        /// </summary>
        private VariablesGglobal _varG;

        /// <summary>
        /// Событие, вызываемое при чтении ключей с ключницы
        /// </summary>
        public Func<uint> OnReadKey { get; set; }

        /// <summary>
        /// Коллекция групп
        /// </summary>
        protected readonly ObservableCollection<GroupViewModel> _groups = new ObservableCollection<GroupViewModel>();
        /// <summary>
        /// Holds two groups once built, numbered 1 and 2; the selection code picks between them by
        /// index.
        /// </summary>
        public ObservableCollection<GroupViewModel> Groups { get { return _groups; } }

        /// <summary>
        /// Типы групп
        /// </summary>
        public static readonly Dictionary<GroupType, string> GroupTypes = new Dictionary<GroupType, string>
                                                                              {
                                                                                  { GroupType.None, Languages.Language.NotUsed },
                                                                                  { GroupType.Base, Languages.Language.GroupLogicUsual },
                                                                                  { GroupType.And, Languages.Language.GroupLogicAnd },
                                                                                  { GroupType.Or, Languages.Language.GroupLogicOR }
                                                                              };

        /// <summary>
        /// Null if the model is not a Lun25ConfigurationProxy; the members that dereference it
        /// assume it is one.
        /// </summary>
        private Lun25ConfigurationProxy ConfigProxy { get { return _model as Lun25ConfigurationProxy; } }

        /// <summary>
        /// IsVisibleEncrypt and BusEnabled are both true only while EnableTAN is zero.
        /// </summary>
        public bool IsVisibleEncrypt { get { return ConfigProxy.Configuration.EnableTAN == 0; } }

        public bool BusEnabled { get { return ConfigProxy.Configuration.EnableTAN == 0; } }

        /// <summary>
        /// onReadKey is handed to every KeyViewModel as the callback that reads a key value; when
        /// it is null, their read command stays disabled.
        /// </summary>
        public GroupsViewModel(VariablesGglobal varG, BaseLun25ConfigurationProxy model, Func<uint> onReadKey)
            : base(model)
        {
            _varG = varG;
            OnReadKey = onReadKey;
            CreateGroupViewModelList();

            // When the additional configuration has no group password table yet, one is allocated
            // with GroupsCountConst entries. The first two entries get 7 phone slots and 16 key
            // slots, the same counts CreateGroupViewModelList creates entries for.
            if (ConfigProxy.AdditionalConfiguration.GroupPass == null)
            {
                ConfigProxy.AdditionalConfiguration.GroupPass = new GroupPasswords[AdditionalLun25Configuration.GroupsCountConst];
                if (ConfigProxy.AdditionalConfiguration.GroupPass[0].GroupPhoneNumbers == null)
                    ConfigProxy.AdditionalConfiguration.GroupPass[0].GroupPhoneNumbers = new ulong[7];
                if (ConfigProxy.AdditionalConfiguration.GroupPass[0].IButtonKeys == null)
                    ConfigProxy.AdditionalConfiguration.GroupPass[0].IButtonKeys = new uint[16];

                if (ConfigProxy.AdditionalConfiguration.GroupPass[1].GroupPhoneNumbers == null)
                    ConfigProxy.AdditionalConfiguration.GroupPass[1].GroupPhoneNumbers = new ulong[7];
                if (ConfigProxy.AdditionalConfiguration.GroupPass[1].IButtonKeys == null)
                    ConfigProxy.AdditionalConfiguration.GroupPass[1].IButtonKeys = new uint[16];
            }
            // Runs after the lists exist and before Update, which resets the selection and
            // refreshes the bindings.
            _model.CloneGroups();
            Update();
        }
        

        /// <summary>
        /// Создание списка групп
        /// </summary>
        private void CreateGroupViewModelList()
        {
            // Clearing first lets Update rebuild the lists without duplicating groups.
            _groups.Clear();
            // Each group's number comes from _groups.Count + 1 at the moment it is created, so
            // after Clear the groups are numbered 1 and 2 in list order.
            for (int i = 0; i < 2; i++)
            {
                GroupViewModel group = new GroupViewModel(_model as Lun25ConfigurationProxy, (byte) (_groups.Count + 1))
                                       {
                                           Types = new List<string>(GroupTypes.Values),
                                           Keys = new List<KeyViewModel>(),
                                           UserMobilePhone = new List<UserMobilePhoneViewModel>()
                                       };
                // A type change in any group makes every group rebuild its master group list
                // through OnGroupTypeChangedEvent.
                group.OnGroupTypeChanged += OnGroupTypeChangedEvent;
                _groups.Add(group);

                // Keys are numbered 1 to 16. Number - 1 indexes IButtonKeys and the regular code
                // slot, and Number + 15 indexes the force code slot.
                for (byte j = 0; j < 16; j++)
                {
                    KeyViewModel key = new KeyViewModel(_varG, _model as Lun25ConfigurationProxy, _groups[_groups.Count - 1],
                                                        OnReadKey){Number = (byte)(j+1)};
                    // Clicking a key raises OnKeyChanged with its zero-based index, which
                    // OnKeyChangedEvent turns into the selected key index.
                    key.OnKeyChanged += OnKeyChangedEvent;
                    _groups[_groups.Count - 1].Keys.Add(key);
                }

                // Phones are numbered 1 to 7, matching the seven GroupPhoneNumbers slots per
                // group.
                for (byte j = 0; j < 7; j++)
                {
                    UserMobilePhoneViewModel mobilePhone = new UserMobilePhoneViewModel(_model as Lun25ConfigurationProxy, _groups[_groups.Count - 1]){Number = (byte)(j+1)};
                    mobilePhone.OnPhoneChanged += OnPhoneChangedEvent;
                    _groups[_groups.Count - 1].UserMobilePhone.Add(mobilePhone);
                }
            }
        }

        #region Ключи

        /// <summary>
        /// Выбранный ключ в правом списке ключей
        /// </summary>
        private KeyViewModel _selectedListRightKeys;
        /// <summary>
        /// Null assignments from the view are ignored, so the last selected key stays set while a
        /// list is being cleared or rebound.
        /// </summary>
        public KeyViewModel SelectedListRightKeys
        {
            get { return _selectedListRightKeys; }
            set
            {
                if (value != null)
                {
                    _selectedListRightKeys = value;
                }
            }
        }

        /// <summary>
        /// Индекс выбранной группы в левом списке
        /// </summary>
        private int _listSelectedIndexGroup = 0;
        /// <summary>
        /// The setter first calls OnKeyChangedEvent with -1 while _listSelectedIndexGroup still
        /// points at the old group, so the last edited key of the group being left is checked and
        /// its clashing codes cleared. Only then does the key and phone at the current indexes of
        /// the new group become selected.
        /// </summary>
        public int ListSelectedIndexGroup
        {
            get { return _listSelectedIndexGroup; }
            set
            {
                OnKeyChangedEvent(this, new GenericEventArgs<int>(-1));
                _listSelectedIndexGroup = value;
                if(_groups.Count>0)
                {
                    // value & 1 keeps only the lowest bit, so index 0 selects group 1 and index 1
                    // selects group 2; any other value folds onto one of them, e.g. 2 selects
                    // group 1.
                    _selectedListRightKeys = _groups[value&1].Keys[_listSelectedIndexKeys];
                    OnPropertyChanged("ListSelectedIndexKeys");
                    OnPropertyChanged("SelectedListRightKeys");

                    _selectedListRightPhone = _groups[value&1].UserMobilePhone[_listSelectedIndexPhone];
                    OnPropertyChanged("ListSelectedIndexPhone");
                    OnPropertyChanged("SelectedListRightPhone");
                }
            }
        }

        /// <summary>
        /// Индекс выбранного ключа в списке
        /// </summary>
        private int _listSelectedIndexKeys = 0;
        /// <summary>
        /// Setting this index raises no notification; OnKeyChangedEvent writes the field directly
        /// and raises ListSelectedIndexKeys itself.
        /// </summary>
        public int ListSelectedIndexKeys
        {
            get { return _listSelectedIndexKeys; }
            set
            {
                _listSelectedIndexKeys = value;
            }
        }

        /// <summary>
        /// Обработчик события, вызываемого при изменении ключа
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnKeyChangedEvent(object sender, GenericEventArgs<int> e)
        {
          // e.Value is the zero-based index of the newly clicked key, or -1 when called from
          // Update or the group setter. The -1 is clamped to 0, so the first key becomes selected.
          int Value = e.Value;
            
                if (Value < 0) Value = 0;

                // TmpCodeOld is the 1-based number of the key selected before this change. While
                // it is 0 nothing is checked; otherwise that key is looked up in the current group
                // before the selection moves.
                if (_varG.TmpCodeOld > 0 && _groups.Count > 0)
                {
                    KeyViewModel key = _groups[_listSelectedIndexGroup].Keys[_varG.TmpCodeOld - 1];

                    // Only a committed code, exactly four characters long, can hold a clash found
                    // by validation. Result 22222 empties the regular code, which matched another
                    // code of the group. Result 33333 empties the force code, which either clashed
                    // or was set without a regular code.
                    if ((key.UserCode.Length == 4 || key.ForceUserCode.Length == 4))
                    {
                        if (key.ResultValidationErr == "22222") key.UserCode = String.Empty;
                        if (key.ResultValidationErr == "33333") key.ForceUserCode = String.Empty;
                        // 11111 means both codes are the same; CodeFlag tells which of them was
                        // set last, 1 for the regular code and 2 for the force code, and that one
                        // is emptied before the flag is reset.
                        if (key.ResultValidationErr == "11111")
                        {
                            if (_varG.CodeFlag == 1)
                            {
                                key.UserCode = String.Empty;
                            }
                            if (_varG.CodeFlag == 2)
                            {
                                key.ForceUserCode = String.Empty; ;
                            }
                            _varG.CodeFlag = 0;
                        }

                        // The result is consumed once, so the same clash is not acted on again at
                        // the next selection change.
                        key.ResultValidationErr = String.Empty;
                    }
                    // Refreshes the bindings so a cleared code also disappears from the view.
                    UpdateBinding(this);
                }
                // The newly clicked key, recorded by KeyViewModel's click command, becomes the key
                // checked at the next change.
                _varG.TmpCodeOld = _varG.TmpCodeNew;
                _listSelectedIndexKeys = Value;
                OnPropertyChanged("ListSelectedIndexKeys");
            

        }

        #endregion

        #region Телефоны

        /// <summary>
        /// Выбранный телефон в списке
        /// </summary>
        private UserMobilePhoneViewModel _selectedListRightPhone;
        public UserMobilePhoneViewModel SelectedListRightPhone
        {
            get { return _selectedListRightPhone; }
            set
            {
                if (value != null)
                {
                    _selectedListRightPhone = value;
                }
            }
        }

        /// <summary>
        /// Индекс выбранного телефона в списке
        /// </summary>
        private int _listSelectedIndexPhone = 0;
        public int ListSelectedIndexPhone
        {
            get { return _listSelectedIndexPhone; }
            set
            {
                _listSelectedIndexPhone = value;
            }
        }

        /// <summary>
        /// Обработчик события, вызываемого при изменении телефонного номера
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnPhoneChangedEvent(object sender, GenericEventArgs<int> e)
        {
            // -1 is clamped to 0 as for keys. Phones carry no validation result, so only the
            // selected index is stored and announced.
            int Value = e.Value;
            if (Value < 0) Value = 0;
            _listSelectedIndexPhone = Value;
            OnPropertyChanged("ListSelectedIndexPhone");

        }

        #endregion

        /// <summary>
        /// Обработчик события, вызываемого при изменении типа групп
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnGroupTypeChangedEvent(object sender, EventArgs e)
        {
            // Every group, not only the sender, rebuilds its master group list.
            foreach (GroupViewModel group in _groups)
            {
                group.ReinitializeMasterGoup();
            }
        }

        /// <summary>
        /// Обновление представления с учетом настроек устройства
        /// </summary>
        public override void Update()
        {
                // A pending rebuild request in the shared update flag is consumed here: the flag
                // is reset to 0 and all group, key and phone view models are created anew.
                if (_varG.update == 1) 
                {
                    _varG.update = 0;
                    CreateGroupViewModelList();
                }
                // Selection returns to group 1, key 1 and phone 1, with one notification per index
                // so the view follows.
                _listSelectedIndexGroup = 0;
                OnPropertyChanged("ListSelectedIndexGroup");
                _listSelectedIndexKeys = 0;
                OnPropertyChanged("ListSelectedIndexKeys");

                _listSelectedIndexPhone = 0;
                OnPropertyChanged("ListSelectedIndexPhone");

                // With -1 the key handler checks the previously selected key, keeps key index 0
                // and moves TmpCodeNew into TmpCodeOld.
                OnKeyChangedEvent(this, new GenericEventArgs<int>(-1));
                // Both refresh calls come after the selection reset, so the view reads the new
                // state.
                RaiseRefreshed();
                UpdateBinding(this);
            
        }
    }

    /// <summary>
    /// Edits one group. Each setting is read from the working configuration through ConfigProxy and
    /// from the loaded configuration through ConfigProxyOrig. The matching IsChanged property is
    /// true when the two differ. Number, 1 or 2, selects array element Number - 1 or mask bit
    /// Number - 1.
    /// </summary>
    public class GroupViewModel : DecoratorViewModelBase
    {
        public ObservableCollection<MasterGroupViewModel> MasterGroups
        {
            get { return _masterGroups;}
        }

        #region Properties
        public byte Number { get; private set; }

        private Lun25ConfigurationProxy ConfigProxy { get { return _model as Lun25ConfigurationProxy; } }
        /// <summary>
        /// The delay and flag properties that read the loaded configuration fall back to 0 or false
        /// when no original proxy exists.
        /// </summary>
        private Lun25ConfigurationProxy ConfigProxyOrig { get { return _model.GetOriginalLunConfigurationProxy() as Lun25ConfigurationProxy; } }

        /// <summary>
        /// Entry and exit timeouts are stored per group at Groups[Number - 1]. The setter notifies
        /// only the IsChanged property, not the value itself.
        /// </summary>
        public uint EntryDelay
        {
            get {return ConfigProxy != null ? ConfigProxy.Configuration.Groups[Number-1].EntryTimeout : 0;}
            set {
                 if (ConfigProxy != null) 
                     ConfigProxy.Configuration.Groups[Number-1].EntryTimeout = value;
                 OnPropertyChanged("IsChangedEntryDelay");
            }
        }

        public uint OriginalEntryDelay
        {
            get { if (ConfigProxyOrig!=null)
                    return ConfigProxyOrig.Configuration.Groups[Number-1].EntryTimeout; else
                    return 0;
            }
        }

        public bool IsChangedEntryDelay
        {
            // Compares the working timeout with the loaded one, e.g. 30 against 20 gives true.
            get { return !EntryDelay.Equals(OriginalEntryDelay); }
        }

        public uint ExitDelay
        {
            get { return ConfigProxy != null ? ConfigProxy.Configuration.Groups[Number-1].ExitTimeout : 0; }
            set {
                if (ConfigProxy != null) 
                    ConfigProxy.Configuration.Groups[Number-1].ExitTimeout = value;
                OnPropertyChanged("IsChangedExitDelay");
            }
        }
        public uint OriginalExitDelay
        {
            get { if (ConfigProxyOrig !=null)
                    return ConfigProxyOrig.Configuration.Groups[Number-1].ExitTimeout; else
                    return 0;
            }
        }
        public bool IsChangedExitDelay
        {
            get { return !ExitDelay.Equals(OriginalExitDelay); }
        }
        
        /// <summary>
        /// Keypad passwords for the group are ints in KeyboardPass[Number - 1], and 0, 0xFFFF and
        /// -1 all read as no password. Any other value is shown as its four bytes in BitConverter's
        /// byte order, decoded as ASCII.
        /// </summary>
        public string AdminPassword
        {
            get
            {
                return ConfigProxy != null && (ConfigProxy.AdditionalConfiguration.KeyboardPass[Number - 1].AdminPassword == 0xFFFF ||
                        ConfigProxy.AdditionalConfiguration.KeyboardPass[Number - 1].AdminPassword ==0 ||
                        ConfigProxy.AdditionalConfiguration.KeyboardPass[Number - 1].AdminPassword ==-1)
                                    ? string.Empty
                                    :
                           GetStringFromHexValue(((Lun25ConfigurationProxy) _model).AdditionalConfiguration.KeyboardPass[Number-1].AdminPassword);
            }
            set
            {
                // An empty string stores 0xFFFF as the no-password marker; other text is converted
                // by ToASCIIByteUIntNew.
                if (ConfigProxy != null) 
                    ConfigProxy.AdditionalConfiguration.KeyboardPass[Number - 1].AdminPassword = value == string.Empty ? 0xFFFF : SetStringFromHexValue(value);
                OnPropertyChanged("IsChangedAdminPassword");
            }
        }

        /// <summary>
        /// Applies the same decoding to the loaded configuration, so an unset password compares
        /// equal whichever of the three empty markers each side holds.
        /// </summary>
        public string OriginalAdminPassword
        {
            get
            {
                return (ConfigProxyOrig != null && (ConfigProxyOrig.AdditionalConfiguration.KeyboardPass[Number - 1].AdminPassword == 0 ||
                        ConfigProxyOrig.AdditionalConfiguration.KeyboardPass[Number - 1].AdminPassword == 0xFFFF ||
                        ConfigProxyOrig.AdditionalConfiguration.KeyboardPass[Number - 1].AdminPassword ==-1)
                                    ? string.Empty
                                    :
                                        GetStringFromHexValue(((Lun25ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).AdditionalConfiguration.KeyboardPass[Number - 1].AdminPassword));
            }
        }
        public bool IsChangedAdminPassword
        {
            // Compares the decoded strings rather than the raw ints, so 0 on one side and 0xFFFF
            // on the other count as the same empty password.
            get { return !this.AdminPassword.Equals(OriginalAdminPassword); }
        }

        /// <summary>
        /// Uses the same storage slot layout and empty markers as AdminPassword.
        /// </summary>
        public string FirePassword
        {
            get
            {
                return ConfigProxy != null && (ConfigProxy.AdditionalConfiguration.KeyboardPass[Number - 1].FirePassword == 0xFFFF ||
                        ConfigProxy.AdditionalConfiguration.KeyboardPass[Number - 1].FirePassword ==0 ||
                        ConfigProxy.AdditionalConfiguration.KeyboardPass[Number - 1].FirePassword ==-1)
                                    ? string.Empty
                                    :
                           GetStringFromHexValue(((Lun25ConfigurationProxy) _model).AdditionalConfiguration.KeyboardPass[Number-1].FirePassword);
            }
            set
            {
                if (ConfigProxy != null)
                    ConfigProxy.AdditionalConfiguration.KeyboardPass[Number - 1].FirePassword = value == string.Empty ? 0xFFFF : SetStringFromHexValue(value);

                OnPropertyChanged("IsChangedFirePassword");
            }
        }

        public string OriginalFirePassword
        {
            get
            {
                return (ConfigProxyOrig != null && (ConfigProxyOrig.AdditionalConfiguration.KeyboardPass[Number - 1].FirePassword == 0 ||
                        ConfigProxyOrig.AdditionalConfiguration.KeyboardPass[Number - 1].FirePassword == 0xFFFF ||
                        ConfigProxyOrig.AdditionalConfiguration.KeyboardPass[Number - 1].FirePassword ==-1)
                                    ? string.Empty
                                    :
                                        GetStringFromHexValue(((Lun25ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).AdditionalConfiguration.KeyboardPass[Number - 1].FirePassword));
            }
        }
        public bool IsChangedFirePassword
        {
            get { return !this.FirePassword.Equals(OriginalFirePassword); }
        }
        
       
        /// <summary>
        /// A set bit Number - 1 in enableDisarmingFromPCN means allowed. For example, group 2 uses
        /// mask 0x02, and clearing ANDs with ~0x02 cast to byte, which leaves the other group's bit
        /// untouched.
        /// </summary>
        public bool PermitDistanseOpen
        {
            get { return (ConfigProxy.Configuration.enableDisarmingFromPCN & (0x01 << (Number-1)))>0; }
            set
            {
                if (value) ConfigProxy.Configuration.enableDisarmingFromPCN |= (byte)(0x01 <<  (Number-1));
                else ConfigProxy.Configuration.enableDisarmingFromPCN &= (byte)~(0x01 << (Number - 1));
                OnPropertyChanged("IsChangedDisarmGroupMask");
            }
        }
        public bool OriginPermitDistanseOpen
        {
            get
            {
                return  ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.enableDisarmingFromPCN & (0x01 << (Number - 1))) > 0;
            }
        }

        public bool IsChangedDisarmGroupMask
        {
            get
            {
                return !PermitDistanseOpen.Equals(OriginPermitDistanseOpen);
            }
        }

        /// <summary>
        /// Bit 0 of the group's enable byte is the on/off flag; the OR with 1 and the AND with 0xFE
        /// keep the other bits.
        /// </summary>
        public bool Enabled
        {
            get
            {
                    return (ConfigProxy.Configuration.Groups[Number - 1].enable & 1) > 0;
            }
            set
            {
                 var conf = ConfigProxy.Configuration;
                    if (value)
                    {
                        conf.Groups[Number-1].enable |= 1;
                    }
                    else
                    {
                        conf.Groups[Number-1].enable &= 0xFE;
                        // If clearing leaves both groups' enable bytes at 0, the bit is set again
                        // so at least one group stays enabled. For example, disabling group 1
                        // while group 2's byte is 0 leaves group 1 on.
                        if ((conf.Groups[0].enable == 0)&&(conf.Groups[1].enable == 0))
                        {
                             conf.Groups[Number - 1].enable |= 1;
                        }
                    }
                    OnPropertyChanged("IsChangedEnabled");
            }
        }

        public bool OriginalEnabled
        {
            get
            {
                return ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.Groups[Number-1].enable & 1) > 0;
            }
        }
        public bool IsChangedEnabled
        {
            get { return !Enabled.Equals(OriginalEnabled); }
        }

        /// <summary>
        /// CommonArmDisableMask is inverted: a cleared bit Number - 1 means the group takes part in
        /// common arming. So setting true clears the bit and setting false sets it.
        /// </summary>
        public bool CommonArm
        {
            get
            {
                return (ConfigProxy.Configuration.CommonArmDisableMask & (ushort)(0x1 << (Number - 1))) ==0;
            }
            set
            {
                
                if (value)
                    ConfigProxy.Configuration.CommonArmDisableMask &= (ushort)~(0x01 << (Number - 1));
                else
                    ConfigProxy.Configuration.CommonArmDisableMask |= (ushort)(0x01 << (Number - 1));
                OnPropertyChanged("IsChangedCommonArm");
            }
        }


        public bool OriginCommonArm
        {
            get { return ConfigProxyOrig!=null && (ConfigProxyOrig.Configuration.CommonArmDisableMask & (0x01 << (Number - 1))) == 0; }
        }

        public bool IsChangedCommonArm
        {
            get { return !CommonArm.Equals(OriginCommonArm); }
        }

        /// <summary>
        /// ProtectedKeyInGroupDisabledBits is also inverted, true while bit Number - 1 is clear.
        /// The &lt;= 0 test equals == 0 because the masked value is never negative.
        /// </summary>
        public bool ChecKeyProtectCopy
        {
            get
            {
                return (ConfigProxy.Configuration.ProtectedKeyInGroupDisabledBits & (0x01 << (Number-1))) <= 0;
            }
            set
            {
                if (!value)
                    ConfigProxy.Configuration.ProtectedKeyInGroupDisabledBits |= (byte)(0x01 << (Number - 1));
                else
                    ConfigProxy.Configuration.ProtectedKeyInGroupDisabledBits &= (byte)~(0x01 << (Number - 1));
                OnPropertyChanged("IsChangedChecKeyProtectCopy");
            }
        }

        public bool OriginChecKeyProtectCopy
        {
            get
            {
                return ConfigProxyOrig != null &&
                       (ConfigProxyOrig.Configuration.ProtectedKeyInGroupDisabledBits & (0x01 << (Number - 1))) <= 0;
            }
        }

        public bool IsChangedChecKeyProtectCopy
        {
            get
            {
                return !ChecKeyProtectCopy.Equals(OriginChecKeyProtectCopy);
            }
        }

        /// <summary>
        /// A set bit Number - 1 in keyfobAlarmButtonEnabled turns the panic button on for this
        /// group.
        /// </summary>
        public bool UsePanicButton
        {
            get
            {
              
                    return (ConfigProxy.Configuration.keyfobAlarmButtonEnabled & (0x01 << (Number-1))) > 0;
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.keyfobAlarmButtonEnabled |= (byte)(0x01 << (Number - 1));
                else
                    ConfigProxy.Configuration.keyfobAlarmButtonEnabled &= (byte)~(0x01 << (Number-1));
                OnPropertyChanged("IsChangedUsePanicButton");
            }
        }

        public bool OriginUsePanicButton
        {
            get
            {
                   return ConfigProxyOrig!=null && (ConfigProxyOrig.Configuration.keyfobAlarmButtonEnabled & (0x01 << (Number - 1))) > 0;
            }
        }

        public bool IsChangedUsePanicButton
        {
            get { return !UsePanicButton.Equals(OriginUsePanicButton); }
        }

        /// <summary>
        /// Applies the same EnableTAN == 0 test as GroupsViewModel.IsVisibleEncrypt, per group.
        /// </summary>
        public bool IsVisibleEncryptCheckBox
        {
            get { return ConfigProxy.Configuration.EnableTAN==0; }
        }
        #endregion
        
        #region Тип групп

        /// <summary>
        /// Список отображаемых типов групп шлейфа
        /// </summary>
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

        public string OriginalType
        {
            get
            {
                return string.Empty;
            }
        }

        public event EventHandler OnGroupTypeChanged;

        public bool IsChangedType
        {
            get { return !Type.Equals(OriginalType); }
        }

        #endregion

        #region Ключи и телефоны

        /// <summary>
        /// Коллекция ключей
        /// </summary>
        public List<KeyViewModel> Keys { get; set; }

        /// <summary>
        /// Коллекция словарей телефонов
        /// </summary>
        public List<UserMobilePhoneViewModel> UserMobilePhone { get; set; }

        #endregion

        /// <summary>
        /// Refilled in place by ReinitializeMasterGoup, so bindings to MasterGroups keep the same
        /// collection instance.
        /// </summary>
        private readonly ObservableCollection<MasterGroupViewModel> _masterGroups = new ObservableCollection<MasterGroupViewModel>();

        /// <summary>
        /// Number must be set before ReinitializeMasterGoup, which passes it to each master group.
        /// </summary>
        public GroupViewModel(BaseLun25ConfigurationProxy model, byte number) : base(model)
        {
            Number = number;
            ReinitalizeGroup();
            ReinitializeMasterGoup();
            OnPropertyChanged("Type");
        }

         private string GetStringFromHexValue(int value)
        {
            // BitConverter yields four bytes in the machine's byte order, so the string has four
            // characters; Encoding.ASCII turns any byte above 0x7F into '?'.
            byte[] inp = BitConverter.GetBytes(value);
            return Encoding.ASCII.GetString(inp);
        }

        private int SetStringFromHexValue(string value)
        {
            return (int)NorbeRex.SharedResources.Extensions.CommonExtension.ToASCIIByteUIntNew(value);
        }

        /// <summary>
        /// Создание коллекции ключей
        /// </summary>
        private void ReinitalizeGroup()
        {
        }

        /// <summary>
        /// Создание списка мастерГрупп
        /// </summary>
        public void ReinitializeMasterGoup()
        {
            // Cleared and refilled with two entries numbered 1 and 2, each given this group's
            // Number.
            _masterGroups.Clear();

            for (int i = 0; i < 2; i++)
            {
                _masterGroups.Add(new MasterGroupViewModel(_model, Number){Number = i + 1});
            }
        }

        public override void Update()
        {
            // A null property name tells data bindings that every property changed, so all getters
            // are read again.
            OnPropertyChanged(null);
        }

        #region For Keyboard
        
        /// <summary>
        /// number is an index resolved by GetValueByIndex over GroupTypes; an empty result leaves
        /// Type unchanged.
        /// </summary>
        public void SetGroupTypeByKeypress(int number)
        {
            string s = GroupsViewModel.GroupTypes.GetValueByIndex(number);
            if (s != string.Empty) Type = s;
        }
        #endregion
    }
}
