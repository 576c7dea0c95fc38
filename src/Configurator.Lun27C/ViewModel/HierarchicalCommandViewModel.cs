/*
 * Represents a node in a command tree that wraps a category view model and a read-only list of
 * child nodes. The node relays the category's Updated event as its own, and turns the category's
 * Refreshed event into a change notice for all of its properties. Image and Update are forwarded
 * to the category. Without a category, the node forwards nothing and its image is null.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Configurator.CommonViewModel;

namespace NorbeRex.Lun27C.ViewModel
{
    /// <summary>
    /// Представляет одит элемент команды в дереве иерархии команд. У каждого элемента имеется дочернтй элемент.
    /// Элемент множества.
    /// </summary>
    public class HierarchicalCommandViewModel : ViewModelBase
    {
        /// <summary>
        /// Содержит настройки главного Viewmodel
        /// </summary>
        readonly ViewModelBase _viewModel;

        /// <summary>
        /// Список дочерних команд
        /// </summary>
        readonly ReadOnlyCollection<HierarchicalCommandViewModel> _childCommands;
        bool _isExpanded;

        #region Constructors
        public HierarchicalCommandViewModel(string displayName, ViewModelBase categoryViewModel)
            : this(displayName, categoryViewModel, null)
        { }
        /// <summary>
        /// A null childCommands leaves ChildCategories null rather than empty. When
        /// categoryViewModel is null, the constructor returns before storing IsExpanded, so such a
        /// node starts collapsed even if true is passed.
        /// </summary>
        public HierarchicalCommandViewModel(string displayName, ViewModelBase categoryViewModel, IList<HierarchicalCommandViewModel> childCommands, bool IsExpanded=true)
            : base(displayName)
        {
            _viewModel = categoryViewModel;
            if(childCommands!=null)
            _childCommands = new ReadOnlyCollection<HierarchicalCommandViewModel>(childCommands);
            if (_viewModel == null) return;
            _viewModel.Updated += (sender, e) => OnUpdated();
            _viewModel.Refreshed += (sender, e) => OnRefreshed();
            _isExpanded = IsExpanded;
        }
        #endregion
        #region Public Properties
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
                _isExpanded = value; OnPropertyChanged("IsExpanded");
            }
        }

        /// <summary>
        /// A plain auto-property; setting it raises no change notice.
        /// </summary>
        public bool IsSelected { get; set; }

        public ReadOnlyCollection<HierarchicalCommandViewModel> ChildCategories
        {
            get { return _childCommands; }
        }

        #endregion // Public Properties
        #region Private Helpers

        private void OnUpdated()
        {
            RaiseUpdated();
        }

        private void OnRefreshed()
        {
            // OnPropertyChanged receives null as the property name, which WPF bindings treat as a
            // change to every property.
            OnPropertyChanged(null);
        }

        #endregion // Private Helpers
        #region ViewModelBase Member

        public override void Update()
        {
            if (_viewModel != null)
                _viewModel.Update();
        }
        #endregion
    }
}
