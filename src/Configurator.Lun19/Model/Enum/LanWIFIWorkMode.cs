/*
 * Three work modes numbered 0 to 2. WorkModeOff is zero, so it is the default.
 */
namespace Configurator.Lun19.Model.Enum
{
    public enum LanWIFIWorkMode
    {
        WorkModeOff  = 0,
        WorkModeLan  = 1,
        WorkModeWIFI = 2
    }
}
