namespace NorbeRex.Lun11Mod5.Model.Enums
{
    /// <summary>
    /// Сдвиги полей настроек датчиков LunAir
    /// </summary>
    public enum SensorSetDefaultLunAirShift
    {
        SetPirGainLunAirShift = 5,
        SetPirAudioGainLunAirShift = 8,
        SetSmokeLunAirShift = 8,
        SetTiltSenseLunAirShift = 5,
        SetAngleLunAirShift = 8
    }
}
