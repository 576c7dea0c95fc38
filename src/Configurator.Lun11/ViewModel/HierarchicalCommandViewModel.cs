/*
 * Wraps a category view model as a node in a menu tree. The node shows that category's image and
 * hands Update on to it. It relays the category's Updated event as its own update and its
 * Refreshed event as a property-change notification. Child nodes sit in a read-only wrapper over
 * the list passed in, and the expanded state is kept on the node itself.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Configurator.CommonViewModel;


namespace NorbeRex.Lun11.ViewModel
{
  /// <summary>
  /// HierarchicalCommand menu item
  /// </summary>
  public class HierarchicalCommandViewModel : ViewModelBase
  {
    private readonly ViewModelBase _viewModel;
    private readonly ReadOnlyCollection<HierarchicalCommandViewModel> _childCommands;
    
    public HierarchicalCommandViewModel(string displayName, ViewModelBase categoryViewModel)
      :this(displayName, categoryViewModel,null, true)
    {}

    /// <summary>
    /// Passing null for childCommands leaves ChildCategories null. With no category view model the
    /// constructor returns before it stores IsExpanded, so such a node starts collapsed and relays
    /// no events.
    /// </summary>
    public HierarchicalCommandViewModel(string displayName, ViewModelBase categoryViewModel,IList<HierarchicalCommandViewModel> childCommands, bool IsExpanded = true)
      :base(displayName)
    {
      _viewModel = categoryViewModel;
      
      if (childCommands!=null)
      _childCommands = new ReadOnlyCollection<HierarchicalCommandViewModel>(childCommands);

      if(_viewModel==null)
        return;

      _viewModel.Updated += (sender, e) => OnUpdated();
      _viewModel.Refreshed += (sender, e) => OnRefreshed();

      _isExpanded = IsExpanded;
    }

    public ViewModelBase CategoryViewModel
    {
      get { return _viewModel; }
    }

    public override object Image
    {
      // Null when no category view model was given.
      get { return CategoryViewModel != null ? CategoryViewModel.Image : null; }
    }
    
    bool _isExpanded;
    public bool IsExpanded
    {
      get { return _isExpanded; }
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
    private void OnUpdated()
    {
      RaiseUpdated();
    }

    private void OnRefreshed()
    {
      // Passes a null property name instead of naming one property.
      OnPropertyChanged(null);
    }

    public override void Update()
    {
      if(_viewModel!=null)
        _viewModel.Update();
    }

    public bool IsSelected { set; get; }
  }
}
