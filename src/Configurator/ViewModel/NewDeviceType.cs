using NorbeRex.SharedResources.Enums;

namespace Configurator.ViewModel
{
    /// <summary>
    /// Boards that report a device type of their own but are configured by the view model of their base board.
    /// </summary>
    public enum NewDeviceType
    {
        LUN1_1M_BOARD_RevB2BOARD_Radiokit = DeviceType.LUN1_1M_BOARD_RevB2BOARD_Radiokit,
        LUN5_BOARD_RevA3BOARD_Radiokit = DeviceType.LUN5_BOARD_RevA3BOARD_Radiokit
    }
}
