namespace NorbeRex.Lun25Mod2.Model.Enums
{
    /// <summary>
    /// Lun25m2Configuration.ChannelPrior entries (2 - LAN/Wi-Fi, as WifiViewModel reads it;
    /// 4 - no channel, the value SimViewModel writes when it switches a SIM card off)
    /// </summary>
    public enum ChannelTypesEnum
    {
        Sim1 = 0,
        Sim2 = 1,
        Wifi = 2,
        Dummy = 4
    }
}
