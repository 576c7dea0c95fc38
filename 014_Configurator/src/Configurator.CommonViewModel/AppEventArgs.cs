using System;

namespace Configurator.CommonViewModel
{
    public class AppEventArgs : EventArgs
    {
        public AppEventArgs(AppEventType eventType, string deviceId)
        {
            EventType = eventType;
            DeviceId = deviceId;
        }

        public AppEventType EventType { get; }

        public string DeviceId { get; }
    }
}
