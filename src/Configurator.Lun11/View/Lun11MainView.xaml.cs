/*
 * Code-behind whose one handler forwards the item newly selected in the category tree to the
 * device view model's category-change command.
 */
using System.Windows;
using System.Windows.Controls;
using NorbeRex.Lun11.ViewModel;

namespace NorbeRex.Lun11.View
{
    /// <summary>
    /// Главное представление LUN-11: дерево категорий и страница выбранной категории
    /// </summary>
    public partial class Lun11MainView : UserControl
    {
        public Lun11MainView()
        {
            InitializeComponent();
        }

        private void trCategories_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Skipped when the DataContext is not a Lun11DeviceViewModel, it has no command, or
            // the selection was cleared and NewValue is null; CanExecute is not consulted before
            // Execute.
            var device = DataContext as Lun11DeviceViewModel;
            if (device != null && device.CategoryChangeCommand != null && e.NewValue != null)
                device.CategoryChangeCommand.Execute(e.NewValue);
        }
    }
}
