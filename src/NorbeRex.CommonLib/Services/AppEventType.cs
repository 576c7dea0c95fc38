/*
 * Defines four named event kinds, implicitly numbered 0 through 3 in declaration order.
 */
namespace NorbeRex.CommonLib.Services
{
    public enum AppEventType
    {
        Connected,
        Disconnected,
        DeviceAppeared,
        PopupConnectedDevice
    }
}
