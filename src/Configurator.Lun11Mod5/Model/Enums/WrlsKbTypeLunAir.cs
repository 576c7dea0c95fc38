namespace NorbeRex.Lun11Mod5.Model.Enums
{
    /// <summary>
    /// Типы клавиатур/брелоков LunAir
    /// </summary>
    public enum WrlsKbTypeLunAir
    {
        Kb = 0x40,
        Rd = 0x41,
        RadioKeyFob = 0x42,
        AlarmButton = 0x43
    }
}
