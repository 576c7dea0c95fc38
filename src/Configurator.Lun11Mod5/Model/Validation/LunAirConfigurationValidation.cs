namespace NorbeRex.Lun11Mod5.Model.Validation
{
    /// <summary>
    /// Количество слов маски тамперов датчиков LunAir (Lun11m5Configuration.LunAirSensorTamperEnable, 48 бит)
    /// </summary>
    public static class LunAirConfigurationValidation
    {
        public const int Rows = 3;
    }
}
