namespace NorbeRex.Lun11Mod5.Model.Enums
{
    /// <summary>
    /// Маска подтверждений постановки беспроводными сиренами
    /// </summary>
    public enum WirelessSirensArmAckEnabled
    {
        allArmAcksEnabled = 0xFFFF
    }
}
