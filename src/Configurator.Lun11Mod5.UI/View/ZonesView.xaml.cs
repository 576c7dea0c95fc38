/*
 * Code-behind that builds the view from its XAML markup when it is constructed, with no other
 * logic.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace NorbeRex.Lun11Mod5.UI.View
{
  public partial class ZonesView
  {
    public ZonesView()
    {
      InitializeComponent();
    }

    private void lstZones_KeyDown(object sender, KeyEventArgs e)
    {
    }
  }
}
