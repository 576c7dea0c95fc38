/*
 * Builds two input-group view models over the same configuration and keeps their master-group
 * choices consistent. When any group's type changes, every group re-initialises its master group.
 * Each group's type choices are the localized captions in GroupTypes. The constructor creates the
 * groups before calling CloneGroups on the model.
 */
using Languages;
using NorbeRex.Lun25Mod2.Model;
using NorbeRex.Lun25Mod2.Model.Enums;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NorbeRex.Lun25Mod2.ViewModel
{
    public class GroupsViewModel : Lun25m2ViewModelBase
    {
        /// <summary>
        /// Static, so the captions are read from Language once, when the type is first initialised.
        /// </summary>
        public static readonly Dictionary<GroupType, string> GroupTypes =
            new Dictionary<GroupType, string>
            {
                {GroupType.NotUsed, Language.NotUsed},
                {GroupType.Usual, Language.GroupLogicUsual},
                {GroupType.And, Language.GroupLogicAnd},
                {GroupType.Or, Language.GroupLogicOR},
            };

        /// <summary>
        /// Будет использоваться для приложения, которое запускается с прибора
        /// </summary>
        public Func<uint> OnReadKey { get; set; }
        
        /// <summary>
        /// Группы входов
        /// </summary>
        protected readonly ObservableCollection<GroupViewModel> _groups = new ObservableCollection<GroupViewModel>();
        
        /// <summary>
        /// Группы входов
        /// </summary>
        public ObservableCollection<GroupViewModel> Groups { get { return _groups; } }

        private Lun25m2ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun25m2ConfigurationProxy; }
        }

        public GroupsViewModel(BaseLun25m2ConfigurationProxy model) : this(model, null)
        {
            
        }

        public GroupsViewModel(BaseLun25m2ConfigurationProxy model, Func<uint> onReadKey) : base(model)
        {
            OnReadKey = onReadKey;
            CreateGroupViewModelList();
            _model.CloneGroups();
        }

        /// <summary>
        /// Both this flag and BusEnabled are true only when EnableTAN is 0.
        /// </summary>
        public bool IsVisibleEncrypt { get { return ConfigProxy.Configuration.EnableTAN == 0; } }  // Защита TAN-клавиатур вкл/выкл
        public bool BusEnabled { get { return ConfigProxy.Configuration.EnableTAN == 0; } } // iB1 версия

        private void CreateGroupViewModelList()
        {
            // Creates exactly two groups, numbered 1 and 2 from _groups.Count + 1. Each gets its
            // own copy of the caption list.
            for (int i = 0; i < 2; i++)
            {
                var groupViewModel = new GroupViewModel(_model as Lun25m2ConfigurationProxy, (byte)(_groups.Count + 1))
                {
                    Types = new List<string>(GroupTypes.Values)
                };
                groupViewModel.OnGroupTypeChanged += OnGroupTypeChangedEvent;
                _groups.Add(groupViewModel);
            }
        }

        /// <summary>
        /// The sender is ignored and every group is re-initialised, including the one whose type
        /// changed.
        /// </summary>
        private void OnGroupTypeChangedEvent(object sender, EventArgs e)
        {
            foreach (var groupViewModel in _groups)
            {
                groupViewModel.ReinitializeMasterGoup();
            }
        }
    }
}
