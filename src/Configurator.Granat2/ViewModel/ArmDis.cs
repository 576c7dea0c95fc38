/*
 * Byte-backed state where Disarm is 0 and Arm is 1.
 */
namespace NorbeRex.Granat2.ViewModel
{
    /// <summary>
    /// Состояние
    /// </summary>
    public enum ArmDis : byte
    {
        Disarm = 0x0,
        Arm = 0x1,
    }
}
