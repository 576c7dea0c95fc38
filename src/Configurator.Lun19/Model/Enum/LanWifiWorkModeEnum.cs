namespace Configurator.Lun19.Model.Enum
{
    /// <summary>
    /// Режим сетевого интерфейса (LAN_WifiConfiguration.WorkMode), значения как у LanWIFIWorkMode
    /// </summary>
    public enum LanWifiWorkModeEnum : byte
    {
        Off = 0,
        Lan = 1,
        LanWifi = 2
    }
}
