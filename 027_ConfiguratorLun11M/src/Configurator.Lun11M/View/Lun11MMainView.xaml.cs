using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using NorbeRex.Lun11.Services;
using NorbeRex.Lun11.Commands;
using NorbeRex.Lun11.Helper;

namespace NorbeRex.Lun11M.View
{
    public partial class Lun11MMainView : UserControl
    {
        public Lun11MMainView()
        {
            InitializeComponent();
        }
    }
}
