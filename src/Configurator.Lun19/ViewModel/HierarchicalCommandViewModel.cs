/*
 * A tree node for the category navigator: a header, the page view model it shows, optional
 * read-only children, and expand and select flags for the tree. The node re-raises its page's
 * Updated event as its own and turns the page's Refreshed event into a change notification for all
 * properties. Update and Image delegate to the page, and a node without a page returns null for
 * Image and does nothing on Update.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Configurator.CommonViewModel;

namespace NorbeRex.Lun19.ViewModel
{
    /// <summary>
    /// Пункт дерева категорий LUN-19: заголовок, страница (mainDataContext) и подкатегории
    /// </summary>
    public class HierarchicalCommandViewModel : ViewModelBase
    {
        private readonly ViewModelBase _viewModel;
        private readonly ReadOnlyCollection<HierarchicalCommandViewModel> _childCategories;
        private bool _isExpanded;
        private bool _isSelected;

        public HierarchicalCommandViewModel(string header, ViewModelBase mainDataContext,
            IList<HierarchicalCommandViewModel> childCategories = null, bool isShow = true)
            : base(header)
        {
            _viewModel = mainDataContext;

            // Without children the collection stays null rather than empty.
            if (childCategories != null)
                _childCategories = new ReadOnlyCollection<HierarchicalCommandViewModel>(childCategories);

            // isShow sets the initial expanded state, so nodes start expanded by default.
            _isExpanded = isShow;

            if (_viewModel == null) return;
            _viewModel.Updated += (sender, e) => OnUpdated();
            _viewModel.Refreshed += (sender, e) => OnRefreshed();
        }

        public ViewModelBase CategoryViewModel
        {
            get { return _viewModel; }
        }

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

        public ReadOnlyCollection<HierarchicalCommandViewModel> ChildCategories
        {
            get { return _childCategories; }
        }

        private void OnUpdated()
        {
            RaiseUpdated();
        }

        private void OnRefreshed()
        {
            // A null property name signals that every property may have changed, so listeners
            // re-read all of them, including Image.
            OnPropertyChanged(null);
        }

        public override void Update()
        {
            if (_viewModel != null) _viewModel.Update();
        }
    }
}
