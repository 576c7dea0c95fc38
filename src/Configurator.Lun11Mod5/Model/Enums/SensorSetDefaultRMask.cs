namespace NorbeRex.Lun11Mod5.Model.Enums
{
    /// <summary>
    /// Маски полей настроек датчиков LUN-R
    /// </summary>
    public enum SensorSetDefaultRMask : uint
    {
        PirRLunRStabilityMask = 0x03
    }
}
