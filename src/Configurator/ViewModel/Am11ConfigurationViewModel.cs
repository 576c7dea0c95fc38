/*
 * Drives a serial-port screen that reads and writes a device address through one TanLib instance.
 * Opening the port attaches four device event handlers, and closing detaches them, so results only
 * arrive while the port is open. Reading and writing both set _isBusy and call ReadAddres. The
 * answers come back through the handlers, which clear _isBusy and then either update
 * CurrentAddress or show a message box. IsAddressRead depends on both port state and _isBusy, so
 * each change to either is followed by a notification for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using NorbeRex.SharedResources;
using System.IO.Ports;
using Configurator.AM11;
using Configurator.CommonViewModel;

namespace Configurator.ViewModel
{
    public class Am11ConfigurationViewModel : ViewModelBase
    {
        private CommandViewModel _readCommand;
        private CommandViewModel _writeCommand;
        private CommandViewModel _openPortCommand;
        private CommandViewModel _closePortCommand;
        
        private readonly TanLib _tanDevice;
        private bool _showProgress;
        private string _portName;
        private string _currentAddress;
        private bool _isBusy = false;

        public Am11ConfigurationViewModel()
        {
            _readCommand = new CommandViewModel(Languages.Language.ReadAddress, new RelayCommand(_ => DoReadAm11Address()));
            _writeCommand = new CommandViewModel(Languages.Language.WriteAddress,
                new RelayCommand(_ => DoWriteAm11Address()));
            _openPortCommand = new CommandViewModel(Languages.Language.OpenPort, new RelayCommand(_ => DoOpenPort()));
            _closePortCommand = new CommandViewModel(Languages.Language.ClosePort, new RelayCommand(_ => DoClosePort()));
            // The serial settings are fixed at 115200 baud, even parity, 8 data bits and one stop
            // bit. Only the port name is chosen by the user, and it is applied in DoOpenPort.
            _tanDevice = new TanLib
            {
                BBaudRate = 115200, BParity = Parity.Even, BBitSize = 8, BStopbits = StopBits.One
            }; 
            _tanDevice.AddressToWrite = 1;
            _currentAddress = "";
            // The selectable addresses are the strings "1" through "31", because
            // Enumerable.Range(1, 31) yields 31 values starting at 1.
            AddressList = Enumerable.Range(1,31).Select(x => x.ToString()).ToList();
        }

        /// <summary>
        /// Handles the device's timer event by ending the busy state and showing the event text as
        /// an error. Unlike EventProgressChanged, it leaves CurrentAddress unchanged.
        /// </summary>
        private void EventTimer(object sender, GenericEventArgs<string> e)
        {
            _isBusy = false;
            base.OnPropertyChanged("IsBusy");
            base.OnPropertyChanged("IsAddressRead");
            MessageBox.Show(e.Value, Languages.Language.Configurator, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { _isBusy = value; }
        }

        public bool IsAddressRead => IsPortOpen && !IsBusy;

        public string CurrentAddress
        { get { return _currentAddress; } }

        public List<string> AddressList { get; set; }

        /// <summary>
        /// The port list is queried again on every get, so it shows the ports present at the moment
        /// of binding.
        /// </summary>
        public List<string> ComPortList { get { return SerialPort.GetPortNames().ToList(); } }

        public bool IsPortOpen => _tanDevice.Comport.IsOpen;

        /// <summary>
        /// Returns false when no port name is available, which means none was chosen and none was
        /// found. Opening is therefore offered only when there is a port to open.
        /// </summary>
        public bool IsPortClose
        {
            get
            {
                if (string.IsNullOrEmpty(ComPort))
                    return false;
                return !IsPortOpen;
            }
        }

        public string AddressToWrite
        {
            get { return _tanDevice.AddressToWrite.ToString(); }
            // Convert.ToByte parses the text: "31" becomes 31 and null becomes 0. Non-numeric
            // text, or a value outside 0–255, throws.
            set { _tanDevice.AddressToWrite = Convert.ToByte(value); }
        }

        public string ComPort
        {
            // When nothing was chosen, this falls back to the first port the system reports, or to
            // null when there are none. DoOpenPort passes the same fallback to the device.
            get { return string.IsNullOrEmpty(_portName) ? ComPortList.FirstOrDefault() : _portName; }
            set
            {
                _portName = value; 
                OnPropertyChanged("IsPortClose");
                OnPropertyChanged("IsPortOpen");
            }
        }

        public bool SelectComPortEnabled => !IsPortOpen;

        /// <summary>
        /// Detaches the handlers before closing the port. It then clears the shown address and the
        /// connection flag, and notifies every property that depends on port state.
        /// </summary>
        public void DoClosePort()
        {
            if (_tanDevice.OnEventAddressRead != null) _tanDevice.OnEventAddressRead -= EventAddressRead;
            if (_tanDevice.OnEventAddressWrite != null) _tanDevice.OnEventAddressWrite -= EventAddressWrite;
            if (_tanDevice.OnEventProgressChange != null) _tanDevice.OnEventProgressChange -= EventProgressChanged;
            if (_tanDevice.OnEventTimer != null) _tanDevice.OnEventTimer -= EventTimer;
            _tanDevice.ClosePort();
            _currentAddress = "";
            DeviceConnectedStatus = false;
            OnPropertyChanged("DeviceConnectedStatus");
            OnPropertyChanged("IsPortClose");
            OnPropertyChanged("IsPortOpen");
            OnPropertyChanged("IsAddressRead");
            OnPropertyChanged("SelectComPortEnabled");
        }

        /// <summary>
        /// The handlers are attached only after OpenPort returns. If OpenPort throws, nothing is
        /// attached and no notifications are raised.
        /// </summary>
        private void DoOpenPort()
        {
            _tanDevice.PortName = ComPort;
            _tanDevice.OpenPort();
            _tanDevice.OnEventAddressRead += EventAddressRead;
            _tanDevice.OnEventAddressWrite += EventAddressWrite;
            _tanDevice.OnEventProgressChange += EventProgressChanged;
            _tanDevice.OnEventTimer += EventTimer;

            OnPropertyChanged("IsPortClose");
            OnPropertyChanged("IsPortOpen");
            OnPropertyChanged("IsAddressRead");
            OnPropertyChanged("SelectComPortEnabled");
        }

        private void DoReadAm11Address()
        {
            _isBusy = true;
            OnPropertyChanged("IsBusy");
            OnPropertyChanged("IsAddressRead");
            // The true argument makes this a plain read, and the result arrives in
            // EventAddressRead.
            _tanDevice.ReadAddres(true);
        }

        private void EventAddressRead(object sender, GenericEventArgs<int> e)
        {
            _currentAddress = e.Value.ToString();
            _isBusy = false;
            OnPropertyChanged("CurrentAddress");
            OnPropertyChanged("IsBusy");
            OnPropertyChanged("IsAddressRead");
        }

        private void DoWriteAm11Address()
        {
            _isBusy = true;
            OnPropertyChanged("IsBusy");
            OnPropertyChanged("IsAddressRead");
            // A write also starts with ReadAddres, here called with false. The actual WriteAddress
            // call is made from EventAddressWrite when the device raises that event.
            _tanDevice.ReadAddres(false);
        }

        private void EventAddressWrite(object sender, GenericEventArgs<int> e)
        {
            // This is the second step of the write started in DoWriteAm11Address. The event's
            // value is not used.
            _tanDevice.WriteAddress();
        }
        
        public CommandViewModel OpenPortCommand
        {
            get { return _openPortCommand; }
        }

        public CommandViewModel ClosePortCommand
        {
            get { return _closePortCommand; }
        }

        public CommandViewModel ReadCommand
        {
            get { return _readCommand; }
        }

        public CommandViewModel WriteCommand
        {
            get { return _writeCommand; }
        }

        public bool ShowProgress
        {
            get { return _showProgress; }
            set
            {
                _showProgress = value;
                base.OnPropertyChanged("ShowProgress");
            }
        }

        public bool DeviceConnectedStatus { get; set; }

        private void OnConnected(object sender, GenericEventArgs<bool> e)
        {
            DeviceConnectedStatus = e.Value;
            base.OnPropertyChanged("DeviceConnectedStatus");
        }

        /// <summary>
        /// Ends the busy state, clears the shown address and shows the event text as an information
        /// message.
        /// </summary>
        private void EventProgressChanged(Object sender, GenericEventArgs<string> e)
        {
            _isBusy = false;
            _currentAddress = "";
            base.OnPropertyChanged("IsBusy");
            base.OnPropertyChanged("CurrentAddress");
            base.OnPropertyChanged("IsAddressRead");
            MessageBox.Show(e.Value,Languages.Language.Configurator,MessageBoxButton.OK,MessageBoxImage.Information);
        }
    }
}
