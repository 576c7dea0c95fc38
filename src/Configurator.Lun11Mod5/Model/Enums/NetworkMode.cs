namespace NorbeRex.Lun11Mod5.Model.Enums
{
    /// <summary>
    /// Режим сети камер
    /// </summary>
    public enum NetworkMode
    {
        NetworkModeOff = 0,
        NetworkModeDozor = 1
    }
}
