/*
 * Wireless device and sensor type codes. Kinds that appear in both enums share a number, for
 * example GtMC and Magnet are both 514, so a value can be cast from one enum to the other.
 */
namespace NorbeRex.GtLink.Model.Enums
{
    public enum WirelessDeviceTypeEnum
    {
        GtRPT = 258,
        GtMC = 514,
        GtPIR = 770,
        GtKeyControl = 1026,
        GtPGB = 1282,
        GtSmoke = 1543,
        GtFlood = 1794,
        GtMC_plus = 2306,
        GtAlarmButton = 2562,
        GtButton = 2818,
        Unused = 65535
    }

    /// <summary>
    /// Backed by ushort, so each value fits in two bytes. Tilt (2050) has no matching device
    /// member.
    /// </summary>
    public enum WirelessSensorTypeEnum : ushort
    {
        Magnet = 514,
        Pir = 770,
        PirCombi = 1282,
        Smoke = 1543,
        Flood = 1794,
        Tilt = 2050,
        TiltPlus = 2306
    }
}
