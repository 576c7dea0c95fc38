/*
 * Lists the three network work modes, implicitly numbered 0 to 2.
 */
namespace NorbeRex.Lun11M.Model.Enums
{
    public enum LanWIFIWorkMode
    {
        WorkModeOff,
        WorkModeLan,
        WorkModeWIFI
    }
}
