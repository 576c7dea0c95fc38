/*
 * Bit masks for fields of a Crow sensor settings word; masks overlap across sensor types, such as
 * 0x04, which serves both magnet and smoke.
 */
namespace NorbeRex.Lun11Mod5.Model.Enums
{
    /// <summary>
    /// Маски полей настроек датчиков Crow
    /// </summary>
    public enum SensorSetDefaultCrowMask : uint
    {
        PirPulseMask = 0x0C,
        PirGainMask = 0x30,
        PirPetImmuneMask = 0x40,
        MagnetInternalOr = 0x01,
        MagnetInternalMask = 0x02,
        MagnetExternalMask = 0x04,
        SmokeFlameMask = 0x04,
        SmokeHeatMask = 0x08,
        GlassVibraionMask = 0x180,
        GlassFallMask = 0x60,
        GlassBreakMask = 0x1E,
        GlassLogicMask = 0x01
    }
}
