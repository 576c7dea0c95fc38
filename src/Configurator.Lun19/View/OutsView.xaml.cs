/*
 * Lets a key press on the outputs list set the type of the selected output through its view model.
 */
using System.Windows.Controls;
using System.Windows.Input;
using NorbeRex.Lun11.Extensions;

namespace NorbeRex.Lun19.View
{
    /// <summary>
    /// Lógica de interacción para OUTSView.xaml
    /// </summary>
    public partial class OutsView
    {
        public OutsView()
        {
            InitializeComponent();
        }

        private void LstOuts_OnKeyDown(object sender, KeyEventArgs e)
        {
            ViewModel.OutViewModel gvm = lstOuts.SelectedItem as ViewModel.OutViewModel;
            // Acts only when a row itself raised the key event and the selection is an
            // OutViewModel.
            if (gvm!=null && e.OriginalSource is ListViewItem)
                gvm.SetOutTypeByKeypress(e.Key.ToNumber());
        }
    }
}
