/*
 * Three ways of sending DTMF, valued 0, 1 and 2.
 */
namespace NorbeRex.Lun27C.Model.Enums
{
    public enum DtmfSendTypeEnum
    {
        BaseSend,
        AutoSend,
        ModemSend
    }
}
