namespace NorbeRex.Lun11Mod5.Model.Validation
{
    /// <summary>
    /// Количество беспроводных зон (Lun11m5Configuration.WirelessZones)
    /// </summary>
    public static class WirelesZonesValidation
    {
        public const int Rows = 48;
    }
}
