using System;
using System.Windows.Input;

namespace Configurator.CommonViewModel
{
    /// <summary>
    /// A command with a caption, shown as a button or menu item.
    /// </summary>
    public class CommandViewModel : ViewModelBase
    {
        public CommandViewModel(string displayName, ICommand command) : base(displayName)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            Command = command;
        }

        public ICommand Command { get; private set; }
    }
}
