/*
 * Builds and holds the editable view models for every alarm group. For each of MaxGroups groups it
 * creates a GroupViewModel together with its iButton key and user phone view models, all sharing
 * one configuration proxy and one VariablesGglobal state object. It tracks which group, key and
 * phone are selected in the lists. When the key selection moves, it inspects the previously
 * selected key and wipes codes that its validation rejected. Update resets the selection to the
 * first entries and, when the shared update flag is set, rebuilds the whole tree first.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Languages;
using NorbeRex.Lun23.Model;
using NorbeRex.Lun23.Model.Consts;
using NorbeRex.Lun23.Model.Enums;
using NorbeRex.SharedResources;
using System;

namespace NorbeRex.Lun23.ViewModel
{
    public class GroupsViewModel : Lun23ViewModelBase
    {
        /// <summary>
        /// Словарь типов групп
        /// </summary>
        public static readonly Dictionary<GroupType, string> GroupTypes = new Dictionary
            <GroupType, string>
        {
            {GroupType.NotUsed, Language.NotUsed},
            {GroupType.Usual, Language.GroupLogicUsual},
            {GroupType.And, Language.GroupLogicAnd},
            {GroupType.Or, Language.GroupLogicOR}
        };

        /// <summary>
        /// Функция чтения ключа
        /// </summary>
        public Func<uint> OnReadKey { get; set; }

        /// <summary>
        /// Группы
        /// </summary>
        public ObservableCollection<GroupViewModel> Groups
        {
            get { return _groups; }
        }

        private Lun23ConfigurationProxy lun23ConfigurationProxy
        {
            get { return _model as Lun23ConfigurationProxy; }
        }

        /// <summary>
        /// Включена ли шина
        /// </summary>
        public bool BusEnabled
        {
            // Inverted flag: the bus counts as enabled when EnableTAN is zero and disabled for any
            // other value. The model must be a Lun23ConfigurationProxy, otherwise the as-cast
            // yields null and this access throws NullReferenceException.
            get { return lun23ConfigurationProxy.Configuration.EnableTAN == 0u; }
        }


        #region Объявления

        /// <summary>
        /// Shared with every KeyViewModel: TmpCodeOld and TmpCodeNew track the previously and newly
        /// clicked key, CodeFlag tells which code was stored last, and update requests a rebuild in
        /// Update.
        /// </summary>
        private VariablesGglobal _varG;

        protected readonly ObservableCollection<GroupViewModel> _groups
            = new ObservableCollection<GroupViewModel>();

        #endregion
        #region Конструкторы

        public GroupsViewModel(VariablesGglobal varG, BaseLun23ConfigurationProxy model,
            Func<uint> onReadKey)
            : base(model)
        {
            // _varG and OnReadKey must be set before CreateGroupViewModelList, because every
            // KeyViewModel receives them at construction.
            _varG = varG;
            OnReadKey = onReadKey;
            CreateGroupViewModelList();

            _model.CloneGroups();

            Update();
        }

        #endregion

        #region private методы



        private void CreateGroupViewModelList()
        {
            _groups.Clear();

            //Setup groups
            for (int i = 0; i < Lun23Consts.MaxGroups; i++)
            {
                // _groups.Count + 1 equals i + 1 because the list was cleared first, giving the
                // groups numbers 1..MaxGroups.
                var group = new GroupViewModel(_model as Lun23ConfigurationProxy, (byte) (_groups.Count + 1))
                {
                    Types = new List<string>(GroupTypes.Values),
                    Keys = new List<KeyViewModel>(),
                    UserMobilePhone = new List<UserMobilePhoneViewModel>()
                };
                // Groups, keys and phones report back through these handlers, which update the
                // selection indices kept here.
                group.OnGroupTypeChanged += OnGroupTypeChangedEvent;
                _groups.Add(group);

                //Setup keys
                for (byte j = 0; j < Lun23Consts.IButtonKeysPerGroup; j++)
                {
                    // _groups[_groups.Count - 1] is the group just added; each key gets a 1-based
                    // Number that it uses as its slot index in that group's key and password
                    // arrays.
                    var key = new KeyViewModel(_varG, _model as Lun23ConfigurationProxy, _groups[_groups.Count - 1], OnReadKey)
                    {
                        Number = (byte) (j + 1)
                    };
                    key.OnKeyChanged += OnKeyChangedEvent;
                    _groups[_groups.Count - 1].Keys.Add(key);
                }

                //setup phone
                for (byte j = 0; j < Lun23Consts.UserPhoneNumbersCountPerGroup; j++)
                {
                    // Phones are numbered 1..UserPhoneNumbersCountPerGroup the same way and
                    // attached to the same group.
                    var phone = new UserMobilePhoneViewModel(_model as Lun23ConfigurationProxy, _groups[_groups.Count - 1])
                    {
                        Number = (byte) (j + 1)
                    };
                    phone.OnPhoneChanged += OnPhoneChangedEvent;
                    _groups[_groups.Count - 1].UserMobilePhone.Add(phone);
                }
            }
        }

        #endregion


        #region Properties

        private KeyViewModel _selectedListRightKeys;

        public KeyViewModel SelectedListRightKeys
        {
            get { return _selectedListRightKeys; }
            set
            {
                // Null assignments are ignored, so a list that clears its selection leaves the
                // last selected key in place.
                if (value != null)
                {
                    _selectedListRightKeys = value;
                }
            }
        }

        private int _listSelectedIndexGroup = 0;

        public int ListSelectedIndexGroup
        {
            get { return _listSelectedIndexGroup; }
            set
            {
                // Must run before _listSelectedIndexGroup changes: it inspects the previously
                // clicked key in the group being left and resets the key index to 0, so the lookup
                // below selects that group's first key.
                OnKeyChangedEvent(this, new GenericEventArgs<int>(-1));

                _listSelectedIndexGroup = value;
                if (_groups.Count > 0)
                {
                    _selectedListRightKeys = _groups[value & 1].Keys[_listSelectedIndexKeys];
                    OnPropertyChanged("ListSelectedIndexKeys");
                    OnPropertyChanged("SelectedListRightKeys");

                    _selectedListRightPhone = _groups[value & 1].UserMobilePhone[_listSelectedIndexPhone];
                    OnPropertyChanged("ListSelectedIndexPhone");
                    OnPropertyChanged("SelectedListRightPhone");
                }
            }
        }

        private int _listSelectedIndexKeys = 0;

        public int ListSelectedIndexKeys
        {
            get { return _listSelectedIndexKeys; }
            set
            {
                _listSelectedIndexKeys = value;
            }
        }

        /// <summary>
        /// Выбран ключ
        /// </summary>
        private void OnKeyChangedEvent(object sender, GenericEventArgs<int> e)
        {
            int number = e.Value;

            // A negative value, sent by Update and ListSelectedIndexGroup, means no key was
            // clicked and selects the first key.
            if (number < 0)
                number = 0;
            // TmpCodeOld is the 1-based number of the key selected before this one, or 0 when
            // there is none; its pending validation result is acted on before the selection moves.
            if (_varG.TmpCodeOld > 0 && _groups.Count > 0)
            {
                var key = _groups[_listSelectedIndexGroup].Keys[_varG.TmpCodeOld - 1];

                // ResultValidationErr is set by KeyViewModel's validator: 22222 clears UserCode,
                // 33333 clears ForceUserCode, and 11111 (both typed codes equal) clears whichever
                // was stored last according to CodeFlag (1 UserCode, 2 ForceUserCode). For
                // example, typing the same four digits into both fields of key 2 and then clicking
                // key 5 empties the key 2 code entered last.
                if (key.UserCode.Length == 4 || key.ForceUserCode.Length == 4)
                {
                    if (key.ResultValidationErr == "22222")
                        key.UserCode = string.Empty;
                    if (key.ResultValidationErr == "33333")
                        key.ForceUserCode = string.Empty;
                    if (key.ResultValidationErr == "11111")
                    {
                        if (_varG.CodeFlag == 1)
                            key.UserCode = string.Empty;
                        if (_varG.CodeFlag == 2)
                            key.ForceUserCode = string.Empty;
                        _varG.CodeFlag = 0;
                    }
                    // Cleared so that the same result is not applied again on the next selection
                    // change.
                    key.ResultValidationErr  = String.Empty;
                }
                UpdateBinding(this);
            }

            // TmpCodeNew was set by the clicked key just before it raised OnKeyChanged, so the key
            // clicked now becomes the one checked next time.
            _varG.TmpCodeOld = _varG.TmpCodeNew;
            _listSelectedIndexKeys = number;
            OnPropertyChanged("ListSelectedIndexKeys");
        }

        private UserMobilePhoneViewModel _selectedListRightPhone;

        public UserMobilePhoneViewModel SelectedListRightPhone
        {
            get { return _selectedListRightPhone; }
            set
            {
                // Null assignments are ignored here too, keeping the last selected phone.
                if (value != null)
                {
                    _selectedListRightPhone = value;
                }
            }
        }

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
        /// Выбран телефон
        /// </summary>
        private void OnPhoneChangedEvent(object sender, GenericEventArgs<int> e)
        {
            int number = e.Value;

            // Negative values are clamped to the first phone.
            if (number < 0)
                number = 0;

            _listSelectedIndexPhone = number;
            OnPropertyChanged("ListSelectedIndexPhone");
        }

        /// <summary>
        /// Тип группы изменен, переинициализируем все группы
        /// </summary>
        private void OnGroupTypeChangedEvent(object sender, EventArgs e)
        {
            // Every group rebuilds its master-group list, not only the sender.
            foreach (GroupViewModel group in _groups)
            {
                group.ReinitializeMasterGoup();
            }
        }
        #endregion


        public override void Update()
        {
            // update == 1 requests a full rebuild; the flag is reset first so that each request
            // triggers only one rebuild.
            if (_varG.update == 1)
            {
                _varG.update = 0;
                CreateGroupViewModelList();
            }

            // Selection returns to the first group, key and phone; the backing fields are set
            // directly, so the ListSelectedIndexGroup setter's side effects do not run here.
            _listSelectedIndexGroup = 0;
            OnPropertyChanged("ListSelectedIndexGroup");
            _listSelectedIndexKeys = 0;
            OnPropertyChanged("ListSelectedIndexKeys");
            _listSelectedIndexPhone = 0;
            OnPropertyChanged("ListSelectedIndexPhone");

            // Applies any pending validation result of the last clicked key, now looked up in
            // group 0, and sets the key index back to 0.
            OnKeyChangedEvent(this, new GenericEventArgs<int>(-1));

            RaiseRefreshed();

            //Говорим биндингу, что все изменилось
            UpdateBinding(this);
        }
    }
}
