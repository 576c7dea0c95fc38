/*
 * One node in a tree of navigation entries, wrapping a category view model and an optional list of
 * child nodes. Events from the wrapped view model are forwarded upward: its Updated becomes this
 * node's Updated, and its Refreshed becomes a property-change notice on the node. Update calls go
 * the other way, into the wrapped model. A node built with a null view model works as a plain
 * grouping node, with no image, no event forwarding and an Update that does nothing.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Configurator.CommonViewModel;

namespace NorbeRex.Lun29C.ViewModel
{
    public class HierarchicalCommandViewModel : ViewModelBase
    {
        private readonly ViewModelBase _viewModel;
        private readonly ReadOnlyCollection<HierarchicalCommandViewModel> _childCommands;
        private bool _isExpanded;
        private bool _isSelected;
        private bool _isEnabled;

        public HierarchicalCommandViewModel(string displayName, ViewModelBase categoryViewModel):
            this(displayName, categoryViewModel, null, true)
        { }


        public HierarchicalCommandViewModel(string displayName, ViewModelBase categoryViewModel, IList<HierarchicalCommandViewModel> childCommands, bool IsExpanded = true)
            : base(displayName)
        {
            _viewModel = categoryViewModel;
            // ReadOnlyCollection wraps the caller's list without copying it, so later changes to
            // that list show through. A null list leaves ChildCategories null rather than empty.
            if (childCommands != null)
                _childCommands = new ReadOnlyCollection<HierarchicalCommandViewModel>(childCommands);

            _isExpanded = IsExpanded;

            // With no wrapped view model there is nothing to subscribe to. Once subscribed, the
            // lambdas below keep this node referenced by the wrapped model for as long as that
            // model lives.
            if (_viewModel == null)
                return;

            _viewModel.Updated += (sender, e) => OnUpdated();
            _viewModel.Refreshed += (sender, e) => OnRefreshed();
        }
        
        public ViewModelBase CategoryViewModel { get { return _viewModel; } }

        #region ViewModelBase overrides

        public override object Image
        {
            get { return CategoryViewModel != null ? CategoryViewModel.Image : null; }
        }

        #endregion // ViewModelBase overrides

        #region Public Interface

        #region IsExpanded

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { _isExpanded = value; OnPropertyChanged("IsExpanded"); }
        }

        #endregion // IsExpanded

        #region IsSelected

        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; OnPropertyChanged("IsSelected"); }
        }

        #endregion // IsSelected

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { _isEnabled = value; OnPropertyChanged("IsEnabled"); }
        }
        public ReadOnlyCollection<HierarchicalCommandViewModel> ChildCategories
        {
            get
            {
                return _childCommands;
            }
        }
        #endregion // Public Interface

        #region Private Helpers

        private void OnUpdated()
        {
            RaiseUpdated();
        }

        private void OnRefreshed()
        {
            // By INotifyPropertyChanged convention, a null property name tells bindings that every
            // property of the node may have changed.
            OnPropertyChanged(null);
        }

        #endregion // Private Helpers

        public override void Update()
        {
            if (_viewModel != null)
                _viewModel.Update();
        }
    }
}
