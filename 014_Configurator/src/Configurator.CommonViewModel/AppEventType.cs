namespace Configurator.CommonViewModel
{
    public enum AppEventType
    {
        Connected,
        Disconnected,
        DeviceAppeared,
        PopupConnectedDevice
    }
}
