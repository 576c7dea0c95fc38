using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun27C.UI.View
{
    /// <summary>
    /// Interaction logic for GprsView.xaml
    /// </summary>
    public partial class GprsView
    {
        public GprsView()
        {
            InitializeComponent();
        }
    }
}
