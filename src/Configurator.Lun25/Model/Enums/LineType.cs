namespace NorbeRex.Lun25.Model.Enums
{
    /// <summary>
    /// Zone line types (codes shared with LUN-25 mod 2 where the line is the same; Fire and NotUsed are LUN-25's own)
    /// </summary>
    public enum LineType : byte
    {
        NormalOpen = 0,
        NormalClose = 1,
        EOL_2_NO = 3,
        EOL_2_NC = 4,
        NormalClose_plus_2EOL = 5,
        EOL_2_NCplusNO = 6,
        NormalOpen_plus_2EOL = 10,
        Fire = 11,
        NotUsed = 0xFF
    }
}
