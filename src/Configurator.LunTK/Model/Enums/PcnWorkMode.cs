namespace NorbeRex.LunTK.Model.Enums
{
    /// <summary>
    /// Протоколы обмена
    /// </summary>
    public enum PcnWorkMode
    {
        Phoenix = 0,
        TcpSurGard,
        SMS,
    }
}
