/*
 * Shows a view as a modal dialog bound to a view model. It can call back with that same view model
 * once the window closes, and it can set an owner window first. The two shorter overloads pass
 * null for both the callback and the owner and forward to the four-argument version.
 */
using System;
using System.Windows;

namespace Configurator.Helpers
{
    public class ModalDialogHelper : IModalDialogHelper
    {
        public void ShowDialog<TViewModel>(IModalWindow view, TViewModel viewModel, Action<TViewModel> onDialogClose)
        {
            view.DataContext = viewModel;
            if (onDialogClose != null)
            {
                view.Closed += (sender, e) => onDialogClose(viewModel);
            }

            view.ShowDialog();
        }
        public void ShowDialog<TViewModel>(IModalWindow view, TViewModel viewModel, Action<TViewModel> onDialogClose, Window _owner)
        {
            view.DataContext = viewModel;
            if (onDialogClose != null)
            {
                // The handler is attached before ShowDialog is called, so it is already subscribed
                // when the window closes.
                view.Closed += (sender, e) => onDialogClose(viewModel);
            }
            // The owner is applied only when one is given, so the two-argument overload leaves the
            // owner unset.
            if(_owner != null) view.SetOwner(_owner);
            view.ShowDialog();
        }

        public void ShowDialog<TDialogViewModel>(IModalWindow view, TDialogViewModel viewModal)
        {
            this.ShowDialog(view, viewModal, null, null);
        }
        public void ShowDialog<TDialogViewModel>(IModalWindow view, TDialogViewModel viewModal, Window _owner)
        {
            this.ShowDialog(view, viewModal, null, _owner);
        }
    }

}
