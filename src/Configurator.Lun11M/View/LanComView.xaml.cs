/*
 * Code-behind for the LAN channel settings editor; it only initialises the markup.
 */
using NorbeRex.Lun11M.ViewModel;
using System.Windows.Controls;
using NorbeRex.Lun11.Extensions;
using Languages;
using System.Windows;

namespace NorbeRex.Lun11M.View
{
    public partial class LanComView : UserControl
    {
        public LanComView()
        {
            InitializeComponent();
        }
    }
}
