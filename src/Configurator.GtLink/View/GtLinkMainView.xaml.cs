/*
 * Main GT-Link view whose only logic forwards the tree selection to the device view model's
 * CategoryChangeCommand.
 */
using System.Windows;
using System.Windows.Controls;
using NorbeRex.GtLink.ViewModel;

namespace NorbeRex.GtLink.View
{
    /// <summary>
    /// Главное представление GT-Link: дерево категорий и страница выбранной категории
    /// </summary>
    public partial class GtLinkMainView : UserControl
    {
        public GtLinkMainView()
        {
            InitializeComponent();
        }

        private void treeCategories_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var device = DataContext as GtLinkDeviceViewModel;
            // Skipped when the DataContext is not a GtLinkDeviceViewModel, the command is unset,
            // or the selection was cleared to null.
            if (device != null && device.CategoryChangeCommand != null && e.NewValue != null)
                device.CategoryChangeCommand.Execute(e.NewValue);
        }
    }
}
