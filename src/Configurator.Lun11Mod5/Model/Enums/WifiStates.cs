namespace NorbeRex.Lun11Mod5.Model.Enums
{
    /// <summary>
    /// Состояние Wi-Fi
    /// </summary>
    public enum WifiStates
    {
        Off = 0,
        On = 1
    }
}
