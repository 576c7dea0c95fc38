/*
 * Defines a one-byte enum with two states: Disarm is zero and Arm is one.
 */
namespace NorbeRex.Lun11Mod9.ViewModel
{
    public enum ArmDis : byte
    {
        Disarm,
        Arm
    }
}
