/*
 * Zero-based LunAir sensor type codes 0 to 7, in the same order as WrlsSensorType0x but one lower.
 */
namespace NorbeRex.Lun11Mod5.Model.Enums
{
    /// <summary>
    /// Типы датчиков LunAir
    /// </summary>
    public enum WrlsSensorTypeLunAir
    {
        WrlsPir = 0,
        WrlsMagnet = 1,
        WrlsPirCombi = 2,
        WrlsSmoke = 3,
        WrlsFlood = 4,
        WrlsTilt = 5,
        WrlsTiltPluse = 6,
        WrlsAlarmKey = 7
    }
}
