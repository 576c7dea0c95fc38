/*
 * A dialog model that lists workspace devices for selection. The array given to the constructor is
 * wrapped read-only, and SelectedItem announces each change.
 */
using System.Linq;
using System.Collections.ObjectModel;
using Configurator.CommonViewModel;


namespace Configurator.ViewModel
{
    internal class DevicesDialogViewModel : ViewModelBase
    {
        private WorkspaceViewModel _selectedItem;
        private readonly ReadOnlyCollection<WorkspaceViewModel> _devices;

        public WorkspaceViewModel SelectedItem
        {
            get { return _selectedItem; }
            set { _selectedItem = value; OnPropertyChanged("SelectedItem"); }
        }

        public DevicesDialogViewModel(string name,WorkspaceViewModel[] devices)
            :base(name)
        {
           _devices = new ReadOnlyCollection<WorkspaceViewModel>(devices);
        }

        public ReadOnlyCollection<WorkspaceViewModel> Items
        {
            get
            {
                // Sorts by DisplayName on every read and returns a new collection, so the stored
                // order is never changed.
                var list = _devices.OrderBy(item => item.DisplayName).ToList();
                return new ReadOnlyCollection<WorkspaceViewModel>(list);
            }
        }
    }
}
