namespace NorbeRex.Lun11M.Model
{
    /// <summary> Тип приемника беспроводных зон (Lun11Configuration.WirelessZonesRecieverType) </summary>
    public enum WirelessZonesRecieverType : byte
    {
        /// <summary> Приемник не используется: его UART свободен для Wi-Fi </summary>
        WifiUart = 0
    }
}
