/*
 * Two-state switch value: zero means off and one means on.
 */
namespace NorbeRex.Lun11Mod5.Model.Enums
{
    /// <summary>
    /// Выкл/Вкл
    /// </summary>
    public enum GlobalOnOff
    {
        Off = 0,
        On = 1
    }
}
