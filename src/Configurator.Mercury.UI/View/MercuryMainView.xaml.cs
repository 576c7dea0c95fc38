/*
 * Code-behind for the main Mercury user control, which only loads its XAML-defined layout when
 * constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Mercury.UI.View
{
    /// <summary>
    /// Interaction logic for MercuryMainView.xaml
    /// </summary>
    public partial class MercuryMainView : UserControl
    {
        public MercuryMainView()
        {
            // Named elements from the XAML exist only after this generated call has run.
            InitializeComponent();
        }
    }
}
