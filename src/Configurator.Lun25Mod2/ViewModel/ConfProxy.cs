namespace NorbeRex.Lun25Mod2.ViewModel
{
    /// <summary>
    /// Перечисление отвечающее за тип конфигурации.
    /// </summary>
    public enum ConfProxy : byte
    {
        /// <summary>
        /// Конфигурация Прокси.
        /// </summary>
        CnfgProxy = 0,
        /// <summary>
        /// Конфигурация Прокси с блоком оригинал.
        /// </summary>
        CnfgProxyOrig = 1,
    }
}
