/*
 * Names the 24 hours so that each member's value equals its hour, from Zero (0) to TwentyThree
 * (23).
 */
namespace NorbeRex.Lun27C.Model.Enums
{
    public enum HourEnum
    {
        Zero, One, Two, Three, Four, Five, Six, Seven, Eight, Nine, Ten, Eleven,
        Twelve, Thirteen, Fourteen, Fifteen, Sixteen, Seventeen, Eighteen, Nineteen,
        Twenty, TwentyOne, TwentyTwo, TwentyThree
    }
}
