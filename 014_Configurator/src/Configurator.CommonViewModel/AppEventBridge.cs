using System;

namespace Configurator.CommonViewModel
{
    /// <summary>
    /// Passes the program's device events (device appeared, popup of the connected device) to the device plugins.
    /// </summary>
    public class AppEventBridge
    {
        public event EventHandler<AppEventArgs> DeviceEvent;

        public void Raise(AppEventType eventType, string deviceId)
        {
            DeviceEvent?.Invoke(this, new AppEventArgs(eventType, deviceId));
        }
    }
}
