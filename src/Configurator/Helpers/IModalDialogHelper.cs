/*
 * Wraps a modal window in an interface with result, close event, data context and owner; a helper
 * contract shows it with a view model, one overload also taking a close callback and owner.
 */
using System;
using System.Windows;

namespace Configurator.Helpers
{
    public interface IModalWindow
    {
        bool? DialogResult { get; set; }
        event EventHandler Closed;
        bool? ShowDialog();
        object DataContext { get; set; }
        void SetOwner(Window _Owner);
        void Close();

    }

    interface IModalDialogHelper
    {
        void ShowDialog<TViewModel>(IModalWindow view,
            TViewModel viewModel, 
            Action<TViewModel> onDialogClose,
            Window _owner);

        void ShowDialog<TDialogViewModel>(IModalWindow view, TDialogViewModel viewModal);
    }
}
