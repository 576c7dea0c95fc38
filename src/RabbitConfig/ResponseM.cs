namespace RabbitConfig
{
    /// <summary>
    /// Ответ прибора на команду "M": тип, версии и состояние блокировки
    /// </summary>
    public class ResponseM
    {
        /// <summary>
        /// Тип прибора (число DeviceType)
        /// </summary>
        public string AppId { get; set; }

        /// <summary>
        /// Версия приложения
        /// </summary>
        public string AppVer { get; set; }

        /// <summary>
        /// Версия загрузчика
        /// </summary>
        public string BootVer { get; set; }

        /// <summary>
        /// Совместимость конфигурации
        /// </summary>
        public string ConfComp { get; set; }

        /// <summary>
        /// Блокировка ПЦН: "off", "on" или "blocked"
        /// </summary>
        public string Lock { get; set; }
    }
}
