/*
 * Three modes with values 0, 1 and 2: off, LAN or Wi-Fi.
 */
namespace NorbeRex.Lun11Mod5.Model.Enums
{
    public enum LanWIFIWorkMode
    {
        
        WorkModeOff,
        
        WorkModeLan,
        
        WorkModeWIFI
    }
}
