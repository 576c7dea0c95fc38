namespace NorbeRex.Lun11Mod5.Model.Enums
{
    /// <summary>
    /// Маска беспроводных сирен
    /// </summary>
    public enum WirelessSirensEnabledMask
    {
        allSirensOn = 0xFFFF
    }
}
