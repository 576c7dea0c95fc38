/*
 * Window code-behind that, as the window closes, stops the timer and disposes the listener of a
 * DevicesViewModel set as its DataContext, so they do not keep running once the window is gone.
 */
using NorbeRex.GtLink.ViewModel;
using System.ComponentModel;
using System.Windows;

namespace NorbeRex.GtLink;
/// <summary>
/// Логика взаимодействия для StateWindowView.xaml
/// </summary>
public partial class StateWindowView : Window
{
  public StateWindowView ()
  {
    InitializeComponent ();
    // Subscribing here means cleanup runs on every close path, whether by the close button or by
    // code.
    Closing += MainWindow_Closing;
  }
  private void MainWindow_Closing (object? sender, CancelEventArgs e)
  {
    // Any other DataContext type, or none, leaves nothing to clean up; each member is null-checked
    // in case it was never created.
    if (DataContext is DevicesViewModel vm)
    {
      if (vm._timer != null)
      {
        vm._timer.Stop ();
        System.Diagnostics.Debug.Print ("vm._timer.Stop()");
      }
      if (vm.listener != null)
      {
        vm.listener.Dispose ();
        System.Diagnostics.Debug.Print ("vm.listener.Dispose()");
      }
    }
  }
  private void Window_Loaded (object sender, RoutedEventArgs e)
  {
    if (DataContext is DevicesViewModel vm)
    {
    }
  }
}
