/*
 * Byte-sized security modes numbered 0 to 3, not flags. WFS_NONE is zero.
 */
namespace Configurator.Lun19.Model
{
    public enum WIFISecurity : byte
    {
        WFS_NONE = 0,
        WFS_WEP  = 1,
        WFS_WPA  = 2,
        WFS_WPA2 = 3
    }
}
