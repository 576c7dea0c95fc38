/*
 * Wraps a category view model as a node in a command tree with an optional list of child nodes.
 * The wrapped model's Updated event is re-raised as this node's Updated event. Its Refreshed event
 * becomes a property-change notification on this node. Update calls go straight through to the
 * wrapped model, and expansion state is kept locally.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Configurator.CommonViewModel;

namespace NorbeRex.Granat2.ViewModel
{
    public class HierarchicalCommandViewModel : ViewModelBase
    {
        private readonly ViewModelBase _viewModel;
        private readonly ReadOnlyCollection<HierarchicalCommandViewModel> _childCommands;

        private bool _isExpanded;

        public HierarchicalCommandViewModel(string displayName, ViewModelBase categoryViewModel)
            : this(displayName, categoryViewModel, null)
        { }

        /// <summary>
        /// A null childCommands leaves ChildCategories null. A null categoryViewModel returns
        /// early, so nothing is subscribed and _isExpanded keeps its default of false whatever
        /// IsExpanded was passed.
        /// </summary>
        public HierarchicalCommandViewModel(string displayName, ViewModelBase categoryViewModel, IList<HierarchicalCommandViewModel> childCommands,
                                              bool IsExpanded = true)
            : base(displayName)
        {
            _viewModel = categoryViewModel;

            if (childCommands != null)
                _childCommands = new ReadOnlyCollection<HierarchicalCommandViewModel>(childCommands);

            if (_viewModel == null)
                return;

            // The lambdas capture this node, so the category view model's events keep a reference
            // to the node for as long as the category view model lives.
            _viewModel.Updated += (sender, e) => OnUpdated();
            _viewModel.Refreshed += (sender, e) => OnRefreshed();

            _isExpanded = IsExpanded;
        }

        public ViewModelBase CategoryViewModel
        {
            get { return _viewModel; }
        }

        public override object Image { get { return CategoryViewModel != null ? CategoryViewModel.Image : null; } }

        public bool IsSelected
        { get; set; }

        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                _isExpanded = value;

                OnPropertyChanged("IsExpanded");
            }
        }

        public ReadOnlyCollection<HierarchicalCommandViewModel> ChildCategories
        {
            get { return _childCommands; }
        }

        void OnUpdated()
        {
            RaiseUpdated();
        }

        void OnRefreshed()
        {
            // Passes a null property name, which by the INotifyPropertyChanged convention tells
            // listeners that every property may have changed.
            OnPropertyChanged(null);
        }

        public override void Update()
        {
            if (_viewModel != null)
                _viewModel.Update();
        }
    }
}
