namespace NorbeRex.LunTK.Model.Enums
{
    /// <summary>
    /// Способ отправки команд DTMF на связь по ТЧ
    /// </summary>
    public enum DTMFSendTypeEnum
    {
        BaseSend = 0,
        AutoSend,
        ModemSend,
    }
}
