/*
 * Builds sixteen group view models over the shared configuration proxy and keeps them in step:
 * when any group reports a type change, every group re-runs ReinitializeMasterGoup. The
 * constructor stores the read delegate, builds the list and then calls CloneGroups on the model.
 * Two flags are true exactly when the configuration's EnableTAN is zero.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorbeRex.Lun11Mod5.Model;
using NorbeRex.Lun11Mod5.Model.Enums;
using Languages;


namespace NorbeRex.Lun11Mod5.ViewModel
{
	public class GroupsViewModel : Lun11m5ViewModelBase
	{
		#region Fields

        /// <summary>
        /// Delegate for reading value from device
        /// </summary>
		public Func<uint> OnReadKey { get; set; }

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
		/// Leaves OnReadKey null.
		/// </summary>
		public GroupsViewModel(BaseLun11m5ConfigurationProxy model) : this(model, null) { }

		public GroupsViewModel(BaseLun11m5ConfigurationProxy model, Func<uint> onReadKey)
			: base(model)
		{
			OnReadKey = onReadKey;
	        CreateGroupViewModelList();

			// Runs after all sixteen group view models exist.
			_model.CloneGroups();
		}
        #endregion

        /// <summary>
        /// Fill collection of group view models
        /// </summary>
        private void CreateGroupViewModelList()
        {
            for (var i = 0; i < 16; i++)
            {
                // Group numbers are 1-based: Count is 0 for the first pass, giving 1, and 15 for
                // the last, giving 16.
                var groupViewModel = new GroupViewModel(_model as Lun11m5ConfigurationProxy, (byte)(_groups.Count + 1))
				{
					Types = new List<string>(GroupTypes.Values)
				};
				// Subscribing each group means a type change in any one of them reaches the
				// handler below.
				groupViewModel.OnGroupTypeChanged += OnGroupTypeChangedEvent;
                _groups.Add(groupViewModel);
            }
        }

        private void OnGroupTypeChangedEvent(object sender, EventArgs e)
        {
            foreach (var groupViewModel in _groups)
            {
                // Every group is refreshed, including the one that raised the event.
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
            get { return (_model as Lun11m5ConfigurationProxy).Configuration.EnableTAN == 0; }
		}

		public bool BusEnabled
		{
			// Uses the same test as IsVisibleEncrypt, so both flags always agree.
			get { return (_model as Lun11m5ConfigurationProxy).Configuration.EnableTAN == 0; }
		}
		#endregion
	}
}
