/*
 * Code-behind for a WPF user control whose content comes entirely from its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun29Cm2.UI.View
{
    /// <summary>
    /// Interaction logic for AdditionalView.xaml
    /// </summary>
    public partial class AdditionalView : UserControl
    {
        public AdditionalView()
        {
            // Builds the XAML-defined content; named elements stay null until this returns.
            InitializeComponent();
        }    
    }
}
