using System;
using System.Timers;
using System.Windows.Input;
using Configurator.CommonViewModel;

namespace Configurator.ViewModel
{
    /// <summary>
    /// Wait window shown while the configurator asks the update server for a new version.
    /// </summary>
    public class WaitControlViewModel : ViewModelBase
    {
        /// <summary>
        /// Longest wait for the update server before the window closes by itself.
        /// </summary>
        public const double TimeoutMs = 60000;

        private readonly Timer _timeout;

        public WaitControlViewModel() : base(Languages.Language.Configurator)
        {
            _timeout = new Timer(TimeoutMs) { AutoReset = false };
            _timeout.Elapsed += (s, e) => CloseWaitWindow();
            _timeout.Start();
        }

        /// <summary>
        /// Raised when the wait is over (cancelled or timed out) and the window must close.
        /// </summary>
        public event EventHandler EventCloseWaitWindow;

        public ICommand CancelCommand => new RelayCommand(p => CloseWaitWindow());

        public void CloseWaitWindow()
        {
            _timeout.Stop();
            EventCloseWaitWindow?.Invoke(this, EventArgs.Empty);
        }
    }
}
