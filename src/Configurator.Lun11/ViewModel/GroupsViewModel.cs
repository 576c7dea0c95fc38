/*
 * Backs the Groups screen. It builds MaxGroups GroupViewModel objects, each holding
 * IButtonKeysPerGroup keys and UserPhoneNumbersCountPerGroup phones, and tracks the group selected
 * on the left and the key and phone slot shown on the right. Child events feed back into this
 * state. A key or phone change sets the matching index, and a group type change makes every group
 * rebuild its master list. The static GroupTypes table is shared with GroupViewModel, which uses
 * it to convert between type values and display names.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.Model.Consts;
using NorbeRex.Lun11.Model.Enums;
using Configurator.CommonViewModel;
using Languages;
using NorbeRex.SharedResources;

namespace NorbeRex.Lun11.ViewModel
{
    /// <summary>
    /// Class responsible for the logic of the window “Groups”
    /// </summary>
    public class GroupsViewModel : Lun11ViewModelBase
    {
        /// <summary>
        /// Handed to each KeyViewModel at creation; assigning it later does not reach keys already
        /// built.
        /// </summary>
        public Func<uint> OnReadKey { get; set; }

        protected readonly ObservableCollection<GroupViewModel> _groups = new ObservableCollection<GroupViewModel>();

        private Lun11ConfigurationProxy lun11ConfigurationProxy
        {
            get { return _model as Lun11ConfigurationProxy; }
        }

        public bool BusEnabled
        {
            get { return lun11ConfigurationProxy.Configuration.EnableTAN == 0; }
        }

        #region Properties

        #region ROConfiguration

        #region Groups

        /// <summary>
        /// Returns groups
        /// </summary>
        /// <returns>List of groups</returns>
        public ObservableCollection<GroupViewModel> Groups
        {
            get { return _groups; }
        }
        #endregion
        #region Group Type

        /// <summary>
        /// Group type
        /// Is String because of a strange bug with getting an error when you select the left box "Group", eased by the string parameter selection in the combox box.
        /// The auxiliary is needed for this dictionary.
        /// </summary>
        /// <returns>Group type by name</returns>

        public static readonly Dictionary<GroupType, String> GroupTypes = new Dictionary<GroupType, String>
                                                                     {
                            {GroupType.NotUsed, Language.NotUsed},
                            {GroupType.Usual, Language.GroupLogicUsual},
                            {GroupType.And, Language.GroupLogicAnd},
                            {GroupType.OR, Language.GroupLogicOR}
                                                                     };
        #endregion
        #region Group Left Key

        private int _listSelectedIndexGroup = 0;

        /// <summary>
        /// Properties of the left group
        /// Necessary for binding on the screen
        /// </summary>
        /// <returns>Selected left key</returns>
        public virtual int ListSelectedIndexGroup
        {
            get { return _listSelectedIndexGroup; }
            // Only the low four bits pick the group, so 17 selects index 1, while the field stores
            // the raw value. The right-hand key and phone are taken from the new group at the
            // current key and phone indices, so the same slot stays selected across groups.
            // Writing the fields directly bypasses the null guard of the public setters.
            set
            {
                _listSelectedIndexGroup = value;
                _selectedListRightKeys = _groups[value & 0x0F].Keys[_listSelectedIndexKeys];
                    OnPropertyChanged("ListSelectedIndexKeys");
                OnPropertyChanged("SelectedListRightKeys");

                _selectedListRightPhone = _groups[value & 0x0F].UserMobilePhone[_listSelectedIndexPhone];
                OnPropertyChanged("ListSelectedIndexPhone");
                OnPropertyChanged("SelectedListRightPhone");
            }
        }

        #endregion
        #region List Selected Index Keys

        private int _listSelectedIndexKeys = 0;
        
        public virtual int ListSelectedIndexKeys
        {
            get { return _listSelectedIndexKeys; }
            // Stores the index without notification and leaves SelectedListRightKeys as it is; the
            // selected item follows only on the next group change.
            set
            {
                 _listSelectedIndexKeys = value;
            }
        }

        #endregion
        #region Right Half of the page

        #region Selected ListRightKeys

        private KeyViewModel _selectedListRightKeys;

        public virtual KeyViewModel SelectedListRightKeys
        {
            get { return _selectedListRightKeys; }
            // A null from the view is ignored, so the last chosen key stays selected.
            set
            {
                if (value != null)
                    _selectedListRightKeys = value;
            }
        }

        #endregion

        /// <summary>
        /// Negative indices from a KeyViewModel are clamped, so -1 selects entry 0. Only the index
        /// is announced; SelectedListRightKeys is not updated here.
        /// </summary>
        private void OnKeyChangedEvent(object sender, GenericEventArgs<int> e)
        {
            var index = e.Value;
            index = index < 0 ? 0 : index;
            _listSelectedIndexKeys = index;
            OnPropertyChanged("ListSelectedIndexKeys");
        }

        #region ListSelectedIndexClass


        private int _listSelectedIndexPhone = 0;
        /// <summary>
        /// Selected phone class  for circuit.
        /// </summary>
        public virtual int ListSelectedIndexPhone
        {
            get { return _listSelectedIndexPhone; }
            set
            {
                _listSelectedIndexPhone = value;
                
            }
        }
        #endregion

        #region Selected ListRightClasses

        private UserMobilePhoneViewModel _selectedListRightPhone;
        public virtual UserMobilePhoneViewModel SelectedListRightPhone
        {
            get { return _selectedListRightPhone; }
            set
            {
                if (value != null)
                    _selectedListRightPhone = value;
            }
        }
        #endregion



        /// <summary>
        /// Same as the key handler for phones: -1 becomes 0, and only ListSelectedIndexPhone is
        /// announced.
        /// </summary>
        private void OnPhoneChangedEvent(object sender, GenericEventArgs<int> e)
        {
            var index = e.Value;
            index = index < 0 ? 0 : index;
            _listSelectedIndexPhone = index;
            OnPropertyChanged("ListSelectedIndexPhone");
            
        }
        

        #endregion
        #endregion
        #endregion

        #region Constructor

        public GroupsViewModel(BaseLun11ConfigurationProxy model) : this(model, null)
        {

        }

        public GroupsViewModel(BaseLun11ConfigurationProxy model, Func<uint> onReadKey)
            : base(model)
        {
            // Must precede CreateGroupViewModelList, because each KeyViewModel receives the
            // OnReadKey value at creation.
            OnReadKey = onReadKey;
            CreateGroupViewModelList();
            _model.CloneGroups();
        }

        /// <summary>
        /// Resets group, key and phone to index 0 by writing the fields directly. This skips the
        /// ListSelectedIndexGroup setter, so the selected key and phone objects are not re-fetched
        /// here; bindings are then refreshed.
        /// </summary>
        public override void Update()
        {
            // init list state
            _listSelectedIndexGroup = 0;
            OnPropertyChanged("ListSelectedIndexGroup");
            _listSelectedIndexKeys = 0;
            OnPropertyChanged("ListSelectedIndexKeys");
            _listSelectedIndexPhone = 0;
            OnPropertyChanged("ListSelectedIndexPhone");
            RaiseRefreshed();
            UpdateBinding(this);
        }

        /// <summary>
        /// Creation of objects for display on the form.
        /// </summary>
        protected virtual void CreateGroupViewModelList()
        {
            // Group numbers come from _groups.Count + 1, which gives 1..MaxGroups only when the
            // collection starts empty. Each group gets its own copy of the type names and empty
            // key and phone lists for the loops below.
            for (var i = 0; i < Lun11Consts.MaxGroups; i++)
            {
                var newGroup = new GroupViewModel(_model as Lun11ConfigurationProxy, (byte)(_groups.Count + 1))
                {
                    Types = new List<String>(GroupTypes.Values),
                    Keys = new List<KeyViewModel>(),
                    UserMobilePhone = new List<UserMobilePhoneViewModel>()
                };
                // All groups share one handler, so a type change in any group refreshes all of
                // them.
                newGroup.OnGroupTypeChanged += OnGroupTypeChangedEvent;
                _groups.Add(newGroup);

                // create 16 keys, add to group
                for (byte j = 0; j < Lun11Consts.IButtonKeysPerGroup; j++)
                {
                    // _groups[_groups.Count - 1] is the group just added; each key gets the
                    // configuration, its owning group and the read callback, and is numbered from
                    // 1.
                    var newKey = new KeyViewModel(_model as Lun11ConfigurationProxy, _groups[_groups.Count - 1], OnReadKey)
                    {
                        Number = (byte) (j + 1)
                    };
                    newKey.OnKeyChanged += new EventHandler<GenericEventArgs<int>>(OnKeyChangedEvent);
                    _groups[_groups.Count - 1].Keys.Add(newKey);
                }

                // create 7 phones, add to group
                for (byte j = 0; j < Lun11Consts.UserPhoneNumbersCountPerGroup; j++)
                {
                    var newPhone = new UserMobilePhoneViewModel(_model as Lun11ConfigurationProxy, _groups[_groups.Count - 1])
                    {
                        Number = (byte) (j + 1)
                    };
                    newPhone.OnPhoneChanged += OnPhoneChangedEvent;
                    _groups[_groups.Count - 1].UserMobilePhone.Add(newPhone);
                }
            }
        }

        /// <summary>
        /// Every group is rebuilt, not just the sender, because the Type setter can clear bits in
        /// another group's MasterGroupMask and reset other groups' GroupDepended.
        /// </summary>
        private void OnGroupTypeChangedEvent(object sender, EventArgs e)
        {
            foreach (var groupViewModel in _groups)
            {
                groupViewModel.ReinitializeMasterGoup();
            }
        }
        #endregion
    }
}
