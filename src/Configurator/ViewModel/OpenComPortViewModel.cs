/*
 * Lets the user pick a serial port and asks the RS232 device monitor to open it, reporting the
 * outcome to whoever listens on EventCloseComPortWindow. DoOpenPort and DoClosePort share the
 * openPort flag: opening sets it, and closing checks it to tell a window that closes after an open
 * attempt from one that closes without any attempt. The port name passed to the constructor is
 * used for opening unless ComPortName is set first, and reading ComPortName with no name fills in
 * the first available system port.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Windows;
using Configurator.CommonViewModel;
using System.Collections.Generic;
using System.Windows.Input;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Interfaces;

namespace Configurator.ViewModel
{
    public class OpenComPortViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        #region Private Fields
        public ICommand _openPortCommand;
        private string _portName { get; set; }
        #endregion

        #region Public Events

        public EventHandler<GenericEventArgs<string>> EventCloseComPortWindow;

        #endregion

        #region Public Properties
        public global::RS232Device.RS232DeviceMonitor DeviceMonitor { get { return _deviceMonitor; } }
        #endregion

        public bool openPort = false;

        private readonly global::RS232Device.RS232DeviceMonitor _deviceMonitor;
        public OpenComPortViewModel(global::RS232Device.RS232DeviceMonitor monitor, string portName)
        {
            _portName = portName;
            _deviceMonitor = monitor;
            // The command ignores its parameter and always opens the port currently held in
            // _portName.
            _openPortCommand = new RelayCommand(x => DoOpenPort());
        }
        #region PublicMethods
        public void DoOpenPort()
        {
            // The flag is set before the monitor is called, so a failed or declined attempt still
            // counts as an attempt when DoClosePort runs.
            openPort = true;

            var result = _deviceMonitor.OpenPort(_portName);
            // Only a result of 1 counts as success, and the event then carries the port name; any
            // other value falls through to the question dialog.
            if (result == 1)
                EventCloseComPortWindow?.Invoke(this, new GenericEventArgs<string>(_portName));
            else
            {
                // If the user answers No, no event is raised and the caller gets nothing back.
                if (MessageBoxResult.Yes == MessageBox.Show(_portName + Languages.Language.ComPortDoContinue,
                        Languages.Language.Configurator, MessageBoxButton.YesNo, MessageBoxImage.Question))
                {
                    EventCloseComPortWindow?.Invoke(this, new GenericEventArgs<string>(Languages.Language.ComPortBusy));
                }
            }
        }

        public void DoClosePort()
        {
            System.Diagnostics.Debug.Print("<<<DoClosePort ClosePort " + ComPortName);
            // With no open attempt since the last close, listeners get the not-set message; the
            // flag is then cleared so the next close starts fresh.
            if(!openPort)
                EventCloseComPortWindow?.Invoke(this, new GenericEventArgs<string>(Languages.Language.ComPortNotSet));
            openPort = false;
        }

        #endregion

        #region CommonProperties
        /// <summary>
        /// Queries the system on every read, so the list follows ports being added or removed.
        /// </summary>
        public List<string> ComPortList { get { return SerialPort.GetPortNames().ToList(); } }
        public ICommand OpenPortCommand { get { return _openPortCommand; } }
        /// <summary>
        /// An empty or null name is replaced by the first listed port and stored, so later reads
        /// keep that port; with no ports present it stays null.
        /// </summary>
        public string ComPortName { get { _portName = string.IsNullOrEmpty(_portName) ? ComPortList.FirstOrDefault() : _portName; return _portName; } set { _portName = value; } }
        #endregion

        #region INotifyPropertyChanged Members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first keeps it from turning null between the check and the call
            // if the last subscriber leaves.
            var handler = PropertyChanged;
            if (handler != null)
            {
                var e = new System.ComponentModel.PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
        #endregion
    }
}
