/*
 * Code-behind for a WPF user control; its constructor only loads the XAML layout, and it holds no
 * other logic or state.
 */
using NorbeRex.Lun11M.ViewModel;
using System.Windows;
using System.Windows.Controls;
using NorbeRex.Lun11.Extensions;
using Languages;

namespace NorbeRex.Lun11M.View
{
    public partial class AdditionalView : UserControl
    {
        public AdditionalView()
        {
            InitializeComponent();
        }

        
    }
}
