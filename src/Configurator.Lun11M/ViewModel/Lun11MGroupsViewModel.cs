/*
 * Builds and drives the Lun11M groups page. CreateGroupViewModelList fills the shared group list
 * with a fixed number of groups, each holding a fixed set of key and phone view models, and wires
 * their change events back here. The right panel shows one key and one phone of the selected
 * group, chosen through three selection indexes that Update resets to zero. Key and phone change
 * events move the matching index. Setting the group index picks the key and phone at the current
 * indexes from that group.
 */
using System;
using System.Collections.Generic;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.ViewModel;
using NorbeRex.SharedResources;
using NorbeRex.Lun11M.Model.ConstantsLun11M;

namespace NorbeRex.Lun11M.ViewModel
{
    public class Lun11MGroupsViewModel : GroupsViewModel
    {
        #region Variables
        
        /// <summary>
        /// These are the right panel items; they change only through the group index setter or a
        /// non-null assignment.
        /// </summary>
        private KeyViewModel _selectedListRightKeys;
        private UserMobilePhoneViewModel _selectedListRightPhone;
        #endregion 

        public Lun11MGroupsViewModel(BaseLun11ConfigurationProxy model) : this(model, null)
        {}

        private int _listSelectedIndexGroup = 0;
        private int _listSelectedIndexKeys = 0;
        private int _listSelectedIndexPhone = 0;

        public Lun11MGroupsViewModel(BaseLun11ConfigurationProxy model, Func<uint> onReadKey) : base(model, onReadKey)
        {
        }

        /// <summary>
        /// Resets all three selections to the first item and raises a change for each before the
        /// refresh, so the view returns to group one, key one and phone one.
        /// </summary>
        public override void Update()
        {
            _listSelectedIndexGroup = 0;
            OnPropertyChanged("ListSelectedIndexGroup");
            _listSelectedIndexKeys = 0;
            OnPropertyChanged("ListSelectedIndexKeys");
            _listSelectedIndexPhone = 0;
            OnPropertyChanged("ListSelectedIndexPhone");
            RaiseRefreshed();			
            UpdateBinding(this);
		}

        protected override void CreateGroupViewModelList()
        {
            for (int i = 0; i < Lun11MConstants.Lun11MGroupCount; i++)
            {
                // Group numbers are 1-based and follow on from the groups already in the list, so
                // when the list starts empty the first pass gets number 1.
                Lun11MGroupViewModel group = new Lun11MGroupViewModel(_model as Lun11ConfigurationProxy, (byte)(_groups.Count + 1))
                {
                    Types = new List<string>(GroupTypes.Values),
                    Keys = new List<KeyViewModel>(),
                    UserMobilePhone = new List<UserMobilePhoneViewModel>()
                };

                group.OnGroupTypeChanged += OnGroupTypeChangedEvent;

                _groups.Add(group);

                for (byte j = 0; j < Lun11MConstants.Lun11MMaxKeyCount; j++)
                {
                    // Each key is bound to the group just added and numbered from 1 up to the
                    // maximum key count; the phone loop below follows the same pattern.
                    KeyViewModel key = new KeyViewModel(_model as Lun11ConfigurationProxy, _groups[_groups.Count - 1], OnReadKey) { Number = (byte)(j + 1) };
                    key.OnKeyChanged += OnKeyChangedEvent;
                    _groups[_groups.Count - 1].Keys.Add(key);
                }

                for (byte j = 0; j < Lun11MConstants.Lun11MMaxPhoneCount; j++)
                {
                    UserMobilePhoneViewModel tel = new UserMobilePhoneViewModel(_model as Lun11ConfigurationProxy, _groups[_groups.Count - 1]) { Number = (byte)(j + 1) };
                    tel.OnPhoneChanged += OnPhoneChangedEvent;
                    _groups[_groups.Count - 1].UserMobilePhone.Add(tel);
                }
            }
        }

        /// <summary>
        /// Перерасчитывает количество мастер групп. Так как при изменении группы на 
        ///  Лунную, должна пересчитаться мастер-группа одной из групп
        /// </summary>
        private void OnGroupTypeChangedEvent(object sender, EventArgs e)
        {
            foreach (GroupViewModel groupViewModelMaster in _groups)
            {
                groupViewModelMaster.ReinitializeMasterGoup();
            }
        }

        #region right panel
        

        /// <summary>
        /// Null assignments are ignored, so a list losing its selection does not blank the right
        /// panel.
        /// </summary>
        public override KeyViewModel SelectedListRightKeys
        {
            get
            {
                return _selectedListRightKeys;
            }
            set
            {
                if (value != null) _selectedListRightKeys = value;
            }
        }

        public override int ListSelectedIndexGroup
        {
            get
            {
                return _listSelectedIndexGroup;
            }
            set
            {
                _listSelectedIndexGroup = value;

                // Only the low four bits of the index pick the group, so indexes 0 to 15 map
                // directly and larger values wrap; the key and phone at the current key and phone
                // indexes of that group become the right panel items.
                _selectedListRightKeys = _groups[value & 0xF].Keys[_listSelectedIndexKeys];
                OnPropertyChanged("ListSelectedIndexKeys");
                OnPropertyChanged("SelectedListRightKeys");

                _selectedListRightPhone = _groups[value & 0xF].UserMobilePhone[_listSelectedIndexPhone];
                OnPropertyChanged("ListSelectedIndexPhone");
                OnPropertyChanged("SelectedListRightPhone");
            }
        }

        public override int ListSelectedIndexKeys
        {
            get
            {
                return _listSelectedIndexKeys;
            }
            set
            {
                // Stores the index without raising a change; the right panel key only moves when
                // the group index is set again.
                _listSelectedIndexKeys = value;
            }
        }

        private void OnKeyChangedEvent(object sender, GenericEventArgs<int> e)
        {
            int index = e.Value;
            // A negative index from the key event is clamped, so -1 becomes 0 and the next group
            // switch takes the group's first key.
            if (index < 0) index = 0;
            _listSelectedIndexKeys = index;

            OnPropertyChanged("ListSelectedIndexKeys");
        }

        public override UserMobilePhoneViewModel SelectedListRightPhone
        {
            get
            {
                return _selectedListRightPhone;
            }
            set
            {
                if (value != null) _selectedListRightPhone = value;
            }
        }

        public override int ListSelectedIndexPhone
        {
            get
            {
                return _listSelectedIndexPhone;
            }
            set
            {
                _listSelectedIndexPhone = value;
            }
        }

        private void OnPhoneChangedEvent(object sender, GenericEventArgs<int> e)
        {
            int index = e.Value;
            // Same clamping as for keys: a negative phone index becomes 0.
            if (index < 0) index = 0;
            _listSelectedIndexPhone = index;

            OnPropertyChanged("ListSelectedIndexPhone");
        }
        #endregion
    }
}
