/*
 * Holds the values a remote configuration dialog binds to and raises a change notification under
 * each property's own name whenever one is set. Panel, group, device IP and password have no
 * fields of their own: they read and write straight through to the shared
 * RemoteConfigurationUserArgs object, so edits land in the object the caller passed in. The other
 * properties cover group visibility, captions, status text, progress and the SIM data, each kept
 * in a private field.
 */
using System.Windows;
using Configurator.CommonViewModel;
using Configurator.Model;

namespace Configurator.ViewModel
{
    /// <summary>
    /// Remote configuration dialog through the control centre: panel, group, device and password,
    /// status and progress of the operation, SIM parameters read from the panel.
    /// </summary>
    public class RemoteConfigurationViewModel : ViewModelBase
    {
        private readonly CommandViewModel _command;
        private Visibility _isReadWriteKeys;
        private Visibility _showGroup;
        private RemoteConfigurationUserArgs _userArgs;
        private string _status;
        private double _remoteCurrentStep;
        private bool _showProgress;
        private string _iccIdSim1;
        private string _iccIdSim2;
        private string _phoneNumberSim1;
        private string _phoneNumberSim2;
        /// <summary>
        /// Starts as the string "0" rather than a number, so the progress area begins with zero
        /// width.
        /// </summary>
        private string _widthShowProgress = "0";
        private string _groupNoOrPcnAddrCaption;
        private int _heightSimParam;

        /// <summary>
        /// The showGroup value sets the initial visibility of the group field, and userArgs may be
        /// null.
        /// </summary>
        public RemoteConfigurationViewModel(CommandViewModel command, Visibility showGroup, RemoteConfigurationUserArgs userArgs)
        {
            _command = command;
            _showGroup = showGroup;
            // A null argument is replaced by a new empty instance, so the pass-through getters
            // below have an object to read from the start.
            _userArgs = userArgs ?? new RemoteConfigurationUserArgs();
            // A null command is allowed and leaves DisplayName null.
            DisplayName = command?.DisplayName;
        }

        public CommandViewModel Command => _command;

        /// <summary>
        /// Replacing the object raises only "UserArgs", not the names of the four pass-through
        /// properties. Unlike the constructor, this setter does not guard against null, so a null
        /// value must be avoided or PanelId, GroupId, DeviceIp and Password will throw when read.
        /// </summary>
        public RemoteConfigurationUserArgs UserArgs
        {
            get { return _userArgs; }
            set { _userArgs = value; OnPropertyChanged("UserArgs"); }
        }

        /// <summary>
        /// Reads and writes _userArgs directly, so the value changes wherever that same object is
        /// referenced.
        /// </summary>
        public string PanelId
        {
            get { return _userArgs.PanelId; }
            set { _userArgs.PanelId = value; OnPropertyChanged("PanelId"); }
        }

        public string GroupId
        {
            get { return _userArgs.GroupId; }
            set { _userArgs.GroupId = value; OnPropertyChanged("GroupId"); }
        }

        public string DeviceIp
        {
            get { return _userArgs.DeviceIp; }
            set { _userArgs.DeviceIp = value; OnPropertyChanged("DeviceIp"); }
        }

        /// <summary>
        /// Kept as plain text in the arguments object; nothing in this class hashes or clears it.
        /// </summary>
        public string Password
        {
            get { return _userArgs.Password; }
            set { _userArgs.Password = value; OnPropertyChanged("Password"); }
        }

        /// <summary>
        /// Group field shown (devices with groups) or hidden.
        /// </summary>
        public Visibility ShowGroup
        {
            get { return _showGroup; }
            set { _showGroup = value; OnPropertyChanged("ShowGroup"); }
        }

        public Visibility IsReadWriteKeys
        {
            get { return _isReadWriteKeys; }
            set { _isReadWriteKeys = value; OnPropertyChanged("IsReadWriteKeys"); }
        }

        public string GroupNoOrPCNAddrCaption
        {
            get { return _groupNoOrPcnAddrCaption; }
            set { _groupNoOrPcnAddrCaption = value; OnPropertyChanged("GroupNoOrPCNAddrCaption"); }
        }

        /// <summary>
        /// Height of the SIM parameters block (0: hidden).
        /// </summary>
        public int HeightSimParam
        {
            get { return _heightSimParam; }
            set { _heightSimParam = value; OnPropertyChanged("HeightSimParam"); }
        }

        public string Status
        {
            get { return _status; }
            set { _status = value; OnPropertyChanged("Status"); }
        }

        public double RemoteCurrentStep
        {
            get { return _remoteCurrentStep; }
            set { _remoteCurrentStep = value; OnPropertyChanged("RemoteCurrentStep"); }
        }

        public bool ShowProgress
        {
            get { return _showProgress; }
            set { _showProgress = value; OnPropertyChanged("ShowProgress"); }
        }

        public string WidthShowProgress
        {
            get { return _widthShowProgress; }
            set { _widthShowProgress = value; OnPropertyChanged("WidthShowProgress"); }
        }

        public string IccIdSim1
        {
            get { return _iccIdSim1; }
            set { _iccIdSim1 = value; OnPropertyChanged("IccIdSim1"); }
        }

        public string IccIdSim2
        {
            get { return _iccIdSim2; }
            set { _iccIdSim2 = value; OnPropertyChanged("IccIdSim2"); }
        }

        public string PhoneNumberSim1
        {
            get { return _phoneNumberSim1; }
            set { _phoneNumberSim1 = value; OnPropertyChanged("PhoneNumberSim1"); }
        }

        public string PhoneNumberSim2
        {
            get { return _phoneNumberSim2; }
            set { _phoneNumberSim2 = value; OnPropertyChanged("PhoneNumberSim2"); }
        }
    }
}
