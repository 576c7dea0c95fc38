using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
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
            RegisterTemplates();
        }

        /// <summary>
        /// Registers each loaded device's template under its key in the application's resources, so a device tab shows
        /// the family's main view. A device whose template has no visual tree (made by reflection, or none) gets one of
        /// the UserControl named ...MainView in its UI assembly, deployed beside it in Devices\ (assembly name + ".UI").
        /// </summary>
        private void RegisterTemplates()
        {
            foreach (var device in _viewModel.Devices)
            {
                var type = device.GetType();
                var template = device.Template as DataTemplate;
                if (template?.VisualTree == null)
                {
                    var ui = Path.ChangeExtension(type.Assembly.Location, ".UI.dll");
                    var view = File.Exists(ui) ? Assembly.LoadFrom(ui).GetExportedTypes().FirstOrDefault(t =>
                        typeof(UserControl).IsAssignableFrom(t) && t.Name.EndsWith("MainView", StringComparison.OrdinalIgnoreCase)) : null;
                    if (view == null)
                        continue;
                    template = new DataTemplate(type) { VisualTree = new FrameworkElementFactory(view) };
                }
                Application.Current.Resources[device.DataTemplateKey ?? new DataTemplateKey(type)] = template;
            }
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            _viewModel.Close();
        }
    }
}
