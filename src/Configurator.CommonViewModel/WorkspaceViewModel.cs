using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace Configurator.CommonViewModel
{
    /// <summary>
    /// A tab of the main window: can ask to be closed, holds the operator templates
    /// its channel pages offer and runs actions on the UI thread.
    /// </summary>
    public class WorkspaceViewModel : ViewModelBase, IDisposable
    {
        private readonly ObservableCollection<OperatorViewModel> _operators = new ObservableCollection<OperatorViewModel>();
        private RelayCommand _closeCommand;

        public WorkspaceViewModel()
        {
        }

        public WorkspaceViewModel(string displayName) : base(displayName)
        {
        }

        public event EventHandler RequestClose;

        /// <summary>
        /// Operator templates (Defaults\Operators.xml); the same collection is handed to the channel pages.
        /// </summary>
        public ObservableCollection<OperatorViewModel> Operators
        {
            get { return _operators; }
        }

        /// <summary>
        /// Command of the tab's close button: raises RequestClose.
        /// </summary>
        public ICommand CloseCommand
        {
            get { return _closeCommand ?? (_closeCommand = new RelayCommand(param => OnRequestClose())); }
        }

        /// <summary>
        /// Replaces the operator templates by the given ones (keeps the collection instance).
        /// </summary>
        public void CreateOperatorViewModelList(OperatorViewModel[] operators)
        {
            _operators.Clear();
            if (operators == null)
                return;
            foreach (var @operator in operators)
            {
                if (@operator != null)
                    _operators.Add(@operator);
            }
            OnPropertyChanged("Operators");
        }

        protected void OnRequestClose()
        {
            RequestClose?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Runs the action on the application's UI thread (synchronously when sync is set);
        /// without a running application it runs on the calling thread.
        /// </summary>
        protected void MainDispatcher(DispatcherPriority priority, Action action, bool sync = false)
        {
            if (action == null)
                return;
            var application = Application.Current;
            var dispatcher = application != null ? application.Dispatcher : null;
            if (dispatcher == null)
            {
                action();
                return;
            }
            if (sync)
                dispatcher.Invoke(action, priority);
            else
                dispatcher.BeginInvoke(action, priority);
        }

        public void Dispose()
        {
            OnDispose();
            GC.SuppressFinalize(this);
        }

        protected virtual void OnDispose()
        {
            RequestClose = null;
        }
    }
}
