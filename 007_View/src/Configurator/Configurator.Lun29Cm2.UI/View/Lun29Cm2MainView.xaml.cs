using NorbeRex.Lun29Cm2.ViewModel;
using System.Windows;
using System.Windows.Controls;
using IConfiguration = NorbeRex.Lun29Cm2.ViewModel.IConfiguration;

namespace NorbeRex.Lun29Cm2.UI.View
{
    /// <summary>
    /// Interaction logic for Lun29Cm2MainView.xaml
    /// </summary>
    public partial class Lun29Cm2MainView : UserControl
    {
        public Lun29Cm2MainView()
        {
            InitializeComponent();           
        }
    }
}
