/*
 * Gives each of the 16 groups its bit index, so group N is bit N-1.
 */
namespace NorbeRex.Lun11Mod5.Model.Enums
{
    /// <summary>
    /// Группы Crow (номер бита)
    /// </summary>
    public enum CrowGroup
    {
        /// <summary>
        /// Example: group3 is 2, which selects mask bit 1 &lt;&lt; 2 = 4.
        /// </summary>
        group1 = 0,
        group2 = 1,
        group3 = 2,
        group4 = 3,
        group5 = 4,
        group6 = 5,
        group7 = 6,
        group8 = 7,
        group9 = 8,
        group10 = 9,
        group11 = 10,
        group12 = 11,
        group13 = 12,
        group14 = 13,
        group15 = 14,
        group16 = 15
    }
}
