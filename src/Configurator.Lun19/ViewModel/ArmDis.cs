/*
 * Byte-backed pair: Disarm is 0 and the default, and Arm is 1.
 */
namespace NorbeRex.Lun19.ViewModel
{
    public enum ArmDis : byte
    {
        Disarm,
        Arm
    }
}
