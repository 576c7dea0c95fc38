/*
 * Work modes numbered 0 to 3: Phoenix is set to 0, the rest follow in order.
 */
namespace NorbeRex.Lun11Mod5.Model.Enums
{
    public enum PcnWorkMode
    {
        //Phoenix_или_NextGuard
        Phoenix = 0,
        //Настройка_через_WEB_сервер
        Web,
        //Настройка_через_SMS_сообщения
        SMS,
        //Ritm_GSM
        Ritm
    }
}
