namespace NorbeRex.Lun11Mod5.Model.Enums
{
    /// <summary>
    /// Номер зоны камеры
    /// </summary>
    public enum TermZoneNum
    {
        UnusedZone = 0xFF
    }
}
