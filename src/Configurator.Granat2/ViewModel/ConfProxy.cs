namespace NorbeRex.Granat2.ViewModel
{
    /// <summary>
    /// Работа без БД Радиус
    /// </summary>
    public enum ConfProxy : byte
    {
        CnfgProxy = 0x0,
        CnfgProxyOrig = 0x1
    }
}
