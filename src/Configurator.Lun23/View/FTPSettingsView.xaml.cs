using System.Windows.Controls;


namespace NorbeRex.Lun23.View
{
    /// <summary>
    /// Логика взаимодействия для FTPSettingsView.xaml
    /// </summary>
    public partial class FTPSettingsView : UserControl
    {
        public FTPSettingsView()
        {
            InitializeComponent();
        }

       
    }
}
