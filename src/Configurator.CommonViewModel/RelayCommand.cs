/*
 * Wraps an execute delegate and an optional predicate; a missing predicate means the command is
 * always enabled.
 */
using System;
using System.Windows.Input;

namespace Configurator.CommonViewModel
{
    /// <summary>
    /// Command that relays Execute and CanExecute to delegates.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        public RelayCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            if (execute == null)
                throw new ArgumentNullException("execute");
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            // Handlers join WPF's CommandManager.RequerySuggested, so enablement is re-queried on
            // the manager's global triggers rather than by this class.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            // Execute checks the predicate again, so a direct call while the command is disabled
            // does nothing.
            if (!CanExecute(parameter))
                return;
            _execute(parameter);
        }
    }
}
