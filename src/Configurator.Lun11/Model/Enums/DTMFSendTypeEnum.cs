namespace NorbeRex.Lun11.Model.Enums
{
    /// <summary>
    /// Варианты отправки DTMF-команд
    /// </summary>
    public enum DTMFSendTypeEnum
    {
        BaseSend,
        AutoSend,
        ModemSend
    }
}
