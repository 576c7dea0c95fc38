namespace NorbeRex.CommonLib.Model
{
    /// <summary>
    /// Тип сокета сервера
    /// </summary>
    public enum SockType
    {
        TCP,
        UDP,
        Tcp = TCP
    }
}
