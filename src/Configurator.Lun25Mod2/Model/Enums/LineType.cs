namespace NorbeRex.Lun25Mod2.Model.Enums
{
    /// <summary>
    /// Zone line wiring; Doubled_* = the single type + 8 (the paired zone takes the single type)
    /// </summary>
    public enum LineType : byte
    {
        NormalOpen = 0,
        NormalClose = 1,
        EOL = 2,
        EOL_2_NO = 3,
        EOL_2_NC = 4,
        NormalClose_2_EOL = 5,
        ElectronicEOL = 6,
        GasDetector_4_20 = 7,
        Doubled_NO = 8,
        Doubled_NC = 9,
        NormalOpen_2_EOL = 10,
        EOL_3 = 11,
        LineVirtualZone = 12,

        EOL_1_NO = EOL,
        EOL_1_NC = NormalClose_2_EOL,
        EOL_2_MIX = ElectronicEOL,
        EOL_1_NO_1_NC = ElectronicEOL,
        NO_2EOL = NormalOpen_2_EOL,
        NC_2EOL = NormalClose_2_EOL
    }
}
