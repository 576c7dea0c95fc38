namespace NorbeRex.Lun25Mod2.Model.Enums
{
    /// <summary>
    /// Group logic (values as in LUN-11 mod 5)
    /// </summary>
    public enum GroupType : byte
    {
        NotUsed = 0,
        Usual = 1,
        Or = 2,
        And = 3,
        PoliceOTD = 4,

        SimpleGroup = Usual,
        General = Usual,
        LogicalOR = Or,
        LogicalAND = And
    }
}
