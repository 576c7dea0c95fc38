namespace Configurator.CommonViewModel
{
    /// <summary>
    /// Password dialog of the LUN-11M family (and of a remote panel asking for its password):
    /// the view sets PasswordLun11M, the caller reads it when the dialog closes with OK.
    /// </summary>
    public class PasswordLun11MModalViewModel : ViewModelBase
    {
        private string _passwordLun11M;

        public PasswordLun11MModalViewModel(string displayName, string password)
            : base(displayName)
        {
            _passwordLun11M = password;
        }

        public PasswordLun11MModalViewModel(string displayName, string password, string deviceName, string deviceId)
            : this(displayName, password)
        {
            DeviceName = deviceName;
            DeviceId = deviceId;
        }

        /// <summary>
        /// Name of the device that asks for the password.
        /// </summary>
        public string DeviceName { get; private set; }

        /// <summary>
        /// Identifier of the device that asks for the password.
        /// </summary>
        public string DeviceId { get; private set; }

        public string PasswordLun11M
        {
            get { return _passwordLun11M; }
            set
            {
                _passwordLun11M = value;
                OnPropertyChanged("PasswordLun11M");
            }
        }
    }
}
