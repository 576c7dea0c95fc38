namespace NorbeRex.Lun11Mod5.Model.Enums
{
    /// <summary>
    /// Типы объектов беспроводной зоны (ZoneTypeAndSilentAndKeyFob)
    /// </summary>
    public enum ZonesType
    {
        AlarmButton = 0x0B,
        TypeKeyboard = 0x07,
        TypeLunRSettings = 0x0E,
        DeviceTypeRadioKeyFob = 0x20
    }
}
