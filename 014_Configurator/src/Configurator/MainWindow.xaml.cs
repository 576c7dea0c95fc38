using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows;
using Configurator.ViewModel;

namespace Configurator
{
    public partial class MainWindow : Window
    {
        private readonly MainWindowViewModel _viewModel;

        public MainWindow(string arg)
        {
            InitializeComponent();
            var devicesPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Devices");
            _viewModel = new MainWindowViewModel(devicesPath, Dispatcher, arg ?? string.Empty);
            DataContext = _viewModel;
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            _viewModel.Close();
        }
    }
}
