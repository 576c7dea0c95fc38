namespace NorbeRex.Lun11Mod5.Model.Validation
{
    /// <summary>
    /// Количество слов маски беспроводных зон (Lun11m5Configuration.EnableWirelesZones, 48 бит)
    /// </summary>
    public static class EnableWirelesZonesValidation
    {
        public const int Rows = 3;
    }
}
