/*
 * Byte-sized on/off switch values for the Wi-Fi configuration.
 */
namespace NorbeRex.Lun11M.Model
{
    /// <summary> Lun11MWifiConfiguration.Enable </summary>
    public enum Lun11MWiFiStateMode : byte
    {
        Disable = 0,
        Enable = 1
    }
}
