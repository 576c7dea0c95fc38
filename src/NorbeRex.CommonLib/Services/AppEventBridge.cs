using System;

namespace NorbeRex.CommonLib.Services
{
    /// <summary>
    /// Passes events of the main program (device appeared, popup of the connected device) to the device
    /// plugins that subscribe (GT-Link equipment page), without the plugins referencing the program.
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
