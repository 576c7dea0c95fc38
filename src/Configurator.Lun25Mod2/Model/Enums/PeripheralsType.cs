namespace NorbeRex.Lun25Mod2.Model.Enums
{
    /// <summary>
    /// Devices on the TAN bus; LindTM/Lind9M3 are stored as TanDevice = type - 2
    /// </summary>
    public enum PeripheralsType
    {
        AddressSensor = 1,
        LindTM = 2,
        Lind9M3 = 3,
        EmbeddedLind25 = 4,
        Reader = 5
    }
}
