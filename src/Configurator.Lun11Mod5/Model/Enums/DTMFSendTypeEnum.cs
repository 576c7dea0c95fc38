using Languages;

namespace NorbeRex.Lun11Mod5.Model.Enums
{
    public enum DTMFSendTypeEnum
    {
        /// <summary>
        /// Несем только ДТМФ  (rs485_exact_values="0⇒ Лун_шлет_управление_в_ответ_на_ДТМФ_посылку_(не_использовать_в_случае_проблем_распознавания_ДТМФ_на_приемной_стороне) |1⇒ Лун_шлет_управление_как_меню")
        /// </summary>
        BaseSend,
        /// <summary>
        /// Несем DTMF и выполняем по ней действия 
        /// </summary>
        AutoSend,
        ModemSend
    }
}
