/*
 * Builds and holds the 32 group view models of a Granat2 configuration and keeps their
 * master-group lists in step. Each group is created with its one-based number and the list of type
 * names. Its OnGroupTypeChanged event is wired to a handler that rebuilds the master lists of all
 * groups, because a group becoming used or unused changes which masters the others may list. The
 * static GroupTypes table supplies both the display names and the reverse lookup from a name to a
 * GroupType.
 */
namespace NorbeRex.Granat2.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    using Languages;
    using Model;
    using Model.Enums;

    /// <summary>
    /// Представитель групп.
    /// </summary>
    public class GroupsViewModel : Granat2ViewModelBase
    {
        /// <summary>
        /// Дейсвтие на нажатие кнопки считывания ключа.
        /// </summary>
        public Func<UInt32> OnReadKey { get; set; }

        /// <summary>
        /// Все зоны.
        /// </summary>
        protected readonly ObservableCollection<GroupViewModel> _groups = new ObservableCollection<GroupViewModel>(); 
        
        /// <summary>
        /// Все зоны.
        /// </summary>
        public ObservableCollection<GroupViewModel> Groups
        {
            get
            {
                return _groups;
            }
        }

        /// <summary>
        /// Типы.
        /// </summary>
        public static readonly Dictionary<GroupType, String> GroupTypes = new Dictionary<GroupType, String>
                                                                              {
                                                                                  {GroupType.NotUsed, Language.NotUsed},
                                                                                  {GroupType.Usually, Language.GroupLogicUsual},
                                                                                  {GroupType.Or, Language.GroupLogicOR},
                                                                                  {GroupType.And, Language.GroupLogicAnd}
                                                                              };

        /// <summary>
        /// Конфигурация.
        /// </summary>
        private Granat2ConfigurationProxy ConfigProxy
        {
            get { return _model as Granat2ConfigurationProxy; }
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="model">Модель оборудования.</param>
        public GroupsViewModel(BaseGranat2ConfigurationProxy model)
            :this(model, null)
        {}
        
        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="model">Модель оборудования.</param>
        /// <param name="onReadKey">Действие по запросу ключа.</param>
        public GroupsViewModel(BaseGranat2ConfigurationProxy model, Func<UInt32> onReadKey)
            :base(model)
        {
            // May be null when the one-argument constructor is used.
            OnReadKey = onReadKey;
            CreateGroupViewModelList();
            _model.CloneGroups();
        }

        /// <summary>
        /// Создание представителей зон.
        /// </summary>
        private void CreateGroupViewModelList()
        {
            // Thirty-two groups, one per bit of the UInt32 disarming mask that GroupViewModel
            // builds with GroupBit.
            for (var i = 0; i < 32; i++)
            {
                // Count + 1 gives numbers 1 to 32 in creation order. Each group gets its own copy
                // of the names. The as-cast passes null when the model is not a
                // Granat2ConfigurationProxy, which leaves each group on its defaults.
                var group = new GroupViewModel(_model as Granat2ConfigurationProxy, (byte)(_groups.Count + 1))
                            {
                                Types = new List<String>(GroupTypes.Values)
                            };
				group.OnGroupTypeChanged += OnGroupTypeChangedEvent;
                _groups.Add(group);
            }
        }

        /// <summary>
        /// Any group's type change can add or remove it as a master of the others, so every group's
        /// list is rebuilt, including the sender's a second time.
        /// </summary>
        private void OnGroupTypeChangedEvent(object sender, EventArgs e)
        {
            foreach (GroupViewModel group in _groups)
            {
               group.ReinitializeMasterGoup();
            }
        }
        
    }

}
