/*
 * Bit masks for fields of a LunAir sensor settings word, paired with SensorSetDefaultLunAirShift;
 * a field is read as (settings & mask) >> shift.
 */
namespace NorbeRex.Lun11Mod5.Model.Enums
{
    /// <summary>
    /// Маски полей настроек датчиков LunAir
    /// </summary>
    public enum SensorSetDefaultLunAirMask : uint
    {
        /// <summary>
        /// Example: settings 0x60 gives (0x60 &amp; 0xE0) &gt;&gt; 5 = 3.
        /// </summary>
        SetPirGainLunAirMask = 0xE0,
        SetPirAudioGainLunAirMask = 0x300,
        SetPirAddicZoneDetectLunAirMask = 0x400,
        SetSmokeActivationLunAirMask = 0x01,
        SetT1LunAirStateDetectLunAirMask = 0x02,
        SetT2LunAirStateDetectLunAirMask = 0x04,
        SetSmokeLunAirMask = 0xF00,
        SetTiltSenseLunAirMask = 0xE0,
        SetAngleLunAirMask = 0xF00,
        SetTiltZoneLunAirMask = 0x10,
        SetTiltGerkonLunAirMask = 0x08,
        SetProtectOfAccidentalPressLunAirMask = 0x01
    }
}
