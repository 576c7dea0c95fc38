/*
 * Tree node for a navigation hierarchy that wraps a category view model, holds optional read-only
 * child nodes, and keeps expansion, selection and enabled state for the view. Updated from the
 * wrapped model is re-raised as this node's Updated, Refreshed re-notifies all of this node's
 * properties, and Update is forwarded to the wrapped model.
 */
using Configurator.CommonViewModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NorbeRex.Lun25Mod2.ViewModel
{
    public class HierarchicalCommandViewModel: ViewModelBase
    {
        #region Fields

        private readonly ViewModelBase _viewModel;
        private readonly ReadOnlyCollection<HierarchicalCommandViewModel> _childCommands;
        private bool _isExpanded;
        private bool _isSelected;
        private bool _isEnabled;

        #endregion // Fields

        #region Constructors

        public HierarchicalCommandViewModel(string displayName, ViewModelBase categoryViewModel)
            : this(displayName, categoryViewModel, null)
        {
        }

        /// <summary>
        /// The child list is wrapped, not copied, so ChildCategories shows the caller's list. With
        /// a null category the constructor returns early: no events are subscribed and _isExpanded
        /// stays false whatever IsExpanded says.
        /// </summary>
        public HierarchicalCommandViewModel(string displayName, ViewModelBase categoryViewModel, IList<HierarchicalCommandViewModel> childCommands, bool IsExpanded = true): base(displayName)
        {
            _viewModel = categoryViewModel;
            if (childCommands != null)
                _childCommands = new ReadOnlyCollection<HierarchicalCommandViewModel>(childCommands);

            if (_viewModel == null)
                return;

            // The wrapped model's events hold these lambdas, so each node stays reachable as long
            // as its category view model is.
            _viewModel.Updated += (sender, e) => OnUpdated();
            _viewModel.Refreshed += (sender, e) => OnRefreshed();

            _isExpanded = IsExpanded;
        }

        #endregion // Constructors

        #region Presentation Properties

        public ViewModelBase CategoryViewModel
        {
            get { return _viewModel; }
        }

        /// <summary>
        /// Shows the category's image, or null when the node has no category.
        /// </summary>
        public override object Image
        {
            get { return CategoryViewModel != null ? CategoryViewModel.Image : null; }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                _isExpanded = value;
                OnPropertyChanged("IsExpanded");
            }
        }


        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        /// <summary>
        /// Null when the node was created without children.
        /// </summary>
        public ReadOnlyCollection<HierarchicalCommandViewModel> ChildCategories
        {
            get { return _childCommands; }
        }

        #endregion // Presentation Properties


        #region Private Members

        private void OnUpdated()
        {
            RaiseUpdated();
        }

        private void OnRefreshed()
        {
            OnPropertyChanged(null);
        }
        #endregion

        /// <summary>
        /// Does nothing for a node without a category.
        /// </summary>
        public override void Update()
        {
            if (_viewModel != null)
                _viewModel.Update();
        }
    }
}
