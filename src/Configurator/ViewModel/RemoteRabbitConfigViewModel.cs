/*
 * Holds the bindable state of a remote configuration window: a status text, a countdown text, a
 * progress value and flags for showing progress, enabling cancel and blocking window closing. Each
 * of these setters raises a change notification so the bound view refreshes. The two height
 * properties are linked, so showing the request area hides the read/write area. The command object
 * and the ConfigWorker arguments are stored as given and read back through Command and UserArgs.
 */
using System.Windows;
using Configurator.CommonViewModel;
using RabbitConfig;

namespace Configurator.ViewModel
{
    public class RemoteRabbitConfigViewModel : ViewModelBase
    {
        private readonly CommandViewModel _command;
        private Visibility _readwriteKeys;
        private string _Caption;
        private ConfigWorker _userArgs;
        private string _status;
        private int _heightRemoteRequest;
        private string _waitTimer;
        private double _remoteCurrentStep;
        private bool _showProgress;
        private bool _isEnabledCancel;
        private bool _preventWindowClosing;

        public RemoteRabbitConfigViewModel(CommandViewModel command, Visibility isKeysReadWrite, ConfigWorker userArgs = null)
        {
            _command = command;
            // UserArgs raises no change notification, so bindings only see the value set here or
            // before the view first reads it.
            UserArgs = userArgs;
        }

        public CommandViewModel Command { get { return _command; } }
        public ConfigWorker UserArgs
        {
            get { return _userArgs; }
            set { _userArgs = value; }
        }

        public string Status
        {
            get { return _status; }
            set { _status = value; OnPropertyChanged("Status"); }
        }
        /// <summary>
        /// Has no notification of its own; it is always set and announced through the
        /// HeightRemoteRequest setter.
        /// </summary>
        public int HeightRemoteRdWr { get; set; }
        public int HeightRemoteRequest
        {
            get { return _heightRemoteRequest; }
            set
            {
                _heightRemoteRequest = value;
                // The two areas are shown one at a time: a request height of 0 gives the
                // read/write row 24, and any other height, such as 120, gives it 0.
                HeightRemoteRdWr = value == 0 ? 24 : 0;
                OnPropertyChanged("HeightRemoteRequest");
                // Raised here because HeightRemoteRdWr cannot announce its own change.
                OnPropertyChanged("HeightRemoteRdWr");
            }
        }

        public string WaitTimer
        {
            get { return _waitTimer; }
            set
            {
                _waitTimer = value;
                OnPropertyChanged("WaitTimer");
            }
        }

        public double RemoteCurrentStep
        {
            get { return _remoteCurrentStep; }
            set
            {
                _remoteCurrentStep = value;
                OnPropertyChanged("RemoteCurrentStep");
            }
        }

        public bool ShowProgress
        {
            get { return _showProgress; }
            set
            {
                _showProgress = value;
                OnPropertyChanged("ShowProgress");
            }
        }

        public bool IsEnabledCancel
        {
            get { return _isEnabledCancel; }
            set
            {
                _isEnabledCancel = value;
                OnPropertyChanged("IsEnabledCancel");
            }
        }

        public bool PreventWindowClosing
        {
            get { return _preventWindowClosing; }
            set
            {
                _preventWindowClosing = value;
                OnPropertyChanged("PreventWindowClosing");
            }
        }
    }
}
