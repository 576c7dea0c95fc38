/*
 * Code-behind for a WPF user control whose only work is loading its XAML-declared layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Mercury.UI.View
{
    /// <summary>
    /// Interaction logic for AccelerometerView.xaml
    /// </summary>
    public partial class AccelerometerView : UserControl
    {
        public AccelerometerView()
        {
            // Builds the visual tree from the paired XAML; without it the control stays empty.
            InitializeComponent();
        }
    }
}
