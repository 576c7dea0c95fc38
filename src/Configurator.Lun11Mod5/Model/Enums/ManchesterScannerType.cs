namespace NorbeRex.Lun11Mod5.Model.Enums
{
    /// <summary>
    /// Приемник с манчестерским кодированием
    /// </summary>
    public enum ManchesterScannerType
    {
        CrowRF = 7
    }
}
