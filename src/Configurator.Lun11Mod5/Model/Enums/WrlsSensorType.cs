namespace NorbeRex.Lun11Mod5.Model.Enums
{
    /// <summary>
    /// Типы датчиков Crow
    /// </summary>
    public enum WrlsSensorType
    {
        Pir = 0,
        Magnet = 1,
        Smoke = 2,
        Glass = 3,
        Video = 4
    }
}
