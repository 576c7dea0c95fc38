/*
 * Code-behind for a WPF user control that loads its XAML layout and keeps a running count of the
 * validation errors passed to its Validation_Error handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod10_5G.UI.View
{
    /// <summary>
    /// Логика взаимодействия для DozorCameraView.xaml
    /// </summary>
    public partial class DozorCameraView : UserControl
    {
        int _errors = 0;

        public DozorCameraView()
        {
            InitializeComponent();
        }

        private void Validation_Error(object sender, ValidationErrorEventArgs e)
        {
            // An Added action raises the count and any other action (a removal) lowers it, so the
            // count returns to zero once every reported error is cleared.
            if (e.Action == ValidationErrorEventAction.Added)
                this._errors++;
            else
                this._errors--;
        }
    }
}
