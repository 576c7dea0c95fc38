namespace NorbeRex.Lun11Mod5.Model.Enums
{
    /// <summary>
    /// Типы датчиков LUN-R
    /// </summary>
    public enum WrlsSensorTypeLunR
    {
        Pir = 0,
        Other = 1
    }
}
