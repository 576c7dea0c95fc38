/*
 * Event categories numbered 0 to 4: zone alarm, then group alarm, arm, disarm and fire.
 */
namespace NorbeRex.Lun11Mod5.Model.Enums
{
    public enum EventsSettings
    {
        ZonesAlarm = 0,
        GroupsAlarm = 1,
        GroupsArm = 2,
        GroupsDisarm = 3,
        GroupsFire = 4,
    }
}
