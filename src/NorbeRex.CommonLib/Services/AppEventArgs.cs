using System;

namespace NorbeRex.CommonLib.Services
{
    public class AppEventArgs : EventArgs
    {
        public AppEventArgs(AppEventType eventType, string deviceId)
        {
            EventType = eventType;
            DeviceId = deviceId;
        }

        public AppEventType EventType { get; }

        /// <summary>
        /// Device the event is about (DeviceType name or device id as text).
        /// </summary>
        public string DeviceId { get; }
    }
}
