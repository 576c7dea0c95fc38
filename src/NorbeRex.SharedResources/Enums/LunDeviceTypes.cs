/*
 * Device kinds with implicit values counting up from 0.
 */
namespace NorbeRex.SharedResources.Enums
{
    public enum LunDeviceTypes
    {
        l11t_Lun,
        l11t_Extender,
        l11t_Keyboard,
        l11t_Lind,
        l11t_TK7,
        l11t_Lan,
        l11t_Wireless_Reciver,
        l11t_Wireless_Sensor,
        l11t_Address_Sensor,
        l11t_ExtenderH,
        l11t_ExtenderE,
        l11t_KeyboardLCD,
        l11t_KeyboardLED,
        l11t_Dozor,
        l11t_DozorCamera,
        l11t_WiFi,
        l11t_MRV,

        /// <summary>
        /// Has value 17, the number of members before it, usable as a count or loop bound.
        /// </summary>
        l11t_Last
    }
}
