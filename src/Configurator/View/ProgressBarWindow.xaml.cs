/*
 * Window with no code of its own beyond loading its XAML layout.
 */
using System.Windows;

namespace Configurator.View
{
    public partial class ProgressBarWindow : Window
    {
        public ProgressBarWindow()
        {
            InitializeComponent();
        }
    }
}
