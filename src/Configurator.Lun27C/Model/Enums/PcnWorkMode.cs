namespace NorbeRex.Lun27C.Model.Enums
{
    /// <summary>
    /// Режимы работы пульта по ПЦН1 и ПЦН2
    /// </summary>
    public enum PcnWorkMode
    {
        /// <summary>
        /// Стрелец-Мониторинг,
        /// Фениск
        /// </summary>
        Phoenix,
        /// <summary>
        /// Orlan Web
        /// Орлан Web
        /// </summary>
        Web,
        /// <summary>
        /// Orlan SMS
        /// Орлан SMS
        /// </summary>
        SMS,
        /// <summary>
        /// Orlan SIA
        /// Орлан SIA
        /// </summary>
        SIA_DC_09
    }
}
