/*
 * Code-behind for a WPF user control; its constructor only builds the layout declared in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun29Cm2.UI.View
{
    /// <summary>
    /// Interaction logic for Lun29Cm2MainView.xaml
    /// </summary>
    public partial class Lun29Cm2MainView : UserControl
    {
        public Lun29Cm2MainView()
        {
            // Loads the XAML markup into this control; without it the control shows no content.
            InitializeComponent();           
        }
    }
}
