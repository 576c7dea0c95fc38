/*
 * Three DTMF send modes with default int values 0, 1 and 2.
 */
namespace NorbeRex.Lun23.Model.Enums
{
    public enum DTMFSendTypeEnum
    {
        BaseSend,
        AutoSend,
        ModemSend
    }
}
