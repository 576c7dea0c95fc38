namespace NorbeRex.Lun25Mod2.Model.Enums
{
    /// <summary>
    /// Lun25m2Configuration.Wifi.Enable: 1 - Wi-Fi (LAN-25), 2 - LanCom (LAN-23)
    /// </summary>
    public enum LanWifiWorkMode : byte
    {
        WorkModeOff = 0,
        WorkModeWifi = 1,
        WorkModeLan = 2
    }
}
