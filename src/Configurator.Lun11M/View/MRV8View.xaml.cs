/*
 * Code-behind whose key handler converts a key press in the output list into a number that sets
 * the selected output's type.
 */
using System.Windows.Controls;
using NorbeRex.Lun11M.ViewModel;
using NorbeRex.Lun11.Extensions;
using System.Windows.Input;

namespace NorbeRex.Lun11M.View
{
    public partial class MRV8View : UserControl
    {
        public MRV8View()
        {
            InitializeComponent();
        }

        private void ListView_KeyDown(object sender, KeyEventArgs e)
        {
            var o = lstOuts.SelectedItem as Lun11MMRVOutViewModel;
            // The press is ignored when no output is selected or when the event came from outside
            // a list item.
            if ((o != null) && (e.OriginalSource is ListViewItem))
            {
                // A key that converts to 8 stops here and never reaches the output's type setter.
                if (e.Key.ToNumber() == 8)
                    return;
                o.SetOutTypeByKeypress(e.Key.ToNumber());
            }
        }
    }
}
