namespace NorbeRex.Lun11Mod5.Model
{
    /// <summary>
    /// Тип беспроводного приемника (WirelessZonesRecieverType)
    /// </summary>
    public enum WirelessReceiverType
    {
        CROW = 7
    }
}
