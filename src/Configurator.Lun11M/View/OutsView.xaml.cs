/*
 * Code-behind whose key handler converts a key press in the output list into a number and passes
 * it to the selected output's view model to set its type.
 */
using System.Windows.Controls;
using NorbeRex.Lun11M.ViewModel;
using System.Windows;
using NorbeRex.Lun11.ViewModel;
using NorbeRex.Lun11.Extensions;
using System.Windows.Input;

namespace NorbeRex.Lun11M.View
{
    public partial class OutsView : UserControl
    {
        public OutsView()
        {
            InitializeComponent();
        }

        private void ListView_KeyDown(object sender, KeyEventArgs e)
        {
            var o = lstOuts.SelectedItem as OutViewModel;
            // Nothing happens when no output is selected or when the key event did not come from a
            // list item.
            if ((o != null) && (e.OriginalSource is ListViewItem))
                o.SetOutTypeByKeypress(e.Key.ToNumber());
        }
    }
}
