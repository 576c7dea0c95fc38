/*
 * Sensor type codes from 1 to 8; each equals the matching WrlsSensorTypeLunAir value plus one.
 */
namespace NorbeRex.Lun11Mod5.Model.Enums
{
    /// <summary>
    /// Коды типов датчиков
    /// </summary>
    public enum WrlsSensorType0x
    {
        WrlsPir = 0x01,
        WrlsMagnet = 0x02,
        WrlsPirCombi = 0x03,
        WrlsSmoke = 0x04,
        WrlsFlood = 0x05,
        WrlsTilt = 0x06,
        WrlsTiltPluse = 0x07,
        WrlsAlarmKey = 0x08
    }
}
