/*
 * WPF user control code-behind whose constructor only loads the control's XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace NorbeRex.Lun11M.View
{
    public partial class Lun11MMainView : UserControl
    {
        public Lun11MMainView()
        {
            // This builds the XAML element tree; named elements are null before it runs.
            InitializeComponent();
        }
    }
}
