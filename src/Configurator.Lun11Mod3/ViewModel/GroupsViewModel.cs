/*
 * Builds and holds the 16 group view models, giving each one 16 key view models and 7 phone view
 * models. Each group's type-change event is wired to one handler, which rebuilds the master-group
 * lists of all groups. The static GroupTypes table supplies the display names that group view
 * models use both to show a type and to map a chosen name back to its code.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorbeRex.Lun11Mod3.Model;
using NorbeRex.Lun11Mod5.Model.Enums;
using Languages;


namespace NorbeRex.Lun11Mod3.ViewModel
{
	public class GroupsViewModel : Lun11M3ViewModelBase
	{
		#region Fields

        /// <summary>
        /// Delegate for reading value from device
        /// </summary>
		public Func<uint> OnReadKey { get; set; }

        /// <summary>
        /// Переменные режима G (общие для страниц)
        /// </summary>
		private readonly VariablesGglobal _varG;

        /// <summary>
        /// List of group types for UI
        /// </summary>
		public static readonly Dictionary<NorbeRex.Lun11Mod5.Model.Enums.GroupType, string> GroupTypes = new Dictionary<NorbeRex.Lun11Mod5.Model.Enums.GroupType, string>
		{
			{GroupType.NotUsed, Language.NotUsed},
			{GroupType.SimpleGroup, Language.GroupLogicUsual},
			{GroupType.LogicalAND, Language.GroupLogicAnd},
			{GroupType.LogicalOR, Language.GroupLogicOR},
			{GroupType.PoliceOTD, Language.Grif}
		};
		
        /// <summary>
        /// Group view model collection
        /// </summary>
        protected readonly ObservableCollection<GroupViewModel> _groups = new ObservableCollection<GroupViewModel>();
		#endregion

		#region Ctor
		/// <summary>
		/// Without a read delegate, every key view model starts with its Read Key command disabled.
		/// </summary>
		public GroupsViewModel(VariablesGglobal varG, BaseLun11M3ConfigurationProxy model) : this(varG, model, null) { }

		public GroupsViewModel(VariablesGglobal varG, BaseLun11M3ConfigurationProxy model, Func<uint> onReadKey)
			: base(model)
		{
			_varG = varG;
			// Assigned before the list is built, because each KeyViewModel receives the delegate
			// in its constructor and keeps its own copy. Setting OnReadKey later does not reach
			// keys that already exist.
			OnReadKey = onReadKey;
	        CreateGroupViewModelList();

			_model.CloneGroups();
		}
        #endregion

        /// <summary>
        /// Fill collection of group view models
        /// </summary>
        private void CreateGroupViewModelList()
        {
            // Groups are numbered 1 to 16 from the running count. Each group's keys get a
            // back-reference to it and index the password table by that group's Number.
            for (var i = 0; i < 16; i++)
            {
                var groupViewModel = new GroupViewModel(_model as Lun11M3ConfigurationProxy, (byte)(_groups.Count + 1))
				{
					Types = new List<string>(GroupTypes.Values)
				};
				// All groups share one handler, so a type change in any group refreshes all 16.
				groupViewModel.OnGroupTypeChanged += OnGroupTypeChangedEvent;
                _groups.Add(groupViewModel);

                // 16 ключей/паролей пользователей группы
                groupViewModel.Keys = new List<KeyViewModel>();
                for (byte j = 0; j < 16; j++)
                {
                    groupViewModel.Keys.Add(new KeyViewModel(_varG, _model as Lun11M3ConfigurationProxy, groupViewModel, OnReadKey)
                    {
                        Number = (byte)(j + 1)
                    });
                }

                // 7 телефонов пользователей группы
                groupViewModel.UserMobilePhone = new List<UserMobilePhoneViewModel>();
                for (byte j = 0; j < 7; j++)
                {
                    groupViewModel.UserMobilePhone.Add(new UserMobilePhoneViewModel(_model, groupViewModel)
                    {
                        Number = (byte)(j + 1)
                    });
                }
            }
        }

        private void OnGroupTypeChangedEvent(object sender, EventArgs e)
        {
            // Every group is rebuilt, not just the sender, because a type change also edits links
            // stored in other groups.
            foreach (var groupViewModel in _groups)
            {
                groupViewModel.ReinitializeMasterGoup();
            }
        }

        #region Properties
		/// <summary>
		/// Groups collection
		/// </summary>
		public ObservableCollection<GroupViewModel> Groups
		{
			get { return _groups; }
		}

		public bool IsVisibleEncrypt
		{
            // Both this flag and BusEnabled depend only on EnableTAN being 0.
            get { return (_model as Lun11M3ConfigurationProxy).Configuration.EnableTAN == 0; }
		}

		public bool BusEnabled
		{
			get { return (_model as Lun11M3ConfigurationProxy).Configuration.EnableTAN == 0; }
		}
		#endregion
	}
}
