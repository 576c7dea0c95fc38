/*
 * Hours run from 0 to 23 and each member equals its hour, so casting an int in that range gives
 * the matching name. Values of 24 and above have no name, and Zero is also the default of an unset
 * field.
 */
namespace NorbeRex.Lun25Mod2.Model.Enums
{
    /// <summary>
    /// Часы
    /// </summary>
    public enum HourEnum
    {
        Zero = 0,
        One = 1,
        Two = 2,
        Three = 3,
        Four = 4,
        Five = 5,
        Six = 6,
        Seven = 7,
        Eight = 8,
        Nine = 9,
        Ten = 10,
        Eleven = 11,
        Twelve = 12,
        Thirteen = 13,
        Fourteen = 14,
        Fifteen = 15,
        Sixteen = 16,
        Seventeen = 17,
        Eighteen = 18,
        Nineteen = 19,
        Twenty = 20,
        TwentyOne = 21,
        TwentyTwo = 22,
        TwentyThree = 23
    }
}
