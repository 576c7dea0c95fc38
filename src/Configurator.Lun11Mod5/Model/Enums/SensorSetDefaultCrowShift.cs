namespace NorbeRex.Lun11Mod5.Model.Enums
{
    /// <summary>
    /// Сдвиги полей настроек датчиков Crow
    /// </summary>
    public enum SensorSetDefaultCrowShift
    {
        PirPulseShift = 2,
        GlassVibraionShift = 7,
        GlassFallShift = 5,
        GlassBreakShift = 1
    }
}
