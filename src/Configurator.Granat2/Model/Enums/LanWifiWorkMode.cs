/*
 * Int-backed mode where 0 is off and WorkModeWifi takes 1.
 */
namespace NorbeRex.Granat2.Model.Enums
{
    public enum LanWifiWorkMode
    {
        WorkModeOff = 0,
        WorkModeWifi
    }
}
