namespace NorbeRex.Lun11M.Model.Enums
{
    public enum PeripheralsType
    {
        /// <summary>
        /// LAN
        /// </summary>
        AddressSensor = 1,
        /// <summary>
        /// LIND
        /// </summary>
        LindTM = 2
    }
}
