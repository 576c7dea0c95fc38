/*
 * Byte-backed switch where Off is 0 and On is 1.
 */
namespace NorbeRex.Granat2.ViewModel
{
    /// <summary>
    /// Состояние
    /// </summary>
    public enum OnOff : byte
    {
        Off = 0x0,
        On = 0x1
    }
}
