namespace NorbeRex.Lun11Mod5.Model.Enums
{
    /// <summary>
    /// UART модуля Wi-Fi
    /// </summary>
    public enum Uarts
    {
        Disable = 0,
        Uart1 = 1,
        Uart2 = 2
    }
}
