/*
 * Tree node that wraps a category view model for a navigation hierarchy. It forwards the wrapped
 * model's Updated events, refreshes all of its own bindings when the wrapped model raises
 * Refreshed, and delegates both Image and Update to it. Child nodes are exposed as a read-only
 * wrapper over the list passed in.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Configurator.CommonViewModel;
using System;


namespace NorbeRex.GtLink.ViewModel
{
    public class HierarchicalCommandViewModel : ViewModelBase
    {
		readonly ViewModelBase _viewModel;
        readonly ReadOnlyCollection<HierarchicalCommandViewModel> _childCommands;
        bool _isExpanded;

        public HierarchicalCommandViewModel(string displayName, ViewModelBase categoryViewModel)
            : this(displayName, categoryViewModel, null)
        {
        }
		public HierarchicalCommandViewModel(string displayName, ViewModelBase categoryViewModel, IList<HierarchicalCommandViewModel> childCommands, bool IsExpanded = true)
            : base(displayName)
        {
            _viewModel = categoryViewModel;
            // With no child list, ChildCategories stays null, which marks a leaf node.
            if (childCommands != null)
                _childCommands = new ReadOnlyCollection<HierarchicalCommandViewModel>(childCommands);
			// With no wrapped model the constructor returns here, so no events are subscribed and
			// _isExpanded stays false even when true is passed.
			if (_viewModel == null)
				return;
			_viewModel.Updated +=  ((sender,e) => OnUpdated());
			_viewModel.Refreshed +=  ((sender,e) => OnRefreshed());
            _isExpanded = IsExpanded;
        }

        public ViewModelBase CategoryViewModel
        {
			get{ return _viewModel;}
        }

		public override Object Image
		{
			get { return (CategoryViewModel != null) ? CategoryViewModel.Image : null; }
		}

        public bool IsExpanded
        {
            get { return _isExpanded; }
            // Raises the change notification even when the value does not change.
            set {
                   _isExpanded = value;
                   OnPropertyChanged("IsExpanded");
                }
        }

		public ReadOnlyCollection<HierarchicalCommandViewModel> ChildCategories
        {
            get { return _childCommands; }
        }

		private void OnUpdated()
		{
			RaiseUpdated();
		}

		private void OnRefreshed()
		{
			OnPropertyChanged(null); // Update All
		}

		public override void Update()
		{
			if (_viewModel != null)
				_viewModel.Update();
		}

        public bool IsSelected
        { get; set; }
    }
}
