/*
 * Presents a category view model as a node in a command tree, with optional child nodes and
 * expand, select and enable flags for binding. When the category view model raises Updated, the
 * node raises its own Updated; when it raises Refreshed, the node re-notifies its properties. The
 * image and Update calls pass through to the category.
 */
using System.Collections.ObjectModel;
using Configurator.CommonViewModel;

namespace NorbeRex.Lun25.ViewModel
{
    public class HierarchicalCommandViewModel : ViewModelBase
    {
        readonly ViewModelBase _viewModel;
        readonly ReadOnlyCollection<HierarchicalCommandViewModel> _childCommands;
        private bool _isExpanded;
        private bool _isSelected;
        private bool _isEnabled;

        public HierarchicalCommandViewModel(string displayName, ViewModelBase categoryViewModel)
            : this(displayName, categoryViewModel, null)
        {
        }

        public HierarchicalCommandViewModel(string displayName, ViewModelBase categoryViewModel, System.Collections.Generic.IList<HierarchicalCommandViewModel> childCommands, bool IsExpanded = true)
            : base(displayName)
        {
            _viewModel = categoryViewModel;

            // Without a child list, ChildCategories stays null rather than empty.
            if (childCommands != null)
                _childCommands = new ReadOnlyCollection<HierarchicalCommandViewModel>(childCommands);


            // With no category view model, no events are hooked and _isExpanded stays false
            // whatever IsExpanded says.
            if (_viewModel == null) return;
            _viewModel.Updated += (sender, e) => OnUpdated();
            _viewModel.Refreshed += (sender, e) => OnRefreshed();
           
            _isExpanded = IsExpanded;
        }

        public  ViewModelBase CategoryViewModel { get { return _viewModel; } }

        public override object Image
        {
            get { 
                return CategoryViewModel != null ? CategoryViewModel.Image : null; 
            }
        }


        public bool IsExpanded
        {
            get { return _isExpanded; }
            // Change notification fires on every set, even when the value is unchanged.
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
            // A null property name is the INotifyPropertyChanged signal that every property may
            // have changed.
            OnPropertyChanged(null);
        }

        public override void Update()
        {
            // Without a category view model this does nothing.
            if (_viewModel != null)_viewModel.Update();
        }
    }
}
