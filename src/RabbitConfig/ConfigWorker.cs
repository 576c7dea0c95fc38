namespace RabbitConfig
{
    /// <summary>
    /// Параметры подключения к облаку RabbitMQ для удаленной конфигурации прибора
    /// </summary>
    public class ConfigWorker
    {
        /// <summary>
        /// Идентификатор прибора в облаке ("lun_" + CPID)
        /// </summary>
        public string DeviceId { get; set; }

        /// <summary>
        /// Идентификатор компании (из токена центра управления)
        /// </summary>
        public string CompanyId { get; set; }

        /// <summary>
        /// Пользователь брокера
        /// </summary>
        public string User { get; set; } = AMQPConst.DEFAULT_USER;

        /// <summary>
        /// Пароль пользователя брокера
        /// </summary>
        public string Password { get; set; } = AMQPConst.DEFAULT_PASSWORD;

        /// <summary>
        /// Адрес брокера: "host" или "host:port"
        /// </summary>
        public string Host { get; set; } = AMQPConst.DEFAULT_HOST;

        /// <summary>
        /// Пароль удаленной конфигурации, введенный пользователем
        /// </summary>
        public string RemotePassword { get; set; }
    }
}
