namespace NorbeRex.Lun25.Model.Enums
{
    /// <summary>
    /// Group logic (values as in LUN-25 mod 2)
    /// </summary>
    public enum GroupType : byte
    {
        None = 0,
        Base = 1,
        Or = 2,
        And = 3
    }
}
