/*
 * Lazily created singleton that reports whether a HID device with vendor ID 1155 and product ID
 * 22355 is present. The check runs once, in the constructor, and PropertyChanged fires only when
 * IsConnected actually changes value.
 */
using HidSharp;
using System;
using System.ComponentModel;

namespace NorbeRex.GtLink.Services
{
    public class DeviceConnectionService : INotifyPropertyChanged
    {
        /// <summary>
        /// Lazy with its default mode builds the single instance on first access to Instance, even
        /// if several threads reach it at once.
        /// </summary>
        private static readonly Lazy<DeviceConnectionService> _instance = new Lazy<DeviceConnectionService>(() => new DeviceConnectionService());

        public static DeviceConnectionService Instance => _instance.Value;

        private bool _isConnected;

        private DeviceConnectionService()
        {
            // Начальная проверка подключения
            var device = DeviceList.Local.GetHidDeviceOrNull(1155, 22355);
            IsConnected = device != null;
        }

        public bool IsConnected
        {
            get => _isConnected;
            set
            {
                // Setting the same value again raises no event.
                if (_isConnected != value)
                {
                    _isConnected = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsConnected)));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
